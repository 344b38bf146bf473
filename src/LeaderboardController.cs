/*
 * Holds the local player's User record and the leaderboard list. It posts the user as JSON to a
 * leaderboard server, replaces the list with the reply, then fetches each listed user's profile
 * picture through the Graph API, refreshing the leaderboard scroll as each one arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LeaderboardController : MonoBehaviour {
    public UIScrollBarController m_scrollController;
    public FacebookController facebookController;
    public JsonReader jsonReader;
    public JsonSaveData m_jsonSaveData;
    public LeaderboardData leaderboardData;
    public User user;

    Coroutine saveAndGetDataRoutine;

    void Awake () {
        user = new User ();
        addMainUser ();
    }

    /// <summary>
    /// Each call clears a pending timeout and schedules a new one 5 s out; if no reply has come by
    /// then, the latest coroutine is stopped and its reply is dropped.
    /// </summary>
    public void OnSaveAndGetData () {
        CancelInvoke ("SaveAndGetDataTimeOut");
        saveAndGetDataRoutine = StartCoroutine (SaveAndGetData ());
        Invoke ("SaveAndGetDataTimeOut", 5f);
    }

    void SaveAndGetDataTimeOut () {
        if (saveAndGetDataRoutine != null) {
            StopCoroutine (saveAndGetDataRoutine);
        }
    }

    IEnumerator SaveAndGetData () {

        WWWForm form = new WWWForm ();
        form.AddField ("action", "save_and_get_data");
        form.AddField ("json", user.GetStringData ());

        WWW www = new WWW ("https://leaderboard.example/release/leaderboard/index.php", form);

        yield return www;

        // The reply arrived in time, so the timeout is cancelled; on a network error the previous
        // leaderboardData stays.
        CancelInvoke ("SaveAndGetDataTimeOut");
        if (!string.IsNullOrEmpty (www.error)) {

        } else {

            leaderboardData = LeaderboardData.GetJsonData (www.text);
            GetPictures ();
        }
    }

    public void GetPictures () {
        for (int i = 0; i < leaderboardData.users.Length; i++) {
            // A per-iteration copy, because the lambda would otherwise capture the shared loop
            // variable and index past the end when the callbacks run.
            int count = i;
            FB.API (leaderboardData.users[i].fb_id + "/picture?width=100&height=100", HttpMethod.GET, (IGraphResult result) => {
                    leaderboardData.users[count].pic = result.Texture;

                    m_scrollController.LeaderScrollCount (leaderboardData.users.Length);
                    m_scrollController.UpdateLeaderScroll ();
                },
                null
            );
        }
    }

    public bool isMainPlayer (int id) {
        return user.fb_id == leaderboardData.users[id].fb_id;
    }

    /// <summary>
    /// Seeds a one-row leaderboard with the local player, named "Me", and the saved points, so the
    /// scroll has a row before any server reply.
    /// </summary>
    public void addMainUser () {
        List<User> users = new List<User> ();
        user.user_name = "Me";
        user.points = string.Empty + jsonReader.jsonSaveData.points;
        users.Add (user);
        leaderboardData.users = users.ToArray ();
    }

    [System.Serializable]
    public class LeaderboardData {
        public User[] users;

        public static LeaderboardData GetJsonData (string jsonString) {
            return JsonUtility.FromJson<LeaderboardData> (jsonString);
        }

        public string GetStringData () {
            return JsonUtility.ToJson (this);
        }
    }

    [System.Serializable]
    public class User {
        public User[] friends;
        public Texture2D pic;
        public string fb_id;
        public string user_name;
        public string points;

        public string GetStringData () {
            return JsonUtility.ToJson (this);
        }
    }
}
