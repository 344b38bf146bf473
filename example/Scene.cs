// The game's scene, built in code as the engine would load it from the scene file: one object per
// controller, the panels and popups, the grid, the answer tiles, the loop scrolls with their cell
// templates, blank sprites and the animation events that move the game on. Tap and Screen are the
// host's side: the player's taps, and what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Build fills the public fields and the private answerParts once, and Tap and Screen read them, so
/// a Scene is usable only after Load has run Build; Hidden and Screen also read the game and
/// containers controllers' state on every call.
/// </summary>
public class Scene {
	/// <summary>
	/// The grid holds Cells letter cells, Columns to a row, for Screen: 48 / 8 gives six rows,
	/// labelled Cell0, Cell8 and so on up to Cell40 by each row's first cell.
	/// </summary>
	public const int Cells = 48;
	public const int Columns = 8;
	/// <summary>
	/// Every object made by Panel lands here in build order, and Screen's header lists the active
	/// ones in that order.
	/// </summary>
	public readonly List<GameObject> panels = new List<GameObject> ();
	public GameObject eventSystem;
	public GameObject grid;
	public GameObject tiles;
	/// <summary>
	/// Holds the tiles container and the reveal and remove buttons; Hidden refuses taps on them and
	/// on anything under them while no answer is open.
	/// </summary>
	GameObject[] answerParts;
	public GameController game;
	public ContainersController containers;
	public TutorialController tutorial;

	/// <summary>
	/// Starts a run on the saved data in dataPath: builds the scene and wakes it.
	/// </summary>
	public static Scene Load (string dataPath) {
		// Build runs after Engine.Reset and before Engine.Load, so every object and all the wiring
		// exist by the time Engine.Load is called.
		Engine.Reset (dataPath);
		Scene scene = new Scene ();
		scene.Build ();
		Engine.Load ();
		return scene;
	}

	/// <summary>
	/// A null parent makes a root object, and the active flag is applied after creation, so an
	/// object asked to be inactive starts inactive.
	/// </summary>
	static GameObject Obj (string name, GameObject parent, bool active = true) {
		GameObject go = new GameObject (name, parent == null ? null : parent.transform);
		go.SetActive (active);
		return go;
	}

	static Text Txt (string name, GameObject parent, string text = "") {
		Text t = Obj (name, parent).AddComponent<Text> ();
		t.text = text;
		return t;
	}

	/// <summary>
	/// Each button gets an Image, which gives Answers a Graphic to check. A null action becomes an
	/// empty listener, so callers that pass null add their real listeners to the returned object
	/// afterwards.
	/// </summary>
	static GameObject Btn (string name, GameObject parent, UnityAction action) {
		GameObject go = Obj (name, parent);
		go.AddComponent<Image> ();
		go.AddComponent<Button> ().onClick.AddListener (action ?? (() => { }));
		return go;
	}

	/// <summary>
	/// Each controller sits alone on its own root object; the tag defaults to "Untagged", and only
	/// the leaderboard and scroll controllers get other tags here.
	/// </summary>
	static T Root<T> (string name, string tag = "Untagged") where T : Component, new() {
		GameObject go = Obj (name, null);
		go.tag = tag;
		return go.AddComponent<T> ();
	}

	/// <summary>
	/// Panels start inactive unless asked otherwise, and are recorded in panels so Screen can
	/// report them.
	/// </summary>
	GameObject Panel (string name, GameObject parent, bool active = false) {
		GameObject go = Obj (name, parent, active);
		panels.Add (go);
		return go;
	}

	/// <summary>
	/// The strings come in triples of clip, time and function: ("TopMenuExit", "0.3",
	/// "DisableThis") adds one event 0.3 s into TopMenuExit. Times parse with the invariant
	/// culture, so "0.3" reads the same in any locale. An existing Animation is reused, so with no
	/// strings the call only makes sure the component is there.
	/// </summary>
	static Animation Anim (GameObject go, params string[] clipTimeFunction) {
		Animation a = go.GetComponent<Animation> () ?? go.AddComponent<Animation> ();
		for (int i = 0; i < clipTimeFunction.Length; i += 3) {
			a.AddEvent (clipTimeFunction[i], float.Parse (clipTimeFunction[i + 1], System.Globalization.CultureInfo.InvariantCulture), clipTimeFunction[i + 2]);
		}
		return a;
	}

