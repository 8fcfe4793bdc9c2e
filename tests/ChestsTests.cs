/*
 * Drives the chests popup: owned chests open one after another, Premium first and without
 * spending; choosing a chest lists its rewards and price; buying spends and draws three rewards;
 * the free chest waits on Profile.prevFreeCaseTime; cards are taken at rising gold prices; and the
 * rewards list scrolls by itself.
 */
using System;
using System.Linq;
using Stores.JsonTypes.ShopTournament;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChestsTests : SceneTest {
	static ChestsPopup Popup {
		get { return Screens.Find<ChestsPopup>(); }
	}

	/// <summary>
	/// Reads the valueField text of each ChestRewardItemUI under the layout object, in child order.
	/// </summary>
	static string[] Items() {
		Transform layout = Host.Named("layout").transform;
		return Enumerable.Range(0, layout.childCount).Select(i => Host.Get<Text>(layout.GetChild(i).GetComponent<ChestRewardItemUI>(), "valueField").text).ToArray();
	}

	static ChestData Chest(ChestType type) {
		return GameData.Instance.GameDataBase.GetChestByType(type);
	}

	[Fact]
	public void OwnedChestsOpenPremiumFirstWithoutSpendingThenTheNextThenHide() {
		Profile.AddChests(ChestType.General, 1);
		Profile.AddChests(ChestType.Premium, 1);
		Open("chests", 1);
		// With one chest of each kind, the Premium one opens first and leaves the profile, while
		// gold 50 and in-game money 2000 stay.
		Assert.Equal(0, Profile.GetChestsNumber(ChestType.Premium));
		Assert.Equal(1, Profile.GetChestsNumber(ChestType.General));
		Assert.Equal((50, 2000), (Profile.Gold, Profile.InGameMoney));
		Assert.True(Shown("StepShowMyRewards"));
		Assert.Same(Chest(ChestType.Premium), ChestModelController.Chest);
		Assert.Equal(3, Chest(ChestType.Premium).TakenRewards.Length);
		// Hiding, then one second, moves on to the General chest; hiding again with none left
		// closes the popup.
		Popup.hide();
		Host.Run(1);
		Assert.Same(Chest(ChestType.General), ChestModelController.Chest);
		Assert.Equal(0, Profile.GetChestsNumber(ChestType.General));
		Popup.hide();
		Assert.False(Popup.gameObject.activeSelf);
		Assert.False(ChestsPopup.IsShowing);
	}

	[Fact]
	public void ChoosingAChestListsEachKindOfRewardWithItsRangeAndThePrice() {
		Open("chests");
		ChestsPopup.Show();
		Popup.onClick_openChestGold();
		// The gold button picks the Premium chest, priced 20, and shows only the gold button
		// container.
		Assert.Equal("Premium chest", TextOf("chestNameField"));
		Assert.Equal("20", TextOf("goldPrice"));
		Assert.True(Shown("goldButtonContainer"));
		Assert.False(Shown("silverButtonContainer"));
		// A reward shows either a range, such as 5 - 20, or a single number, such as 1000; Premium
		// lists four kinds and Classic three.
		Assert.Equal(new[] { "5 - 20", "1000", "3 - 6", "5" }, Items());
		Popup.onClick_openChestSimple();
		Assert.Equal(new[] { "100 - 300", "2", "1 - 2" }, Items());
		Assert.Equal("500", TextOf("silverPrice"));
		Assert.Equal("Classic chest", TextOf("chestNameField"));
	}

	[Fact]
	public void BuyingSpendsThePriceAndShowsThreeDrawnRewards() {
		Open("chests");
		ChestsPopup.Show();
		Popup.onClick_openChestSimple();
		// The Classic chest costs 500 in-game money, so 2000 - 500 = 1500.
		Popup.onClick_purchaseChest();
		ChestData chest = Chest(ChestType.General);
		Assert.Equal(1500, Profile.InGameMoney);
		// Three distinct rewards are drawn from the chest's list, and the third one fills the
		// third reward item.
		Assert.Equal(3, chest.TakenRewards.Distinct().Count());
		Assert.All(chest.TakenRewards, r => Assert.Contains(r, chest.Rewards));
		Assert.Equal(chest.TakenRewards[2].Value.ToString(), Host.Get<Text>(Host.Get<ChestRewardItemUI[]>(Popup, "myRewards")[2], "valueField").text);
		Assert.True(ChestModelController.IsShown && Shown("StepShowMyRewards"));
		// Three more openings at 500 each spend the remaining 1500; the fourth fails and shows the
		// not-enough-money panel.
		for (int i = 0; i < 4; i++) {
			Popup.onClick_openMore();
		}
		Assert.Equal(0, Profile.InGameMoney);
		Assert.True(Shown("NotEnoughMoneyUI"));
		Assert.Equal("Not enough money", TextOf("message"));
	}

	[Fact]
	public void TheAdChestCountsDownFromTheLastFreeChestAndOpensWithoutSpending() {
		// The last free chest was an hour ago, and the timer shows about 2:59:59, so the wait is
		// four hours; the regex lets a second or two pass.
		Profile.prevFreeCaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3600 * 1000;
		Open("chests");
		ChestsPopup.Show();
		Popup.onClick_openChestGold();
		Assert.Matches("^02:59:5[89]$", TextOf("advButtonTimer"));
		Assert.False(Get<Button>("advButton").interactable);
		// Moving the free chest three more hours back passes the wait, so the button reads Free
		// and can be pressed.
		Profile.prevFreeCaseTime -= 3 * 3600 * 1000;
		Host.Run(1);
		Assert.Equal("Free", TextOf("advButtonTimer"));
		Assert.True(Get<Button>("advButton").interactable);
		// Opening by ad leaves gold at 50 and sets prevFreeCaseTime to now, and the saved profile
		// keeps that value.
		Popup.onClick_purchaseChestAds();
		Assert.Equal(50, Profile.Gold);
		Assert.True(Shown("StepShowMyRewards"));
		Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - Profile.prevFreeCaseTime, -5000, 5000);
		ProfileData.Load();
		Assert.NotEqual(0, Profile.prevFreeCaseTime);
	}

	[Fact]
	public void TakingCardsShowsTheNextPriceAndTheChoiceThenOpenMore() {
		Profile.AddChests(ChestType.Premium, 1);
		Open("chests", 1);
		// One reward of each kind, so that the profile tells which card gave what.
		ChestModelController.Chest.TakenRewards = new[] {
			new ChestReward { Type = GiftType.Money, SubIndex = 0, Value = 1 },
			new ChestReward { Type = GiftType.Money, SubIndex = 1, Value = 10 },
			new ChestReward { Type = GiftType.Detail, SubIndex = 2, Value = 100 },
		};
		// Gives what each reward changed: gold over 50, in-game money over 2000 and details of car
		// 2.
		Func<int[]> gifts = () => new[] { Profile.Gold - 50, Profile.InGameMoney - 2000, Profile.GetDetailByCar(2) };
		// A card taken before the animation is skipped marks no choice.
		ChestModelController.TakeCard(0);
		Assert.Equal(0, Host.Get<Text[]>(Popup, "YourChose").Count(t => t.gameObject.activeSelf));
		Assert.False(Shown("chooseCard"));
		// Skipping, then 0.4 s, lets cards be taken.
		Popup.onClick_skipAnimation();
		Host.Run(0.4f);
		Assert.True(ChestsPopup.CanTakeCards && Shown("chooseCard") && !Shown("skipAnimationButton"));
		// The first card is free: exactly one of the three gifts changes, by one reward's value.
		ChestModelController.TakeCard(1);
		Assert.False(ChestsPopup.CanTakeCards || Shown("chooseCard"));
		Assert.Single(gifts(), g => g != 0);
		Assert.Contains(gifts().Sum(), new[] { 1, 10, 100 });
		Host.Run(1);
		Assert.True(Shown("YourChose[1]") && !Shown("YourChose[0]"));
		// The next price, 5 gold, sits over card 0 at x = 480 / 1920 × 100 = 25.
		Assert.Equal("5", TextOf("CardsPrices[0]"));
		Assert.True(Shown("CardsPrices[0]") && !Shown("CardsPrices[1]"));
		Assert.Equal(480 / 1920f * 100, ((RectTransform) Get<Text>("CardsPrices[0]").transform.parent).anchoredPosition.x);
		Assert.False(Shown("OpenMoreGold"));
		Host.Run(0.6f);
		Assert.True(ChestsPopup.CanTakeCards && Shown("OpenMoreGold") && Shown("backButton") && !Shown("OpenMoreSilver"));
		int[] first = gifts();
		ChestModelController.TakeCard(0);
		Host.Run(1);
		// The second card cost 5, so both[0] += 5 before counting gifts; the next price, 10, moves
		// to card 2.
		Assert.Equal("10", TextOf("CardsPrices[2]"));
		Assert.False(Shown("CardsPrices[0]"));
		int[] both = gifts();
		both[0] += 5;
		Assert.Equal(2, both.Count(g => g != 0));
		Assert.Contains(both.Sum() - first.Sum(), new[] { 1, 10, 100 });
		// The saved profile holds the same gold as after the paid card.
		ProfileData.Load();
		Assert.Equal(Profile.Gold - 50 + 5, both[0]);
		// With 9 gold, the third card at 10 is refused: only the gold set here differs, and no
		// choice shows.
		Profile.Gold = 9;
		Host.Run(1);
		ChestModelController.TakeCard(2);
		Host.Run(1);
		Assert.Equal("Not enough gold", TextOf("message"));
		Assert.Equal(new[] { 9 - 50, both[1], both[2] }, gifts());
		Assert.False(Shown("YourChose[2]"));
	}

	[Fact]
	public void ChestTimerHidesUntilServerTimeThenCountsAndSwaps() {
		Open("chesttimer:1");
		var group = Screens.Find<ChestTimer>().GetComponent<CanvasGroup>();
		// A ServerTime of -1 keeps the timer invisible at alpha 0.
		ChestsPopup.ServerTime = -1;
		Host.Run(2);
		Assert.Equal(0, group.alpha);
		// With the last free chest a minute ago, the timer counts down from about 3:59 at alpha
		// 0.7; prevFreeCaseTime 0 makes it ready, at alpha 1, and swaps the objects.
		Profile.prevFreeCaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60 * 1000;
		ChestsPopup.ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		ChestsPopup.FromUnityTime = Time.time;
		Host.Run(2);
		Assert.Matches("^Free after 03:5[89]:[0-5][0-9]$", TextOf("timerField"));
		Assert.Equal(0.7f, group.alpha, 2);
		Assert.True(Shown("switchObjects[0]") && !Shown("switchObjects[1]"));
		Profile.prevFreeCaseTime = 0;
		Host.Run(2);
		Assert.Equal("Pick up your chest", TextOf("timerField"));
		Assert.Equal(1f, group.alpha, 2);
		Assert.True(Shown("switchObjects[1]") && !Shown("switchObjects[0]"));
	}

	[Fact]
	public void RewardsListScrollsOnItsOwnAndTurnsAtTheEnds() {
		Open("chests");
		ChestsPopup.Show();
		var scroll = Get<ScrollRect>("rewardsScrollRect");
		// While the pointer is over the list, it stays put. After the pointer leaves, it waits at
		// least 0.9 s and then moves about 0.05 per second: near 0.1 at 3 s, near the end by 20.9
		// s, and back near 0.9 two seconds later.
		Popup.onScrollEnter();
		Host.Run(2);
		Assert.Equal(0, scroll.horizontalNormalizedPosition);
		Popup.onScrollExit();
		Host.Run(0.9f);
		Assert.Equal(0, scroll.horizontalNormalizedPosition);
		Host.Run(2.1f);
		Assert.InRange(scroll.horizontalNormalizedPosition, 0.09f, 0.11f);
		Host.Run(17.9f);
		Assert.InRange(scroll.horizontalNormalizedPosition, 0.98f, 1f);
		Host.Run(2.1f);
		Assert.InRange(scroll.horizontalNormalizedPosition, 0.88f, 0.92f);
	}
}
