/*
 * Initializes the Facebook SDK on Awake and keeps running counters in PlayerPrefs, pushing each
 * new total to OneSignal as a tag.
 */
using UnityEngine;
using Facebook.Unity;

public class StatsController : MonoBehaviour {
    string pck;

    private void Awake() {
        FB.Init();
    }
    public void reachLevel(int level) {
        OneSignal.SendTag("last_level", "" + level);
    }

    public void sendLives() {
        int sendLivesCounter = PlayerPrefs.GetInt("wa_sendlives", 0) + 1;
        OneSignal.SendTag("send_lives", "" + sendLivesCounter);
        PlayerPrefs.SetInt("wa_sendlives",sendLivesCounter);
    }

    public void friendsInvited(int friendsTotal) {
        // This adds a batch, not one: with 3 stored and a friendsTotal of 2, the tag and the
        // preference both become 5.
        int friendsInviteCounter = PlayerPrefs.GetInt("wa_friendsinvited", 0) + friendsTotal;
        OneSignal.SendTag("friends_invited", "" + friendsInviteCounter);
        PlayerPrefs.SetInt("wa_friendsinvited", friendsInviteCounter);
    }

    public void invitationsSent() {
        int invitationSentCounter= PlayerPrefs.GetInt("wa_invitationssent", 0) + 1;
        OneSignal.SendTag("invitations_sent", "" + invitationSentCounter);
        PlayerPrefs.SetInt("wa_invitationssent", invitationSentCounter);
    }

    public void BuyPackage(string package) {
        // pck is shared, so a second purchase within the two-second delay makes both logged events
        // use the later name.
        pck = package;
        Invoke("LogBuyPackageEvent", 2.0f);
    }
    public void LogBuyPackageEvent() {
        if (FB.IsInitialized) {
            FB.LogAppEvent("Buy package "+pck);
        }
    }

}
