/*
 * Displays one weekend offer and its countdown. Initialize copies reward values into fixed text
 * slots and the car icon and fills the description, while a null offer destroys the object.
 * LateUpdate refreshes the remaining time once a second while the offer runs and is not purchased
 * for its week, and deactivates the object otherwise. With initializeOnStart, Start takes the
 * offer from OffersButtonsController and hides itself when none is set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WeekendOfferContent : MonoBehaviour
{
    [SerializeField] private Image[] imagesFields;
    [SerializeField] private Text[] valuesFields;

    [SerializeField] private Image carImage;

    [SerializeField] private Text timerField;
    [SerializeField] private Text description;

    private WeekendOffer offer;

    [SerializeField] private bool initializeOnStart;

    /// <summary>
    /// Starts above one second so the first LateUpdate with an offer writes the timer at once.
    /// </summary>
    private float timeFromLastUpdate = 999f;

    private void Start()
    {
        if (initializeOnStart)
        {
            if (OffersButtonsController.WeekendOfferData != null)
            {
                Initialize(OffersButtonsController.WeekendOfferData);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    public void Initialize(WeekendOffer offer)
    {
        if (offer != null)
        {
            this.offer = offer;
            // Slot 2 gets the detail count, slot 0 money with SubIndex 0 and slot 1 any other
            // money; other reward types are ignored, and a slot missing from valuesFields is
            // skipped.
            foreach (Reward reward in offer.rewards)
            {
                switch (reward.Type)
                {
                    case GiftType.Detail:
                        if (valuesFields != null && valuesFields.Length > 2)
                        {
                            valuesFields[2].text = reward.Value.ToString();
                        }
                        carImage.sprite = reward.GetDetailCarIcon();
                        break;
                    case GiftType.Money:
                        if (reward.SubIndex == 0)
                        {
                            if (valuesFields != null && valuesFields.Length > 0)
                            {
                                valuesFields[0].text = reward.Value.ToString();
                            }
                        }
                        else
                        {
                            if (valuesFields != null && valuesFields.Length > 1)
                            {
                                valuesFields[1].text = reward.Value.ToString();
                            }
                        }

                        break;
                }
            }

            if (description != null)
            {
                description.text = string.Format(Localizator.Get("weekend_offer_description"),
                    GameData.Instance.GameDataBase.GetGooglePlayProduct(999).Price);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void LateUpdate()
    {
        // Without an offer the delta is zero, but the offer check below still fails, so the object
        // deactivates until an offer is set.
        TimeSpan delta = offer != null ? offer.GetRemainingTime() : TimeSpan.Zero;
        if (offer != null && (delta.TotalSeconds >= 0 && !ProfileData.Instance.PlayerData.WeekendOfferPurchased(offer.weekId)))
        {
            timeFromLastUpdate += Time.deltaTime;
            if (timeFromLastUpdate >= 1.0f)
            {
                timeFromLastUpdate = 0.0f;
                if (description != null)
                {
                    // A present description selects the localized format, otherwise plain
                    // hh:mm:ss. Hours use TotalHours, so 1 day 6 h 5 min 9 s reads 30:05:09.
                    timerField.text = string.Format(Localizator.Get("offer_time"), (int)delta.TotalHours, delta.Minutes, delta.Seconds);
                }
                else
                {
                    timerField.text = string.Format("{0:00}:{1:00}:{2:00}", (int)delta.TotalHours, delta.Minutes, delta.Seconds);
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void onClick_openPopup()
    {
        WeekendOfferContent contentPrefab = Resources.Load<WeekendOfferContent>("WeekendOffer/WeekendOfferPopup");
        // Opens a popup copy from Resources under the nearest parent Canvas, drawn last so it sits
        // on top, showing the same offer.
        WeekendOfferContent popup = Instantiate(contentPrefab, gameObject.GetComponentInParent<Canvas>().transform);
        popup.transform.SetAsLastSibling();
        popup.Initialize(offer);
    }

    public void onClick_openBank()
    {
        // Destroy takes effect at the end of the frame, so the bank button is still invoked.
        Destroy(gameObject);
        UIPanelController.Instance.BankPlus.onClick.Invoke();
    }
}
