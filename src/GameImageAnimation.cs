/*
 * Toggles the level picture between its large and small animations, tracking which one played in
 * _imageState. It swaps in the current level's sprite from UIScrollBarController, and it forwards
 * top-panel and button toggles.
 */
using UnityEngine.UI;
using UnityEngine;

public class GameImageAnimation : MonoBehaviour {

    public UIScrollBarController m_scrollController;
    public ContainersController m_uiController;
    public GameObject m_topPanel;
    public Animation _imageAnimator;
    public Image _gameImage;
    private int _imageState;
    public AudioSource _audio;
    void Start() {

        _imageState = 0;
    }
    public void OnPressAnimation() {
        _audio.Play();
        // State 0 means small, so a press enlarges; state 1 means large, so a press shrinks.
        if (_imageState == 0) {
            EnlargeAnimation();
        }
        else {
            ReduceAnimation();
        }
    }
    public void EnlargeAnimation() {
        _imageAnimator.Play("GameImageLarge");
        _imageState = 1;
    }
    public void ReduceAnimation() {
        _imageAnimator.Play("GameImageSmall");
        _imageState = 0;
    }
    public void SwitchBig() {
        // m_levelBig and m_levelMed are indexed by currentIndex, which must lie within their
        // bounds.
        _gameImage.sprite = m_scrollController.m_levelBig[m_scrollController.currentIndex];

    }
    public void SwitchSmall() {
        _gameImage.sprite = m_scrollController.m_levelMed[m_scrollController.currentIndex];
    }


    public void SwitchTopPanel() {
        // Flips the top panel's active state on each call.
        if (m_topPanel.activeSelf) {

            m_topPanel.SetActive(false);
        }
        else {

            m_topPanel.SetActive(true);
        }
    }

    public void DisableButtons() {

        m_uiController.DisableButtons();
    }



    public void EnableButtons() {

        m_uiController.EnableButtons();
    }

}
