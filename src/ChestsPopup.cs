/*
 * Runs the chest-opening popup in three steps: choosing a chest type, browsing that chest's
 * possible rewards with paid and ad-funded open buttons, and showing three drawn cards that
 * ChestModelController renders into a RawImage. Awake stores the static Instance and requests the
 * server clock, which ChestTimer and the ad button countdown then extrapolate with Unity time.
 * When the player owns chests, Start and hide open them one at a time for free, premium before
 * general, once other popups have closed.
 */
using System.Collections;
using Stores.JsonTypes.ShopTournament;
using UnityEngine;
using UnityEngine.UI;

public class ChestsPopup : MonoBehaviour {
	/// <summary>
	/// Lowered in showStep(2) and PauseCanTake; raised when the opening animation ends or 1.5 s
	/// after PauseCanTake.
	/// </summary>
	public static bool CanTakeCards;
	/// <summary>
	/// Set by the most recent Awake; Show, Hide, SetAsLastSib and IsShowing do nothing or return
	/// false while it is null.
	/// </summary>
	private static ChestsPopup Instance;

	[Header("General")][SerializeField]                                                private GameObject StepChoseChestType; //Шаг один - выбираем тип сундука
	[SerializeField]                                                                   private GameObject StepShowRewards; //Шаг два - выбираем конкретную награду
	[SerializeField]                                                                   private GameObject StepShowMyRewards; //Шаг три - выбранные нами 3 награды
	[SerializeField]                                                                   private Button     backButton;

	[Header("Step - show rewards")][SerializeField]                                    private RectTransform layout;

	[SerializeField]                                                                   private GameObject  goldButtonContainer;
	[SerializeField]                                                                   private GameObject  silverButtonContainer;
	[SerializeField]                                                                   private GameObject  advButtonContainer;
	[SerializeField]                                                                   private Button      advButton;
	[SerializeField]                                                                   private Text        advButtonTimer;
	[SerializeField]                                                                   private GameObject  goldBackground;
	[SerializeField]                                                                   private GameObject  silverBackground;
	[SerializeField]                                                                   private Text        goldPrice;
	[SerializeField]                                                                   private Text        silverPrice;
	[SerializeField]                                                                   private Text        chestNameField;
	[SerializeField]                                                                   private ChestRewardItemUI itemTemplate;

	[Header("Step - show my rewards")][SerializeField]                                 private ChestRewardItemUI[] myRewards;
	[SerializeField]                                                                   private Button[] OpenCardButtons;
	[SerializeField]                                                                   private Text[]   CardsPrices;
	[SerializeField]                                                                   private Text[]   YourChose;
	[SerializeField]                                                                   private Button   OpenMoreGold;
	[SerializeField]                                                                   private Button   OpenMoreSilver;
	[SerializeField]                                                                   private Text     OpenMoreGoldPrice;
	[SerializeField]                                                                   private Text     OpenMoreSilverPrice;
	[SerializeField]                                                                   private Button   skipAnimationButton;
	[SerializeField]                                                                   private RawImage renderTextureImage;
	[SerializeField]                                                                   private Text     chooseCard;

	private ChestType chosenChestType;

	/// <summary>
	/// True only when an instance exists and its GameObject is active in the hierarchy, so an
	/// inactive parent also makes it false.
	/// </summary>
	public static bool IsShowing {
		get{
			if (Instance!=null) {
				return Instance.gameObject.activeInHierarchy;
			}
			return false;
		}
	}

	/// <summary>
	/// Server clock in milliseconds as parsed from the response, or -1 while unknown; countdowns
	/// add the milliseconds elapsed since FromUnityTime to it.
	/// </summary>
	public static long ServerTime = -1;
	public static float FromUnityTime;

	void Awake() {
		Instance = this;

		FirebaseController.GetServerTime(onLoadServerTime);
	}

