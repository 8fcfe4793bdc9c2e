/*
 * Instantiates one offer view from Resources under this object on first use, then reinitializes it
 * with each offer and activates itself.
 */
using UnityEngine;

public class WeekendOfferManager : MonoBehaviour
{
    private WeekendOfferContent content;

    public void Show(WeekendOffer offer)
    {
        if (content == null)
        {
            WeekendOfferContent contentPrefab = Resources.Load<WeekendOfferContent>("WeekendOffer/WeekendOfferContent");
            content = Instantiate(contentPrefab, transform);
        }

        content.Initialize(offer);
        gameObject.SetActive(true);
    }
}
