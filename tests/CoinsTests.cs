/*
 * Checks the coin economy from the player's side: hints paid from the balance, the store's packs,
 * payments, the daily gift and the video reward. Each test drives the game by taps and engine
 * time, then reads the balance from the saved wa_coins value. Purchases change nothing until
 * IAPButton.ApprovePaymentsInTests is called. The gift and video timers are stored as DateTime.Now
 * strings, so the timed tests either sleep for real or move the stored times back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class CoinsTests : Player {
	/// <summary>
	/// Falls back to 200 when nothing is stored, the balance a new player starts with; every
	/// expected figure below is 200 plus or minus what a test does.
	/// </summary>
	int Coins {
		get { return PlayerPrefs.GetInt ("wa_coins", 200); }
	}

	/// <summary>
	/// Start follows the write so the scene begins again from the stored balance.
	/// </summary>
	void SetCoins (int coins) {
		PlayerPrefs.SetInt ("wa_coins", coins);
		Start ();
	}

	[Fact]
	public void RevealingALetterCosts20AndStaysLocked () {
		StartPastTutorial ();
		OpenLevel (2);
		Tap ("Cell9", "RevealButton");
		Assert.Equal ("S", scene.game.letters[8].GetText ());
		// 200 - 20 = 180 for the reveal.
		Assert.Equal (180, Coins);
		Assert.Contains (scene.game.answerLetters, t => t.isUsed () && t.GetText () == "S");
		// Tapping the revealed cell, then leaving and reopening the level, both leave the S in
		// place.
		Tap ("Cell8");
		Assert.Equal ("S", scene.game.letters[8].GetText ());
		Tap ("BackButton", "Category0/Level2");
		Assert.Equal ("S", scene.game.letters[8].GetText ());
	}

	[Fact]
	public void RemovingADecoyCosts10AndStaysRemoved () {
		StartPastTutorial ();
		OpenLevel (2);
		Tap ("Cell9", "RemoveButton");
		Assert.Equal (190, Coins);
		// Exactly one tile is used after a removal, and its letter is one of the word's decoys.
		string decoy = scene.game.answerLetters.Single (t => t.isUsed ()).GetText ();
		Assert.Contains (decoy, WordAt (9).randomLetters);
		Tap ("Cell3", "Cell9");
		Assert.Equal (decoy, scene.game.answerLetters.Single (t => t.isUsed ()).GetText ());
	}

	[Fact]
	public void WithoutEnoughCoinsAHintOpensTheStoreAndCostsNothing () {
		StartPastTutorial ();
		// 19 is one short of the 20 a reveal costs; later 9 is one short of the 10 a removal
		// costs.
		SetCoins (19);
		OpenLevel (2);
		Tap ("Cell9", "RevealButton");
		Assert.True (Shown ("BuyCoins"));
		Assert.Equal (string.Empty, scene.game.letters[8].GetText ());
		Tap ("BuyCoins/CloseButton");
		SetCoins (9);
		OpenLevel (2);
		Tap ("Cell9", "RemoveButton");
		Assert.True (Shown ("BuyCoins"));
		Assert.Equal (9, Coins);
		Assert.DoesNotContain (scene.game.answerLetters, t => t.isUsed ());
	}

	[Fact]
	public void TheStoreShowsItsPacksAndClosingTheGainsLeavesItOpen () {
		StartPastTutorial ();
		Tap ("MenuStoreButton");
		Assert.Equal (new[] { "100 Coins $0.99", "220 Coins $1.99", "550 Coins $4.99", "1200 Coins $9.99", "3000 Coins $19.99" },
			Enumerable.Range (1, 5).Select (i => Text ("Pack" + i + "/Coins") + " " + Text ("Pack" + i + "/Price")));
		Assert.Equal ("10 Coins", Text ("VideoPack/Coins"));
		// Closing the gains popup that the video opens returns to the store, and closing the store
		// hides the whole popup layer.
		Tap ("VideoPack", "Gains/CloseButton");
		Assert.False (Shown ("Gains"));
		Assert.True (Shown ("BuyCoins"));
		Tap ("BuyCoins/CloseButton");
		Assert.False (Shown ("PopUps"));
	}

	[Fact]
	public void AnUnpaidPackChangesNothingAndAPaidOneGivesItsCoinsOnce () {
		StartPastTutorial ();
		// Without approval the pack tap leaves the balance at 200 and wa_noads at 0.
		Tap ("MenuStoreButton", "Pack2");
		Assert.Equal (200, Coins);
		Assert.Equal (0, PlayerPrefs.GetInt ("wa_noads"));

		IAPButton.ApprovePaymentsInTests ();
		Tap ("Pack2");
		// 200 + 220 = 420; a paid pack also sets wa_noads, tags the price in OneSignal and uploads
		// the purchase to the stats server, which keeps each upload in statsUploads.
		Assert.Equal (420, Coins);
		Assert.Equal ("+220 Coins", Text ("Gains/Coins"));
		Assert.True (Shown ("Gains"));
		Assert.Equal (1, PlayerPrefs.GetInt ("wa_noads"));
		Assert.Equal ("$1.99", OneSignal.tags["inapp_purchase1"]);
		Assert.Contains (Servers.statsUploads, u => u.Key.EndsWith ("sendData.php") && u.Value["u_inapp"] == "1.99" && u.Value["u_buyinapps"] == "SI");
		// The AppsFlyer log line is checked only after a second of engine time has run.
		Engine.Run (1);
		Assert.Contains ("[appsflyer] in-App 1.99: af_content_id=b199, af_content_type=compra In-App, af_revenue=1.99, af_currency=USD", printed.ToString ());
		Tap ("Gains/CloseButton", "Pack5");
		Engine.Run (2);
		// 420 + 3000 = 3420, yet only one Facebook purchase line appears across both purchases.
		Assert.Equal (3420, Coins);
		Assert.Single (printed.ToString ().Split ('\n'), l => l.StartsWith ("[facebook] event User Made a Purchase"));
	}

	[Fact]
	public void TheDailyGiftGives200ThenEvery12Hours25AndCountsDown () {
		Start ();
		Assert.True (Shown ("DailyGift"));
		// de-DE formats dates and numbers differently, so the countdown and the stored gift time
		// are read back under another culture than the one the test began with.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		Tap ("Gift");
		// 200 + 200 = 400 for the first gift, and the counter starts at 12 hours.
		Assert.Equal (400, Coins);
		Assert.Equal ("+200 Coins", Text ("DailyGift/Top"));
		Assert.Equal ("12h : 00m : 00s", Text ("Counter/Time"));
		// The counter follows the wall clock, so 1.1 s of real sleep takes it down one second.
		Thread.Sleep (1100);
		Engine.Run (1);
		Assert.Equal ("11h : 59m : 59s", Text ("Counter/Time"));
		Tap ("DailyGift/CloseButton");
		Thread.Sleep (1000);
		Engine.Run (2);
		Assert.Equal ("11h : 59m : 59s", Text ("Counter/Time"));

		// A restart after the gift raises no engine error and hides the gift popup; moving the
		// stored time 12 hours back makes the next gift due, worth 25 (400 + 25 = 425).
		Start ();
		Assert.Empty (Engine.errors);
		Assert.False (Shown ("DailyGift"));
		PlayerPrefs.SetString ("wordstar_gift_time", DateTime.Now.AddHours (-12).ToString ());
		Start ();
		Tap ("Gift");
		Assert.Equal (425, Coins);
		Assert.Equal ("+25 Coins", Text ("DailyGift/Top"));
	}

	[Fact]
	public void AVideoGives10CoinsThenWaitsLongerEachTime () {
		StartPastTutorial ();
		Tap ("MenuStoreButton");
		// The first video gives 10 coins (210) and starts a 2 minute wait, during which the pack
		// refuses taps, across a restart too.
		Assert.Equal ("watch a video", Text ("VideoPack/Time"));
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		Tap ("VideoPack");
		Assert.Equal (210, Coins);
		Assert.Equal ("+10 Coins", Text ("Gains/Coins"));
		Assert.Equal ("2 m", Text ("VideoPack/Time"));
		Assert.True (Refused ("VideoPack"));
		Start ();
		Tap ("MenuStoreButton");
		Assert.True (Refused ("VideoPack"));

		// 118 s back leaves 1 to 2 s of the 2 minute wait; after 2.5 s the video is offered again,
		// and the second one waits 3 minutes.
		PlayerPrefs.SetString ("wa_videocoins_time", DateTime.Now.AddSeconds (-118).ToString ());
		Start ();
		Tap ("MenuStoreButton");
		Assert.Matches ("^[12] s$", Text ("VideoPack/Time"));
		Thread.Sleep (2500);
		Engine.Run (1);
		Assert.Equal ("watch a video", Text ("VideoPack/Time"));
		Tap ("VideoPack");
		Assert.Equal ("3 m", Text ("VideoPack/Time"));

		Start ();
		// With the wait long over, no network still leaves the video pack refused.
		Application.internetReachability = NetworkReachability.NotReachable;
		PlayerPrefs.SetString ("wa_videocoins_time", DateTime.MinValue.ToString ());
		Tap ("MenuStoreButton");
		Assert.True (Refused ("VideoPack"));
	}
}
