/*
 * Shows and runs upgrades for the current car's details. ChoiseDetail stores the selected slot
 * index and calls UpdateUi, which re-reads the chosen detail, lets AcceptAction set status and
 * base stats, then walks every DetailUi slot to set its level text, tier sprites and highlight,
 * and for the selected slot alone picks the max-level, running-timer or purchase panels. The
 * upgrade and skip buttons record _purchaseType and reach onClick_yes directly or through
 * PurchasePanel; Purchase spends, applies the upgrade, refreshes, saves and reports analytics. The
 * ad button's loading overlay is hidden after five seconds unless the ad callback does it first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UI;

#region data structures

/// <summary>
/// One detail slot of the screen, filled in the inspector; type decides which car detail and which
/// sprites it shows.
/// </summary>
[System.Serializable]
public struct DetailUi
{
    public TypeDetail type;
    public GameObject UnactiveBackground;
    public Image Romb;
    public Text StarValue;
    public Image Detail;
    public GameObject wheel;

    /// <summary>
    /// Moves the single shared marker under this slot's parent when active. SetParent keeps the
    /// world position, so the scale is reset and the saved anchoredPosition restored afterwards;
    /// SetAsFirstSibling draws it behind the slot's other children, and the parent grows to 1.05.
    /// The inactive branch does not touch the marker; it leaves only when another slot turns
    /// active.
    /// </summary>
    public void SetActive(bool active, RectTransform activeBackground)
    {
        if (active)
        {
            UnactiveBackground.SetActive(false);
            activeBackground.gameObject.SetActive(true);
            Vector2 anchoredPosition = activeBackground.anchoredPosition;
            activeBackground.SetParent(UnactiveBackground.transform.parent, true);
            activeBackground.localScale = Vector3.one;
            activeBackground.anchoredPosition = anchoredPosition;
            activeBackground.SetAsFirstSibling();
            activeBackground.parent.localScale = new Vector3(1.05f, 1.05f, 1.05f);
        }
        else
        {
            UnactiveBackground.SetActive(true);
            UnactiveBackground.transform.parent.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Builds names such as Motor_2 and UPGRADE_LEVEL_2 and loads from Resources/Details only when
    /// the current sprite's name differs, so repeated refreshes don't reload. If Resources.Load
    /// finds nothing the sprite becomes null and the next call tries again.
    /// </summary>
    public void UpdateTearSprite(int tear)
    {
        string imageName = type.ToString() + "_" + tear;
        if (Detail.sprite == null || Detail.sprite.name != imageName)
        {
            string path = "Details/" + imageName;
            Detail.sprite = Resources.Load<Sprite>(path);
        }
        string rombName = "UPGRADE_LEVEL_" + tear;
        if (Romb.sprite == null || Romb.sprite.name != rombName)
        {
            string path = "Details/" + rombName;
            Romb.sprite = Resources.Load<Sprite>(path);
        }
    }
}

[System.Serializable]
public class UpgradePanels
{
    public Transform Content;
    public Transform Motor;
    public Transform Suspension;
    public Transform Wheels;
    public Transform Mass;
    public Transform Turbo;
}
#endregion // data structures

public class UpgradeUi : MonoBehaviour
{
    /// <summary>
    /// Stars per tier: UpdateUi shows (tier + 1) * 5, so tier 0 gives 5 and tier 2 gives 15.
    /// </summary>
    public const int TierDeailsNumber = 5;
    public static UpgradeUi Instance;

    public enum PurchaseType
    {
        Upgrade,
        Skip
    }
    
    /// <summary>
    /// Set by onClick_skip or onClick_purchase and read by onClick_yes to decide what a
    /// confirmation does.
    /// </summary>
    private PurchaseType _purchaseType;

    [SerializeField]
    private RectTransform _activeMarker;

    public StatsBar StatsBar;
    public DetailUi[] DetailUi;

    private UpgradeDetail _currentChoiseDetail;
    /// <summary>
    /// Index into DetailUi, not a TypeDetail value; every lookup goes through DetailUi[index].type.
    /// </summary>
    private int _currentChoiseDetailIndex;
    /// <summary>
    /// Overwritten for each slot inside UpdateUi, so afterwards it holds the last slot's value.
    /// </summary>
    private int _maxDetailLevel;
    private int _currentTear;

    public Image PanelPurchase;
    public Image CoinImage;
    public Text PriceText, PriceSkip;
    public Text ReduceTimeTitle;

    public GameObject DetailsContainer;
    public GameObject MoneyContainer;
    public GameObject DetailsNotEnough;
    public GameObject DetailsPurchase;
    public Text DetailsCountField;
    public Text DetailsTimeToUpgrade;
    public Image DetailsCarIcon;
    public Button AdvReduceButton;

    public Image MaxUp;
    private CarData _data;

    public UpgradePanels UpgradePanels;

    [SerializeField]
    private Text _upgradeText;                  // "ПРОКАЧАТЬ" или "ПОЛУЧИТЬ" (детали)
    [SerializeField]
    private Text _chosenUpgradeTime;            // Время до завершения
    [SerializeField]
    public GameObject TimerPanel;
    [SerializeField]
    private CountdownUI _timerField;
    [SerializeField]
    private Image _btnPurchaseUpgrade;          // Кнопка "улучшить"

    /// <summary>
    /// Timeout coroutine that hides the loading overlay, kept so a newer request or the ad callback
    /// can stop it.
    /// </summary>
    Coroutine advReduceCor;

    private void Awake()
    {
        Instance = this;
        Debug.Log("upgrade_ui awake");
        // Title of the form "-N minutes", built from CarData.ReduceMinutes and the localized word.
        ReduceTimeTitle.text = string.Format("-{0} {1}", CarData.ReduceMinutes, Localizator.Get("minutes"));
    }

    /// <summary>
    /// The tutorial is flagged as ready one frame after the detail is chosen, after the UI has
    /// been laid out.
    /// </summary>
    IEnumerator Start()
    {
        // Updating current detail
        ChoiseDetail(_currentChoiseDetailIndex);

        yield return new WaitForEndOfFrame();

        // Smooth tutorial
        if (QuestSystem.QuestManager.Instance != null)
        {
            QuestSystem.QuestManager.Instance.IsReadyTutorial = true;
        }
    }

    /// <summary>
    /// Subscribes on every enable and unsubscribes on disable, so a re-enabled screen still
    /// receives onCarUpgraded.
    /// </summary>
    void OnEnable()
    {
        UpgrateTimersManager.onCarUpgraded += UpdateUi;
    }

    void OnDisable()
    {
        UpgrateTimersManager.onCarUpgraded -= UpdateUi;
        PurchasePanel.onPurchased -= onClick_yes;

        // Clears the stat preview so it is not still shown when the screen returns.
        ResetTmpSliders();
    }

    public void UpdateUi()      // вызывается извне (по сообщению)
    {
        // Re-read on each refresh so the value is current even when onCarUpgraded, not
        // ChoiseDetail, triggers it.
        _currentChoiseDetail = ProfileData.CurrentCar.GetDeatilByType(DetailUi[_currentChoiseDetailIndex].type);
        // Runs before the loop, so the selected slot's SetStatus below replaces the status
        // AcceptAction just set.
        AcceptAction();
        _data = ProfileData.CurrentCar;

        // set upgrade ui stars with detail
        for (int i = 0; i < DetailUi.Length; i++)
        {
            bool isUpgradeRunning = ProfileData.CurrentCar.UpgradeIsRunning(DetailUi[i].type);     // Анимация колесика при апгрейде
            DetailUi[i].wheel.SetActive(isUpgradeRunning);

            int currentLevel = 0, secondsTillComplete = 0;

            int indexOfLevel;
            string chosenUpgradeTypeText = string.Empty;
            Automobile currentCar = GameData.Instance.GameDataBase.GetCarById(Singleton<GameManager>.Instance.CurrentCar.CarId);

            switch (DetailUi[i].type)
            {
                case TypeDetail.Motor:

                    // Highest valid index in this detail's level table; the saved level is clamped
                    // into 0.._maxDetailLevel before indexing, so a level past the table reads its
                    // last entry.
                    _maxDetailLevel = currentCar.Motor.Count - 1;
                    currentLevel = Mathf.Clamp(_data.IndexLevelMotor, 0, _maxDetailLevel);
                    
                    if (i == _currentChoiseDetailIndex)
                    {
                        // The localized text is a format string: {0} receives the level within the
                        // tier and {1} the star count.
                        chosenUpgradeTypeText = Localizator.Get("motor_level");
                    }
                    indexOfLevel = Mathf.Clamp(currentLevel, 0, _maxDetailLevel);
                    secondsTillComplete = currentCar.Motor[indexOfLevel].SecondsBeforeUpgrade;

                    break;
                case TypeDetail.Suspension:

                    _maxDetailLevel = currentCar.Suspension.Count - 1;
                    currentLevel = Mathf.Clamp(_data.IndexLevelSuspension, 0, _maxDetailLevel);

                    if (i == _currentChoiseDetailIndex)
                    {
                        chosenUpgradeTypeText = Localizator.Get("susponsion_level");
                    }
                    indexOfLevel = Mathf.Clamp(currentLevel, 0, _maxDetailLevel);
                    secondsTillComplete = currentCar.Suspension[indexOfLevel].SecondsBeforeUpgrade;

                    break;
                case TypeDetail.Wheels:

                    _maxDetailLevel = currentCar.Wheels.Count - 1;
                    currentLevel = Mathf.Clamp(_data.IndexLevelWheels, 0, _maxDetailLevel);

                    if (i == _currentChoiseDetailIndex)
                    {
                        chosenUpgradeTypeText = Localizator.Get("wheels_level");
                    }
                    indexOfLevel = Mathf.Clamp(currentLevel, 0, _maxDetailLevel);
                    secondsTillComplete = currentCar.Wheels[indexOfLevel].SecondsBeforeUpgrade;

                    break;
                case TypeDetail.Mass:

                    _maxDetailLevel = currentCar.Mass.Count - 1;
                    currentLevel = Mathf.Clamp(_data.IndexLevelMass, 0, _maxDetailLevel);

                    if (i == _currentChoiseDetailIndex)
                    {
                        chosenUpgradeTypeText = Localizator.Get("mass_level");
                    }
                    indexOfLevel = Mathf.Clamp(currentLevel, 0, _maxDetailLevel);
                    secondsTillComplete = currentCar.Mass[indexOfLevel].SecondsBeforeUpgrade;

                    break;
                case TypeDetail.Turbo:

                    _maxDetailLevel = currentCar.Turbo.Count - 1;
                    currentLevel = Mathf.Clamp(_data.IndexLevelTurbo, 0, _maxDetailLevel);

                    if (i == _currentChoiseDetailIndex)
                    {
                        chosenUpgradeTypeText = Localizator.Get("turbo_level");
                    }
                    indexOfLevel = Mathf.Clamp(currentLevel, 0, _maxDetailLevel);
                    secondsTillComplete = currentCar.Turbo[indexOfLevel].SecondsBeforeUpgrade;

                    break;
                // For any other type the level and upgrade time stay 0.
                default:
                    break;
            }
            // Levels come in tiers of six: level 7 gives tier 1, UI level 7 - 1 = 6 and (1 + 1) *
            // 5 = 10 stars; level 5 gives tier 0, UI level 5 and 5 stars.
            _currentTear = GetCurrentTear(currentLevel);
            int uiTear = GetUiTear(_currentTear, currentLevel);
            int stars = (_currentTear + 1) * TierDeailsNumber;

            if (i == _currentChoiseDetailIndex)
            {
                StatsBar.SetStatus(string.Format(chosenUpgradeTypeText, uiTear, stars), 2);
            }

            DetailUi[i].StarValue.text = uiTear.ToString();
            DetailUi[i].Romb.transform.gameObject.SetActive(true);
            DetailUi[i].UpdateTearSprite(_currentTear);

            // Max once the clamped level reaches the last table index.
            bool isMaxLevel = currentLevel >= _maxDetailLevel;
            // True for levels 5, 11, 17 and so on, the last of each tier; the button then shows
            // the get-next-level text in yellow and hides the time row.
            bool isLastLevelOfTier = (currentLevel + 1) % 6 == 0 && currentLevel > 0;

            // Called for every slot so the marker ends under the selected one and all others show
            // their inactive background.
            DetailUi[i].SetActive(i == _currentChoiseDetailIndex, _activeMarker);

            if (i == _currentChoiseDetailIndex)
            {
                // Only the selected slot drives the shared panels: the max mark, the timer while
                // running, and the purchase panel when neither applies; the ad button's parent
                // hides during a tutorial and is clickable only while running with an ad ready.
                MaxUp.gameObject.SetActive(isMaxLevel);
                TimerPanel.SetActive(isUpgradeRunning);
                AdvReduceButton.transform.parent.gameObject.SetActive(!QuestSystem.QuestManager.Instance.IsActiveTutorial);
                AdvReduceButton.interactable = isUpgradeRunning && AdvController.IsReady;

                PanelPurchase.gameObject.SetActive(!isMaxLevel && !isUpgradeRunning);

                // Detail-priced upgrades use the details block and all others the money block;
                // both hide at max level or while running.
                DetailsContainer.SetActive(_currentChoiseDetail.MoneyType == MoneyType.Detail && !isMaxLevel && !isUpgradeRunning);
                MoneyContainer.SetActive(_currentChoiseDetail.MoneyType != MoneyType.Detail && !isMaxLevel && !isUpgradeRunning);

                // If detail on max level
                if (isMaxLevel)
                {
                    ResetTmpSliders();
                }
                else if (isUpgradeRunning)  // Detail on upgrade
                {
                    // Setting up timer
                    long endTime = ProfileData.CurrentCar.GetUpgradeEndTicks(DetailUi[i].type);
                    // Counts down to the stored end ticks of this detail's running upgrade.
                    _timerField.initialize(endTime, Localizator.Get("upgrade_timer"));

                    // Setting up price
                    PriceSkip.text = ProfileData.CurrentCar.GetUpgradeSkipPrice(DetailUi[i].type).ToString();

                    // Analysing detail characteristics
                    UpdateCurrentDetail();
                }
                else                        // Detai upgrade not started
                {
                    // Changing upgrade buttons
                    if (isLastLevelOfTier)
                    {
                        _upgradeText.text = Localizator.Get("get_next_level_detail");
                        _chosenUpgradeTime.transform.parent.gameObject.SetActive(false);

                        _btnPurchaseUpgrade.color = ButtonColor.Yellow;
                    }
                    else
                    {
                        _upgradeText.text = Localizator.Get("upgrade_button");
                        _chosenUpgradeTime.transform.parent.gameObject.SetActive(true);

                        _btnPurchaseUpgrade.color = ButtonColor.Green;
                    }

                    // Setting up working time
                    string secondsTillCompleteText = string.Format("{0}:{1}:{2}",
                                    Mathf.FloorToInt(secondsTillComplete / 60f / 60f).ToString("00"),
                                    Mathf.FloorToInt((secondsTillComplete / 60f) % 60f).ToString("00"),
                                    Mathf.FloorToInt(secondsTillComplete % 60f).ToString("00"));
                    // Seconds become hours:minutes:seconds: 3725 gives 01:02:05, since 3725 / 3600
                    // floors to 1, 62.08 % 60 floors to 2 and 3725 % 60 is 5.
                    _chosenUpgradeTime.text = secondsTillCompleteText;
                    DetailsTimeToUpgrade.text = secondsTillCompleteText;

                    UpdateCurrentDetail();
                }
            }
            // Written on every pass of the loop with the car's total stars.
            StatsBar.StarsText.text = string.Format("{0:0.00}", ProfileData.CurrentCar.Stars);
        }
    }

    /// <summary>
    /// Hides the preview block and empties its three delta texts.
    /// </summary>
    private void ResetTmpSliders() {
        StatsBar.TempStats.SetActive(false);
        StatsBar.TempTextAcseleration.text = string.Empty;
        StatsBar.TempTextMaxSpeed.text = string.Empty;
        StatsBar.TempTextClutch.text = string.Empty;
    }

    /// <summary>
    /// Entry point for slot selection; the index must lie within DetailUi or the lookup throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void ChoiseDetail(int numberDetail)
    {
        _currentChoiseDetailIndex = numberDetail;
        _currentChoiseDetail = ProfileData.CurrentCar.GetDeatilByType(DetailUi[_currentChoiseDetailIndex].type);

        UpdateUi();
    }

    // Getting information about that car upgrade is analysing
    private void UpdateCurrentDetail()
    {
        // Works on _currentChoiseDetail from the last refresh, which supplies the price and the
        // stat deltas.
        int price = _currentChoiseDetail.PriceCount;
        float dStars = _currentChoiseDetail.Stars;
        float dAcceleretion = _currentChoiseDetail.Accelerate;
        float dMaxSpeed = _currentChoiseDetail.MaxSpeed;
        float dClutch = _currentChoiseDetail.Suspension;

        CoinImage.sprite = BuyManager.GetButtonPriceIcon(_currentChoiseDetail);
        if (_currentChoiseDetail.MoneyType == MoneyType.Detail)
        {
            int ownCount = ProfileData.Instance.PlayerData.GetDetailByCar(Singleton<GameManager>.Instance.CurrentCar.CarId);
            // Exactly one of the two blocks shows: with 3 owned and a price of 10 the not-enough
            // block shows and the field reads "3 / 10".
            DetailsNotEnough.SetActive(ownCount < _currentChoiseDetail.PriceCount);
            DetailsPurchase.SetActive(ownCount >= _currentChoiseDetail.PriceCount);

            DetailsCountField.text = string.Format("{1} / {0}", price, ownCount);
            DetailsCarIcon.sprite = ProfileData.CurrentAuto.GetCarImage();
        }
        else
        {
            // Groups the digits in threes separated by spaces.
            PriceText.text = string.Format("{0:### ### ###}", price);
        }

        // checake sliders
        StatsBar.AccelerationValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.ACCELERATION, Singleton<GameManager>.Instance.CurrentCar.Acceleration ));
        StatsBar.MaxSpeedValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.MAXSPEED, Singleton<GameManager>.Instance.CurrentCar.MaxSpeed ));
        StatsBar.ClutchValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.CLUTCH, Singleton<GameManager>.Instance.CurrentCar.Clutch ));
        // Preview stars add the detail's stars to the car's: 0.5 and 12.25 show 12.75.
        StatsBar.TempStarsText.text = string.Format("{0:0.00}", dStars + ProfileData.CurrentCar.Stars);
        StatsBar.StarsText.text = string.Format("{0:0.00}", ProfileData.CurrentCar.Stars);
        StatsBar.TempStats.SetActive(true);
        // Preview values run the stat plus the detail's delta through ShowCarParams, the same
        // conversion as the base values.
        int TempAcseleration = StatsBar.ShowCarParams(StatsBar.TypeCarParams.ACCELERATION, Singleton<GameManager>.Instance.CurrentCar.Acceleration + dAcceleretion);
        int TempMaxSpeed = StatsBar.ShowCarParams(StatsBar.TypeCarParams.MAXSPEED, Singleton<GameManager>.Instance.CurrentCar.MaxSpeed + dMaxSpeed);
        int TempClutch = StatsBar.ShowCarParams(StatsBar.TypeCarParams.CLUTCH, Singleton<GameManager>.Instance.CurrentCar.Clutch + dClutch);
        // The "+N" label is the difference of the two converted values, e.g. 127 - 120 gives "+7";
        // a zero or negative delta leaves it empty.
        StatsBar.TempTextAcseleration.text = dAcceleretion > 0 ? string.Format("+{0}", (TempAcseleration - StatsBar.ShowCarParams(StatsBar.TypeCarParams.ACCELERATION, Singleton<GameManager>.Instance.CurrentCar.Acceleration))) : string.Empty;
        StatsBar.TempTextMaxSpeed.text = dMaxSpeed > 0 ? string.Format("+{0}", (TempMaxSpeed - StatsBar.ShowCarParams(StatsBar.TypeCarParams.MAXSPEED, Singleton<GameManager>.Instance.CurrentCar.MaxSpeed))) : string.Empty;
        StatsBar.TempTextClutch.text = dClutch > 0 ? string.Format("+{0}", (TempClutch - StatsBar.ShowCarParams(StatsBar.TypeCarParams.CLUTCH, Singleton<GameManager>.Instance.CurrentCar.Clutch))) : string.Empty;
    }

    // Leads the player to where details can be found
    public void onClick_findDetails()
    {
        if (UIPanelController.Instance != null)
        {
            Automobile car = GameData.Instance.GameDataBase.GetCarById(ProfileData.Instance.PlayerData.IdCurrentCar);
            // Back is invoked before the car check, so this screen is left even when the car is
            // not found.
            UIPanelController.Instance.Back.onClick.Invoke();
            if (car == null)
            {
                return;
            }
            // Tournament cars below player level 3 go through the Go button; from level 3 the
            // tournament selection opens with a back button. Other cars open the chests popup.
            if (car.IsTournament == 1)
            {
                if (ProfileData.Instance.PlayerData.PlayerLevel < 3)
                {
                    UIPanelController.Instance.Go.onClick.Invoke();
                }
                else
                {
                    MapSelectionUI.ChooseTournament();
                    UIPanelController.Instance.ShowBack();
                }
            }
            else
            {
                ChestsPopup.Show();
            }
        }
    }

    public void onClick_yes()
    {
        switch (_purchaseType)
        {
            // Skip calls SkipUpgradeTimer with no money check in this method.
            case PurchaseType.Skip:
                ProfileData.CurrentCar.SkipUpgradeTimer(DetailUi[_currentChoiseDetailIndex].type);
                break;
            case PurchaseType.Upgrade:
                if (_currentChoiseDetail != null)
                {
                    // CheckMoney with true must pass before Purchase runs.
                    if (Singleton<GameManager>.Instance.CheckMoney(_currentChoiseDetail, true))
                    {
                        Purchase(_currentChoiseDetail, MoneySource.Upgrade);
                    }
                }
                break;
            default:
                break;
        }
    }

    public void onClick_advReduce()
    {
        if (AdvController.IsReady)
        {
            LoadingOverlay.Show();
            // Stops a running timeout first so an earlier one can't hide this request's overlay
            // too soon.
            if (advReduceCor != null)
            {
                StopCoroutine(advReduceCor);
            }
            // The overlay is hidden after 5 seconds if the ad callback has not done it.
            advReduceCor = StartCoroutine(hideOverlayCor());

            AdvController.ShowRewardedAd(onShowReduceAdv);
        }
    }

    private IEnumerator hideOverlayCor()
    {
        yield return new WaitForSeconds(5f);
        LoadingOverlay.Hide();
    }
    
    private void onShowReduceAdv()
    {
        if (advReduceCor != null)
        {
            StopCoroutine(advReduceCor);
        }
        LoadingOverlay.Hide();
        // Reduces the timer of the slot selected when the callback runs, then restarts the
        // countdown from the new end ticks.
        ProfileData.CurrentCar.ReduceUpgradeTimer(DetailUi[_currentChoiseDetailIndex].type);

        long endTime = ProfileData.CurrentCar.GetUpgradeEndTicks(DetailUi[_currentChoiseDetailIndex].type);
        _timerField.initialize(endTime, Localizator.Get("upgrade_timer"));
    }

    public void onClick_skip()
    {
        _purchaseType = PurchaseType.Skip;
        // During a tutorial only the type is recorded and no panel opens.
        if (!Singleton<GameManager>.Instance.IsActiveTutorial)
        {
            PurchasePanel.Show(onClick_yes);
        }
    }

    public void onClick_purchase()
    {
        _purchaseType = PurchaseType.Upgrade;
        if (!Singleton<GameManager>.Instance.IsActiveTutorial && _currentChoiseDetail != null)
        {
            // Details that need no confirmation are bought at once; others go through
            // PurchasePanel with onClick_yes as the callback.
            if (!_currentChoiseDetail.IsConfirmPopupRequired())
            {
                onClick_yes();
            }
            else
            {
                PurchasePanel.Show(onClick_yes);
            }
        }
    }

    public void Purchase(Price price, MoneySource source)
    {
        DataBase.PlayerData datas = ProfileData.Instance.PlayerData;
        // While a tutorial is active nothing is spent and the upgrade is applied regardless of
        // funds.
        if (!Singleton<GameManager>.Instance.IsActiveTutorial && !datas.SpendMoney(price, source))
        {
            NotEnoughMoneyUI.Show(MoneyType.Gold);
            return;
        }
        
        // The analytics value is read after AddUpgrade and the refresh, so it reports the new
        // level; rentType is "upgrade_" plus the slot index, e.g. "upgrade_2".
        ProfileData.CurrentCar.AddUpgrade(DetailUi[_currentChoiseDetailIndex].type);
        ChoiseDetail(_currentChoiseDetailIndex);
        JsonManager.Serialize(true);
        AnalyticsManager.Send(new Analytics_Car()
        {
            carName = ProfileData.CurrentCar.Id,
            playerLevel = ProfileData.Instance.PlayerData.PlayerLevel,
            source = "purchase",
            rentType = "upgrade_" + _currentChoiseDetailIndex,
            value = ProfileData.CurrentCar.GetDetailLevel(DetailUi[_currentChoiseDetailIndex].type)
        });
    }

    /// <summary>
    /// For a fully owned car, this sets the stars and the purchased status, then refreshes the
    /// three stat values as for any other car.
    /// </summary>
    private void AcceptAction()
    {
        CarData recieveAuto = ProfileData.CurrentCar;
        Automobile car = ProfileData.CurrentAuto;
        if(recieveAuto == null || car == null || StatsBar == null)
        {
            // Logs which of the three is null as booleans: "False True False" means only the car
            // definition is missing.
            Debug.LogError("Upgrade_UI: " + (recieveAuto == null) + " " + (car == null) + " " + (StatsBar == null));
            return;
        }
        switch (recieveAuto.RentType)
        {
            case RentType.FULL:
                StatsBar.StarsText.text = string.Format("{0:0.00}", recieveAuto.Stars);
                StatsBar.SetStatus(Localizator.Get("car_is_purchased"), 2);
                break;
            case RentType.RENT:
                // Shows the remaining rent count, e.g. MaxIndexRent 5 and CurrentIndexRent 2 give
                // 3.
                StatsBar.SetStatus(string.Format(Localizator.Get("rent_current"), recieveAuto.MaxIndexRent - recieveAuto.CurrentIndexRent),
                    1);
                break;
            default:
                // The lock shows while PlayerLevel + 1 is below LevelLock: level 4 with lock 6
                // shows it (5 < 6), while lock 5 clears the status.
                if (ProfileData.Instance.PlayerData.PlayerLevel + 1 < car.LevelLock)
                {
                    StatsBar.SetStatus(string.Format(Localizator.Get("level_is_required"), car.LevelLock), 3);
                }
                else
                {
                    StatsBar.SetStatus(string.Empty, 0);
                }

                break;
        }
        // Every rent type reaches this point, so the three base stats and the stars are refreshed
        // in all cases.
        StatsBar.AccelerationValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.ACCELERATION, Singleton<GameManager>.Instance.CurrentCar.Acceleration));
        StatsBar.MaxSpeedValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.MAXSPEED, Singleton<GameManager>.Instance.CurrentCar.MaxSpeed));
        StatsBar.ClutchValue.text = string.Format("{0}", StatsBar.ShowCarParams(StatsBar.TypeCarParams.CLUTCH, Singleton<GameManager>.Instance.CurrentCar.Clutch));
        StatsBar.StarsText.text = string.Format("{0:0.00}", recieveAuto.Stars);
    }

    public static int GetCurrentTear(int current)
    {
        // Six levels per tier: 0–5 give 0, 6–11 give 1.
        return Mathf.FloorToInt(current / 6.0f);
    }

    public static int GetUiTear(int tear, int level)
    {
        // Subtracts the tier from the level: level 13 in tier 2 shows 11.
        return level - tear;
    }

    public static bool IsAnyUpgradeRunning()
    {
        // True as soon as any of the five detail types has a running upgrade; later checks are
        // skipped.
        return
            ProfileData.CurrentCar.UpgradeIsRunning(TypeDetail.Motor) ||
            ProfileData.CurrentCar.UpgradeIsRunning(TypeDetail.Suspension) ||
            ProfileData.CurrentCar.UpgradeIsRunning(TypeDetail.Turbo) ||
            ProfileData.CurrentCar.UpgradeIsRunning(TypeDetail.Wheels) ||
            ProfileData.CurrentCar.UpgradeIsRunning(TypeDetail.Mass);
    }
}
