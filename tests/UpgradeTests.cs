/*
 * Checks the car upgrade screen: each part's level, tier, price and time and the stats preview,
 * tiers of five levels up to the maximum, the marker, buying with money or details, timers that
 * end, skip or shorten, where finding details leads, the ownership status, and Upgrade_UI working
 * through the same profile.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : SceneTest {
	static UpgradeUi Screen {
		get { return Screens.Find<UpgradeUi>(); }
	}

	/// <summary>
	/// The current car's data, which the screen reads and changes.
	/// </summary>
	static CarData Car {
		get { return ProfileData.CurrentCar; }
	}

	[Fact]
	public void ThePartsShowLevelTierPriceTimeAndTheStatsPreview() {
		Open("upgrade");
		// Level 0 of 5 is the first tier; the motor costs 300 and takes 10 minutes.
		Assert.Equal("Motor level 0 of 5", TextOf("Status[2]"));
		Assert.Equal("Motor_0", Get<Image>("DetailUi[0].Detail").sprite.name);
		Assert.Equal("UPGRADE_LEVEL_0", Get<Image>("DetailUi[4].Romb").sprite.name);
		Assert.Equal("  300", TextOf("PriceText"));
		Assert.Equal("00:10:00", TextOf("_chosenUpgradeTime"));
		Assert.Equal("Upgrade", TextOf("_upgradeText"));
		Assert.True(Shown("PanelPurchase") && Shown("MoneyContainer") && !Shown("DetailsContainer") && !Shown("TimerPanel") && !Shown("MaxUp"));
		Assert.Equal(("40", "+2", "+3", "0.20"), (TextOf("AccelerationValue"), TextOf("TempTextAcseleration"), TextOf("TempTextMaxSpeed"), TextOf("TempStarsText")));
		// At motor level 3 the part costs details: 1 is held of the 3 needed, so the shortage
		// shows instead of money.
		Car.IndexLevelMotor = 3;
		Profile.Details[1] = 1;
		Screen.ChoiseDetail(0);
		Assert.Equal("1 / 3", TextOf("DetailsCountField"));
		Assert.True(Shown("DetailsContainer") && Shown("DetailsNotEnough") && !Shown("MoneyContainer"));
	}

	[Fact]
	public void TiersTheirLastLevelAndTheMaximumLevel() {
		// Level 5 ends the first tier: the button asks for the next level, in yellow and with no
		// time.
		Car.IndexLevelMotor = 5;
		Open("upgrade");
		Assert.Equal(("5", "Motor level 5 of 5"), (TextOf("DetailUi[0].StarValue"), TextOf("Status[2]")));
		Assert.Equal("Get next level", TextOf("_upgradeText"));
		Assert.False(Shown("_chosenUpgradeTime"));
		Assert.Equal(ButtonColor.Yellow, Get<Image>("_btnPurchaseUpgrade").color);
		// Level 6 starts tier 1, with star value 5, level 5 of 10 and the tier 1 sprites.
		Car.IndexLevelMotor = 6;
		Screen.UpdateUi();
		Assert.Equal(("5", "Motor level 5 of 10"), (TextOf("DetailUi[0].StarValue"), TextOf("Status[2]")));
		Assert.Equal("Motor_1", Get<Image>("DetailUi[0].Detail").sprite.name);
		Assert.Equal("UPGRADE_LEVEL_1", Get<Image>("DetailUi[0].Romb").sprite.name);
		Assert.True(Shown("_chosenUpgradeTime"));
		// At level 7 the maximum panel shows, the purchase panel and preview hide, and
		// acceleration reads 57.
		Car.IndexLevelMotor = 7;
		Screen.UpdateUi();
		Assert.True(Shown("MaxUp") && !Shown("PanelPurchase") && !Shown("TempStats"));
		Assert.Equal("57", TextOf("AccelerationValue"));
	}

	[Fact]
	public void ChoosingAPartMovesTheMarker() {
		Open("upgrade");
		// Choosing part 3 puts the marker first among that part's background siblings and hides
		// the background, while part 0's background shows again.
		Screen.ChoiseDetail(3);
		Transform marker = Host.Named("_activeMarker").transform;
		Assert.Same(Host.Named("DetailUi[3].UnactiveBackground").transform.parent, marker.parent);
		Assert.Equal(0, marker.GetSiblingIndex());
		Assert.False(Shown("DetailUi[3].UnactiveBackground"));
		Assert.True(Shown("DetailUi[0].UnactiveBackground"));
		Assert.Equal("Mass level 0 of 5", TextOf("Status[2]"));
	}

	[Fact]
	public void BuyingSpendsStartsTheTimerSavesAndSends() {
		Car.IndexLevelMotor = 2;
		Open("upgrade");
		// At motor level 2 the price is 5 gold, 50 - 5 = 45, with a 30-minute timer, a skip price
		// of 3 and an analytics record of upgrade_0 with 2.
		Screen.onClick_purchase();
		Assert.Equal(45, Profile.Gold);
		Assert.InRange(new TimeSpan(Car.GetUpgradeEndTicks(TypeDetail.Motor) - DateTime.UtcNow.Ticks).TotalSeconds, 1790, 1800);
		Assert.True(Shown("TimerPanel") && Shown("DetailUi[0].wheel") && Shown("_timerField"));
		Assert.Equal("3", TextOf("PriceSkip"));
		Assert.Equal(("upgrade_0", 2), (AnalyticsManager.LastSent.rentType, AnalyticsManager.LastSent.value));
		ProfileData.Load();
		Assert.True(Car.UpgradeIsRunning(TypeDetail.Motor));
		// Part 1 costs in-game money and asks first: 2000 - 200 = 1800.
		Screen.ChoiseDetail(1);
		Screen.onClick_purchase();
		Assert.Equal(2000, Profile.InGameMoney);
		Screens.Press("PurchasePanel.onClick_yes");
		Assert.Equal(1800, Profile.InGameMoney);
		Assert.True(Car.UpgradeIsRunning(TypeDetail.Suspension));
	}

	[Fact]
	public void WithoutMoneyNothingIsSpentAndDuringTheTutorialNothingIsCharged() {
		// 299 is one short of the 300 price, so nothing starts.
		Profile.InGameMoney = 299;
		Open("upgrade");
		Screen.onClick_purchase();
		Screens.Press("PurchasePanel.onClick_yes");
		Assert.True(Shown("NotEnoughMoneyUI"));
		Assert.False(Car.UpgradeIsRunning(TypeDetail.Motor));
		Assert.Equal(299, Profile.InGameMoney);
		// During the tutorial there is no confirm panel, and Purchase starts the upgrade without
		// charging.
		QuestSystem.QuestManager.Instance.IsActiveTutorial = true;
		Screen.onClick_purchase();
		Assert.False(Shown("PurchasePanel"));
		Screen.Purchase(Car.GetDeatilByType(TypeDetail.Motor), MoneySource.Upgrade);
		Assert.True(Car.UpgradeIsRunning(TypeDetail.Motor));
		Assert.Equal(299, Profile.InGameMoney);
	}

	[Fact]
	public void AnUpgradeEndsWhenItsTimeRunsOutAndItsSkipPriceFollowsTheTimeLeft() {
		Open("upgrade");
		Car.AddUpgrade(TypeDetail.Motor);
		// The skip price follows the time left: 25 minutes cost 3 gold, and 10 minutes cost 1.
		Car.UpgradeEnds[TypeDetail.Motor] = DateTime.UtcNow.AddMinutes(25).Ticks;
		Assert.Equal(3, Car.GetUpgradeSkipPrice(TypeDetail.Motor));
		Car.UpgradeEnds[TypeDetail.Motor] = DateTime.UtcNow.AddMinutes(10).Ticks;
		Assert.Equal(1, Car.GetUpgradeSkipPrice(TypeDetail.Motor));
		Host.Step(0.1f);
		Assert.Equal(0, Car.IndexLevelMotor);
		Screen.gameObject.SetActive(false);
		Screen.gameObject.SetActive(true);
		// Once the end time is now, the next step raises the motor to level 1, ends the upgrade
		// and saves 0.2 stars.
		Car.UpgradeEnds[TypeDetail.Motor] = DateTime.UtcNow.Ticks;
		Host.Step(0.1f);
		Assert.Equal(1, Car.IndexLevelMotor);
		Assert.False(Car.UpgradeIsRunning(TypeDetail.Motor));
		Assert.Equal(("0.20", "1", "  500"), (TextOf("StarsText"), TextOf("DetailUi[0].StarValue"), TextOf("PriceText")));
		ProfileData.Load();
		Assert.Equal(0.2f, Car.Stars, 3);
	}

	[Fact]
	public void SkipConfirmsThenSpendsTheSkipPriceAndEndsNow() {
		Open("upgrade");
		Car.AddUpgrade(TypeDetail.Motor);
		// Skipping asks first; after yes, 50 - 1 = 49 gold, and the level rises on the next step.
		Screen.onClick_skip();
		Assert.True(Shown("PurchasePanel"));
		Assert.Equal(0, Car.IndexLevelMotor);
		Screens.Press("PurchasePanel.onClick_yes");
		Host.Step(0.1f);
		Assert.Equal(49, Profile.Gold);
		Assert.Equal(1, Car.IndexLevelMotor);
	}

	[Fact]
	public void AnAdTakesThirtyMinutesOffAndRestartsTheCountdown() {
		Car.UpgradeEnds[TypeDetail.Motor] = DateTime.UtcNow.AddMinutes(45).Ticks;
		Open("upgrade");
		// An ad takes 30 minutes off, 45 to 15, and the timer text restarts at 00:14:59.
		Screen.onClick_advReduce();
		Assert.InRange(new TimeSpan(Car.GetUpgradeEndTicks(TypeDetail.Motor) - DateTime.UtcNow.Ticks).TotalMinutes, 14.9, 15);
		Assert.Matches("^00:14:5[89]$", TextOf("_timerField"));
		Assert.False(Shown("LoadingOverlay"));
	}

	[Fact]
	public void FindingDetailsGoesBackThenToTheRaceTheTournamentOrTheChests() {
		Open("upgrade");
		UIPanelController.Instance.Go.onClick.Invoke();
		// For the first car, finding details opens the chests popup in the garage; for car 2 it
		// opens race selection, and at player level 3 the tournament.
		Screen.onClick_findDetails();
		Assert.True(Shown("ChestsPopup") && Shown("garage") && !Shown("mapSelection"));
		Profile.IdCurrentCar = 2;
		Screen.onClick_findDetails();
		Assert.True(Shown("mapSelection") && !MapSelectionUI.IsTournament);
		Profile.PlayerLevel = 3;
		Screen.onClick_findDetails();
		Assert.True(Shown("mapSelection") && MapSelectionUI.IsTournament);
	}

	[Fact]
	public void TheStatusTellsHowTheCarIsOwned() {
		// A rent with 2 of 5 races used leaves 3.
		Profile.Cars[1].RentType = RentType.RENT;
		Profile.Cars[1].MaxIndexRent = 5;
		Profile.Cars[1].CurrentIndexRent = 2;
		Open("upgrade");
		Assert.Equal("Races left: 3", TextOf("Status[1]"));
		Profile.Cars[1].RentType = RentType.NONE;
		Profile.IdCurrentCar = 2;
		Screen.UpdateUi();
		// Car 2 shows a level 5 requirement, and at player level 4 Status[0] is empty.
		Assert.Equal("Level 5 is required", TextOf("Status[3]"));
		Profile.PlayerLevel = 4;
		Screen.UpdateUi();
		Assert.Equal(string.Empty, TextOf("Status[0]"));
	}

	[Fact]
	public void TheOtherVersionsScreenShowsThePartsAndBuysThroughTheSameProfile() {
		// Upgrade_UI uses the same car: after confirming, the motor costs 300, 2000 - 300 = 1700,
		// and the timer panel hides once the upgrade ends.
		Screens.Open(c => Screens.Upgrade<Upgrade_UI>(c));
		Host.Run(0.1f);
		Assert.Equal("Motor level 0 of 5", TextOf("Status[2]"));
		Assert.Equal("Motor_0", Get<Image>("Detail_UI[0].Detail").sprite.name);
		Assert.Equal(42, Get<Slider>("TempAcselerateSlider").value);
		Upgrade_UI.Instance.onClick_purchase();
		Screens.Press("PurchasePanel.onClick_yes");
		Assert.Equal(1700, Profile.InGameMoney);
		Assert.True(Car.UpgradeIsRunning(TypeDetail.Motor));
		Assert.True(Shown("timerPanel"));
		Upgrade_UI.Instance.gameObject.SetActive(false);
		Upgrade_UI.Instance.gameObject.SetActive(true);
		Car.UpgradeEnds[TypeDetail.Motor] = DateTime.UtcNow.Ticks;
		Host.Step(0.1f);
		Assert.Equal("1", TextOf("Detail_UI[0].StarValue"));
		Assert.False(Shown("timerPanel"));
	}
}
