/*
 * Grants the rewarded-video coins (Utilidades.coinsItemVideoValue) through CoinsController, either
 * after a finished video or at once when the device is offline or no video is ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsUnityController : MonoBehaviour {

    #region
    public CoinsController m_coinsController;
    public GameController m_gameController;
    #endregion

    // Use this for initialization
    void Start() {

        // The false argument turns test mode off.
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
    }

    public void ShowRewardedAd() {
        if (CheckInternetConnection.InternetStatus()) {
            if (Advertisement.IsReady("rewardedVideo")) {
                var options = new ShowOptions() {
                    resultCallback = HandleShowResult
                };

                Advertisement.Show("rewardedVideo", options);
            }
            else {
                // No video is ready, so the reward is given without showing one.
                onWatchedVideo();
            }
        }
        else {
            onWatchedVideo();
        }
    }

    private void HandleShowResult(ShowResult result) {
        switch (result) {
            case ShowResult.Finished:

                onWatchedVideo();
                break;
            // Skipped and failed views grant nothing.
            case ShowResult.Skipped:

                break;
            case ShowResult.Failed:

                break;
        }
    }

    private void onWatchedVideo() {
        // RaiseCoins also opens the gain popup.
        m_coinsController.RaiseCoins(Utilidades.coinsItemVideoValue);      
    }

}
