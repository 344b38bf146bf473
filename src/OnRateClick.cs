/*
 * Plays the click sound, then opens this game's store page so the player can rate it.
 */
using UnityEngine;

public class OnRateClick : MonoBehaviour {
    public AudioSource m_soundClick;

    public void OnRateButtonClick() {
        m_soundClick.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.amazing.wordadventure");



    }
}
