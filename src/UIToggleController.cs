/*
 * Declares a push-notification platform interface and a toggle that shows, saves and applies the
 * notification setting. The toggle works like the sound toggle: Start reads the saved value. Each
 * press then shows the value, stores it in PlayerPrefs and turns the OneSignal subscription on or
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Groups push-notification operations in one interface: log levels, registration, tags,
/// subscription, posting, hashed email sync and location prompts.
/// </summary>
public interface OneSignalPlatform
{
    void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

    void RegisterForPushNotifications();

    // Strings
    void SendTag(string tagName, string tagValue);

    void SendTags(IDictionary<string, string> tags);

    void GetTags();

    // Strings
    void DeleteTag(string key);

    // List
    void DeleteTags(IList<string> keys);

    void IdsAvailable();

    void SetSubscription(bool enable);

    void PostNotification(Dictionary<string, object> data);

    //Hashed Email Sync
    void SyncHashedEmail(string email);

    // Location
    void PromptLocation();
}

public class UIToggleController : MonoBehaviour
{
    public Text m_text;

    private Color _colorTextOn;
    private Color _colorTextOff;

    private string _textOn;
    private string _textOff;
    private string _controlState;

    private int _toggleState;

    public AudioSource m_soundClick;

    // Start is called before the first frame update
    void Start()
    {
        _textOn = "ON";
        _textOff = "OFF";

        _colorTextOn = new Color(0.8f, 0.86f, 0.22f);

        _colorTextOff = new Color(0.94f, 0.33f, 0.31f);



        // Defaults to 1, so notifications count as on until they are turned off.
        _toggleState = PlayerPrefs.GetInt("Notification", 1);

        OnToggleButtonClick(true);
    }

    public void OnToggleButtonClick(bool fromAwake)
    {
        if (!fromAwake)
            m_soundClick.Play();

        if (_toggleState == 0) // off
        {
            m_text.color = _colorTextOff;
            m_text.text = _textOff;
            SetNotification(true);
        }
        else if (_toggleState == 1) // on
        {
            m_text.color = _colorTextOn;
            m_text.text = _textOn;
            SetNotification(false);
        }
    }

    public void SetNotification(bool isOff)
    {
        if (isOff)
        {
            PlayerPrefs.SetInt("Notification", 0);
            // As in the sound toggle, the state is set opposite to the saved value so that the
            // next press flips it.
            _toggleState = 1;

            // The subscription call follows the saved value every time the label is refreshed,
            // including at start.
            OneSignal.SetSubscription(false);
        }
        else
        {
            PlayerPrefs.SetInt("Notification", 1);
            _toggleState = 0;

            OneSignal.SetSubscription(true);
        }
    }
}
