/*
 * Checks track cards and the race clock: a bought card's fields, a locked card's price and
 * colours, upgrades after a first place up to level 3, training and bet modes, buying and
 * choosing, and the frozen start before CCounter's events fill the timer texts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TrackTests : SceneTest {
	static TraceContainerUI Card {
		get { return Screens.Find<TraceContainerUI>(); }
	}

	/// <summary>
	/// Resets the host before opening, so the next card starts in a fresh scene.
	/// </summary>
	static void Reopen(string screen) {
		Host.Reset();
		Open(screen);
	}

	[Fact]
	public void BoughtAndLockedCardsShowTheirState() {
		Open("track:1");
		Assert.Equal(("City", "Level 1 of 3", "0", "1000", "1"), (TextOf("Text_traceName"), TextOf("status"), TextOf("place"), TextOf("Text_reward"), TextOf("Text_Fuel")));
		Assert.True(Shown("place") && !Shown("lockObject"));
		Assert.Equal(1f, Get<CanvasGroup>("objectsForDisabling").alpha);
		Assert.Equal(new Color(0, 138f / 255f, 1), Get<Image>("borderImage").color);
		Assert.Equal(100 * 0.6590397f, Get<LayoutElement>("TraceContainerUI").preferredWidth, 3);
		Reopen("track:3");
		// Track 3 is locked; its price, 3000, shows with a leading space and a space between
		// thousands.
		Assert.Equal(("Not purchased", "Buy", " 3 000"), (TextOf("status"), TextOf("Text_button_name"), TextOf("Text_button_price")));
		Assert.True(Shown("purchaseButton") && Shown("lockObject") && !Shown("place"));
		Assert.Equal(new Color(1, 0, 53f / 255f), Get<Image>("borderImage").color);
		Assert.Equal(ButtonColor.Green, Get<Image>("buttonBackground").color);
		Assert.Equal(0.8f, Get<CanvasGroup>("objectsForDisabling").alpha);
	}

	[Fact]
	public void TheUpgradeOpensAfterFirstPlaceUntilTheLastLevel() {
		Open("track:1");
		Assert.Equal("Take first place to upgrade", TextOf("Text_message"));
		Assert.False(Shown("purchaseButton"));
		// A best result of 0 counts as first place, which opens the upgrade for 400 in-game money.
		Profile.TrackBestResults[1] = 0;
		Card.Activate();
		Assert.Equal(("  400", "Upgrade", "InGame"), (TextOf("Text_button_price"), TextOf("Text_button_name"), Get<Image>("Image_money").sprite.name));
		Assert.True(Shown("purchaseButton") && !Shown("Text_message"));
		// TrackLevels is zero-based: 2 is the third of three levels, so no upgrade remains.
		Profile.TrackLevels[1] = 2;
		Card.Activate();
		Assert.Equal(("Last level reached", "Level 3 of 3"), (TextOf("Text_message"), TextOf("status")));
		Assert.False(Shown("purchaseButton"));
	}

	[Fact]
	public void TrainingHalvesTheRewardOnceAndBetModesTellTheDirection() {
		Open("track:1:TRAINING_TIME");
		// Activating twice halves the reward only once, 1000 to 500; fuel shows 0, and the stored
		// result stays 1000.
		Card.Activate();
		Card.Activate();
		Assert.Equal(("500", "0"), (TextOf("Text_reward"), TextOf("Text_Fuel")));
		Assert.Equal(1000, GameData.Instance.GameDataBase.GetTraceById(1).GetResults(0)[0]);
		Profile.purchasedTraces.Add(2);
		// Under BET_TIME, track 2 reads Reverse; under BET_DRIFT, track 1 reads Standard.
		Reopen("track:2:BET_TIME");
		Assert.Equal("Reverse", TextOf("status"));
		Assert.False(Shown("objectsForSingleMode[0]"));
		Reopen("track:1:BET_DRIFT");
		Assert.Equal("Standard", TextOf("status"));
	}

	[Fact]
	public void UpgradingATrackSpendsAndRaisesItsLevel() {
		Profile.TrackBestResults[1] = 0;
		Open("track:1");
		// The upgrade asks first; after yes, 2000 - 400 = 1600, and level 1 raises the reward to
		// 1500.
		Card.onClick_purchase();
		Assert.Equal(2000, Profile.InGameMoney);
		Screens.Press("PurchasePanel.onClick_yes");
		Assert.Equal((1600, 1), (Profile.InGameMoney, Profile.getTrackLevel(1)));
		Assert.Equal(("Level 2 of 3", "1500"), (TextOf("status"), TextOf("Text_reward")));
		Assert.Equal("Take first place to upgrade", TextOf("Text_message"));
		// The next upgrade takes gold without asking: 50 - 8 = 42.
		Profile.TrackBestResults[1] = 0;
		Card.onClick_purchase();
		Assert.Equal((42, 2), (Profile.Gold, Profile.getTrackLevel(1)));
		Profile.TrackLevels[1] = 0;
		Profile.TrackBestResults[1] = 0;
		// 399 is one short of 400, so the level stays 0.
		Profile.InGameMoney = 399;
		Card.onClick_purchase();
		Assert.True(Shown("NotEnoughMoneyUI"));
		Assert.Equal(0, Profile.getTrackLevel(1));
	}

	[Fact]
	public void ALockedTrackIsBoughtAndABoughtOneChosen() {
		Open("track:2");
		// Buying track 2 needs no confirmation: 2000 - 1500 = 500, and the saved profile has it.
		Card.onClick_purchase();
		Assert.Equal(500, Profile.InGameMoney);
		Assert.Equal("Level 1 of 3", TextOf("status"));
		ProfileData.Load();
		Assert.Contains(2, Profile.purchasedTraces);
		// A bought card sets the current trace and loads the My_ scene; an unaffordable locked
		// card shows the shortage panel instead.
		Card.onClick();
		Assert.Equal((2, "My_"), (Singleton<GameManager>.Instance.CurrentTraceId, SceneManager.LoadedSceneName));
		Reopen("track:3");
		Card.onClick();
		Assert.True(Shown("NotEnoughMoneyUI"));
		Assert.DoesNotContain(3, Profile.purchasedTraces);
	}

	[Fact]
	public void TheRaceClockStartsAfterTheFrozenStartAndItsEventsReachTheTexts() {
		Open("racetimer:3");
		Assert.Equal("03:10:00", TextOf("TimerText"));
		Assert.Equal(3, Regulation.Instance.Laps);
		// After 1 s the start animation gets Go and the car is frozen; the freezes lift between
		// 3.9 and 4.1 s, and the clock starts within the next second.
		Host.Run(1);
		Assert.Equal("Go", Get<Animator>("startAnimation").LastTrigger);
		var body = Get<Rigidbody>("RCC_CarControllerV3");
		Assert.Equal(RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ, body.constraints);
		Host.Run(2.9f);
		Assert.NotEqual(RigidbodyConstraints.None, body.constraints);
		Host.Run(0.2f);
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Assert.False(Regulation.Instance.IsTimeStart);
		Host.Run(1);
		Assert.True(Regulation.Instance.IsTimeStart);
		Assert.False(Get<Text>("StartTimer").enabled);
		// 61.2 s later the texts read 01 and 01; the millisecond text may be 10, 20 or 30, since
		// the clock's start falls between frames.
		Host.Run(61.2f);
		Assert.Equal(("01", "01"), (TextOf("CurrentTimerTextMinutes"), TextOf("CurrentTimerTextSeconds")));
		Assert.Matches("^[1-3]0$", TextOf("CurrentTimerTextMSeconds"));
		UITimeCounter.Instance.ShowFinishText();
		Assert.Equal("Go", Get<Animator>("finishAnimation").LastTrigger);
	}

	[Fact]
	public void TheTrackTutorialStartsTheClockOnDemand() {
		// In the track tutorial no start animation plays until TutorialStart, after which the
		// clock runs within 5 s.
		QuestSystem.QuestManager.Instance.IsTraceTutorial = true;
		Open("racetimer:1", 6);
		Assert.Null(Get<Animator>("startAnimation").LastTrigger);
		UITimeCounter.Instance.TutorialStart();
		Host.Run(5);
		Assert.True(Regulation.Instance.IsTimeStart);
		UITimeCounter.Instance.AnimFinish();
		Assert.Equal("Go", Get<Animator>("finishAnimation").LastTrigger);
	}
}
