using Stores.JsonTypes.ShopTournament;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward of a chest: a taken reward with its value, or a kind of reward with the lowest and
/// highest value it can have.
/// </summary>
public class ChestRewardItemUI : MonoBehaviour {
	[SerializeField] Text valueField;
	[SerializeField] Image icon;
	[SerializeField] GameObject divider;

	public void initialize(ChestData chest, int index, bool taken, ChestsPopup popup, int[] values, bool last) {
		ChestReward reward = taken ? chest.TakenRewards[index] : chest.Rewards[index];
		if (values == null || values[0] == values[1]) {
			valueField.text = (values == null ? reward.Value : values[0]).ToString();
		} else {
			valueField.text = string.Format("{0} - {1}", values[0], values[1]);
		}
		if (reward.Type == GiftType.Detail) {
			icon.sprite = reward.GetDetailCarIcon();
		} else {
			icon.sprite = BuyManager.GetPriceIcon(new Price(reward.Value, reward.SubIndex == 0 ? MoneyType.Gold : MoneyType.InGame));
		}
		divider.SetActive(!last);
		gameObject.SetActive(true);
	}
}
