/*
 * Checks small helpers and widgets: hex colours, shuffling, a countdown text, a slider with ears
 * and a signed sub bar, fading, closing a panel, and spending and saving profile money. Each fact
 * builds its screen with Open and passes game time with Host.Run or Host.Step.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BasicsTests : SceneTest {
	[Fact]
	public void ColorConverterWritesAndReadsHex() {
		// FF0000 is full red, and reading it back gives alpha 1.
		Assert.Equal("FF0000", ColorConverter.ColorToHex(new Color(1, 0, 0)));
		Color back = ColorConverter.HexToColor("FF0000");
		Assert.Equal(new[] { 1f, 0f, 0f, 1f }, new[] { back.r, back.g, back.b, back.a });
	}

	[Fact]
	public void ReshuffleKeepsTheItemsInAnotherOrder() {
		int[] items = Enumerable.Range(0, 20).ToArray();
		Utils.reshuffle(items);
		// Sorting back to 0 to 19 shows that no item was lost or doubled.
		Assert.Equal(Enumerable.Range(0, 20), items.OrderBy(i => i));
		Assert.NotEqual(Enumerable.Range(0, 20), items);
	}

	[Fact]
	public void CountdownShowsTotalHoursRefreshesEachSecondAndStopsAtZero() {
		Open("countdown:3725");
		var countdown = Screens.Find<CountdownUI>();
		// 3725 s is 1 h 2 min 5 s; 04 is allowed in case a second passes before the text is read.
		Assert.Matches("^01:02:0[45]$", TextOf("CountdownUI"));
		countdown.initialize(DateTime.UtcNow.AddSeconds(2).Ticks, "{0}:{1:00}:{2:00}");
		Assert.Equal("0:00:01", TextOf("CountdownUI"));
		// Overwriting the text and running half a second shows that the countdown rewrites it only
		// once a full second has passed.
		Get<Text>("CountdownUI").text = "stale";
		Host.Run(0.5f);
		Assert.Equal("stale", TextOf("CountdownUI"));
		// The end is a wall-clock time, so real time must pass; after the end, the text stays at
		// 0:00:00.
		System.Threading.Thread.Sleep(2100);
		Host.Run(1f);
		Assert.Equal("0:00:00", TextOf("CountdownUI"));
	}

	[Fact]
	public void SliderEarsFollowTheValueAndTheSubBarItsSign() {
		// Value 1 with sub value -30 shows both ears and the red sub bar, 30 wide, with the blue
		// bar hidden.
		Open("slider:1:-30");
		var slider = Screens.Find<CustomSlider>();
		Assert.False(slider.interactable);
		Assert.True(slider.L_fillEar.gameObject.activeSelf && slider.R_fillEar.gameObject.activeSelf);
		Assert.True(slider.subSliderRed.gameObject.activeSelf);
		Assert.False(slider.subSliderBlue.gameObject.activeSelf);
		Assert.Equal(30, slider.subSliderRed.sizeDelta.x);
		Assert.True(slider.Sub_R_fillEarRed.gameObject.activeSelf);
		// At value 0 the ears hide, and a positive sub value of 12 switches to the blue bar, 12
		// wide.
		slider.value = 0;
		slider.SubValue = 12;
		Host.Step(0.1f);
		Assert.False(slider.L_fillEar.gameObject.activeSelf || slider.R_fillEar.gameObject.activeSelf);
		Assert.True(slider.subSliderBlue.gameObject.activeSelf);
		Assert.Equal(12, slider.subSliderBlue.sizeDelta.x);
		slider.value = 1;
		slider.SubValue = 0;
		Host.Step(0.1f);
		Assert.True(slider.L_fillEar.gameObject.activeSelf);
		Assert.False(slider.Sub_L_fillEar.gameObject.activeSelf);
		slider.value = 0;
		Host.Step(0.1f);
		// -7 brings back the red bar, 7 wide, which is the magnitude, together with the left sub
		// ear.
		slider.SubValue = -7;
		Host.Step(0.1f);
		Assert.True(slider.subSliderRed.gameObject.activeSelf && slider.Sub_L_fillEar.gameObject.activeSelf);
		Assert.Equal(7, slider.subSliderRed.sizeDelta.x);
	}

	[Fact]
	public void FadeDimsImagesElseTextsAndWhiteRestores() {
		Open("fade");
		var fade = Screens.Find<ColorParthnershipFade>();
		// Fade sets alpha 0.3 on an object's Image, or on its Text when it has no Image; White
		// restores alpha 1.
		fade.Fade();
		Assert.Equal(0.3f, fade.ObjectsFade[0].GetComponent<Image>().color.a);
		Assert.Equal(0.3f, fade.ObjectsFade[1].GetComponent<Text>().color.a);
		fade.White();
		Assert.Equal(1f, fade.ObjectsFade[2].GetComponent<Image>().color.a);
		Assert.Equal(1f, fade.ObjectsFade[1].GetComponent<Text>().color.a);
	}

	[Fact]
	public void ClosePrefabPanelDestroysTheAssignedObject() {
		Open("closepanel");
		Screens.Press("ClosePrefabPanel.ClosePrefabPanelDel");
		// The object wired to the close button is destroyed, so it is neither found by name nor
		// listed.
		Assert.Null(Host.Named("deleteThisPrefab"));
		Assert.DoesNotContain("deleteThisPrefab: Panel", Lines());
	}

	[Fact]
	public void SpendingMoreThanHeldFailsAndTheSavedProfileLoadsBack() {
		Profile.Gold = 10;
		Profile.Details[1] = 2;
		// Spending more than is held fails and leaves the balance as it was: 11 gold against 10,
		// and 3 details against 2.
		Assert.False(Profile.SpendMoney(new Price(11, MoneyType.Gold), MoneySource.Unknown));
		Assert.False(Profile.SpendMoney(new Price(3, MoneyType.Detail), MoneySource.Unknown));
		Assert.Equal(10, Profile.Gold);
		Assert.True(Profile.SpendMoney(new Price(4, MoneyType.Gold), MoneySource.Unknown));
		Assert.True(Profile.SpendMoney(new Price(2000, MoneyType.InGame), MoneySource.Unknown));
		Assert.False(Profile.CheckMoney(1, MoneyType.InGame));
		// After saving and loading, gold is 10 - 4 = 6, in-game money is 0 and the 2 details are
		// untouched.
		JsonManager.Serialize(true);
		ProfileData.Load();
		Assert.Equal(6, Profile.Gold);
		Assert.Equal(0, Profile.InGameMoney);
		Assert.Equal(2, Profile.GetDetailByCar(1));
	}
}