	/// <summary>
	/// A popup under the popups container; its exit clip's event closes it.
	/// </summary>
	GameObject Popup<TCloser> (GameObject container, string name, string exitClip, string closeFunction, out Animation animation) where TCloser : Component, new() {
		// The closer component is added before the animation, and the exit clip's single event
		// fires one second in (divided by the clip's speed), sending closeFunction to the popup.
		GameObject go = Panel (name, container);
		go.AddComponent<TCloser> ();
		animation = Anim (go, exitClip, "1", closeFunction);
		return go;
	}

	/// <summary>
	/// The controllers are created first so the later wiring can hand their methods to buttons.
	/// FillFields runs last, so it only gives defaults to the fields this method left null.
	/// </summary>
	void Build () {
		eventSystem = Obj ("EventSystem", null);
		Root<JsonReader> ("JsonReader");
		Root<LevelController> ("LevelController");
		Root<GeoData> ("GeoData");
		Root<SOLVAVIOController> ("Stats");
		Root<StatsController> ("StatsController");
		FacebookController fb = Root<FacebookController> ("Facebook");
		Root<LeaderboardController> ("LeaderboardController", "Leaderboard");
		UIScrollBarController scroll = Root<UIScrollBarController> ("ScrollController", "Scroll");
		CoinsController coins = Root<CoinsController> ("Coins");
		game = Root<GameController> ("Game");
		tutorial = Root<TutorialController> ("Tutorial");
		containers = Root<ContainersController> ("Containers");
		Root<InviteFriendsController> ("InviteFriends");
		Root<AdsUnityController> ("UnityAds");
		Root<AdInterstitialController> ("Interstitials");
		CodelessPurchaserController purchaser = Root<CodelessPurchaserController> ("Purchaser");
		Root<OneSignalController> ("OneSignal");
		UISoundController sound = Root<UISoundController> ("Sound");
		UIToggleController notifications = Root<UIToggleController> ("Notifications");
		NativeShare share = Root<NativeShare> ("Share");
		OnRateClick rate = Root<OnRateClick> ("Rate");
		OnMoreGamesClick moreGames = Root<OnMoreGamesClick> ("MoreGames");
		// The scroll cells' templates sit under this inactive root, so they never count as active
		// and Screen skips them.
		GameObject prefabs = Obj ("Prefabs", null, false);

		// There are twelve sprites per size, each named by its index and size, so Screen prints a
		// level picture as, for example, [level 3 medium].
		scroll.m_levelSmall = new Sprite[12];
		scroll.m_levelMed = new Sprite[12];
		scroll.m_levelBig = new Sprite[12];
		for (int i = 0; i < 12; i++) {
			scroll.m_levelSmall[i] = new Sprite { name = "level " + i + " small" };
			scroll.m_levelMed[i] = new Sprite { name = "level " + i + " medium" };
			scroll.m_levelBig[i] = new Sprite { name = "level " + i + " large" };
		}

		GameObject canvas = Obj ("Canvas", null);
		coins.m_coinsText = Txt ("Coins", Obj ("CoinsBar", canvas));
		containers.m_splashScreen = Panel ("Splash", canvas);
		Txt ("Title", containers.m_splashScreen, Utilidades.shareSubject.ToUpper ());

		// The main menu: its buttons' exit hides the menu.
		containers.m_mainMenu = Panel ("MainMenu", canvas);
		GameObject logo = Obj ("MenuLogo", containers.m_mainMenu);
		Txt ("Title", logo, Utilidades.shareSubject.ToUpper ());
		containers.m_menuLogoAnimator = Anim (logo);
		GameObject menuButtons = Obj ("MenuButtons", containers.m_mainMenu);
		menuButtons.AddComponent<DisableDad> ();
		// 0.3 s into ButtonsExit, DisableParent is sent to MenuButtons, the object that carries
		// DisableDad.
		containers.m_menuButtonAnimator = Anim (menuButtons, "ButtonsExit", "0.3", "DisableParent");
		GameObject play = Btn ("PlayButton", menuButtons, containers.UISelectLevel);
		play.AddComponent<Animation> ();
		play.AddComponent<PlayButtonAnimation> ();
		Btn ("MenuLeaderboardButton", menuButtons, () => containers.UILeaderboard (true));
		Btn ("SettingsButton", menuButtons, () => containers.UISettings (true));
		Btn ("MenuStoreButton", menuButtons, () => containers.UICoins (true));

		// The top panel, shared by the level list, the game and the leaderboard.
		GameObject top = containers.m_topPanel = Panel ("TopPanel", canvas);
		top.AddComponent<DisableGameObject> ();
		// TopMenuExit and TopLeaderExit both send DisableThis 0.3 s in, so whichever exit clip
		// plays, the top panel gets the same function at the same time.
		containers.m_topPanelAnimator = Anim (top, "TopMenuExit", "0.3", "DisableThis", "TopLeaderExit", "0.3", "DisableThis");
		// Built with no action: only its Button is handed to the containers controller, and its
		// Image becomes the first of the tutorial's game blocks.
		GameObject back = Btn ("BackButton", top, null);
		containers.m_topBackButton = back.GetComponent<Button> ();
		containers.m_topLogo = Obj ("TopLogo", top);
		containers.m_topLevelNumber = Obj ("TopLevelNumber", top);
		game.m_levelTitle = Txt ("Title", containers.m_topLevelNumber);
		containers.m_coinsLeaderboard = Obj ("TopCoins", top);
		GameObject store = Btn ("StoreButton", containers.m_coinsLeaderboard, () => containers.UICoins (true));
		GameObject topLeaderboard = Btn ("LeaderboardButton", top, () => containers.UILeaderboard (true));
		containers.m_leaderboardText = Txt ("LeaderboardTitle", top, "LEADERBOARD").gameObject;
		containers.m_leaderboardInvite = Btn ("InviteButton", top, fb.inviteFriends);

		// The level list: one cell a category.
		GameObject selectLevel = containers.m_selectLevel = Panel ("SelectLevel", canvas);
		selectLevel.AddComponent<DisableGameObject> ();
		containers.m_selectLevelAnimator = Anim (selectLevel, "ScrollExit", "0.3", "DisableThis");
		GameObject category = Obj ("Category", prefabs);
		((RectTransform)category.transform).sizeDelta = new Vector2 (1000, 600);
		ScrollElementCallback cell = category.AddComponent<ScrollElementCallback> ();
		cell.m_canvasGroup = category.AddComponent<CanvasGroup> ();
		cell.m_header = Txt ("Header", category);
		cell.m_checkMarks = new GameObject[6];
		cell.m_levelImage = new Image[6];
		cell.m_levelButton = new Button[6];
		// Each category cell holds six level buttons, and index i addresses the same level in
		// m_levelImage, m_levelButton and m_checkMarks. Each check is a "solved" text that Screen
		// prints while it is active.
		for (int i = 0; i < 6; i++) {
			GameObject level = Btn ("Level" + i, category, null);
			cell.m_levelImage[i] = level.GetComponent<Image> ();
			cell.m_levelButton[i] = level.GetComponent<Button> ();
			cell.m_checkMarks[i] = Txt ("Check", level, "solved").gameObject;
		}
		scroll.m_selectScroll = Scroll (selectLevel, category, 1500);

		// The game screen: the image, the grid, the answer tiles and the tutorial's overlay.
		containers.m_gameMenu = Panel ("GameMenu", canvas);
		GameObject gameImage = Btn ("GameImage", containers.m_gameMenu, null);
		gameImage.AddComponent<DisableDad> ();
		GameImageAnimation imageAnimation = gameImage.AddComponent<GameImageAnimation> ();
		// The press-animation listener is added after Btn's empty one, so a tap on the image runs
		// both, in that order.
		gameImage.GetComponent<Button> ().onClick.AddListener (imageAnimation.OnPressAnimation);
		imageAnimation.m_topPanel = top;
		// One Image is shared by the animation, the scroll controller and the tutorial, so a
		// sprite set through any of them is the one the others see.
		imageAnimation._gameImage = scroll.m_gameImage = tutorial.m_gameImage = gameImage.GetComponent<Image> ();
		// GameImageLarge disables the buttons at 0 s, sends SwitchBig and SwitchTopPanel at 0.1 s
		// and re-enables the buttons at 0.3 s. GameImageSmall does the same with SwitchSmall, and
		// GameImageExit sends DisableParent at 0.3 s.
		imageAnimation._imageAnimator = containers.m_gameImageAnimator = Anim (gameImage, "GameImageExit", "0.3", "DisableParent",
			"GameImageLarge", "0", "DisableButtons", "GameImageLarge", "0.1", "SwitchBig", "GameImageLarge", "0.1", "SwitchTopPanel", "GameImageLarge", "0.3", "EnableButtons",
			"GameImageSmall", "0", "DisableButtons", "GameImageSmall", "0.1", "SwitchSmall", "GameImageSmall", "0.1", "SwitchTopPanel", "GameImageSmall", "0.3", "EnableButtons");
		grid = Obj ("Grid", containers.m_gameMenu);
		// The cells' references are set directly, so FillFields, which skips fields that are not
		// null, leaves them alone. Each cell's BlockComplete clip sends startAnimStars 0.2 s in.
		game.letters = new LetterController[Cells];
		for (int i = 0; i < Cells; i++) {
			GameObject go = Btn ("Cell" + i, grid, null);
			LetterController letter = game.letters[i] = go.AddComponent<LetterController> ();
			letter._thisObject = go;
			letter._thisImage = go.GetComponent<Image> ();
			letter._thisRectTransform = (RectTransform)go.transform;
			letter._thisAnimation = Anim (go, "BlockComplete", "0.2", "startAnimStars");
			letter._thisText = Txt ("Letter", go);
			go.GetComponent<Button> ().onClick.AddListener (letter.pointerDown);
		}
		GameObject bot = Obj ("GameBot", containers.m_gameMenu);
		containers.m_gameBotAnimator = Anim (bot);
		tiles = containers.m_botAnswerContainer = Obj ("Tiles", bot);
		// The twelve answer tiles are wired the way the cells are, with their parts set directly
		// before FillFields runs.
		game.answerLetters = new AnswerLetterController[12];
		for (int i = 0; i < 12; i++) {
			GameObject go = Btn ("Tile" + i, tiles, null);
			AnswerLetterController tile = game.answerLetters[i] = go.AddComponent<AnswerLetterController> ();
			tile.m_background = go.GetComponent<Image> ();
			tile.m_thisTransform = (RectTransform)go.transform;
			tile.m_choiceBlockAnimation = Anim (go);
			tile.m_thisText = Txt ("Letter", go);
			go.GetComponent<Button> ().onClick.AddListener (tile.OnPointerDown);
		}
		GameObject reveal = Btn ("RevealButton", bot, game.revealLetter);
		GameObject remove = Btn ("RemoveButton", bot, game.removeAnswerLetter);
		GameObject shareButton = Btn ("ShareButton", bot, share.ShareScreenshot);
		// These three, and everything under them, are what Hidden blocks while no answer is open.
		answerParts = new[] { tiles, reveal, remove };
		tutorial.m_tutoBg = Panel ("TutorialBg", containers.m_gameMenu);
		tutorial.m_tutoBgAnimator = Anim (tutorial.m_tutoBg);
		tutorial.m_tutoHand = Panel ("TutorialHand", containers.m_gameMenu);
		tutorial.m_tutoHandAnimator = Anim (tutorial.m_tutoHand);
		// Six images in a fixed order (back, leaderboard, store, share, reveal, remove), taken
		// from the buttons themselves.
		tutorial.m_gameBlocks = new[] { back, topLeaderboard, store, shareButton, reveal, remove }.Select (b => b.GetComponent<Image> ()).ToArray ();
		// The bonus images are the reveal and remove buttons' own Images, while the answer blocks
		// on the next line are new Icon children of the same buttons, so the two arrays hold
		// different Images.
		tutorial.m_gameBonuses = new[] { reveal.GetComponent<Image> (), remove.GetComponent<Image> () };
		tutorial.m_answerBlocks = new[] { Obj ("Icon", reveal).AddComponent<Image> (), Obj ("Icon", remove).AddComponent<Image> () };

		// The level complete panel: its entry shows the result, its exit moves on to the next level.
		GameObject complete = containers.m_gameComplete = Panel ("GameComplete", canvas);
		LevelCompletedAnimation result = complete.AddComponent<LevelCompletedAnimation> ();
		result.m_levelNumberText = Txt ("LevelNumber", complete);
		result.m_levelCompleteText = Txt ("Result", complete);
		result.m_rewardCoinsText = Txt ("Reward", complete);
		// GameCompleteEntry sends ChangeLevelNumberText and ChangeLevelCompleteText at 0 s,
		// PlayStars at 0.2 s and SaveData at 0.3 s. GameCompleteExit sends ChangeNextLevel at 0.2
		// s and DisableTopResult at 0.3 s.
		containers.m_gameCompleteAnimator = Anim (complete, "GameCompleteEntry", "0", "ChangeLevelNumberText", "GameCompleteEntry", "0", "ChangeLevelCompleteText",
			"GameCompleteEntry", "0.2", "PlayStars", "GameCompleteEntry", "0.3", "SaveData", "GameCompleteExit", "0.2", "ChangeNextLevel", "GameCompleteExit", "0.3", "DisableTopResult");

		// The friends' leaderboard: one cell a player.
		GameObject leaderboard = containers.m_leaderboard = Panel ("Leaderboard", canvas);
		leaderboard.AddComponent<DisableGameObject> ();
		containers.m_leaderboardAnimator = Anim (leaderboard, "LeaderExit", "0.3", "DisableThis");
		GameObject player = Obj ("Player", prefabs);
		((RectTransform)player.transform).sizeDelta = new Vector2 (1000, 150);
		LeaderboardScrollCallback row = player.AddComponent<LeaderboardScrollCallback> ();
		row.m_userPosition = Txt ("Position", player);
		row.m_userName = Txt ("Name", player);
		row.m_userWords = Txt ("Words", player);
		row.m_userPhoto = Obj ("Photo", player).AddComponent<RawImage> ();
		row.m_userProgressBar = Obj ("Bar", player).AddComponent<Image> ();
		// The crown and the "you" marker are plain texts, so Screen prints them by their words
		// whenever those objects are active.
		row.m_userCrown = Txt ("Crown", player, "crown").gameObject;
		row.m_mainUserBackground = Txt ("Background", player, "you").gameObject;
		scroll.m_leaderScroll = Scroll (leaderboard, player, 900);

		// The popups.
		GameObject popUps = containers.m_popUpsContainer = Obj ("PopUps", canvas, false);
		GameObject buyCoins = containers.m_buyCoinsPu = Popup<DisablePopUp> (popUps, "BuyCoins", "BuyCoinsExit", "DisableThisPopUp", out containers.m_buyCoinsPuAnimator);
		// Packs 1 to 5 are store purchases, pack 6 is a video reward and pack 7 is an invite. For
		// example, i = 3 makes Pack3 with index 3 and product id ITEM_3, and i = 7 makes
		// InvitePack, whose click calls inviteFriends.
		for (int i = 1; i <= 7; i++) {
			GameObject pack = Btn (i <= 5 ? "Pack" + i : i == 6 ? "VideoPack" : "InvitePack", buyCoins, null);
			InappValuesController values = pack.AddComponent<InappValuesController> ();
			values.index = i;
			values.itemValueTxt = Txt ("Coins", pack);
			values.itemPriceTxt = Txt ("Price", pack);
			if (i <= 5) {
				IAPButton buy = pack.AddComponent<IAPButton> ();
				buy.productId = "ITEM_" + i;
				buy.onPurchaseComplete.AddListener (purchaser.OnPurchaseComplete);
				buy.onPurchaseFailed.AddListener (purchaser.OnPurchaseFailed);
				// The purchase starts from the button's click, after Btn's empty listener, and its
				// outcome goes to the purchaser's complete or failed handler.
				pack.GetComponent<Button> ().onClick.AddListener (buy.PurchaseProduct);
			} else if (i == 6) {
				VideoCoinsController video = pack.AddComponent<VideoCoinsController> ();
				video.imgButton = pack.GetComponent<Image> ();
				video.timeTxt = Txt ("Time", pack);
				pack.GetComponent<Button> ().onClick.AddListener (video.clickOnVideoCoins);
			} else {
				pack.GetComponent<Button> ().onClick.AddListener (fb.inviteFriends);
			}
		}
		Btn ("CloseButton", buyCoins, () => containers.UICoins (false));

		GameObject settings = containers.m_settingsPu = Popup<DisablePopUp> (popUps, "Settings", "SettingsExit", "DisableThisPopUp", out containers.m_settingsPuAnimator);
		sound.m_text = Txt ("Label", Btn ("SoundButton", settings, () => sound.OnSoundButtonClick (false)));
		notifications.m_text = Txt ("Label", Btn ("NotificationsButton", settings, () => notifications.OnToggleButtonClick (false)));
		Btn ("RateButton", settings, rate.OnRateButtonClick);
		Btn ("MoreGamesButton", settings, moreGames.OnMoreGamesButtonClick);
		Btn ("CloseButton", settings, () => containers.UISettings (false));

		GameObject login = containers.m_leaderboardPu = Popup<DisablePopUp> (popUps, "LeaderboardLogin", "LeaderboardExit", "DisableThisPopUp", out containers.m_leaderboardPuAnimator);
		Btn ("LoginButton", login, () => fb.LogIn ("leader"));
		Btn ("CloseButton", login, () => containers.UILeaderboard (false));

		// Gains closes through DisableGains with its own function, and it is the one popup given a
		// reference to another popup, the coin store.
		GameObject gains = containers.m_gainCoinsPu = Popup<DisableGains> (popUps, "Gains", "GainsExit", "DisableGainsPopUp", out containers.m_gainCoinsPuAnimator);
		gains.GetComponent<DisableGains> ().m_storePopUp = buyCoins;
		coins.m_popUpCoins = Txt ("Coins", gains);
		Btn ("CloseButton", gains, () => containers.UIGainCoins (false));

		GameObject dailyGift = containers.m_dailyGiftPu = Popup<DisablePopUp> (popUps, "DailyGift", "GiftExit", "DisableThisPopUp", out containers.m_dailyGiftPuAnimator);
		DailyGiftController gift = dailyGift.AddComponent<DailyGiftController> ();
		gift.m_giftTopText = Txt ("Top", dailyGift);
		gift.m_counterObject = Obj ("Counter", dailyGift);
		gift.m_counterText = Txt ("Time", gift.m_counterObject);
		gift.m_giftImageClose = Btn ("Gift", dailyGift, gift.OnGiftButtonPress);
		gift.m_giftExit = Btn ("CloseButton", dailyGift, () => containers.UIGift (false));

		// The event system object is shared with the containers controller; Tap and Screen treat
		// input as blocked whenever it is inactive.
		containers.m_eventSystem = eventSystem;
		FillFields ();
	}

