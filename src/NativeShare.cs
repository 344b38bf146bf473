using UnityEngine;
using UnityEngine.UI;

public class NativeShare: MonoBehaviour {

    public AudioSource soundClick;
    string shareText;
    string shareSubject;

    //Screenshot data
    string ScreenshotName = "screenshot.png";

    //Init
    void Start () {
        shareText = Utilidades.shareText;
        shareSubject = Utilidades.shareSubject;
    }

    //Captures and shares the screenshot
    public void ShareScreenshot () {
        soundClick.Play ();
        // The screenshot is written under persistentDataPath, so the shared path points to that
        // file.
        string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
        // The capture is written at the end of the frame, so the previous shot is removed and the
        // share intent waits until the new file exists.
        System.IO.File.Delete (screenShotPath);
        Application.CaptureScreenshot (ScreenshotName);

        StartCoroutine (ShareWhenSaved (screenShotPath));
    }

    System.Collections.IEnumerator ShareWhenSaved (string screenShotPath) {
        while (!System.IO.File.Exists (screenShotPath)) {
            yield return null;
        }
        Share (screenShotPath,
            string.Empty
        );
    }

    //Creates the intent to share, with components given
    public void Share (string imagePath, string url) {
        //ref: https://developer.android.com/reference/android/Content/Intent.html#ACTION_SEND
        AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
        intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

        //ref: https://developer.android.com/reference/android/net/Uri.html
        AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + imagePath);

        //ref: https://developer.android.com/reference/android/Content/Intent.html#EXTRA_STREAM
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);

        //ref: https://developer.android.com/reference/android/content/Intent.html#setType(java.lang.String)
        intentObject.Call<AndroidJavaObject> ("setType", "image/png");

        //ref: https://developer.android.com/reference/android/Content/Intent.html#EXTRA_TEXT
        intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), shareText);

        //ref: https://developer.android.com/reference/android/app/Activity.html
        AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

        // The chooser makes the system show an app picker, titled with the share subject, instead
        // of opening a default app.
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject> ("createChooser", intentObject, shareSubject);
        currentActivity.Call ("startActivity", jChooser);
    }

}
