using UnityEngine;

/// <summary>
/// The garage's offer buttons; WeekendOfferData is this week's offer once the offers server has
/// sent it.
/// </summary>
public class OffersButtonsController : MonoBehaviour {
	public static WeekendOffer WeekendOfferData;
}
