using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the daily gift window, grants coins on press and counts down the 12 hours until the next
/// gift.
/// </summary>
public class DailyGiftController : MonoBehaviour
{
    // SCRIPT REFERENCES
    public ContainersController m_uiController;
    public CoinsController m_coinsController;

    // GAME OBJECT REFERENCES
    public Text m_giftTopText;
    public GameObject m_counterObject;
    public Text m_counterText;
    public GameObject m_giftButton;
    public GameObject m_giftImageOpen;
    public GameObject m_giftImageClose;
    public GameObject m_botTapText;
    public GameObject m_botText;
    public GameObject m_giftExit;
    public ParticleSystem m_giftStars;

    public void CheckGiftOpen()
    {

        // Same key that OnGiftButtonPress writes; renaming one without the other makes the gift
        // always available.
        string _prefName = "wordstar_gift_time";

        // When the game launches, get the time from PlayerPrefs. If it doesn't exist (like on the first load), DateTime.MinValue will be used.
        DateTime _lastTime = DateTime.MinValue;

        // First, set the lastTime DateTime variable to what is currently in PlayerPrefs.
        // Written and read in the invariant culture, so a change of the phone's region or language
        // doesn't change how the saved date reads.
        _lastTime = DateTime.Parse(PlayerPrefs.GetString(_prefName, _lastTime.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);

        //Check for a difference between the current time and our lastTime DateTime variable.

        // If 12 hours have passed since the last gift, open the gift window
        if ((DateTime.Now - _lastTime).TotalSeconds >= Utilidades.giftEach)
        {
            // Only opens the window; nothing is granted here, so calling this repeatedly is
            // harmless.
            m_uiController.UIGift(true);
        }
    }

    public void OnGiftStart()
    {
        m_giftTopText.text = "DAILY GIFT";
        m_giftImageOpen.SetActive(false);
        m_giftButton.SetActive(false);
        m_counterObject.SetActive(false);
        m_botText.SetActive(false);
        m_giftExit.SetActive(false);

        m_botTapText.SetActive(true);
        m_giftImageClose.SetActive(true);
    }

    DateTime lastTime;

    public void OnGiftButtonPress()
    {
        // Kept in a field because updateCounter measures from it every second.
        lastTime = DateTime.Now;
        PlayerPrefs.SetString("wordstar_gift_time", lastTime.ToString(CultureInfo.InvariantCulture));

        // Ticks every second starting now; it stops itself when the countdown reaches zero or when
        // OnGiftStop runs.
        InvokeRepeating("updateCounter", 0, 1);
        if (PlayerPrefs.GetInt("wa_firstTimeGift", 0) == 0)
        {
            m_giftTopText.text = "+" + Utilidades.firstTimeDailyGift + " Coins";
        }
        else
        { 
            m_giftTopText.text = "+" + Utilidades.coinsDailyGift + " Coins";
        }

        m_botTapText.SetActive(false);
        m_giftImageClose.SetActive(false);

        m_giftButton.SetActive(true);
        m_counterObject.SetActive(true);
        m_botText.SetActive(true);
        m_giftImageOpen.SetActive(true);
        m_giftExit.SetActive(true);

        GiftStars();

        // Read again here because the flag is only set after the coins are given; 200 on the very
        // first gift, 25 afterwards.
        if (PlayerPrefs.GetInt("wa_firstTimeGift", 0) == 0)
        {
            m_coinsController.RaiseCoinsNoPu(Utilidades.firstTimeDailyGift);
            PlayerPrefs.SetInt("wa_firstTimeGift", 1);
        }
        else
        { 
            m_coinsController.RaiseCoinsNoPu(Utilidades.coinsDailyGift);
        }
    }

    void updateCounter()
    {
        // 43200 seconds is 12 hours. Example: 90 seconds after pressing, 43110 remains, shown as
        // "11h : 58m : 30s".
        double timeLeft = Utilidades.giftEach - (DateTime.Now - lastTime).TotalSeconds;
        timeLeft = Math.Round(timeLeft);
        int h = Mathf.FloorToInt((float)timeLeft / 3600);
        int m = Mathf.FloorToInt((float)timeLeft % 3600 / 60);
        int s = Mathf.FloorToInt((float)timeLeft % 3600 % 60);
        m_counterText.text = (h < 10 ? "0" : string.Empty) + h + "h : ";
        m_counterText.text += (m < 10 ? "0" : string.Empty) + m + "m : ";
        m_counterText.text += (s < 10 ? "0" : string.Empty) + s + "s";

        // Cancels every Invoke on this component, not only updateCounter.
        if (timeLeft <= 0)
        {
            CancelInvoke();
        }
    }

    public void OnGiftStop()
    {
        CancelInvoke();
    }

    public void GiftStars()
    {
        m_giftStars.Play();
    }
}