	/// <summary>
	/// The list's content is a new child of the panel, and its view is always 1000 wide with the
	/// given height; InitOnStart is added to the panel along with the list.
	/// </summary>
	static LoopVerticalScrollRect Scroll (GameObject panel, GameObject template, float height) {
		LoopVerticalScrollRect list = panel.AddComponent<LoopVerticalScrollRect> ();
		list.content = (RectTransform)Obj ("Content", panel).transform;
		list.cellTemplate = template;
		list.viewSize = new Vector2 (1000, height);
		panel.AddComponent<InitOnStart> ();
		return list;
	}

	/// <summary>
	/// Fills the fields that the scene left unset, as the engine would from a scene file: a
	/// controller field gets the scene's controller of that type, a component or GameObject field
	/// its own child object, a [Serializable] class field a new instance, an array an empty one.
	/// </summary>
	static void FillFields () {
		// Only fields declared by classes in the game's scripts assembly, the one holding
		// GameController, are filled.
		Assembly scripts = typeof (GameController).Assembly;
		// The component list is taken once, before the loop. Components that the loop adds are
		// therefore neither filled themselves nor found when a later field looks for an existing
		// controller.
		List<Component> all = Engine.AllObjects ().SelectMany (go => go.GetComponents<Component> ()).ToList ();
		foreach (Component c in all) {
			foreach (FieldInfo f in c.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public)) {
				Type t = f.FieldType;
				object value = null;
				// A field of a value type boxes to a non-null value and is skipped too, as is any
				// field that already holds a reference.
				if (f.DeclaringType.Assembly != scripts || f.GetValue (c) != null) {
					continue;
				} else if (t.IsArray) {
					// An array field gets a zero-length array of its element type.
					value = Array.CreateInstance (t.GetElementType (), 0);
				} else if (t == typeof (GameObject)) {
					// A GameObject field gets a new active child, named after the field, under the
					// component's object.
					value = Obj (f.Name, c.gameObject);
				} else if (typeof (Component).IsAssignableFrom (t)) {
					// For a component type from the scripts assembly, the first component in the
					// scene of that type or a subclass is used. Otherwise, and always for types
					// from other assemblies such as Text, a new child named after the field gets a
					// fresh component: a Text field m_label on X becomes a new X/m_label with its
					// own Text.
					value = t.Assembly == scripts ? all.FirstOrDefault (t.IsInstanceOfType) : null;
					value = value ?? typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (t).Invoke (Obj (f.Name, c.gameObject), null);
				} else if (t.IsClass && t.IsDefined (typeof (SerializableAttribute), false)) {
					// A class marked [Serializable] gets a new instance from its parameterless
					// constructor. Any other type leaves value null, which the field already held.
					value = Activator.CreateInstance (t);
				}
				f.SetValue (c, value);
			}
		}
	}

	/// <summary>
	/// One line of the player's input: "&lt;object&gt; [method] [argument]" sends the method (a
	/// button's onClick when none is named) to the object found by its name or path; "&lt;scroll&gt;
	/// drag &lt;amount&gt;" moves a loop scroll's content; "wait &lt;seconds&gt;" runs time on. Returns
	/// why a tap was refused, or null.
	/// </summary>
	public string Tap (string line) {
		// The line splits into at most three words with empty entries dropped, so the third word
		// keeps the rest of the line, spaces and all: "X setText hello world" gives X, setText and
		// "hello world". A blank line would leave no words, so callers must drop blank lines
		// first.
		string[] words = line.Trim ().Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// A wait runs time whether or not input is blocked, and it needs its seconds as the second
		// word, parsed with the invariant culture.
		if (words[0] == "wait") {
			Engine.Run (float.Parse (words[1], System.Globalization.CultureInfo.InvariantCulture));
			return null;
		}
		GameObject target = Engine.Find (words[0]);
		// With no second word, the tap means the button's onClick.
		string method = words.Length > 1 ? words[1] : "onClick";
		if (target == null) {
			return "There is no " + words[0];
		}
		// A drag moves the scroll even while input is blocked or the scroll is hidden, since it
		// comes before those checks. On an object with no loop scroll, "drag" falls through and is
		// sent as a message.
		if (method == "drag" && target.GetComponent<LoopScrollRect> () != null) {
			target.GetComponent<LoopScrollRect> ().ScrollBy (float.Parse (words[2], System.Globalization.CultureInfo.InvariantCulture));
			return null;
		}
		Button button = target.GetComponent<Button> ();
		// The target must be found, input must not be blocked and the tap must reach the object
		// before anything is invoked.
		if (!eventSystem.activeSelf || !Answers (target)) {
			return "The tap on " + words[0] + " does nothing";
		}
		try {
			// onClick is invoked directly only on a Button; on any other object it is sent as a
			// message named onClick.
			if (method == "onClick" && button != null) {
				button.onClick.Invoke ();
			} else {
				// The argument goes as a string when given; otherwise the message is sent with
				// null.
				target.SendMessage (method, words.Length > 2 ? words[2] : null);
			}
		} catch (Exception e) {
			Engine.errors.Add (e);
			return "Error: " + e;
		}
		return null;
	}

	/// <summary>
	/// Whether a tap reaches go: it shows, the phone doesn't hide it, its Graphic is a raycast target
	/// and its Button is interactable.
	/// </summary>
	bool Answers (GameObject go) {
		Graphic graphic = go.GetComponent<Graphic> ();
		Button button = go.GetComponent<Button> ();
		// A missing Graphic or Button does not block the tap; only a Graphic with raycastTarget
		// off or a Button that is not interactable does.
		return go.activeInHierarchy && !Hidden (go) && (graphic == null || graphic.raycastTarget) && (button == null || button.interactable);
	}

	/// <summary>
	/// Whether the phone hides go from taps: the tiles and the hint buttons while the bottom panel
	/// is switched out (no word selected), and all outside the popups container while it shows.
	/// </summary>
	bool Hidden (GameObject go) {
		GameObject popUps = containers.m_popUpsContainer;
		// && binds before ||, so go is hidden when either clause holds. Either it lies under the
		// tiles, reveal or remove while no answer is open, or the popups container is active and
		// go is outside it. With BuyCoins open, BuyCoins/CloseButton answers while
		// MenuButtons/PlayButton is hidden.
		return !game.GetisAnswerOpen () && answerParts.Any (p => go.transform.IsChildOf (p.transform))
			|| popUps.activeInHierarchy && !go.transform.IsChildOf (popUps.transform);
	}

	/// <summary>
	/// What the screen shows: the panels and popups, the texts and pictures, the grid, the answer
	/// tiles and the buttons that respond.
	/// </summary>
	public string Screen () {
		StringBuilder sb = new StringBuilder ();
		// The header gives the time to one decimal and the active panels in build order.
		// TutorialHand adds its playing clip in parentheses, which stay empty when no clip plays.
		sb.AppendLine ("---- " + Time.time.ToString ("0.0") + " s: " + string.Join (", ", panels.Where (p => p.activeInHierarchy).Select (p => p.name + (p == tutorial.m_tutoHand ? " (" + tutorial.m_tutoHandAnimator.playing + ")" : string.Empty))));
		List<GameObject> buttons = new List<GameObject> ();
		// Only active objects with a parent are listed, so root controllers and anything not
		// active in the hierarchy are left out; each object shows as parent/name.
		foreach (GameObject go in Engine.AllObjects ().Where (go => go.activeInHierarchy && go.transform.parent != null)) {
			string label = go.transform.parent.gameObject.name + "/" + go.name;
			// Grid cells and answer tiles are skipped here because they are drawn as rows and as a
			// tile list further down.
			if (go.transform.IsChildOf (grid.transform) || go.transform.IsChildOf (tiles.transform)) {
				continue;
			}
			Text text = go.GetComponent<Text> ();
			Image image = go.GetComponent<Image> ();
			RawImage picture = go.GetComponent<RawImage> ();
			ParticleSystem stars = go.GetComponent<ParticleSystem> ();
			Button button = go.GetComponent<Button> ();
			if (text != null && text.text != string.Empty) {
				sb.AppendLine ("  " + label + ": " + text.text);
			}
			// An image shows when it has a sprite or is partly filled. A fill prints as a
			// 20-character bar: fillAmount 0.35 gives (int)7, so seven # marks followed by 13
			// dots.
			if (image != null && (image.sprite != null || image.fillAmount < 1)) {
				sb.AppendLine ("  " + label + ": " + (image.sprite != null ? "[" + image.sprite.name + "]" : new string ('#', (int)(image.fillAmount * 20)).PadRight (20, '.')));
			}
			if (picture != null && picture.texture != null) {
				sb.AppendLine ("  " + label + ": [" + picture.texture.name + "]");
			}
			if (stars != null && stars.isPlaying) {
				sb.AppendLine ("  " + label + ": * * *");
			}
			// Only buttons that a tap would reach are collected for the Buttons line.
			if (button != null && Answers (go)) {
				buttons.Add (go);
			}
		}
		if (grid.activeInHierarchy) {
			// The grid prints as six rows of eight, each row labelled by its first cell and padded
			// to 9 characters.
			for (int row = 0; row < Cells / Columns; row++) {
				sb.Append (("  Cell" + row * Columns).PadRight (9) + "|");
				for (int i = row * Columns; i < (row + 1) * Columns; i++) {
					LetterController cell = game.letters[i];
					string letter = cell.GetText () == string.Empty ? "_" : cell.GetText ();
					// An inactive cell prints three spaces, a painted one its letter in brackets,
					// and an empty letter an underscore, so every cell takes three characters.
					sb.Append (!cell.gameObject.activeSelf ? "   " : cell.isPainted ? "[" + letter + "]" : " " + letter + " ");
				}
				sb.AppendLine ();
			}
		}
		if (game.GetisAnswerOpen ()) {
			// The tile index counts only active tiles, so it can differ from the number in a
			// tile's name; a used tile shows its letter in parentheses.
			sb.AppendLine ("  Tiles: " + string.Join (" ", game.answerLetters.Where (t => t.gameObject.activeSelf).Select ((t, i) => i + "=" + (t.isUsed () ? "(" + t.GetText () + ")" : t.GetText ()))));
		}
		// A name shared by more than one listed button gets its parent's name in front, so the
		// popups' close buttons show as BuyCoins/CloseButton, Settings/CloseButton and so on, a
		// path that Tap accepts.
		sb.AppendLine ("  Buttons: " + (!eventSystem.activeSelf ? "none while input is blocked" : string.Join (", ", buttons.Select (b => buttons.Count (o => o.name == b.name) > 1 ? b.transform.parent.gameObject.name + "/" + b.name : b.name))));
		return sb.ToString ();
	}
}
