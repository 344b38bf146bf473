/*
 * Drives the game's UI screens: splash, main menu, level select, game, level complete, leaderboard
 * and pop-ups. Each one is shown by activating its GameObject and playing an entry or exit clip on
 * its Animation. Each navigation and pop-up method first turns off the EventSystem object so no
 * input reaches the UI, then turns it back on through a delayed Invoke sized to the clip. One
 * shared top back button is rewired on each screen change: its listeners are cleared before a
 * single new handler is added. Game leads back to level select, level select to the main menu, and
 * leaderboard to the screen beneath it. Awake runs the startup sequence, which ends in UIStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContainersController : MonoBehaviour {

    public LeaderboardController m_leaderBoardController;
    public GameController m_gameController;
    public UIScrollBarController m_scrollController;
    public FacebookController m_fbController;
    public TutorialController m_tutorialController;
    public DailyGiftController m_giftController;

    public GameObject m_splashScreen;
    public GameObject m_mainMenu;
    public GameObject m_selectLevel;
    public GameObject m_gameMenu;
    public GameObject m_topPanel;
    public GameObject m_gameComplete;

    public GameObject m_leaderboard;
    public GameObject m_topLogo;
    public GameObject m_topLevelNumber;
    public GameObject m_coinsLeaderboard;
    public GameObject m_leaderboardText;
    public GameObject m_leaderboardInvite;
    public Button m_topBackButton;

    public GameObject m_botTextDefault;
    public GameObject m_botAnswerContainer;

    public GameObject m_popUpsContainer;
    public GameObject m_buyCoinsPu;
    public GameObject m_settingsPu;
    public GameObject m_leaderboardPu;
    public GameObject m_gainCoinsPu;
    public GameObject m_dailyGiftPu;

    public Animation m_menuLogoAnimator;
    public Animation m_menuButtonAnimator;
    public Animation m_selectLevelAnimator;
    public Animation m_gameImageAnimator;
    public Animation m_gameBotAnimator;
    public Animation m_gameCompleteAnimator;
    public Animation m_topPanelAnimator;
    public Animation m_leaderboardAnimator;
    public Animation m_buyCoinsPuAnimator;
    public Animation m_settingsPuAnimator;
    public Animation m_leaderboardPuAnimator;
    public Animation m_gainCoinsPuAnimator;
    public Animation m_dailyGiftPuAnimator;

    /// <summary>
    /// Pop-up entry clips run at 4× speed and exit clips at 5×, both set in Awake.
    /// </summary>
    const float _animationSpeed = 4f;
    const float _startTime = 0.7f;
    /// <summary>
    /// Input lock after full screen transitions is 0.8 s, while pop-ups use _popUpTime of 0.2 s.
    /// </summary>
    const float _generalTime = 0.8f;
    const float _popUpTime = 0.2f;
    const float _giftTime = 0.5f;

    public bool Special;

    public AudioSource m_soundBack;
    public AudioSource m_soundClick;
    /// <summary>
    /// Deactivating this object is how DisableButtons blocks all UI input; EnableButtons
    /// reactivates it.
    /// </summary>
    public GameObject m_eventSystem;

    void Awake () {
        // Input stays off through the whole splash; the delayed EnableButtons from UIStart is the
        // first to turn it back on.
        DisableButtons ();
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        m_splashScreen.SetActive (true);
        // The level scroll gets one cell per category read from the JSON data before it is first
        // shown.
        m_scrollController.SelectScrollCount (m_scrollController.m_jsonReader.jsonCategoriesData.categories.Length);
        // Both screens are activated here and deactivated two seconds later in WaitSecond.
        m_selectLevel.SetActive (true);
        m_leaderboard.SetActive (true);

        // Entry plays at _animationSpeed (4) and exit one step faster (5), so closing a pop-up
        // takes less time than opening it.
        m_buyCoinsPuAnimator["BuyCoinsEntry"].speed = _animationSpeed;
        m_buyCoinsPuAnimator["BuyCoinsExit"].speed = _animationSpeed + 1;

        m_settingsPuAnimator["SettingsEntry"].speed = _animationSpeed;
        m_settingsPuAnimator["SettingsExit"].speed = _animationSpeed + 1;

        m_leaderboardPuAnimator["LeaderboardEntry"].speed = _animationSpeed;
        m_leaderboardPuAnimator["LeaderboardExit"].speed = _animationSpeed + 1;

        m_gainCoinsPuAnimator["GainsEntry"].speed = _animationSpeed;
        m_gainCoinsPuAnimator["GainsExit"].speed = _animationSpeed + 1;

        m_dailyGiftPuAnimator["GiftEntry"].speed = _animationSpeed;
        m_dailyGiftPuAnimator["GiftExit"].speed = _animationSpeed + 1;

        // The tutorial flag defaults to 1 when unset, and 0 means it was finished, so the tutorial
        // object is destroyed; UIPlay reads the same flag.
        if (PlayerPrefs.GetInt (PP_Constants.Tutorial, 1) == 0) {
            m_tutorialController.DestroyTuto ();
        }
        RemoveSplashScreen ();

    }

    public void RemoveSplashScreen () {
        StartCoroutine ("WaitSecond");
    }

    /// <summary>
    /// Timeline from start: leaderboard refresh if a session already exists, the preloaded screens
    /// hidden at 2 s, the main menu entry at 3.8 s, and the splash removed at 4.0 s, after the menu
    /// entry has begun.
    /// </summary>
    IEnumerator WaitSecond () {
        if (m_leaderBoardController.facebookController.isLogged ()) {
            m_leaderBoardController.OnSaveAndGetData ();
        }
        yield return new WaitForSeconds (2f);
        //This is just to force the activation and deactivation of the levels so they aren't overloaded at the start of the screen.
        m_selectLevel.SetActive (false);
        m_leaderboard.SetActive (false);
        yield return new WaitForSeconds (1.8f);
        UIStart ();
        yield return new WaitForSeconds (_popUpTime);
        m_splashScreen.SetActive (false);

    }

    /// <summary>
    /// The daily gift check runs at 0.5 s and input returns at 0.7 s, so the gift check happens
    /// while input is still off.
    /// </summary>
    public void UIStart () {
        m_mainMenu.SetActive (true);
        m_menuButtonAnimator.Play ("ButtonsEntry");
        m_menuLogoAnimator.Play ("LogoEntry");
        Invoke ("InvokeGift", _giftTime);
        Invoke ("EnableButtons", _startTime);
    }

    public void UISelectLevel () {
        m_soundClick.Play ();
        DisableButtons ();
        // The level number is hidden here and shown again only when entering or leaving the game
        // screen.
        m_topLevelNumber.SetActive (false);
        m_menuButtonAnimator.Play ("ButtonsExit");
        m_menuLogoAnimator.Play ("LogoExit");
        m_selectLevel.SetActive (true);
        m_leaderboardInvite.SetActive (false);
        m_leaderboardText.SetActive (false);
        m_topPanel.SetActive (true);
        m_topLogo.SetActive (true);
        m_coinsLeaderboard.SetActive (true);
        // Back from level select returns to the main menu through UISelectLevelBack.
        m_topBackButton.onClick.RemoveAllListeners ();
        m_topBackButton.onClick.AddListener (() => UISelectLevelBack ());
        m_selectLevelAnimator.Play ("ScrollEntry");
        m_topPanelAnimator.Play ("TopMenuEntry");
        Invoke ("EnableButtons", _generalTime);
    }

    public void UISelectLevelBack () {
        m_soundBack.Play ();
        DisableButtons ();
        m_selectLevelAnimator.Play ("ScrollExit");
        m_topPanelAnimator.Play ("TopMenuExit");
        m_leaderboardInvite.SetActive (false);
        m_leaderboardText.SetActive (false);
        m_topLevelNumber.SetActive (false);
        m_topBackButton.onClick.RemoveAllListeners ();
        // The main menu is reactivated before its entry clips play, because an Animation on an
        // inactive object does not run.
        m_mainMenu.SetActive (true);
        m_menuLogoAnimator.Play ("LogoEntry");
        m_menuButtonAnimator.Play ("ButtonsEntry");
        Invoke ("EnableButtons", _generalTime);
        // The gift check at 0.5 s runs before input returns at 0.8 s.
        Invoke ("InvokeGift", _giftTime);
    }

    /// <summary>
    /// Called from UIScrollBarController.GoToLevel after the game image is set and before the level
    /// is loaded.
    /// </summary>
    public void UIPlay () {
        m_soundClick.Play ();
        DisableButtons ();
        m_selectLevelAnimator.Play ("ScrollExit");
        m_topBackButton.onClick.RemoveAllListeners ();
        m_gameMenu.SetActive (true);
        m_topLevelNumber.SetActive (true);
        m_topBackButton.onClick.AddListener (() => UIPlayBack ());
        m_gameImageAnimator.Play ("GameImageEntry");
        m_gameBotAnimator.Play ("GameBotEntry");
        m_topPanelAnimator.Play ("TopGameEntry");
        // While the tutorial flag is still 1, the tutorial starts and input stays off for 2 s
        // instead of 0.8 s.
        if (PlayerPrefs.GetInt (PP_Constants.Tutorial, 1) == 1) {
            m_tutorialController.StartTutorial ();
            Invoke ("EnableButtons", 2f);
        } else {
            Invoke ("EnableButtons", _generalTime);
        }

    }

    public void UIPlayBack () {
        m_soundBack.Play ();
        DisableButtons ();
        m_topLogo.SetActive (true);
        m_topLevelNumber.SetActive (true);
        m_leaderboardInvite.SetActive (false);
        m_leaderboardText.SetActive (false);
        m_gameImageAnimator.Play ("GameImageExit");
        m_topPanelAnimator.Play ("TopGameExit");
        // An open answer panel needs the alternate exit clip for the bottom area.
        if (m_gameController.GetisAnswerOpen ()) {
            m_gameBotAnimator.Play ("GameBotExitAlt");
        } else {
            m_gameBotAnimator.Play ("GameBotExit");
        }
        m_topBackButton.onClick.RemoveAllListeners ();
        m_gameController.ExitGame ();
        m_selectLevel.SetActive (true);
        // Back from level select again leads to the main menu.
        m_topBackButton.onClick.AddListener (() => UISelectLevelBack ());
        m_selectLevelAnimator.Play ("ScrollEntry");
        // Visible cells are rebuilt on return so they are redrawn from current data.
        m_scrollController.UpdateSelectScroll ();
        Invoke ("EnableButtons", _generalTime);
    }

    /// <summary>
    /// 1 plays SwitchIn, 2 plays SwitchSame, and any other value, including 0 or negatives, plays
    /// SwitchOut.
    /// </summary>
    public void GameBotChoice (int anim) {
        if (anim == 1) {
            m_gameBotAnimator.Play ("GameBotSwitchIn");
        } else if (anim == 2) {
            m_gameBotAnimator.Play ("GameBotSwitchSame");
        } else {
            m_gameBotAnimator.Play ("GameBotSwitchOut");
        }
    }

    /// <summary>
    /// Opening shows the panel and schedules CloseGameComplete, which plays the same exit clip 4 s
    /// later; false plays that exit clip at once.
    /// </summary>
    public void UILevelComplete (bool open) {
        if (open) {
            m_gameComplete.SetActive (true);
            m_gameCompleteAnimator.Play ("GameCompleteEntry");
            Invoke ("CloseGameComplete", 4f);
        } else {
            m_gameCompleteAnimator.Play ("GameCompleteExit");
        }
    }

    public void CloseGameComplete () {
        m_gameCompleteAnimator.Play ("GameCompleteExit");
    }

    /// <summary>
    /// Opening activates the shared pop-up container and this pop-up before its entry clip; closing
    /// only plays the exit clip, and nothing here deactivates either object. UIGainCoins,
    /// UISettings, UIGift and the no-session branch of UILeaderboard repeat this pattern.
    /// </summary>
    public void UICoins (bool open) {
        m_soundClick.Play ();
        DisableButtons ();
        if (open) {
            m_popUpsContainer.SetActive (open);
            m_buyCoinsPu.SetActive (open);
            m_buyCoinsPuAnimator.Play ("BuyCoinsEntry");
        } else {
            m_buyCoinsPuAnimator.Play ("BuyCoinsExit");
        }
        Invoke ("EnableButtons", _popUpTime);
    }

    public void UIGainCoins (bool open) {
        m_soundClick.Play ();
        DisableButtons ();
        if (open) {
            m_popUpsContainer.SetActive (open);
            m_gainCoinsPu.SetActive (open);
            m_gainCoinsPuAnimator.Play ("GainsEntry");
        } else {
            m_gainCoinsPuAnimator.Play ("GainsExit");
        }
        Invoke ("EnableButtons", _popUpTime);
    }

    public void UISettings (bool open) {
        m_soundClick.Play ();
        DisableButtons ();
        if (open) {
            m_popUpsContainer.SetActive (open);
            m_settingsPu.SetActive (open);
            m_settingsPuAnimator.Play ("SettingsEntry");
        } else {
            m_settingsPuAnimator.Play ("SettingsExit");
        }
        Invoke ("EnableButtons", _popUpTime);
    }

    /// <summary>
    /// Unlike the other pop-ups, the click sound plays only on close, and the gift controller is
    /// started on open and stopped on close.
    /// </summary>
    public void UIGift (bool open) {
        DisableButtons ();
        if (open) {
            m_popUpsContainer.SetActive (open);
            m_dailyGiftPu.SetActive (open);
            m_dailyGiftPuAnimator.Play ("GiftEntry");
            m_giftController.OnGiftStart ();
        } else {
            m_soundClick.Play ();
            m_dailyGiftPuAnimator.Play ("GiftExit");
            m_giftController.OnGiftStop ();
        }
        Invoke ("EnableButtons", _popUpTime);
    }

    /// <summary>
    /// LogIn is called with an empty action, so its callback does not reopen the leaderboard. A
    /// player with a session at that moment gets the full leaderboard, and LogIn also fetches the
    /// profile again, which leads to a new server fetch. Anyone else gets the login pop-up, since
    /// the login itself finishes later in its callback.
    /// </summary>
    public void UILeaderboard (bool open) {
        m_soundClick.Play ();
        DisableButtons ();
        if (open) {
            m_fbController.LogIn (string.Empty);
            if (!m_fbController.isLogged ()) {
                m_popUpsContainer.SetActive (open);
                m_leaderboardPu.SetActive (open);
                m_leaderboardPuAnimator.Play ("LeaderboardEntry");
            } else {
                // The row count comes from the current users array, raised to at least 1, and then
                // the visible cells are rebuilt.
                m_scrollController.LeaderScrollCount (m_leaderBoardController.leaderboardData.users.Length);
                m_scrollController.UpdateLeaderScroll ();
                m_leaderboard.SetActive (true);
                m_leaderboardText.SetActive (true);
                m_leaderboardInvite.SetActive (true);
                m_leaderboardAnimator.Play ("LeaderEntry");
                m_topBackButton.onClick.RemoveAllListeners ();
                // The back target depends on which screen is active, checked in this order: main
                // menu (state 0), level select (1), otherwise the game (2).
                if (m_mainMenu.activeSelf) {
                    m_topPanel.SetActive (true);
                    m_coinsLeaderboard.SetActive (false);
                    m_topLogo.SetActive (false);
                    m_topLevelNumber.SetActive (false);
                    m_topPanelAnimator.Play ("TopLeaderEntry");
                    m_topBackButton.onClick.AddListener (() => UILeaderboardBack (0));
                } else if (m_selectLevel.activeSelf) {
                    m_topLevelNumber.SetActive (false);
                    m_topPanelAnimator.Play ("TopLeaderSelectEntry");
                    m_topBackButton.onClick.AddListener (() => UILeaderboardBack (1));
                } else {
                    m_topLogo.SetActive (false);
                    m_topPanelAnimator.Play ("TopLeaderSelectEntry");
                    m_topBackButton.onClick.AddListener (() => UILeaderboardBack (2));
                }

            }

        } else {
            m_leaderboardPuAnimator.Play ("LeaderboardExit");
        }
        Invoke ("EnableButtons", _popUpTime);
    }

    /// <summary>
    /// State 0 returns to the main menu, schedules the gift check and leaves the back button with
    /// no listener. State 1 rewires it to UISelectLevelBack, and 2 or any other value rewires it to
    /// UIPlayBack.
    /// </summary>
    public void UILeaderboardBack (int state) {
        m_soundBack.Play ();
        DisableButtons ();
        m_topBackButton.onClick.RemoveAllListeners ();

        if (state == 0) {
            Invoke ("InvokeGift", _giftTime);
            m_topPanelAnimator.Play ("TopLeaderExit");
        } else if (state == 1) {
            m_topPanelAnimator.Play ("TopLeaderSelectExit");
            m_topBackButton.onClick.AddListener (() => UISelectLevelBack ());
        } else {
            m_topPanelAnimator.Play ("TopLeaderSelectExit");
            m_topBackButton.onClick.AddListener (() => UIPlayBack ());
        }
        // The leaderboard object stays active; only its exit clip plays.
        m_leaderboardAnimator.Play ("LeaderExit");
        Invoke ("EnableButtons", _generalTime);
    }

    /// <summary>
    /// Several delayed calls can be pending at once, and whichever runs first turns input back on.
    /// </summary>
    public void EnableButtons () {
        m_eventSystem.SetActive (true);
    }

    public void DisableButtons () {
        m_eventSystem.SetActive (false);
    }

    /// <summary>
    /// Reached only through delayed Invoke from main-menu transitions, so the gift check waits 0.5
    /// s after they start.
    /// </summary>
    public void InvokeGift () {
        m_giftController.CheckGiftOpen ();
    }

}
