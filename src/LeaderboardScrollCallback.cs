/*
 * Fills one reused leaderboard row from the zero-based cell index it receives. It reads users and
 * the main-player check from the LeaderboardController that Awake finds by the "Leaderboard" tag.
 * The row shows position, name, photo, word count and a progress bar measured against total_words
 * from the save data. The main player's row is styled differently.
 */
using UnityEngine;
using UnityEngine.UI;


public class LeaderboardScrollCallback : MonoBehaviour {

    public Text m_userPosition;
    public Text m_userName;
    public Text m_userWords;
    public RawImage m_userPhoto;
    public Image m_userProgressBar;
    public GameObject m_userCrown;
    public GameObject m_userSeparator;
    public GameObject m_mainUserBackground;
    LeaderboardController leaderboardController;
    // Use this for initialization
    void Awake () {
        leaderboardController = GameObject.FindGameObjectWithTag("Leaderboard").GetComponent<LeaderboardController>();
    }

    private void ScrollCellIndex(int idx)
    {
        int tmpPosition = idx + 1;

        // The crown is set before the range check, so it follows position 1 even for an index past
        // the user list.
        if (tmpPosition == 1)
        {
            m_userCrown.SetActive(true);
        }
        else
        {
            m_userCrown.SetActive(false);
        }

        // Indices past the end of the user list leave the row's texts and image unchanged.
        if (idx < leaderboardController.leaderboardData.users.Length)
        {
            m_userPosition.text = tmpPosition + ".";

            if (int.TryParse(leaderboardController.leaderboardData.users[idx].points, out int tmpValue))
            {
                // Fill is points divided by total words; for example, 150 points of 600 words
                // gives 0.25. Points that don't parse as an integer leave the previous fill in
                // place.
                m_userProgressBar.fillAmount = (float)tmpValue / leaderboardController.jsonReader.jsonSaveData.total_words;
            }

            m_userPhoto.texture = leaderboardController.leaderboardData.users[idx].pic;
            m_userName.text = leaderboardController.leaderboardData.users[idx].user_name;
            m_userWords.text = leaderboardController.leaderboardData.users[idx].points + " Words";

            // Both branches set every color and the background, so a reused row never keeps the
            // styling of the user it showed before.
            if (leaderboardController.isMainPlayer(idx))
            {
                m_userName.color = Color.black;
                m_userWords.color = Color.black;
                m_userPosition.color = Color.black;
                m_userProgressBar.color = new Color(0f, 0.38f, 0.39f);
                m_mainUserBackground.SetActive(true);
            }
            else
            {
                m_userName.color = new Color(0.8f, 0.8f, 0.8f);
                m_userWords.color = new Color(0.8f, 0.8f, 0.8f);
                m_userPosition.color = new Color(0.8f, 0.8f, 0.8f);
                m_userProgressBar.color = new Color(0.55f, 0.76f, 0.29f);
                m_mainUserBackground.SetActive(false);

            }


        }
    }
}
