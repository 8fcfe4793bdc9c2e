using DataBase;
using Stores.JsonTypes.ShopTournament;
using UnityEngine;

/// <summary>
/// The chest and its three cards. Their 3D drawing is not done here (a renderer stand-in); this
/// keeps what the popup asks of them: the chest shown, which reward lies under each card, the
/// cards' places on the screen, and an opening that ends after OpeningSeconds or when it is
/// skipped. A card is taken with TakeCard, as a tap on it would: it pays for the card and gives
/// its reward.
/// </summary>
public static class ChestModelController {
	const float OpeningSeconds = 3f;

	static int[] cardsOrder = { 0, 1, 2 };
	static bool[] takenCards = new bool[3];
	static int takenCount;
	static float openedAt;
	static bool skipped;

	public static ChestData Chest { get; private set; }
	public static bool IsShown { get; private set; }
	public static bool PricesShown { get; private set; }
	public static RenderTexture Texture { get; private set; }

	public static void Reset() {
		Chest = null;
		cardsOrder = new[] { 0, 1, 2 };
		takenCards = new bool[3];
		takenCount = 0;
		skipped = false;
	}

	public static void Hide() {
		IsShown = false;
	}

	public static void Show(ChestData chest, RenderTexture texture) {
		Reset();
		Chest = chest;
		Texture = texture;
		IsShown = true;
		PricesShown = true;
		openedAt = Time.time;
	}

	public static void SetTexture(RenderTexture texture) {
		Texture = texture;
	}

	public static bool IsAnimationOver() {
		return skipped || Time.time - openedAt >= OpeningSeconds;
	}

	public static void SkipAnimation() {
		skipped = true;
	}

	public static void ResetAnimationsSpeed() {
		skipped = false;
	}

	public static void RandomizeCards() {
		Utils.reshuffle(cardsOrder);
	}

	public static void DisablePrices() {
		PricesShown = false;
	}

	/// <summary>
	/// Cards stand side by side across the middle of the screen.
	/// </summary>
	public static Vector2 GetCardScreenPosition(int card) {
		return new Vector2(Screen.width * (card + 1) / 4f, Screen.height / 2f);
	}

	public static void TakeCard(int card) {
		if (!ChestsPopup.CanTakeCards || Chest == null || takenCards[card]) {
			return;
		}
		// The first card is free; each later one costs the price that the popup shows on it.
		PlayerData profile = ProfileData.Instance.PlayerData;
		Price price = takenCount > 0 ? Chest.CardsPrices[takenCount - 1] : null;
		if (price != null && !profile.SpendMoney(price, MoneySource.Unknown)) {
			NotEnoughMoneyUI.Show(price.MoneyType);
			return;
		}
		Reward reward = Chest.TakenRewards[cardsOrder[card]];
		if (reward.Type == GiftType.Detail) {
			profile.Details[reward.SubIndex] = profile.GetDetailByCar(reward.SubIndex) + reward.Value;
		} else if (reward.SubIndex == 0) {
			profile.Gold += reward.Value;
		} else {
			profile.InGameMoney += reward.Value;
		}
		JsonManager.Serialize(true);
		takenCards[card] = true;
		takenCount++;
		ChestsPopup.HideChooseCardTip();
		((ChestsPopup) Object.FindObjectOfType(typeof(ChestsPopup))).DelayedPriceUpdate(card, takenCount, Chest);
		ChestsPopup.PauseCanTake();
	}
}