	/// <summary>
	/// TryParse leaves 0 on failure, so a failed parse and any non-positive value both end up as
	/// -1, which the countdowns treat as no time available; for example "abc" gives 0 and then -1.
	/// </summary>
	void onLoadServerTime(string response) {
		ServerTime = -1;
		FromUnityTime = Time.time;
		long.TryParse(response, out ServerTime);
		if (ServerTime <= 0) {
			ServerTime = -1;
		}
	}

	void Start() {
		RectTransform trans = transform as RectTransform;
		trans.offsetMax = trans.offsetMin = Vector3.zero;

		// Without owned chests, hide calls checkChests again, finds none and deactivates the
		// panel.
		if (!checkChests()) {
			hide();
		} else {
			transform.SetAsLastSibling();
		}
	}

	public static void SetAsLastSib() {
		if (Instance != null) {
			Instance.transform.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Premium is checked before General, so with both owned a premium chest opens first; the owned
	/// count is only decremented later, in waitAndGo.
	/// </summary>
	bool checkChests() {
		if (ProfileData.Instance.PlayerData.GetChestsNumber(ChestType.Premium) > 0) {
			hideAll();
			ChestModelController.Reset();
			ChestModelController.Hide();
			chosenChestType = ChestType.Premium;
			StartCoroutine(waitAndGo());
			return true;
		} else if (ProfileData.Instance.PlayerData.GetChestsNumber(ChestType.General) > 0) {
			hideAll();
			ChestModelController.Reset();
			ChestModelController.Hide();
			chosenChestType = ChestType.General;
			StartCoroutine(waitAndGo());
			return true;
		}
		return false;
	}

	IEnumerator waitAndGo() {
		yield return new WaitForSeconds(.5f);
		// Polls every third frame until the daily gift, reward and offer popups are all closed, so
		// the chest never opens over them.
		while (DailyGiftController.IsShowing || RewardPanel.IsShowing || OfferPopUpManager.IsShowing) {
			yield return null;
			yield return null;
			yield return null;
		}
		GarageTournamentManager.SwitchLight(false);
		// The owned chest is consumed here, which is why the purchase below passes false and
		// charges nothing.
		ProfileData.Instance.PlayerData.AddChests(chosenChestType, -1);

		onClick_purchaseChest(false);
	}

	void OnEnable() {
		if (UIPanelController.Instance != null) {
			UIPanelController.Instance.HideAllTopButtons();
			// Subscribed only when UIPanelController exists; OnDisable removes the handler under
			// the same check.
			UIPanelController.OnShowBackButton += onShowBackButton;

			transform.SetAsLastSibling();
		}

		advButtonContainer.SetActive(AdvController.IsReady);

		GarageTournamentManager.SwitchLight(false);
	}

	void OnDisable() {
		// The garage light comes back, and the shared back button is shown, only when a tournament
		// UI instance exists; otherwise the back button is hidden.
		if (UITournament.Instance != null) {
			GarageTournamentManager.SwitchLight(true);
		}

		if (UIPanelController.Instance) {
			UIPanelController.OnShowBackButton -= onShowBackButton;
			ChestModelController.Hide();
			if (UITournament.Instance != null) {
				UIPanelController.Instance.ShowBack();
			} else {
				UIPanelController.Instance.HideBack();
			}
		}
	}

	/// <summary>
	/// The popup's own back button is visible exactly when the shared one is hidden, and hiding the
	/// shared one also clears the other top buttons.
	/// </summary>
	private void onShowBackButton(bool show) {
		backButton.gameObject.SetActive(!show);
		if (!show) {
			UIPanelController.Instance.HideAllTopButtons();
		}
	}

	public static void PauseCanTake() {
		CanTakeCards = false;
		Instance.StartCoroutine(enableCanTake());
	}
	/// <summary>
	/// After 1.5 s cards can be taken again, and the back button plus the open-more button for the
	/// current chest type reappear.
	/// </summary>
	private static IEnumerator enableCanTake() {
		yield return new WaitForSeconds(1.5f);

		CanTakeCards = true;
		if (Instance != null) {
			Instance.backButton.gameObject.SetActive(true);

			switch (Instance.chosenChestType) {
			case ChestType.General:
				Instance.OpenMoreSilver.gameObject.SetActive(true);
				break;
			case ChestType.Premium:
				Instance.OpenMoreGold.gameObject.SetActive(true);
				break;
			}
		}
	}

	/// <summary>
	/// Closing while more chests are owned starts opening the next one instead, so the panel stays
	/// up until no owned chest remains.
	/// </summary>
	public void hide() {
		if (!checkChests()) {
			gameObject.SetActive(false);
		}
	}

	public void show() {
		gameObject.SetActive(true);
		transform.SetAsLastSibling();
		// The ad button stays disabled until the step 1 timer routine finds the free chest ready.
		showStep(0);

		advButton.interactable = false;
	}

	public static void Show() {
		if (Instance != null) {
			Instance.show();
		}
	}

	public static void Hide() {
		if (Instance != null) {
			Instance.hide();
		}
	}

	public void hideAll() {
		StepChoseChestType.SetActive(false);
		StepShowRewards.SetActive(false);
		StepShowMyRewards.SetActive(false);
	}

	/// <summary>
	/// Step 0 and any unknown number show the type choice, 1 shows the reward list and starts the
	/// ad countdown, and 2 prepares the card view.
	/// </summary>
	public void showStep(int number) {
		hideAll();
		switch (number) {
		case 0:
			StepChoseChestType.SetActive(true);
			break;
		case 1:
			StepShowRewards.SetActive(true);
			
			advButton.interactable = false;
			advButtonContainer.SetActive(AdvController.IsReady);
			StartCoroutine(advButtonTimerRoutine());
			break;
		case 2:
			// Stops every coroutine on this object, including the step 1 ad countdown, before
			// starting the animation wait.
			StopAllCoroutines();
			Instance.backButton.gameObject.SetActive(false);
			skipAnimationButton.gameObject.SetActive(true);
			// The render texture is created once at the current screen size with a 24-bit depth
			// buffer and reused on later openings.
			if (renderTextureImage.texture==null) {
				renderTextureImage.texture = new RenderTexture(Screen.width, Screen.height, 24);
			}
			ChestModelController.SetTexture(renderTextureImage.texture as RenderTexture);
			StepShowMyRewards.SetActive(true);
			CanTakeCards=false;
			StartCoroutine(waitForEndOfAnimation());
			chooseCard.gameObject.SetActive(false);
			chooseCard.color = Color.clear;
			foreach(Text t in YourChose){
				t.gameObject.SetActive(false);
			}
			OpenMoreGold.gameObject.SetActive(false);
			OpenMoreSilver.gameObject.SetActive(false);

			OpenMoreGoldPrice.text = GameData.Instance.GameDataBase.GetChestByType(ChestType.Premium).Price.PriceCount.ToString();
			OpenMoreSilverPrice.text = GameData.Instance.GameDataBase.GetChestByType(ChestType.General).Price.PriceCount.ToString();

			break;
		default :
			StepChoseChestType.SetActive(true);
			break;
		}
	}

	IEnumerator advButtonTimerRoutine() {
		while (true) {
			// Same remaining-time formula as ChestTimer; the container is hidden while the server
			// time is unknown or no ad is ready, and the button is clickable only once the
			// remaining time is zero or less.
			if (ServerTime != -1 && AdvController.IsReady) {
				advButtonContainer.SetActive(true);

				long prevTime = ProfileData.Instance.PlayerData.prevFreeCaseTime;
				long timeSinseSync = (long) ((Time.time - FromUnityTime)*1000);
				long millisecondsLeft = prevTime + GameData.Instance.GameDataBase.FreeChestEachNSeconds*1000 - (ServerTime + timeSinseSync);
				if (millisecondsLeft > 0) {
					System.DateTime endTime = System.DateTime.Now.AddSeconds(millisecondsLeft/1000);
					System.TimeSpan timeSpan = endTime - System.DateTime.Now;

					advButton.interactable = false;
					advButtonTimer.text = string.Format("{0}:{1}:{2}",
						timeSpan.Hours.ToString("00"),
						timeSpan.Minutes.ToString("00"),
						timeSpan.Seconds.ToString("00"));
				} else {
					advButton.interactable = true;
					advButtonTimer.text = Localizator.Get("Free");
				}
			} else {
				advButtonContainer.SetActive(false);
			}

			yield return new WaitForSeconds(1);
		}
	}

	IEnumerator waitForEndOfAnimation(){
		// The do-while always waits at least 0.35 s, then keeps polling at that interval until the
		// chest model reports its animation finished.
		do{
			yield return new WaitForSeconds(0.35f);
		}while(!ChestModelController.IsAnimationOver());
		ChestModelController.RandomizeCards();
		CanTakeCards = true;
		if (Instance != null) {
			Instance.skipAnimationButton.gameObject.SetActive(false);
		}
		ChestModelController.ResetAnimationsSpeed();
		chooseCard.gameObject.SetActive(true);
		for (float i = 0; i <= 1; i += .1f) {
			chooseCard.color = new Color(1, 1, 1, i);
		}
	}

	public static void HideChooseCardTip() {
		if (Instance != null) {
			Instance.chooseCard.gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Click simple chest button
	/// </summary>
	public void onClick_openChestSimple() {
		// The chosen type is read again by initializeRewardsList, the purchase and ad handlers,
		// and the open-more buttons.
		chosenChestType = ChestType.General;
		initializeRewardsList();
		showStep(1);
	}

	/// <summary>
	/// Click gold chest button
	/// </summary>
	public void onClick_openChestGold() {
		chosenChestType = ChestType.Premium;
		initializeRewardsList();
		showStep(1);
	}

	private void initializeRewardsList() {
		ChestData chest = GameData.Instance.GameDataBase.GetChestByType(chosenChestType);
		
		switch (chest.Type) {
		case ChestType.General:
			chestNameField.text = Localizator.Get("chest_classic");
			break;
		case ChestType.Premium:
			chestNameField.text = Localizator.Get("chest_premium");
			break;
		}
		
		// Walks the children from the last down to index 1 and destroys all but the template,
		// clearing clones from an earlier listing while keeping child 0.
		for (int i=layout.childCount-1; i>=1; i--) {
			Transform child = layout.GetChild(i);
			if (itemTemplate.transform!=child) {
				Destroy(child.gameObject);
			}
		}
		
		// Groups rewards by type and sub-index into a [min, max] value pair; for example, values
		// 10, 50 and 30 under one key give [10, 50].
		var combinedValues = new System.Collections.Generic.Dictionary<string, int[]>();
		foreach (ChestReward reward in chest.Rewards) {
			string key = reward.Type + "_" + reward.SubIndex;
			if (!combinedValues.ContainsKey(key)) {
				combinedValues.Add(key, new [] { reward.Value, reward.Value });
			} else {
				if (combinedValues[key][0] > reward.Value) {
					combinedValues[key][0] = reward.Value;
				}
				if (combinedValues[key][1] < reward.Value) {
					combinedValues[key][1] = reward.Value;
				}
			}
		}
		
		var prevs = new System.Collections.Generic.List<string>();
		int index = 0;
		// Creates one item per distinct key in order of first appearance: the template itself
		// serves the first key, clones serve the rest, and the item for the last key is flagged.
		for (int i=0; i<chest.Rewards.Length; i++) {
			string key = chest.Rewards[i].Type + "_" + chest.Rewards[i].SubIndex;
			var values = combinedValues[key];
			if (!prevs.Contains(key)) {
				prevs.Add(key);
				ChestRewardItemUI item = itemTemplate;
				if (index>0) {
					item = Instantiate(itemTemplate, layout);
				}
				item.initialize(chest, i, false, this, values, index==(combinedValues.Count-1));
				index++;
			}
		}
		
		//set prices
		switch (chest.Price.MoneyType) {
		// Gold shows the gold button and background, in-game currency shows the silver ones, and
		// any other money type leaves both as they were.
		case MoneyType.Gold:
			goldButtonContainer.gameObject.SetActive(true);
			goldBackground.SetActive(true);
			silverButtonContainer.gameObject.SetActive(false);
			silverBackground.SetActive(false);
			goldPrice.text = chest.Price.PriceCount.ToString();
			break;
		case MoneyType.InGame:
			goldBackground.SetActive(false);
			goldButtonContainer.gameObject.SetActive(false);
			silverButtonContainer.gameObject.SetActive(true);
			silverBackground.SetActive(true);
			silverPrice.text = chest.Price.PriceCount.ToString();
			break;
		}
	}
	
	
	public void DelayedPriceUpdate(int rewardIndex, int currentCard, ChestData chest){
		StartCoroutine(delayedPriceUpdate(rewardIndex, currentCard, chest));
	}
	
	IEnumerator delayedPriceUpdate(int rewardIndex, int currentCard, ChestData chest){
		yield return new WaitForSeconds(1);
		// currentCard counts from 1 into chest.CardsPrices: with two prices, card 2 uses
		// CardsPrices[1] and card 3 passes null, which keeps the existing price texts.
		updateCardsPrices(currentCard-1<chest.CardsPrices.Length?chest.CardsPrices[currentCard-1]:null, rewardIndex, currentCard);
		updateYourChose(rewardIndex, currentCard);
	}


	/// <summary>
	/// Press OpenChest button
	/// </summary>
	public void onClick_purchaseChest(bool spendMoney = true) {
		ChestData chest = GameData.Instance.GameDataBase.GetChestByType(chosenChestType);
		// With spendMoney false, as for owned chests, nothing is charged; otherwise a failed
		// SpendMoney opens the not-enough-money screen for that currency.
		if (!spendMoney || ProfileData.Instance.PlayerData.SpendMoney(chest.Price, MoneySource.Unknown)) {
			showStep(2);
			// Draws three rewards into the chest's TakenRewards; myRewards needs at least as many
			// entries as that array holds.
			GameData.Instance.GameDataBase.GenerateChest(chest,3);
			
			for (int i=0; i<chest.TakenRewards.Length; i++) {
				myRewards[i].initialize(chest, i, true, this, null, false);
			}

			ChestModelController.Show(chest, renderTextureImage.texture as RenderTexture);
			ChestModelController.DisablePrices();

			// Price labels start hidden and only reappear through updateCardsPrices.
			foreach (Text t in CardsPrices) {
				t.transform.parent.gameObject.SetActive(false);
			}
		} else {
			NotEnoughMoneyUI.Show(chest.Price.MoneyType);
		}
	}

	public void onClick_purchaseChestAds() {
		LoadingOverlay.Show();
		// The overlay closes after five seconds or when the ad reward arrives, whichever comes
		// first; an earlier timer is cancelled so only one runs.
		if (hideOverlayCor != null) {
			StopCoroutine(hideOverlayCor);
		}
		hideOverlayCor = StartCoroutine(hideOverlay());
		AdvController.ShowRewardedAd(onWatchFreeChest);
	}

	Coroutine hideOverlayCor;

	IEnumerator hideOverlay() {
		yield return new WaitForSeconds(5);
		LoadingOverlay.Hide();
	}

	void onWatchFreeChest() {
		if (hideOverlayCor != null) {
			StopCoroutine(hideOverlayCor);
		}

		LoadingOverlay.Hide();

		ChestData chest = GameData.Instance.GameDataBase.GetChestByType(chosenChestType);

		showStep(2);
		GameData.Instance.GameDataBase.GenerateChest(chest, 3);
		
		for (int i = 0; i < chest.TakenRewards.Length; i++) {
			myRewards[i].initialize(chest, i, true, this, null, false);
		}
		
		ChestModelController.Show(chest, renderTextureImage.texture as RenderTexture);
		ChestModelController.DisablePrices();

		foreach (Text t in CardsPrices) {
			t.transform.parent.gameObject.SetActive(false);
		}

		// Stores the extrapolated server time as the last free-chest time, which restarts the
		// countdown that ChestTimer and the ad button read, then calls JsonManager.Serialize.
		long timeSinseSync = (long) ((Time.time - FromUnityTime) * 1000);
		ProfileData.Instance.PlayerData.prevFreeCaseTime = ServerTime + timeSinseSync;

		JsonManager.Serialize(true); 
	}

	public void updateYourChose(int rewardIndex, int cardIndex){

		// Only the chosen reward's label is switched on here and earlier ones stay on, while every
		// label is moved over its card.
		for (int i=0; i<YourChose.Length; i++) {
			if (i==rewardIndex) {
				YourChose[i].gameObject.SetActive(true);
			}

			RectTransform rt = YourChose[i].transform as RectTransform;
			Vector2 pos = ChestModelController.GetCardScreenPosition(i);
			// Screen pixels are scaled into the parent rect: x 540 on a 1080-pixel-wide screen
			// with an 800-unit-wide parent gives 400.
			rt.anchoredPosition = new Vector2(pos.x/Screen.width*((rt.parent as RectTransform).rect.width), pos.y/Screen.height*((rt.parent as RectTransform).rect.height));
		}
	}

	public void updateCardsPrices(Price price, int rewardIndex, int cardIndex){
        for (int i = 0; i < CardsPrices.Length; i++) {
            // The chosen slot's price is hidden; the others are shown only when cardIndex is 1 and
            // otherwise keep their visibility.
            if (i == rewardIndex) {
                CardsPrices[i].transform.parent.gameObject.SetActive(false);
            } else {
                if (cardIndex == 1) {
                    CardsPrices[i].transform.parent.gameObject.SetActive(true);
                }
            }
            if (price != null) {
                CardsPrices[i].text = price.PriceCount.ToString();
            }

            RectTransform rt = CardsPrices[i].transform.parent as RectTransform;
            Vector2 pos = ChestModelController.GetCardScreenPosition(i);
            rt.anchoredPosition = new Vector2(pos.x / Screen.width * ((rt.parent as RectTransform).rect.width), pos.y / Screen.height * ((rt.parent as RectTransform).rect.height));
        }
	}


	/// <summary>
	/// Auto-scrolls the rewards list back and forth once the pointer has been outside it for a
	/// second.
	/// </summary>
	[SerializeField] ScrollRect rewardsScrollRect;
	bool scrollFlag = true;
	float scrollBlockTimer = 1;
	float dir = 1;

	/// <summary>
	/// Entering freezes the countdown at one second, and exiting restarts it from one second.
	/// </summary>
	public void onScrollEnter() {
		scrollFlag = false;
		scrollBlockTimer = 1;
	}

	public void onScrollExit() {
		scrollFlag = true;
		scrollBlockTimer = 1;
	}

	void Update() {
		if (scrollFlag) {
			scrollBlockTimer -= Time.deltaTime;
		}
		if (scrollBlockTimer <= 0) {
			// At 1/20 per second, a pass from one end to the other takes about 20 s; the direction
			// flips on reaching 0 or 1.
			rewardsScrollRect.horizontalNormalizedPosition+=(dir*Time.deltaTime*1/20);
			if (rewardsScrollRect.horizontalNormalizedPosition<=0||rewardsScrollRect.horizontalNormalizedPosition>=1) {
				dir *= -1;
			}
		}
	}

	public void onClick_skipAnimation() {
		ChestModelController.SkipAnimation();
	}

	/// <summary>
	/// Opens another chest of the current type and charges its price.
	/// </summary>
	public void onClick_openMore() {
		onClick_purchaseChest();
	}
}
