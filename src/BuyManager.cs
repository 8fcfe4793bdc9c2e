/*
 * Loads money icons from Resources by name: each sprite is at Icons/ plus a MoneyType name, and
 * button variants add a Button_ prefix. Resources.Load gives null when no sprite has that name.
 */
using UnityEngine;

/// <summary>
/// The icons of the kinds of money, from Resources/Icons.
/// </summary>
public class BuyManager {
	public static readonly BuyManager Instance = new BuyManager();

	public Sprite InGameMoney {
		get { return Resources.Load<Sprite>("Icons/" + MoneyType.InGame); }
	}

	public Sprite PriceMoney {
		get { return Resources.Load<Sprite>("Icons/" + MoneyType.Gold); }
	}

	public static Sprite GetPriceIcon(Price price) {
		return Resources.Load<Sprite>("Icons/" + price.MoneyType);
	}

	public static Sprite GetPriceIcon(Trace trace) {
		return Resources.Load<Sprite>("Icons/" + trace.MoneyType);
	}

	public static Sprite GetButtonPriceIcon(Price price) {
		return Resources.Load<Sprite>("Icons/Button_" + price.MoneyType);
	}
}
