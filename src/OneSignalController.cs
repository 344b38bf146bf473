/*
 * Starts the OneSignal push SDK when the scene starts and registers HandleNotificationOpened,
 * whose body is empty, so opening a notification runs nothing here.
 */
using UnityEngine;

public class OneSignalController : MonoBehaviour {

    static OneSignal.NotificationOpened o;
    // Use this for initialization
    void Start() {
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", null)
  .HandleNotificationOpened(HandleNotificationOpened)//Pasa funcion
  .EndInit();
    }

     private static void HandleNotificationOpened(OSNotificationOpenedResult result) {
    }
}
