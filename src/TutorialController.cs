/*
 * Runs a two-step tutorial overlay on top of the game screen. StartTutorial waits one second
 * before TutorialFirstStep. That step shows the background and hand, and dims the game image and
 * blocks. It also turns off their raycast targets so they stop taking taps, and plays the first
 * hand animation 0.3 seconds later. TutorialSecondStep dims the bonuses and answer blocks the same
 * way. TutorialFinish restores every element, records the tutorial flag in PlayerPrefs, and
 * destroys the overlay one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour
{
    // GAME OBJECT REFERENCES
    public GameObject m_tutoBg;
    public GameObject m_tutoHand;
    public Image m_gameImage;
    public Image[] m_answerBlocks;
    public Image[] m_gameBlocks;
    public Image[] m_gameBonuses;
    public Animation m_tutoBgAnimator;
    public Animation m_tutoHandAnimator;


    public void DestroyTuto()
    {
        Destroy(m_tutoBg);
        Destroy(m_tutoHand);
    }

    public void StartTutorial()
    {
        // Invoke finds the method by its name string, so renaming TutorialFirstStep breaks this
        // call without any compile error.
        Invoke("TutorialFirstStep", 1);
    }




    public void TutorialFirstStep()
    {
        m_tutoBg.SetActive(true);
        m_tutoHand.SetActive(true);
        m_tutoBgAnimator.Play("TutorialEntry");

        m_tutoHandAnimator.Play("HandEntry");

        m_gameImage.color = new Color(1, 1, 1, 0.5f);
        m_gameImage.raycastTarget = false;
        for (int q = 0; q < m_gameBlocks.Length; q++)
        {
            m_gameBlocks[q].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            m_gameBlocks[q].raycastTarget = false;
        }
        Invoke("TutorialFirstHand", 0.3f);
    }

    public void PaintBlocks()
    {
        for (int q = 0; q < m_gameBlocks.Length; q++)
        {
            m_gameBlocks[q].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
            if (q == 0)
            {
                // Only the first block gets the solid green highlight; every other block stays
                // dimmed grey.
                m_gameBlocks[q].color = new Color32(160, 214, 3, 255);
            }
        }
    }


    public void TutorialFirstHand()
    {
        m_tutoHandAnimator.Play("HandFirst");
    }


    public void StartTutorialSecondStep()
    {
        Invoke("TutorialSecondStep", 0.4f);
    }



    public void TutorialSecondStep()
    {
        m_tutoHand.SetActive(true);
        m_tutoHandAnimator.Play("HandSecondEntry");
        for (int s = 0; s < m_gameBonuses.Length; s++)
        {
            m_gameBonuses[s].color = new Color(1, 1, 1, 0.8f);
            m_gameBonuses[s].raycastTarget = false;
            // This is indexed by the bonus count, so m_answerBlocks must hold at least as many
            // entries as m_gameBonuses.
            m_answerBlocks[s].color = new Color(1, 1, 1, 0.5f);
            m_answerBlocks[s].raycastTarget = false;
        }
        Invoke("TutorialFirstHand", 0.3f);
    }

    public void TutorialFinish()
    {
        m_tutoBgAnimator.Play("TutorialExit");
        m_tutoHandAnimator.Play("HandSecondExit");

        PlayerPrefs.SetInt(PP_Constants.Tutorial, 0);

        m_gameImage.raycastTarget = true;
        m_gameImage.color = new Color(1, 1, 1, 1);
        for (int i = 0; i < m_gameBlocks.Length; i++)
        {
            m_gameBlocks[i].raycastTarget = true;
            // Blocks 0, 2, 3 and 5 go back to full opacity and the rest to half.
            if (i == 0 || i == 2 || i == 3 || i == 5)
            {
                m_gameBlocks[i].color = new Color(1, 1, 1, 1);
            }
            else
            {
                m_gameBlocks[i].color = new Color(1, 1, 1, 0.5f);
            }
        }
        for (int a = 0; a < m_gameBonuses.Length; a++)
        {
            m_gameBonuses[a].color = new Color(1, 1, 1, 1);
            m_gameBonuses[a].raycastTarget = true;
            m_answerBlocks[a].color = new Color(1, 1, 1, 1);
            m_answerBlocks[a].raycastTarget = true;
        }
        Invoke("DestroyTuto", 1);
    }

}
