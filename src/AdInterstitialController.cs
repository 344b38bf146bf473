/*
 * Shows a full-screen ad at most once every Utilidades.showInterstialEach seconds, and never while
 * the wa_noads preference is nonzero.
 */
using UnityEngine;

public class AdInterstitialController : MonoBehaviour {

    #region
    private bool canShow;
    #endregion

    void Awake() {
        if (PlayerPrefs.GetInt("wa_noads", 0) == 0) {
            AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
            AppLovin.InitializeSdk();
            Invoke("setCanShow", Utilidades.showInterstialEach);
        }
    }

    public void ShowInsterstitial() {
        if (canShow && PlayerPrefs.GetInt("wa_noads", 0) == 0) {
            // With no preloaded ad, canShow stays true, so the next call simply tries again.
            if (AppLovin.HasPreloadedInterstitial()) {
                AppLovin.ShowInterstitial();
                canShow = false;
                Invoke("setCanShow", Utilidades.showInterstialEach);
            }
        }
    }

    void setCanShow() {
        canShow = true;
    }
}
