// Ads stand-in: not an ad service. An ad is always ready and counts as watched to the end at once.
using System;

public static class AdvController {
	public static bool IsReady = true;

	public static void ShowRewardedAd(Action onRewarded) {
		if (IsReady && onRewarded != null) {
			onRewarded();
		}
	}
}
