/*
 * Wraps the Facebook SDK for login, profile fetch and friend invitations. Start loads the stored
 * list of already-invited friend IDs and initializes the SDK, and if a session already exists the
 * profile is requested straight away. _action, set by LogIn, carries the pending intent across the
 * asynchronous callbacks: "leader" reopens the leaderboard and "invite" starts an invitation once
 * the profile arrives. The profile callback fills the leaderboard user and friend list, triggers
 * the server save and fetch, and stores the profile in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookController : MonoBehaviour {
    //UI controllers to see the result of api responses
    public LeaderboardController leaderboardController;
    public ContainersController containerController;
    public InviteFriendsController inviteFriendsController;
    public SOLVAVIOController m_solvavioController;
    public StatsController statsController;

    string _action = string.Empty;
    [HideInInspector]
    public FacebookJsonData jsonData;

    void Start () {
        //save and load friends ids that this player invited
        jsonData = FacebookJsonData.GetJsonData (PlayerPrefs.GetString ("wa_fbdata", "{}"));
        //login
        Init ();
    }

    void Init () {
        if (!FB.IsInitialized) {
            //we have to init the sdk first.
            FB.Init (OnInitComplete);
        } else {
            OnInitComplete ();
        }
    }

    void OnInitComplete () {
        if (FB.IsLoggedIn) {
            //get user infos
            GetUserInfos ();
        }
    }

    public bool isLogged () {
        return FB.IsLoggedIn;
    }

    public bool isInited () {
        return FB.IsInitialized;
    }

    /// <summary>
    /// Asks for public_profile and user_friends only when no session exists; with a session, the
    /// callback runs at once with a null result.
    /// </summary>
    public void LogIn (string action) {
        _action = action;
        if (!FB.IsLoggedIn) {
            List<string> perms = new List<string> ();
            perms.Add ("public_profile");
            perms.Add ("user_friends");
            FB.LogInWithReadPermissions (perms, LoginCallback);
        } else {
            LoginCallback (null);
        }
    }

    void LoginCallback (IResult result) {
        // The leaderboard is closed and then reopened so UILeaderboard checks the login state
        // again.
        if (_action.Equals ("leader")) {
            containerController.UILeaderboard (false);
            containerController.UILeaderboard (true);
        }
        // && binds tighter than ||, so the profile is fetched when result is null (session already
        // existed) or when the login had no error and was not cancelled.
        if (result == null || string.IsNullOrEmpty (result.Error) && !result.Cancelled) {
            GetUserInfos ();
        }
    }

    void GetUserInfos () {
        // One Graph request fetches the profile fields and the friends list that UserJson parses.
        string query = "/me?fields=id,name,friends,email,age_range,link,gender,locale";
        FB.API (query, HttpMethod.GET, GetUserInfosCallback);
    }

    void GetUserInfosCallback (IResult result) {
        print (result.RawResult);
        // A failed request carries no user fields, so nothing is filled.
        if (!string.IsNullOrEmpty (result.Error)) {
            return;
        }
        UserJson json = UserJson.GetJsonData (result.RawResult);
        // A pending invite resumes here after login; inviteFriends clears _action.
        if (_action.Equals ("invite")) {
            inviteFriends ();
        }
        //Fill leaderboard before getting other data
        leaderboardController.user.fb_id = json.id;
        // Only the first word of the name is kept, e.g. "First Last" becomes "First".
        leaderboardController.user.user_name = json.name.Split (' ') [0];
        //add friends to user
        List<LeaderboardController.User> friends = new List<LeaderboardController.User> ();
        for (int i = 0; i < json.friends.data.Length; i++) {
            LeaderboardController.User tempFriend = new LeaderboardController.User ();
            tempFriend.fb_id = json.friends.data[i].id;
            friends.Add (tempFriend);
        }
        // The player is appended after the friends, so the array sent to the server holds each
        // friend plus the player; 3 friends give 4 entries.
        LeaderboardController.User mainUser = new LeaderboardController.User ();
        mainUser.fb_id = leaderboardController.user.fb_id;
        friends.Add (mainUser);
        leaderboardController.user.friends = friends.ToArray ();
        // The server round trip starts before the profile is written to PlayerPrefs.
        leaderboardController.OnSaveAndGetData ();

        FillUserData (json);
    }

    void FillUserData (UserJson data) {
        PlayerPrefs.SetString ("wa_id", data.id);
        PlayerPrefs.SetString ("wa_name", data.name);
        PlayerPrefs.SetString ("wa_email", data.email);
        // Only the lower bound of the age range is stored, as text.
        PlayerPrefs.SetString ("wa_age", data.age_range.min.ToString ());
        PlayerPrefs.SetString ("wa_link", data.link);
        PlayerPrefs.SetString ("wa_gender", data.gender);
        PlayerPrefs.SetString ("wa_locale", data.locale);

        m_solvavioController.UpdateFaceData ();
    }

    /// <summary>
    /// Without a session this logs in with action "invite", and the profile callback then calls
    /// back here. The request is limited to people not using the app, at most 100 recipients.
    /// </summary>
    public void inviteFriends () {
        if (isLogged ()) {
            statsController.sendLives ();
            _action = string.Empty;
            string title = "Word Crunch";
            List<object> filters = new List<object> ();
            filters.Add ("app_non_users");
            FB.AppRequest (
                title,
                null,
                filters,
                null,
                100,
                "Invite Friends",
                "Invite Friends",
                AppRequestCallback
            );
        } else {
            LogIn ("invite");
        }
    }

    /// <summary>
    /// Only IDs not already stored count toward the reward. Stored [a, b] and recipients [b, c]
    /// give a stored list [a, b, c], one newly invited friend and a stats total of 3.
    /// </summary>
    void AppRequestCallback (IAppRequestResult result) {
        if (!result.Cancelled && string.IsNullOrEmpty (result.Error)) {
            //save invited friends ids to prevent multiple invitations from receiving coins
            List<string> newList = new List<string> ();
            List<string> invitedList = new List<string> ();
            for (int i = 0; i < jsonData.friends.Length; i++) {
                newList.Add (jsonData.friends[i]);
            }
            if (result.To != null) {
                foreach (string friend in result.To) {
                    if (!newList.Contains (friend)) {
                        newList.Add (friend);
                        invitedList.Add (friend);
                    }
                }
            }
            jsonData.friends = newList.ToArray ();

            // The merged list is saved under the same key that Start reads.
            PlayerPrefs.SetString ("wa_fbdata", jsonData.GetStringData ());
            //send coins for invited friends
            inviteFriendsController.OnInvitePressed (invitedList.Count);

            //Stats
            statsController.friendsInvited (newList.Count);
            statsController.invitationsSent ();
            m_solvavioController.m_sessionData.setInviteFriends ("SI");

        }
    }

    [System.Serializable]
    public class FacebookJsonData {
        public string[] friends = new string[0];

        public static FacebookJsonData GetJsonData (string jsonString) {
            return JsonUtility.FromJson<FacebookJsonData> (jsonString);
        }

        public string GetStringData () {
            return JsonUtility.ToJson (this);
        }
    }

    /// <summary>
    /// Field names match the Graph JSON keys, which JsonUtility maps by name; friends.data follows
    /// the nested shape of the response.
    /// </summary>
    [System.Serializable]
    public class UserJson {
        public string name;
        public string id;
        public FriendData friends;
        public DataAge age_range;
        public string email;
        public string link;
        public string gender;
        public string locale;

        public static UserJson GetJsonData (string jsonString) {
            return JsonUtility.FromJson<UserJson> (jsonString);
        }
    }

    [System.Serializable]
    public class FriendData {

        public UserJson[] data;

        public static UserJson GetJsonData (string jsonString) {
            return JsonUtility.FromJson<UserJson> (jsonString);
        }
    }

    [System.Serializable]
    public class DataAge {
        public int min;
    }

}
