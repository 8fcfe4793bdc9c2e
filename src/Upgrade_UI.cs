/*
 * Drives a car upgrade screen: one slot per car part shows its level, tier art and whether an
 * upgrade timer is running, and the selected slot drives the price, the timer, the status text and
 * a preview of the stats after upgrading. ChoiseDetail stores the selected slot and calls
 * updateUI, which redraws every slot and, for the selected one, calls acceptAction for the base
 * stat bars and updateCurrentDetail for the preview. The buttons set purchaseType before calling
 * onClick_yes, directly or through PurchasePanel, so that it either skips the timer or calls
 * Purchase. Purchase charges the player, adds the upgrade, redraws and saves the profile.
 * Detail_UI holds one slot's widgets, moves the shared selection marker and loads tier sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core.Interface;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class Upgrade_UI : MonoBehaviour, IPurchaseble
{
    /// <summary>
    /// Width of one UI tier: the end of the shown range is (tier + 1) * 5, so tier 0 ends at 5 and
    /// tier 1 at 10.
    /// </summary>
    public const int TierDeailsNumber = 5;
    /// <summary>
    /// Set in Awake, so it points at the last instance that woke up.
    /// </summary>
    public static Upgrade_UI Instance;
   
    
    public enum PurchaseType
    {
        Upgrade,
        Skip
    }

    /// <summary>
    /// Set by onClick_skip or onClick_purchase before onClick_yes runs, and picks which action
    /// onClick_yes takes.
    /// </summary>
    private PurchaseType purchaseType;
    [SerializeField]
    private RectTransform activeMarker;
    public StatsBar StatsBar;
    public Detail_UI[] Detail_UI;

    private UpgradeDetail currentChoiseDetail;
    private int           currentChoiseDetailIndex;
    /// <summary>
    /// Overwritten for each part inside the updateUI loop, so it only holds the right part's cap
    /// while that iteration runs.
    /// </summary>
    private int           maxDetailLevel;
    private int           currentTear;

    public Image Panel_Purchase;
    public Image CoinImage;
    public Text  PriceText;
    public Text PriceSkip;

    public  Image MaxUp;
    private CarData    Data;

    public UpgradePanels UpgradePanels;

    [SerializeField]
    private Text                upgradeText;
    [SerializeField]
    private Text                chosenUpgradeTime;
    [SerializeField]
    public GameObject                timerPanel;
    [SerializeField]
    private CountdownUI         timerField;
    [SerializeField]
    private Image               btnPurchaseUpgrade;

    void Awake()
    {
        Instance = this;
        Debug.Log("upgrade_ui awake");
    }
    IEnumerator Start()                        
    {
        // The slot index defaults to 0, so the first slot is shown as selected when the screen
        // starts.
        ChoiseDetail(currentChoiseDetailIndex);
        
        // Waiting until the end of the frame lets the first redraw finish before the quest system
        // is told the tutorial can go on.
        yield return new WaitForEndOfFrame();

        if (QuestSystem.QuestManager.Instance != null)
        {
            QuestSystem.QuestManager.Instance.IsReadyTutorial = true;
        }
    }

    // Subscribed on every enable and removed in OnDisable, so an object enabled again still
    // refreshes when an upgrade ends.
    void OnEnable()
    {
        UpgrateTimersManager.onCarUpgraded += updateUI;
    }

    void OnDisable()
    {
        // Pairs with OnEnable so a disabled screen is not redrawn when a timer finishes.
        UpgrateTimersManager.onCarUpgraded -= updateUI;
        PurchasePanel.onPurchased          -= onClick_yes;
        // Clears the preview bars so they do not show stale values when the screen opens again.
        resetTmpSliders();
    }

    public void updateUI()
    {
        // Fetched before acceptAction so updateCurrentDetail, called later in the loop, previews
        // the selected part.
        currentChoiseDetail = ProfileData.CurrentCar.GetDeatilByType(Detail_UI[currentChoiseDetailIndex].type);
        // acceptAction may set a rent or level status; the SetStatus call for the selected slot
        // further down runs after it and replaces that text.
        acceptAction();
        Data       = ProfileData.CurrentCar;
        for (int j = 0; j < Detail_UI.Length; j++)
        {
            var detail = Detail_UI[j];
            var isUpgradeRunning = ProfileData.CurrentCar.UpgradeIsRunning(detail.type);
            // The wheel object on a slot is shown only while that part's upgrade timer is running.
            detail.wheel.SetActive(isUpgradeRunning);

            int indexLvl = 0, secondsBeforeUpgrade = 0, index = 0;
            string textUpgrade = string.Empty;
            Automobile currentCar = GameData.Instance.GameDataBase.GetCarById(Singleton<GameManager>.Instance.CurrentCar.CarId);
            switch (detail.type)
            {
                case TypeDetail.Motor:
                    // The last index in the car's list for this part is the highest level, so the
                    // stored level is clamped into 0..Count-1 before it indexes the list.
                    maxDetailLevel = currentCar.Motor.Count - 1;
                    indexLvl       = Mathf.Clamp(Data.IndexLevelMotor, 0, maxDetailLevel);
                    if (j == currentChoiseDetailIndex)
                    {
                        textUpgrade = Localizator.Get("motor_level");
                    }
                    index = Mathf.Clamp(indexLvl, 0, maxDetailLevel);
                    secondsBeforeUpgrade = currentCar.Motor[index].SecondsBeforeUpgrade;
                    break;

                case TypeDetail.Suspension:
                    maxDetailLevel = currentCar.Suspension.Count - 1;
                    indexLvl       = Mathf.Clamp(Data.IndexLevelSuspension, 0, maxDetailLevel);
                    if (j == currentChoiseDetailIndex)
                    {
                        textUpgrade = Localizator.Get("susponsion_level");
                    }
                    index = Mathf.Clamp(indexLvl, 0, maxDetailLevel);
                    secondsBeforeUpgrade = currentCar.Suspension[index].SecondsBeforeUpgrade;
                    break;

                case TypeDetail.Wheels:
                    maxDetailLevel = currentCar.Wheels.Count - 1;
                    indexLvl       = Mathf.Clamp(Data.IndexLevelWheels, 0, maxDetailLevel);
                    if (j == currentChoiseDetailIndex)
                    {
                        textUpgrade = Localizator.Get("wheels_level");
                    }
                    index = Mathf.Clamp(indexLvl, 0, maxDetailLevel);
                    secondsBeforeUpgrade = currentCar.Wheels[index].SecondsBeforeUpgrade;
                    break;

                case TypeDetail.Mass:
                    maxDetailLevel = currentCar.Mass.Count - 1;
                    indexLvl       = Mathf.Clamp(Data.IndexLevelMass, 0, maxDetailLevel);
                    if (j == currentChoiseDetailIndex)
                    {
                        textUpgrade = Localizator.Get("mass_level");
                    }
                    index = Mathf.Clamp(indexLvl, 0, maxDetailLevel);
                    secondsBeforeUpgrade = currentCar.Mass[index].SecondsBeforeUpgrade;
                    break;

                case TypeDetail.Turbo:
                    maxDetailLevel = currentCar.Turbo.Count - 1;
                    indexLvl       = Mathf.Clamp(Data.IndexLevelTurbo, 0, maxDetailLevel);
                    if (j == currentChoiseDetailIndex)
                    {
                        textUpgrade = Localizator.Get("turbo_level");
                    }
                    index = Mathf.Clamp(indexLvl, 0, maxDetailLevel);
                    secondsBeforeUpgrade = currentCar.Turbo[index].SecondsBeforeUpgrade;
                    break;
            }

            // tear
            currentTear = getCurrentTear(indexLvl);
            int tear = getUITear(currentTear, indexLvl);
            var endUITier = (currentTear + 1) * TierDeailsNumber;
            
            if (j == currentChoiseDetailIndex)
            {
                StatsBar.SetStatus(string.Format(textUpgrade, tear, endUITier), 2);
            }
            
            detail.StarValue.text = tear.ToString();
            detail.Romb.gameObject.SetActive(true);
            detail.UpdateTearSprite(currentTear);

            // At or above the cap the purchase panel is hidden and the MaxUp marker is shown
            // instead.
            bool isMaxLevel = indexLvl >= maxDetailLevel;
            // True at stored levels 5, 11, 17 and so on, the last level of each six-level tier;
            // the button then turns yellow, uses the next-level text and hides the time row.
            bool isLastLevelOfTier = (indexLvl + 1) % 6 == 0 && indexLvl > 0;
                                   
            detail.setActive(j == currentChoiseDetailIndex, activeMarker);

            
            if (j == currentChoiseDetailIndex)
            {
                MaxUp.gameObject.SetActive(isMaxLevel);
                timerPanel.SetActive(isUpgradeRunning);
                
                // The purchase panel and the timer panel exclude each other, and both stay hidden
                // at max level.
                Panel_Purchase.gameObject.SetActive(!isMaxLevel && !isUpgradeRunning);
                
                if (isMaxLevel)
                {
                    resetTmpSliders();
                }
                else if (isUpgradeRunning)
                {
                    var upgradeTicks = ProfileData.CurrentCar.GetUpgradeEndTicks(detail.type);
                    timerField.initialize(upgradeTicks, Localizator.Get("upgrade_timer"));
                    // While a timer runs, the selected slot shows the price to skip it and not the
                    // upgrade price.
                    PriceSkip.text = ProfileData.CurrentCar.GetUpgradeSkipPrice(detail.type).ToString();
                    updateCurrentDetail();
                }
                else
                {
                    if (isLastLevelOfTier)
                    {
                        upgradeText.text = Localizator.Get("get_next_level_detail");
                        chosenUpgradeTime.transform.parent.gameObject.SetActive(false);
                        btnPurchaseUpgrade.color = ButtonColor.Yellow;
                    }
                    else
                    {
                        upgradeText.text = Localizator.Get("upgrade_button");
                        chosenUpgradeTime.transform.parent.gameObject.SetActive(true);
                        btnPurchaseUpgrade.color = ButtonColor.Green;
                    }

                    // Formats the upgrade time as hours:minutes:seconds with at least two digits
                    // each; 3725 seconds gives 01:02:05.
                    chosenUpgradeTime.text = $"{(Mathf.FloorToInt(secondsBeforeUpgrade / 60f / 60f)).ToString("00")}:{(Mathf.FloorToInt(secondsBeforeUpgrade / 60f % 60f)).ToString("00")}:{(Mathf.FloorToInt(secondsBeforeUpgrade % 60f)).ToString("00")}";
                    updateCurrentDetail();
                }
            }
            

            // Runs on every pass of the loop but always writes the same car star value.
            StatsBar.StarsText.text = $"{ProfileData.CurrentCar.Stars:0.00}";
        }
    }

    /// <summary>
    /// Hides the preview layer and zeroes its bars and labels, used at max level and when the
    /// screen is disabled.
    /// </summary>
    private void resetTmpSliders()
    {
        StatsBar.TempAcselerateSlider.value = 0;
        StatsBar.TempMaxSpeedSlider.value   = 0;
        StatsBar.TempClutchSlider.value     = 0;
        StatsBar.TempStats.SetActive(false);
        StatsBar.TempTextAcseleration.text = string.Empty;
        StatsBar.TempTextMaxSpeed.text     = string.Empty;
        StatsBar.TempTextClutch.text       = string.Empty;
    }

    /// <summary>
    /// numberDetail must be a valid index into Detail_UI; it is used to index the array with no
    /// check.
    /// </summary>
    public void ChoiseDetail(int numberDetail)
    {
        currentChoiseDetailIndex = numberDetail;
        currentChoiseDetail      = ProfileData.CurrentCar.GetDeatilByType(Detail_UI[currentChoiseDetailIndex].type);

        updateUI();
    }

    /// <summary>
    /// Relies on currentChoiseDetail being set; updateUI sets it before calling this.
    /// </summary>
    private void updateCurrentDetail()
    {
        var priceCount    = currentChoiseDetail.PriceCount;
        var typeMoney     = currentChoiseDetail.MoneyType;
        var currentStars  = currentChoiseDetail.Stars;
        var tempAcseler   = currentChoiseDetail.Accelerate;
        var tempMaxSpeed  = currentChoiseDetail.MaxSpeed;
        var tempSuspesion = currentChoiseDetail.Suspension;
        // Gold prices use the in-game money icon and every other money type uses the other icon.
        CoinImage.sprite   = typeMoney == MoneyType.Gold ? BuyManager.Instance.InGameMoney : BuyManager.Instance.PriceMoney;
        // The custom format separates digit groups with spaces.
        PriceText.text     = string.Format("{0:### ### ###}", priceCount);

        // Preview bars show the car's current stat plus the selected part's bonus.
        StatsBar.TempAcselerateSlider.value = tempAcseler  + Singleton<GameManager>.Instance.CurrentCar.Acceleration;
        StatsBar.TempMaxSpeedSlider.value   = tempMaxSpeed + Singleton<GameManager>.Instance.CurrentCar.MaxSpeed;
        StatsBar.TempClutchSlider.value     = tempSuspesion + Singleton<GameManager>.Instance.CurrentCar.Clutch;
        StatsBar.TempStarsText.text         = $"{currentStars + ProfileData.CurrentCar.Stars:0.00}";
        StatsBar.StarsText.text             = $"{ProfileData.CurrentCar.Stars:0.00}";

        StatsBar.TempStats.SetActive(true);

        Automobile current = ProfileData.CurrentAuto;
        // The bonus is shown as a percent of 30% of the car model's base stat: a bonus of 3 on a
        // base of 50 gives 3 / 15 * 100 = +20%. Labels stay empty unless the rounded percent is
        // above zero.
        int        tempAllAcceleration  =  Mathf.RoundToInt(tempAcseler / (current.Acceleration * 0.3f) * 100);
        int        tempAllMaxSpeed      = Mathf.RoundToInt(tempMaxSpeed / (current.MaxSpeed * 0.3f) * 100);
        int        tempAllClutch        =  Mathf.RoundToInt(tempSuspesion / (current.Clutch * 0.3f) * 100);


        StatsBar.TempTextAcseleration.text = tempAllAcceleration > 0 ? $"+{tempAllAcceleration}%" : string.Empty;
        StatsBar.TempTextMaxSpeed.text     = tempAllMaxSpeed     > 0 ? $"+{tempAllMaxSpeed}%"    : string.Empty;
        StatsBar.TempTextClutch.text       = tempAllClutch       > 0 ? $"+{tempAllClutch}%"      : string.Empty;
    }

    /// <summary>
    /// Raises one part's stored level index by one unless it has already reached maxLvl, then sets
    /// the flag that marks the car's stars as dirty.
    /// </summary>
    private void upgrageCarData(TypeDetail detailType, int maxLvl)
    {
        switch (detailType)
        {
            case TypeDetail.Motor:
                Data.IndexLevelMotor += Data.IndexLevelMotor < maxLvl ? 1 : 0;
                break;
            case TypeDetail.Suspension:
                Data.IndexLevelSuspension += Data.IndexLevelSuspension < maxLvl ? 1 : 0;
                break;
            case TypeDetail.Wheels:
                Data.IndexLevelWheels += Data.IndexLevelWheels < maxLvl ? 1 : 0;
                break;
            case TypeDetail.Mass:
                Data.IndexLevelMass += Data.IndexLevelMass < maxLvl ? 1 : 0;
                break;
            case TypeDetail.Turbo:
                Data.IndexLevelTurbo += Data.IndexLevelTurbo < maxLvl ? 1 : 0;
                break;
        }
        Data._StarsDirty = true;
    }

    /// <summary>
    /// Confirmation callback that carries out whichever action purchaseType holds.
    /// </summary>
    public void onClick_yes()
    {
        switch (purchaseType)
        {
            case PurchaseType.Skip:
                ProfileData.CurrentCar.SkipUpgradeTimer(Detail_UI[currentChoiseDetailIndex].type);
                break;
            case PurchaseType.Upgrade:
                // Upgrade only goes ahead when a part is selected and GameManager's money check
                // passes.
                if (currentChoiseDetail != null && Singleton<GameManager>.Instance.CheckMoney(currentChoiseDetail, true))
                {
                    Purchase(currentChoiseDetail.PriceCount, currentChoiseDetail.MoneyType, MoneySource.Upgrade);
                }
                break;
        }
    }

    /// <summary>
    /// During the active tutorial no confirmation panel is shown and nothing else happens here.
    /// </summary>
    public void onClick_skip()
    {
        purchaseType = PurchaseType.Skip;

        if (!Singleton<GameManager>.Instance.IsActiveTutorial)
        {
            PurchasePanel.Show(onClick_yes);
        }
    }

    public void onClick_purchase()
    {
        purchaseType = PurchaseType.Upgrade;
        if (!Singleton<GameManager>.Instance.IsActiveTutorial && currentChoiseDetail != null)
        {
            // Gold upgrades go through at once; other money types ask for confirmation through
            // PurchasePanel first.
            if (currentChoiseDetail.MoneyType == MoneyType.Gold)
            {
                onClick_yes();
            }
            else
            {
                PurchasePanel.Show(onClick_yes);
            }
        }
    }

    public void Purchase(int price, MoneyType typeMoney, MoneySource source)
    {
        DataBase.PlayerData Profile = ProfileData.Instance.PlayerData;
        // In the active tutorial the upgrade is added without spending any money.
        if (!Singleton<GameManager>.Instance.IsActiveTutorial)
        {
            if (!Profile.SpendMoney(new Price(price, typeMoney), source))
            {
                NotEnoughMoneyUI.Show(MoneyType.Gold);
                return;
            }
        }
        
        // The upgrade is added only after the money has been spent, and ChoiseDetail then redraws
        // the screen for the new state.
        ProfileData.CurrentCar.AddUpgrade(Detail_UI[currentChoiseDetailIndex].type);

        ChoiseDetail(currentChoiseDetailIndex);

        // Saves the profile right after the change so it is stored along with the spent money.
        JsonManager.Serialize(true);

        // The level sent is read after AddUpgrade, and rentType carries the slot index.
        AnalyticsManager.Send(new Analytics_Car(){carName = ProfileData.CurrentCar.Id, playerLevel = ProfileData.Instance.PlayerData.PlayerLevel, source = "purchase", rentType = "upgrade_" + currentChoiseDetailIndex, value = ProfileData.CurrentCar.GetDetailLevel(Detail_UI[currentChoiseDetailIndex].type)});
    }

    private void acceptAction()
    {
        CarData    current  = ProfileData.CurrentCar;
        Automobile automobile = ProfileData.CurrentAuto;

        // Logs which of the three references is missing as three true/false values and leaves the
        // bars as they are.
        if (current == null || automobile == null || StatsBar == null)
        {
            Debug.LogError("Upgrade_UI: " + (current == null) + " " + (automobile == null) + " " + (StatsBar == null));
            return;
        }

        // A fully owned car reads its bars from GameManager's current car, shows the purchased
        // status and returns early.
        if (current.RentType == RentType.FULL)
        {
            StatsBar.AcselerateSlider.value = Singleton<GameManager>.Instance.CurrentCar.Acceleration;
            StatsBar.MaxSpeedSlider.value   = Singleton<GameManager>.Instance.CurrentCar.MaxSpeed;
            StatsBar.ClutchSlider.value     = Singleton<GameManager>.Instance.CurrentCar.Clutch;
            StatsBar.StarsText.text         = $"{current.Stars:0.00}";
            StatsBar.SetStatus(Localizator.Get("car_is_purchased"), 2);
            return;
        }
        if (current.RentType == RentType.NONE)
        {
            // Cars with rent type NONE show how many rents remain, MaxIndexRent minus
            // CurrentIndexRent.
            StatsBar.SetStatus(string.Format(Localizator.Get("rent_current"), current.MaxIndexRent - current.CurrentIndexRent), 1);
        }
        else if (ProfileData.Instance.PlayerData.PlayerLevel + 1 < automobile.LevelLock)
        {
            StatsBar.SetStatus(string.Format(Localizator.Get("level_is_required"), automobile.LevelLock), 3);
        }
        else
        {
            StatsBar.SetStatus(string.Empty, 0);
        }

        StatsBar.AcselerateSlider.value = current.Acceleration;
        StatsBar.MaxSpeedSlider.value   = current.MaxSpeed;
        StatsBar.ClutchSlider.value     = current.Clutch;
        StatsBar.StarsText.text         = $"{current.Stars:0.00}";
    }

    /// <summary>
    /// Floor of level / 6: 0-5 give 0, 6-11 give 1, 12-17 give 2.
    /// </summary>
    public static int getCurrentTear(int current)
    {
        return Mathf.FloorToInt(current / 6f);
    }

    /// <summary>
    /// Subtracts one for each finished tier, so stored level 6 is shown as 5 and level 12 as 10.
    /// </summary>
    public static int getUITear(int tear, int level)
    {
        return level - tear;
    }
}

/// <summary>
/// One upgrade slot's scene references, serialized so it can be set up in the inspector; its fields
/// are references, so the copies that updateUI takes from the array still change the same objects.
/// </summary>
[Serializable]
public struct Detail_UI
{
    public TypeDetail type;
    public GameObject UnactiveBackground;
    public Image      Romb;
    public Text       StarValue;
    public Image      Detail;
    public GameObject wheel;

    /// <summary>
    /// On selection the marker is reparented beside this slot's background, keeping its anchored
    /// position and scale one. It is set as the first sibling so it draws behind the slot, and the
    /// slot's parent is scaled to 1.05. Deselection shows the plain background and resets that
    /// scale.
    /// </summary>
    public void setActive(bool active, RectTransform activeBackground)
    {
        if (active)
        {
            UnactiveBackground.SetActive(false);
            activeBackground.gameObject.SetActive(true);
            Vector2 pos = activeBackground.anchoredPosition;
            activeBackground.SetParent(UnactiveBackground.transform.parent, true);
            activeBackground.localScale = Vector3.one;
            activeBackground.anchoredPosition = pos;
            activeBackground.SetAsFirstSibling();
            activeBackground.parent.localScale = new Vector3(1.05f, 1.05f, 1.05f);
        }
        else
        {
            UnactiveBackground.SetActive(true);
            UnactiveBackground.transform.parent.localScale = Vector3.one;
        }
    }

    public void UpdateTearSprite(int tear)
    {
        // Sprite names are the part type, an underscore and the tier number, loaded from Details
        // in Resources.
        var spriteName = type.ToString() + "_" + tear;

        // A load happens only when the current sprite is missing or has a different name, so
        // redrawing the same tier does not reload it.
        if (Detail.sprite == null || Detail.sprite.name != spriteName)
        {
            var path =  $"Details/{spriteName}";
            Detail.sprite =  Resources.Load<Sprite>(path);            
        }

        // The tier badge uses a second sprite per tier number, loaded only when its name changes
        // in the same way.
        var spriteName2 = "UPGRADE_LEVEL_" + tear;
        
        if (Romb.sprite == null || Romb.sprite.name != spriteName2)
        {
            var path      = $"Details/{spriteName2}";
            Romb.sprite =  Resources.Load<Sprite>(path);              
        }        
    }
}
