/*
 * Returns false only when Unity reports no network reachability; a carrier or a local network both
 * count as online.
 */
using UnityEngine;

public static class CheckInternetConnection {
    public static bool InternetStatus() {

        if (Application.internetReachability == NetworkReachability.NotReachable) {

            return false;
        }
        else {
            return true;
        }
    }
}
