/*
 * Checks contract data reaching the farm, the farm's ten-second wait for that data, and the
 * weekend offer: shown once, filled with rewards and a countdown, opening a popup and the bank,
 * and hidden when it has ended or was bought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Farm.Code;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmAndOfferTests : SceneTest {
	/// <summary>
	/// Builds contract data with one Contract per tuple, setting its state and car ids directly.
	/// </summary>
	static ContractsGlobalData Contracts(params (ContractState state, int[] cars)[] contracts) {
		var data = new ContractsGlobalData();
		data.UserData.Contracts = contracts.Select(c => new Contract { _state = c.state, _carsIds = c.cars }).ToList();
		return data;
	}

	/// <summary>
	/// An offer ending the given number of hours from now, with a week id and three rewards: 100
	/// gold, 5000 in-game money and 30 details of car 2.
	/// </summary>
	static WeekendOffer Offer(double hours = 30, int weekId = 7) {
		return new WeekendOffer {
			weekId = weekId,
			endTime = DateTime.UtcNow.AddHours(hours),
			rewards = new[] {
				new Reward { Type = GiftType.Money, SubIndex = 0, Value = 100 },
				new Reward { Type = GiftType.Money, SubIndex = 1, Value = 5000 },
				new Reward { Type = GiftType.Detail, SubIndex = 2, Value = 30 }
			}
		};
	}

	[Fact]
	public void ContractDataMarksTheCarsOfContractsInProgressAndRefreshesOnce() {
		Profile.CarsFixed[2] = new DataBase.CarFixed { carId = 2 };
		Profile.CarsFixed[3] = new DataBase.CarFixed { carId = 3, IsContract = true };
		Open("contracts");
		Assert.True(Shown("LoadingOverlay"));
		// Null data keeps the loading overlay and sets NoInternetNeeded.
		ContractManager.Instance.GlobalData(null);
		Assert.True(ContractManager.NoInternetNeeded && Shown("LoadingOverlay"));
		FarmController.Instance.CarSelector.IsSkip = FarmController.Instance.CarSelector.IsStart = true;
		ContractsGlobalData data = Contracts((ContractState.InProgress, new[] { 1, 2 }), (ContractState.Completed, new[] { 3 }));
		// Real data hides the overlay and counts 2 contracts; it clears the selector's IsSkip but
		// leaves IsStart.
		ContractManager.Instance.GlobalData(data);
		Assert.Same(data, ContractManager.Instance.ContractData);
		Assert.False(Shown("LoadingOverlay"));
		Assert.Equal("Contracts: 2", TextOf("contractsField"));
		Assert.False(FarmController.Instance.CarSelector.IsSkip);
		Assert.True(FarmController.Instance.CarSelector.IsStart);
		// Only cars of contracts in progress are marked: 1 and 2 are, while 3 loses its earlier
		// mark.
		Assert.Equal(new[] { true, true, false }, Profile.CarsFixed.Values.Select(c => c.IsContract));
		// A second call recomputes the marks, so now only car 3 is marked.
		ContractManager.Instance.GlobalData(Contracts((ContractState.Completed, new[] { 1 }), (ContractState.InProgress, new[] { 3 })));
		Assert.Equal(new[] { false, false, true }, Profile.CarsFixed.Values.Select(c => c.IsContract));
	}

	[Fact]
	public void WithoutDataInTenSecondsTheFarmClosesWithAnError() {
		Open("contracts");
		// Go starts the wait: at 9.8 s nothing has happened, and by 10.1 s the error panel shows
		// the internet message, the garage is back and the farm is gone.
		UIPanelController.Instance.Go.onClick.Invoke();
		Host.Run(9.8f);
		Assert.True(FarmController.Instance != null && !Shown("ErrorPanel"));
		Host.Run(0.3f);
		Assert.True(Shown("ErrorPanel") && Shown("garage") && !Shown("LoadingOverlay"));
		Assert.Equal("Internet connection is required", Host.Get<Text>(Screens.Find<ErrorPanel>(), "message").text);
		Assert.True(FarmController.Instance == null);
	}

	[Fact]
	public void WithDataTheTimeoutDoesNothing() {
		Open("contracts");
		// Once data has arrived, 11 s pass without the error.
		ContractManager.Instance.GlobalData(Contracts());
		Host.Run(11);
		Assert.False(Shown("ErrorPanel"));
		Assert.True(FarmController.Instance != null);
	}

	[Fact]
	public void TheOfferIsShownOnceFilledEachTimeAndCountsDown() {
		Open("weekend");
		Assert.False(Shown("WeekendOfferContent"));
		var manager = Screens.Find<WeekendOfferManager>();
		// Showing again adds no second content: the same clone is refilled with the 40-hour offer,
		// hence 39:59:5x.
		manager.Show(Offer());
		Host.Run(1);
		Transform content = manager.transform.GetChild(manager.transform.childCount - 1);
		manager.Show(Offer(40));
		Host.Run(1);
		Assert.Same(content, manager.transform.GetChild(manager.transform.childCount - 1));
		var shown = content.GetComponent<WeekendOfferContent>();
		Assert.Equal("WeekendOfferContent(Clone)", content.name);
		Assert.Equal(new[] { "100", "5000", "30" }, Host.Get<Text[]>(shown, "valuesFields").Select(t => t.text));
		Assert.Equal("Car_2", Host.Get<Image>(shown, "carImage").sprite.name);
		Assert.Matches("^39:59:5[89]$", Host.Get<Text>(shown, "timerField").text);
		// Showing null destroys the content, and a destroyed Unity object compares as false.
		manager.Show(null);
		Assert.False(content);
	}

	[Fact]
	public void OnStartTheContentTakesTheOfferAndItsPopupOpensOnTheCanvas() {
		// Offer data set before start makes the content show itself; its popup is added as the
		// last child of the enclosing Canvas.
		OffersButtonsController.WeekendOfferData = Offer();
		Open("weekend", 1);
		var content = Screens.Find<WeekendOfferContent>();
		Assert.True(content.gameObject.activeSelf);
		content.onClick_openPopup();
		Host.Run(1);
		Transform popup = content.gameObject.GetComponentInParent<Canvas>().transform;
		popup = popup.GetChild(popup.childCount - 1);
		Assert.Equal("WeekendOfferPopup(Clone)", popup.name);
		Assert.Equal("All of this for 4.99 $", Host.Get<Text>(popup.GetComponent<WeekendOfferContent>(), "description").text);
		Assert.Matches("^29h 59m 5[89]s$", Host.Get<Text>(popup.GetComponent<WeekendOfferContent>(), "timerField").text);
		// Opening the bank destroys the content and shows the bank.
		content.onClick_openBank();
		Assert.False(content);
		Assert.True(Shown("bank"));
	}

	[Fact]
	public void AnOfferRunOutOrBoughtHides() {
		Open("weekend", 1);
		Assert.False(Screens.Find<WeekendOfferContent>().gameObject.activeSelf);
		var manager = Screens.Find<WeekendOfferManager>();
		// An offer that ended an hour ago hides the content after one step.
		manager.Show(Offer(-1));
		Host.Step(0.1f);
		Assert.False(Host.Named("WeekendOfferContent(Clone)").activeSelf);
		Host.Reset();
		Open("weekend");
		manager = Screens.Find<WeekendOfferManager>();
		// An offer whose week id, 8, is among the purchased weekend offers hides too.
		Profile.PurchasedWeekendOffers.Add(8);
		manager.Show(Offer(10, 8));
		Host.Step(0.1f);
		Assert.False(Host.Named("WeekendOfferContent(Clone)").activeSelf);
	}
}
