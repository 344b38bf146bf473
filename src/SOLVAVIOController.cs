/*
 * Gathers device, location, session and stored profile data and posts it as form fields to a stats
 * server. Awake loads the profile, asks for the advertising id, counts a session and starts the
 * geo lookup. GeoData then calls PrepareNotLoggedData with the lookup's outcome, so that upload
 * waits for the lookup. PrepareLoggedData sends a purchase form whenever it is called. Play time
 * builds up in timeSession and is saved every two seconds, so it carries over from one run to the
 * next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using UnityEngine.UI;

public class SOLVAVIOController : MonoBehaviour {

    [System.Serializable]
    public class FaceData {
        public string id = string.Empty;
        public string name = string.Empty;
        public string email = string.Empty;
        public string link = string.Empty;
        public string gender = string.Empty;
        public string locale = string.Empty;
        public DataAge age_range;
    }
    [System.Serializable]
    public class DataAge {
        public int min;
    }

    const string urlDataSetValue = "https://stats-server.example/release/wordadventures/sendData.php";

    const string urlDataSetValueOff = "https://stats-server.example/release/wordadventures/setDataOffline.php";
    public GeoData m_geoData;
    public SessionData m_sessionData;
    string platform;


    [HideInInspector]
    public FaceData _faceData;


    /// <summary>
    /// Total seconds played, carried between runs through the wa_timesession preference.
    /// </summary>
    float timeSession;

    // Start is called before the first frame update
    void Awake() {
        timeSession = PlayerPrefs.GetInt("wa_timesession", 0);
        // The first save comes after one second and then every two; the stored value is cut to
        // whole seconds and can lag by up to two seconds.
        InvokeRepeating("StartTimer", 1, 2);
   
        _faceData = new FaceData();
        // age_range must exist before UpdateFaceData writes its min.
        _faceData.age_range = new DataAge();
        UpdateFaceData();
        // Starts the advertising id request. It answers asynchronously, so the upload reads the id
        // from m_geoData when it is sent.
        m_geoData.GetAdsId();
        platform = Application.platform.ToString();
        m_sessionData.setNumSessions();
        // The lookup answers later through PrepareNotLoggedData, which reads the platform, profile
        // and session count set above.
        m_geoData.GetGeoData();

    }

    // Update is called once per frame
    void Update() {
        timeSession += Time.deltaTime;
    }
    public void StartTimer() {
        // For example, 120 seconds loaded plus 10.7 more played stores 130.
        PlayerPrefs.SetInt("wa_timesession", (int)timeSession);
    }

    public void PrepareNotLoggedData(bool isSucess) {
        // On a failed lookup nothing is sent, and the log line is the only trace.
        if (isSucess) {
            StartCoroutine(sendNotLoggedInfo(

            m_geoData.playerData.query,
           SystemInfo.deviceUniqueIdentifier, m_geoData.playerData.regionName + "/" + m_geoData.playerData.city,
            m_sessionData.getInviteFriends(), m_sessionData.getPurchaseInap(), platform,
            m_geoData.playerData.country, m_geoData.ad_id, _faceData.email, _faceData.name, _faceData.age_range.min,
            _faceData.link, _faceData.gender, _faceData.locale,PlayerPrefs.GetInt("wa_timesession", 0)
            ));
        }
        else {
            Debug.Log("Could not connect");
        }
    }

    public void PrepareLoggedData(float inapp) {
        // The flag is stored first, so getPurchaseInap returns "SI" in this same form.
        m_sessionData.setPurchaseInap("SI");
        StartCoroutine(sendLoggedInfo(

       m_geoData.playerData.query, _faceData.email, _faceData.name,
        _faceData.age_range.min, _faceData.link, _faceData.gender,
        _faceData.locale, inapp, SystemInfo.deviceUniqueIdentifier, m_sessionData.getPurchaseInap()
      ));
    }


    /// <summary>
    /// The timeSession and platform parameters hide the fields of the same name; the time sent is
    /// the last value saved to PlayerPrefs.
    /// </summary>
    public IEnumerator sendNotLoggedInfo(string ip, string playerID,string city, string inviteFriends,string buyInApps, string platform, string country, string ad_id, string email, string name, int age, string link, string gender, string locale,int timeSession) {
        WWWForm form = new WWWForm();
        form.AddField("u_player_id", playerID);
        form.AddField("u_ip", ip);
        form.AddField("u_city", city);
        form.AddField("u_invitefriends", inviteFriends);
        form.AddField("u_buyinapps", buyInApps);
        // The session count and last level are read from SessionData when the form is built, not
        // passed in.
        form.AddField("u_session", m_sessionData.getNumSessions());
        form.AddField("u_lastLevel", m_sessionData.getLastLevel());
        form.AddField("u_plataform", platform);
        form.AddField("u_country", country);
        form.AddField("u_ad_id", ad_id);
        form.AddField("u_email", email);
        form.AddField("u_name", name);
        form.AddField("u_age", age.ToString());
        form.AddField("u_link", link);
        form.AddField("u_gender", gender);
        form.AddField("u_locale", locale);
        form.AddField("u_timesession", timeSession.ToString());

        WWW www = new WWW(urlDataSetValueOff, form);
        // The coroutine waits for the post to finish and ignores the response.
        yield return www;
    }

    public IEnumerator sendLoggedInfo(string ip, string email, string name, int age, string link, string gender, string locale, float inapp,string playerID,string buyInApps) {
        WWWForm form = new WWWForm();
        form.AddField("u_player_id", playerID);
        form.AddField("u_ip", ip);
        form.AddField("u_email", email);
        form.AddField("u_name", name);
        form.AddField("u_age", age.ToString());
        form.AddField("u_link", link);
        form.AddField("u_gender", gender);
        form.AddField("u_locale", locale);
        form.AddField("u_buyinapps", buyInApps);
        form.AddField("u_inapp", inapp.ToString());
        form.AddField("u_session", m_sessionData.getNumSessions());
        form.AddField("u_lastLevel", m_sessionData.getLastLevel());

        WWW www = new WWW(urlDataSetValue, form);
        yield return www;
    }

    public void UpdateFaceData() {
        _faceData.id = PlayerPrefs.GetString("wa_id", "null");
        _faceData.name = PlayerPrefs.GetString("wa_name", "null");
        _faceData.email = PlayerPrefs.GetString("wa_email", "null");
        // int.Parse throws if the stored age text is not a whole number, which would stop Awake
        // before the rest of its setup.
        _faceData.age_range.min = int.Parse(PlayerPrefs.GetString("wa_age", "0"));
        _faceData.link = PlayerPrefs.GetString("wa_link", "null");
        _faceData.gender = PlayerPrefs.GetString("wa_gender", "null");
        _faceData.locale = PlayerPrefs.GetString("wa_locale", "null");
    }
}
