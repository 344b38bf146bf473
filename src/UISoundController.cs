/*
 * Shows and applies the saved sound setting on one text label, and flips it on each button press.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISoundController : MonoBehaviour
{
    // CARICO L'UI SALVATO NELLE PREFERENCES
    // GESTISCO I BOTTONI UI

    // GESTISCO ON/OFF VOLUME

    // GAME OBJECT REFERENCES
    public Text m_text;

    // PRIVATE VARIABLES
    private Color _colorTextOn;
    private Color _colorTextOff;

    private string _textOn;
    private string _textOff;
    private string _controlState;

    private int _musicState;
    

    public AudioSource m_soundClick;


    private void Awake()
    {
        _textOn = "ON";
        _textOff = "OFF";

        _colorTextOn = new Color(0.8f, 0.86f, 0.22f);

        _colorTextOff = new Color (0.94f, 0.33f, 0.31f);

        // Defaults to 1, so sound starts on when nothing has been saved.
        _musicState = PlayerPrefs.GetInt("Music", 1);

        // Passing true applies the saved state without playing the click sound.
        OnSoundButtonClick(true);
    }

    public void OnSoundButtonClick(bool fromAwake)
    {
        if (!fromAwake)
            m_soundClick.Play();
        
        if (_musicState == 0) // off
        {
            m_text.color = _colorTextOff;
            m_text.text = _textOff;
            SetSound(true);
        }
        else if (_musicState == 1) // on
        {
            m_text.color = _colorTextOn;
            m_text.text = _textOn;
            SetSound(false);
        }
    }

    public void SetSound(bool isOff)
    {
        if (isOff)
        {
            AudioListener.volume = 0.0f;
            PlayerPrefs.SetInt("Music", 0);
            // _musicState is left holding the opposite of what was saved, so the next
            // OnSoundButtonClick switches it. For example, with Music at 1, Awake shows ON and
            // sets the state to 0, and a press then shows OFF and mutes.
            _musicState = 1;
        }
        else
        {
            AudioListener.volume = 1.0f;
            PlayerPrefs.SetInt("Music", 1);
            _musicState = 0;
        }
    }
}
