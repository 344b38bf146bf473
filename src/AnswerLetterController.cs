/*
 * Drives one tappable letter tile. A tap asks GameController.addLetter to accept the tile, and
 * only an accepted tap plays the sound and click animation and then locks the tile until reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerLetterController : MonoBehaviour {

    public GameController m_gameController;
    public Image m_background;
    public Animation m_choiceBlockAnimation;
    public RectTransform m_thisTransform;
    public AudioSource m_sound;
    public Text m_thisText;
    private bool used;

    public void SetText(string text) {

        m_thisText.text = text;
    }
    public string GetText() {

        return m_thisText.text;
    }

    public bool isUsed() {
        return used;
    }
    public void OnPointerDown() {
        if (!used) {



            // A false result leaves the tile unused and still clickable.
            if (m_gameController.addLetter(this)) {
                m_sound.Play();
                ChoiceBlockClick();
                useLetter();
            }
        }

    }

    public void useLetter() {


        used = true;
        // Half transparency marks the tile as spent, and turning off raycastTarget stops it from
        // receiving further taps.
        m_background.color = new Color(1, 1, 1, 0.5f);
        m_background.raycastTarget = false;


    }
    public void reset() {
        used = false;
        m_background.color = new Color(1, 1, 1, 1);
        // reset undoes useLetter and also sets the scale back to one.
        m_thisTransform.localScale = Vector3.one;
        m_background.raycastTarget = true;

    }
    /// <summary>
    /// Each ChoiceBlock method plays the clip of that name on m_choiceBlockAnimation.
    /// </summary>
    public void ChoiceBlockDown() {

        m_choiceBlockAnimation.Play("ChoiceBlockDown");
    }
    public void ChoiceBlockUp() {

        m_choiceBlockAnimation.Play("ChoiceBlockUp");
    }

    public void ChoiceBlockRelease() {
        m_choiceBlockAnimation.Play("ChoiceBlockRelease");
    }
    public void ChoiceBlockClick() {
        m_choiceBlockAnimation.Play("ChoiceBlockClick");
    }
    public void ChoiceBlockReveal() {
        m_choiceBlockAnimation.Play("ChoiceBlockReveal");
    }
}
