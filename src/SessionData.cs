/*
 * Stores the session count, last level, friend-invite flag and purchase flag under
 * Utilidades.prefix keys. It sends one Facebook app event once the stored last level reaches 20.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Facebook.Unity;


public class SessionData : MonoBehaviour {


    public int getNumSessions() {
        // A missing key reads as 0 sessions; the string getters default to "NO".
        return PlayerPrefs.GetInt(Utilidades.prefix + "sesNum", 0);
    }
    public void setNumSessions() {
        // Adds one per call. SOLVAVIOController calls it once per Awake.
        PlayerPrefs.SetInt(Utilidades.prefix + "sesNum", getNumSessions() + 1);
    }

    public int getLastLevel() {
        return PlayerPrefs.GetInt(Utilidades.prefix + "lastLevel", 0);
    }
    public void setLastLevel(int lastLevel) {
        PlayerPrefs.SetInt(Utilidades.prefix + "lastLevel", lastLevel);
        // sentEvent turns to "Si" only after a successful log, so until then every setLastLevel
        // call tries again.
        if (PlayerPrefs.GetString(Utilidades.prefix + "sentEvent", "No").Equals("No")) {
            SendFacebookEvent();
        }
    }
    public string getInviteFriends() {
        return PlayerPrefs.GetString(Utilidades.prefix + "invitedFriend", "NO");
    }
    public void setInviteFriends(string invitedFriend) {
        PlayerPrefs.SetString(Utilidades.prefix + "invitedFriend", invitedFriend);
    }

    public string getPurchaseInap() {
        return PlayerPrefs.GetString(Utilidades.prefix + "purchasedInap", "NO");
    }
    public void setPurchaseInap(string purchasedInap) {
        PlayerPrefs.SetString(Utilidades.prefix + "purchasedInap", purchasedInap);
    }

    public void SendFacebookEvent() {
        // For example, setLastLevel(19) sends nothing, while setLastLevel(20) starts the delayed
        // event.
        if (getLastLevel() >= 20) {
            StartCoroutine(SentEvent());
        }
    }

    IEnumerator SentEvent() {
        // If FB is still not initialized after two seconds, nothing is logged and the flag stays
        // "No".
        yield return new WaitForSeconds(2.0f);
        if (FB.IsInitialized) {
            FB.LogAppEvent("lastLevel Min 20");
            PlayerPrefs.SetString(Utilidades.prefix + "sentEvent", "Si");
        }
    }
}
