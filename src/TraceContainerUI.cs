/*
 * Shows one track card on a map-selection list: it reads the track record and the player's profile
 * for traceId, then sets the lock state, level or direction text, reward, fuel cost, best place
 * and a buy or upgrade button. The card is refreshed by updateUI, which runs from OnEnable, from
 * Activate and after a successful upgrade, so every view change goes through that one method.
 * Clicks either pass the card to MapSelectionUI.ChooseMap or start an upgrade purchase.
 * GarageCounters is a small serializable pair of a string ID and a Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TraceContainerUI : MonoBehaviour
{
    public Image Image_race;
    public Image Image_opt;
    public Image Image_money;

    [SerializeField]
    private Image buttonBackground;
    public Text Text_traceName;
    public Text Text_button_price;
    public Text Text_button_name;
    public Text Text_reward;
    public Text Text_message;
    public Text Text_Fuel;

    [SerializeField]
    private Image borderImage;

    // For Upgrades
    [SerializeField]
    private Button purchaseButton;
    [SerializeField]
    private Text status;
    [SerializeField]
    private Text place;
    [SerializeField]
    private GameObject lockObject;
    [SerializeField]
    private GameObject[] objectForDisableInTutor;

    // For deactivating map gameobjects to decrease rendering time
    [SerializeField]
    private GameObject[] objectsForSingleMode;

    /// <summary>
    /// Its alpha marks ownership: 1 when the track is purchased, 0.8 when it is not.
    /// </summary>
    [SerializeField]
    private CanvasGroup objectsForDisabling;

    /// <summary>
    /// Key for every lookup here: scene name, the track record, level, price, best result and
    /// purchase state.
    /// </summary>
    public int traceId;

    /// <summary>
    /// Ids come in pairs that share a scene, so 9 and 10 both give "Track_SF"; any id outside 1 to
    /// 12, including 0, falls back to "My_".
    /// </summary>
    public string TraceSceneName
    {
        get
        {
            switch (traceId)
            {
                case 1:
                case 2:
                    return "My_";
                case 3:
                case 4:
                    return "Track_Barja_001";
                case 5:
                case 6:
                    return "Track_Aquarium";
                case 7:
                case 8:
                    return "Stadium";
                case 9:
                case 10:
                    return "Track_SF";
                case 11:
                case 12:
                    return "trace_Serpantine";
                default:
                    return "My_";
            }
        }
    }

    public void onClick()
    {
        MapSelectionUI.ChooseMap(traceId, this);
    }

    /// <summary>
    /// An owned track starts the upgrade flow; an unowned one is handed to ChooseMap, the same as a
    /// plain click. The price is checked here before any payment step, and a Gold price upgrades at
    /// once while any other money type first opens PurchasePanel with onPurchaseUpgrade as its
    /// callback.
    /// </summary>
    public void onClick_purchase()
    {
        if (ProfileData.Instance.PlayerData.purchasedTraces.Contains(traceId))
        {
            var price = ProfileData.Instance.PlayerData.getTrackUpgradePrice(traceId);
            if (ProfileData.Instance.PlayerData.CheckMoney(price.PriceCount, price.MoneyType))
            {
                if (price.MoneyType == MoneyType.Gold)
                {
                    onPurchaseUpgrade();
                }
                else
                {
                    PurchasePanel.Show(onPurchaseUpgrade);
                }
            }
            else
            {
                NotEnoughMoneyUI.Show(price.MoneyType);
            }
        }
        else
        {
            MapSelectionUI.ChooseMap(traceId, this);
        }
    }

    /// <summary>
    /// Redraws the card only when upgradeTrack reports success; a false result shows the
    /// not-enough-money panel for Gold whatever the price's money type was.
    /// </summary>
    private void onPurchaseUpgrade()
    {
        if (ProfileData.Instance.PlayerData.upgradeTrack(traceId))
        {
            updateUI();
        }
        else
        {
            NotEnoughMoneyUI.Show(MoneyType.Gold);
        }
    }

    private void OnEnable()
    {
        updateUI();
    }

    /// <summary>
    /// Later steps override earlier ones: the ownership branch sets the button, then the tutorial
    /// and mode checks at the end may hide parts again.
    /// </summary>
    private void updateUI()
    {
        var typegame = Regulation.Instance.GetTypeGame();
        Trace trace = GameData.Instance.GameDataBase.GetTraceById(traceId);

        int traceLvl = ProfileData.Instance.PlayerData.getTrackLevel(traceId);
        // Рекорд
        int[] traceResults = trace.GetResults(traceLvl);

        // Training modes scale the gold reward by TrainingModeScoreFactor and the cast truncates,
        // so 1000 with a factor of 0.25 shows 250.
        if (typegame == TypeGame.TRAINING_DRIFT || typegame == TypeGame.TRAINING_TIME)
        {
            traceResults[(int)ResultCash.Gold] = (int)(traceResults[(int)ResultCash.Gold] * GameData.Instance.GameDataBase.TrainingModeScoreFactor);
        }

        Text_reward.text = traceResults[(int)ResultCash.Gold].ToString();

        // Modes not listed here leave the fuel text as it was.
        switch (typegame)
        {
            case TypeGame.DRIFT:
            case TypeGame.TIME:
            {
                Text_Fuel.text = "1";
            }
            break;
            case TypeGame.TRAINING_DRIFT:
            case TypeGame.TRAINING_TIME:
            {
                Text_Fuel.text = "0";
            }
            break;
        }

        // If purchased
        if (ProfileData.Instance.PlayerData.purchasedTraces.Contains(traceId))
        {
            objectsForDisabling.alpha = 1f;
            lockObject.SetActive(false);
            borderImage.color = new Color(0, 138.0f / 255f, 1);
            place.transform.parent.gameObject.SetActive(true);
            // The stored best result is shown plus one, so a stored 0 reads as place 1.
            place.text = (ProfileData.Instance.PlayerData.getTrackBestResult(traceId) + 1).ToString();

            switch (typegame)
            {
                case TypeGame.DRIFT:
                case TypeGame.TIME:
                case TypeGame.BET_TIME:
                case TypeGame.BET_DRIFT:
                case TypeGame.TRAINING_DRIFT:
                case TypeGame.TRAINING_TIME:
                {
                    status.transform.parent.gameObject.SetActive(true);
                }
                break;
                default:
                {
                    status.transform.parent.gameObject.SetActive(false);
                    break;
                }
            }


                // Bet modes show whether the track runs reversed; every other mode shows the level
                // as traceLvl + 1 out of the number of upgrades, so level 0 of 3 reads as 1 of 3.
                if (typegame == TypeGame.BET_TIME || typegame == TypeGame.BET_DRIFT)
            {
                if (trace.IsReversed)
                {
                    status.text = Localizator.Get("trace_reverse");
                }
                else
                {
                    status.text = Localizator.Get("trace_standart");
                }
            }
            else
            {
                status.text = string.Format(Localizator.Get("map_selection_track_level"), traceLvl + 1, trace.Upgrades.Length);
            }

            // Upgradable and opened shows the priced upgrade button; upgradable but not opened
            // shows the take-first-place hint; not upgradable shows the max-upgrade message with
            // the button hidden.
            if (ProfileData.Instance.PlayerData.isTrackUpgradable(trace.Id))
            {
                if (ProfileData.Instance.PlayerData.isTrackUpgradeOpened(trace.Id))
                {
                    Text_message.gameObject.SetActive(false);

                    purchaseButton.gameObject.SetActive(true);
                    purchaseButton.interactable = true;
                    purchaseButton.gameObject.SetActive(true);

                    var upgradePrice = ProfileData.Instance.PlayerData.getTrackUpgradePrice(trace.Id);
                    // The custom format groups digits in threes separated by spaces.
                    Text_button_price.text = string.Format("{0:### ### ###}", upgradePrice.PriceCount);
                    Text_button_name.text = Localizator.Get("upgrade_button");
                    Image_money.sprite = BuyManager.GetPriceIcon(upgradePrice);
                    buttonBackground.color = ButtonColor.Yellow;
                }
                else
                {
                    purchaseButton.gameObject.SetActive(false);

                    Text_message.gameObject.SetActive(true);
                    Text_message.text = Localizator.Get("map_selection_take_first_place");
                }
            }
            else
            {
                purchaseButton.gameObject.SetActive(false);

                Text_message.gameObject.SetActive(true);
                Text_message.text = Localizator.Get("map_selection_max_upgrade");
                purchaseButton.interactable = false;
                purchaseButton.gameObject.SetActive(false);
            }
        }
        else
        {
            // Unowned tracks show the lock, hide the place and offer a green buy button priced
            // from the track record itself rather than from an upgrade price.
            objectsForDisabling.alpha = .8f;
            place.transform.parent.gameObject.SetActive(false);
            lockObject.SetActive(true);
            borderImage.color = new Color(1, 0, 53f / 255.0f);
            status.text = Localizator.Get("does_not_purchased");


            Text_message.gameObject.SetActive(false);
            purchaseButton.interactable = true;
            purchaseButton.gameObject.SetActive(true);
            Image_money.gameObject.SetActive(true);
            Image_money.sprite = BuyManager.GetPriceIcon(trace);
            Text_button_price.text = string.Format("{0:### ### ###}", trace.PriceCount);
            Text_button_name.text = Localizator.Get("buy");
            buttonBackground.color = ButtonColor.Green;
        }
        Text_traceName.text = Localizator.Get(trace.Name);

        // Cards at odd sibling positions hide their name, so in a list only the first, third and
        // later even-indexed cards show it.
        if (transform.GetSiblingIndex() % 2 == 1)
        {
            Text_traceName.gameObject.SetActive(false);
        }

        // Layouts are forced to update first so the rect height read below is current; the width
        // then follows the height, for example a height of 500 gives about 329.5.
        Canvas.ForceUpdateCanvases();
        GetComponent<LayoutElement>().preferredWidth = (transform as RectTransform).rect.height * 0.6590397f;


        // During the tutorial the listed objects are switched off; null entries in the array are
        // skipped.
        if (Singleton<GameManager>.Instance.IsActiveTutorial)
        {
            foreach (var item in objectForDisableInTutor)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }

        // Only the DRIFT, TIME and training modes keep the single-mode objects; every other mode
        // disables them and re-shows the button background when the track is unowned or has an
        // opened upgrade.
        switch (typegame)
        {
            case TypeGame.DRIFT:
            case TypeGame.TIME:
            case TypeGame.TRAINING_DRIFT:
            case TypeGame.TRAINING_TIME:
                {
                }
                break;
            default:
                {
                    foreach (var item in objectsForSingleMode)
                    {
                        item.SetActive(false);
                    }
                }
                if (!ProfileData.Instance.PlayerData.purchasedTraces.Contains(traceId)
                    || (ProfileData.Instance.PlayerData.isTrackUpgradable(traceId) && ProfileData.Instance.PlayerData.isTrackUpgradeOpened(traceId)))
                {
                    buttonBackground.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Public entry point for callers to redraw the card outside of OnEnable.
    /// </summary>
    public void Activate()
    {
        updateUI();
    }
}

/// <summary>
/// Serializable so Unity can store and show the ID and Text pair on a component.
/// </summary>
[System.Serializable]
public class GarageCounters
{
    public string ID;
    public Text body;

    /// <summary>
    /// Sets only the ID; body is left for assignment elsewhere.
    /// </summary>
    public GarageCounters(string id)
    {
        ID = id;
    }
}
