/*
 * Fills one reused category row of the level picker: the category name, a locked or unlocked look,
 * and six level buttons with thumbnails and completion marks. All of this is read from the
 * UIScrollBarController found by the "Scroll" tag in Awake, and from its JsonReader. A category is
 * unlocked when it is the first one or the one before it is completed. Clicking an unlocked level
 * calls GoToLevel with that level's global index.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class ScrollElementCallback : MonoBehaviour
{

    public Text m_header;
    public CanvasGroup m_canvasGroup;
    public GameObject[] m_checkMarks;
    public Image[] m_levelImage;
    public Button[] m_levelButton;

    private UIScrollBarController m_scrollController;

    // Use this for initialization
    void Awake ()
    {
        m_scrollController = GameObject.FindGameObjectWithTag("Scroll").GetComponent<UIScrollBarController>();
    }

	
    // Update the UI
    private void ScrollCellIndex(int idx)
    {
        m_header.text = m_scrollController.m_jsonReader.jsonCategoriesData.categories[idx].name.ToUpper();

        // Lock state is carried only by alpha: 1 when unlocked, 0.9 when locked. The loop below
        // compares it with 0.93 to enable buttons, so the threshold must stay between those two
        // values.
        if (idx == 0 || m_scrollController.m_jsonReader.jsonSaveData.categories_completed.Contains(idx - 1))
        {
            m_canvasGroup.alpha = 1;
        }
        else
        {
            m_canvasGroup.alpha = 0.9f;
        }


        for (int i = 0; i < 6; i++)
        {
            // Each category owns six consecutive levels; for example, cell 2, slot 3 is level 15.
            // levelIndex is declared inside the loop, so each click listener captures its own
            // value.
            int levelIndex = i + 6 * idx;
            m_levelImage[i].sprite = m_scrollController.m_levelSmall[levelIndex];

            if (m_scrollController.m_jsonReader.jsonSaveData.levels_completed.Contains(levelIndex))
            {
                m_checkMarks[i].SetActive(true);
            }
            else
            {
                m_checkMarks[i].SetActive(false);
            }

            if (m_canvasGroup.alpha < 0.93f)
            {
                m_levelButton[i].interactable = false;
            }
            else
            {
                // Listeners are cleared first because rows are reused; without this a button would
                // call GoToLevel for every level it has shown.
                m_levelButton[i].onClick.RemoveAllListeners();
                m_levelButton[i].onClick.AddListener(() =>
                {
                    m_scrollController.GoToLevel(levelIndex);
                });

                m_levelButton[i].interactable = true;
            }

        }

        // The tutorial counts as active when the preference is missing (default 1). While it is
        // active, the first category dims images 1 to 5 and stops them receiving raycasts. The
        // else branch restores them, so reused rows don't stay dimmed.
        if (idx == 0 && PlayerPrefs.GetInt(PP_Constants.Tutorial, 1) == 1)
        {
            m_levelImage[1].color = new Color(1, 1, 1, 0.5f);
            m_levelImage[2].color = new Color(1, 1, 1, 0.5f);
            m_levelImage[3].color = new Color(1, 1, 1, 0.5f);
            m_levelImage[4].color = new Color(1, 1, 1, 0.5f);
            m_levelImage[5].color = new Color(1, 1, 1, 0.5f);

            m_levelImage[1].raycastTarget = false;
            m_levelImage[2].raycastTarget = false;
            m_levelImage[3].raycastTarget = false;
            m_levelImage[4].raycastTarget = false;
            m_levelImage[5].raycastTarget = false;
        }
        else
        {
            m_levelImage[1].color = new Color(1, 1, 1, 1);
            m_levelImage[2].color = new Color(1, 1, 1, 1);
            m_levelImage[3].color = new Color(1, 1, 1, 1);
            m_levelImage[4].color = new Color(1, 1, 1, 1);
            m_levelImage[5].color = new Color(1, 1, 1, 1);

            m_levelImage[1].raycastTarget = true;
            m_levelImage[2].raycastTarget = true;
            m_levelImage[3].raycastTarget = true;
            m_levelImage[4].raycastTarget = true;
            m_levelImage[5].raycastTarget = true;
        }
    }
}
