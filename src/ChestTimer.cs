/*
 * Shows a free-chest countdown. Once a second it works out the milliseconds left until the next
 * free chest, taking the server time that ChestsPopup fetched and adding the Unity time elapsed
 * since then. While time remains it shows HH:MM:SS in one of two localized layouts at 0.7 alpha.
 * Once the chest is ready it shows a pickup text and becomes fully opaque or invisible. A fade
 * coroutine eases the canvas group toward the shared targetAlpha field, and the first two
 * switchObjects flip between a waiting state and a ready state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChestTimer : MonoBehaviour {
	[SerializeField] Text timerField;
	[SerializeField] int translationType;
	[SerializeField] bool hideWhenReady;
	[SerializeField] GameObject[] switchObjects;

	CanvasGroup canvasGroup;

	void Awake() {
		canvasGroup = GetComponent<CanvasGroup>();
	}

	void OnEnable() {
		StartCoroutine(timerRoutine());
	}



	IEnumerator timerRoutine() {
		while (true) {
			if (ChestsPopup.ServerTime != -1) {
				long prevTime = ProfileData.Instance.PlayerData.prevFreeCaseTime;
				long timeSinseSync = (long) ((Time.time - ChestsPopup.FromUnityTime)*1000);
				// Example: prevFreeCaseTime 1,000,000 ms, a 3,600 s interval and a synced time of
				// 2,000,000 ms read 500 ms ago give 1,000,000 + 3,600,000 − 2,000,500 = 2,599,500
				// ms; the division below truncates this to 2,599 whole seconds, about 43 min 19 s.
				long millisecondsLeft = prevTime + GameData.Instance.GameDataBase.FreeChestEachNSeconds*1000 - (ChestsPopup.ServerTime + timeSinseSync);
				if (millisecondsLeft > 0) {
					System.DateTime endTime = System.DateTime.Now.AddSeconds(millisecondsLeft/1000);
					System.TimeSpan timeSpan = endTime - System.DateTime.Now;

					if (translationType == 0) {
						timerField.text = string.Format("{3} {0}:{1}:{2}", 
						                                timeSpan.Hours.ToString("00"),
						                                timeSpan.Minutes.ToString("00"),
						                                timeSpan.Seconds.ToString("00"),
						                                Localizator.Get("after"));
					} else if (translationType == 1) {
						timerField.text = string.Format("{4} {3} {0}:{1}:{2}", 
						                                timeSpan.Hours.ToString("00"),
						                                timeSpan.Minutes.ToString("00"),
						                                timeSpan.Seconds.ToString("00"),
						                                Localizator.Get("after"),
						                                Localizator.Get("Free"));
					}

					targetAlpha = .7f;
					if (switchObjects != null && switchObjects.Length >= 2) {
						switchObjects[0].SetActive(true);
						switchObjects[1].SetActive(false);
					}
				} else {
					timerField.text = Localizator.Get("daily_pickup");

					if (hideWhenReady) {
						targetAlpha = 0f;
					} else {
						targetAlpha = 1f;
					}
					if (switchObjects != null && switchObjects.Length >= 2) {
						switchObjects[0].SetActive(false);
						switchObjects[1].SetActive(true);
					}
				}
				if (canvasGroup.alpha != targetAlpha) {
					StartCoroutine(fadeInTimer());
				}
			} else {
				// With no server time yet, the label is hidden at once, without a fade.
				canvasGroup.alpha = 0;
			}

			yield return new WaitForSeconds(1);
		}
	}

	float targetAlpha;

	/// <summary>
	/// Progress grows by frame time, so a fade takes about one second; targetAlpha is read every
	/// frame, so a change during a fade redirects it.
	/// </summary>
	IEnumerator fadeInTimer() {
		float lerp = 0;
		float startVal = canvasGroup.alpha;
		while (lerp < 1) {
			lerp += Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(startVal, targetAlpha, lerp);
			yield return null;
		}
		yield break;
	}
}
