/*
 * Gates a rewarded-video button behind a cooldown that persists in PlayerPrefs. OnEnable greys out
 * the button when offline; otherwise it picks the cooldown length and compares it with the saved
 * last-watch time. If the cooldown is still running, it starts a once-per-second countdown. A
 * click records a new timestamp, restarts the countdown and shows the ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class VideoCoinsController : MonoBehaviour {

	public AdsUnityController unityAdsController;
	public Image imgButton;
	public Text timeTxt;

	private DateTime lastTime;
	private int timeSec;

	private bool canClick = true;

	void OnEnable() {

		if (!CheckInternetConnection.InternetStatus()) {

			imgButton.raycastTarget = false;
			imgButton.color = new Color32 (38, 109, 124, 255);

		} else {

			calculateTime ();

			// With no saved time, the 2010 default makes the cooldown read as already elapsed;
			// invariant culture matches the format written when clicking.
			lastTime = System.DateTime.Parse (PlayerPrefs.GetString ("wa_videocoins_time", ("01/01/2010 00:00:00")), System.Globalization.CultureInfo.InvariantCulture);
			if ((System.DateTime.Now - lastTime).TotalSeconds >= timeSec) {
				timeTxt.text = "watch a video";
				imgButton.raycastTarget = true;
				imgButton.color = new Color32 (61, 180, 204, 255);
			} else {
				imgButton.raycastTarget = false;
				imgButton.color = new Color32 (38, 109, 124, 255);
				InvokeRepeating ("updateCounter", 0.0f, 1.0f);
			}
		}
	}

	void OnDisable() {
		CancelInvoke ();
	}

	private void calculateTime() {
		// The click counter cycles through the videoEach table, e.g. counter 5 with 3 entries uses
		// entry 2.
		int index = PlayerPrefs.GetInt ("wa_videocoins", 0) % Utilidades.videoEach.Length;
		timeSec = Utilidades.videoEach [index];
	}

	private void updateCounter() {
		double timeLeft = (System.Math.Round (timeSec - ((System.DateTime.Now - lastTime).TotalSeconds)));
		int hours = Mathf.FloorToInt ((float)(timeLeft / 3600.0f));
		int mins = Mathf.FloorToInt ((float)(timeLeft % 3600.0f / 60.0f));
		int secs = Mathf.FloorToInt ((float)(timeLeft % 3600.0f % 60.0f));

		// Larger units round up: 5400 s left shows "2 h", and 90 s shows "2 m".
		if (hours > 0) {
			timeTxt.text = Mathf.CeilToInt ((float)(timeLeft / 3600.0f)) + " h";
		} else if (mins > 0) {
			timeTxt.text = Mathf.CeilToInt ((float)(timeLeft / 60.0f)) + " m";
		} else {
			timeTxt.text = secs + " s";
		}

		if (timeLeft <= 0) {
			timeLeft = 0;
			CancelInvoke ();
			timeTxt.text = "watch a video";
			imgButton.raycastTarget = true;
			imgButton.color = new Color32 (61, 180, 204, 255);
		}
	}

	public void clickOnVideoCoins() {
		if (canClick) {
			// Defaulting to -1 makes the first click store 0, so the first cooldown uses entry 0.
			PlayerPrefs.SetInt ("wa_videocoins", PlayerPrefs.GetInt ("wa_videocoins", -1) + 1);

			calculateTime ();

			lastTime = DateTime.Now;

			imgButton.raycastTarget = false;
			imgButton.color = new Color32 (38, 109, 124, 255);

			InvokeRepeating ("updateCounter", 0.0f, 1.0f);

			PlayerPrefs.SetString ("wa_videocoins_time", lastTime.ToString (System.Globalization.CultureInfo.InvariantCulture));

			unityAdsController.ShowRewardedAd ();
		}
	}
}
