/*
 * Fills in the level-complete panel and moves play on. It shows the next level number and grants
 * the per-level coin reward only for a level not solved before. It then saves progress and either
 * loads the next level or calls UIPlayBack when none is left.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedAnimation : MonoBehaviour {
    public UIScrollBarController m_scrollController;
    public GameController m_gameController;

    public AdInterstitialController m_interstitialController;

    public ParticleSystem starsNumber;
    public Text m_levelNumberText;
    public Text m_levelCompleteText;
    public Text m_rewardCoinsText;

    int number = 100;

    /// <summary>
    /// Hiding this result panel is the only place that asks for an interstitial between levels.
    /// </summary>
    public void DisableTopResult() {
        gameObject.SetActive(false);
        m_interstitialController.ShowInsterstitial();
    }
    public void ChangeLevelNumberText() {

        // For example, a current_level_id of 99 gives 100 at font size 300, while 100 gives 101 at
        // the smaller size 250.
        number = m_gameController.jsonReader.jsonSaveData.current_level_id + 1;
        if (number > 100) {
            m_levelNumberText.fontSize = 250;
        }
        else {
            m_levelNumberText.fontSize = 300;

        }
        m_levelNumberText.text = number.ToString();
    }

    public void ChangeLevelCompleteText() {
        if (!m_gameController.levelController.isCurrentLevelAlreadyComplete()) {
            m_levelCompleteText.text = "LEVEL COMPLETE!";

            m_rewardCoinsText.gameObject.SetActive(true);

            m_rewardCoinsText.text = "+ " + Utilidades.rewardPerLevel + " Coins";
            // RaiseCoinsNoPu adds the coins without the gain popup, because this panel already
            // shows the amount.
            m_gameController.m_coinsController.RaiseCoinsNoPu(Utilidades.rewardPerLevel);
        }
        else {
            m_levelCompleteText.text = "LEVEL ALREADY SOLVED!";

            m_rewardCoinsText.gameObject.SetActive(false);
        }
    }

    public void ChangeNextLevel() {


        bool lastLevel = false;
        // The current level is finished before levelUp runs; a false return from levelUp marks the
        // last level.
        m_gameController.finishCurrentLevel();
        if (!m_gameController.levelController.levelUp()) {


            lastLevel = true;
        }



        if (!lastLevel) {

            m_scrollController.IncreaseIndex();
            m_scrollController.SetGameImage(m_scrollController.currentIndex);
        }

        // Progress is saved in both cases, after the scroll index has moved.
        m_gameController.jsonReader.writeSaveData();

        if (!lastLevel) {
            m_gameController.loadLevel();
            m_gameController.m_uiController.EnableButtons();
        }
        else {
            m_gameController.m_uiController.UIPlayBack();
        }
    }

    public void SaveData() {
        m_gameController.saveDataOnServer();

    }
    public void PlayStars() {
        starsNumber.Play();
    }
}
