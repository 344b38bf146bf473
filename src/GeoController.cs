using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Field names match the keys in ip-api.com's JSON so that JsonUtility can fill them. "query" holds
/// the public IP.
/// </summary>
[System.Serializable]
public class PlayerData {
    public float lat;
    public float lon;
    public string country = string.Empty;
    public string regionName = string.Empty;
    public string city = string.Empty;
    public string query = string.Empty;
    public string timezone = string.Empty;
}

public class GeoData : MonoBehaviour {

    [HideInInspector]
    public PlayerData playerData;

    public SOLVAVIOController m_solvavioController;

    [HideInInspector]
    public string ad_id = string.Empty;

    /// <summary>
    /// Returns whatever the callback has set by then. The callback may run later, so ad_id holds
    /// the id once it has answered.
    /// </summary>
    public string GetAdsId() {
        bool hasGetAdvertisingId = Application.RequestAdvertisingIdentifierAsync(

            (string advertisingId, bool trackingEnabled, string error) =>
            ad_id = advertisingId
        );

        if (hasGetAdvertisingId) {
            return ad_id;
        }
        else {
            // Used when the platform does not support the advertising id request.
            ad_id = "Not Found";
            return ad_id;
        }
    }
    /// <summary>
    /// This request always ends in PrepareNotLoggedData, with true or false.
    /// </summary>
    public void GetGeoData() {
        StartCoroutine(GetText("http://ip-api.com/json"));
    }

    public IEnumerator GetText( string url ) {
        using ( UnityWebRequest request = UnityWebRequest.Get ( url ) ) {
            yield return request.Send ();

            // Only transport errors count as failure here. An HTTP error body still goes to the
            // JSON parse, which fails on a body that is not JSON.
            if ( request.isError ) {
                print(request.isError);
                m_solvavioController.PrepareNotLoggedData(false);

            } else {

                // Fields missing from the response keep their defaults.
                try {
                    playerData = JsonUtility.FromJson<PlayerData>
                         (request.downloadHandler.text);
                } catch (System.ArgumentException) {
                    m_solvavioController.PrepareNotLoggedData(false);
                    yield break;
                }
                m_solvavioController.PrepareNotLoggedData(true);
            }
        }
    }

}
