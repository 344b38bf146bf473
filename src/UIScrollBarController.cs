/*
 * Holds the level-select and leaderboard loop scrolls and the game image. GoToLevel records the
 * index, sets the medium level sprite, switches the UI to the game screen and then loads the
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollBarController : MonoBehaviour {

    public JsonReader m_jsonReader;
    public GameController m_gameController;
    public ContainersController m_uiController;
    public LoopScrollRect m_selectScroll;
    public LoopScrollRect m_leaderScroll;
    public Sprite[] m_levelSmall;
    public Sprite[] m_levelMed;
    public Sprite[] m_levelBig;
    public Image m_gameImage;
    public int currentIndex;

    public void GoToLevel (int id) {
        currentIndex = id;
        SetGameImage (id);
        m_uiController.UIPlay ();
        m_gameController.loadLevel (id);
    }

    public void SetGameImage (int idImage) {
        m_gameImage.sprite = m_levelMed[idImage];
    }

    public void IncreaseIndex () {
        currentIndex++;
    }

    public void UpdateSelectScroll () {
        m_selectScroll.RefreshCells ();
    }

    public void SelectScrollCount (int count) {
        m_selectScroll.totalCount = count;
    }

    public void LeaderScrollCount (int count) {
        // An empty leaderboard still gets one cell: 0 users give a count of 1.
        if (count == 0) {
            count = 1;
        }
        m_leaderScroll.totalCount = count;
    }

    public void UpdateLeaderScroll () {
        m_leaderScroll.RefreshCells ();
    }
}
