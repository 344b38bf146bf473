/*
 * Plays the click sound, then opens Utilidades.googleMoreGamesUrl through the operating system.
 */
using UnityEngine;

public class OnMoreGamesClick : MonoBehaviour {
    public AudioSource m_soundClick;

    public void OnMoreGamesButtonClick() {
        m_soundClick.Play();
        Application.OpenURL(Utilidades.googleMoreGamesUrl);



    }
}
