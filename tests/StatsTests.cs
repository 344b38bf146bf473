/*
 * Tests what the game records and sends about a player: the session count and play time in
 * PlayerPrefs, the player upload, the level tag and the one-off level event, settings that last
 * across starts, and the share and store links. Each test reads its results from PlayerPrefs,
 * Servers, OneSignal or the console text kept in printed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StatsTests : Player {
	[Fact]
	public void EachStartCountsASessionAddsThePlayTimeAndUploadsThePlayer () {
		// StartPastTutorial starts twice and Start makes the third session, so wa_sesNum is 3; the
		// range leaves room around the 20 seconds run before the last start.
		StartPastTutorial ();
		Engine.Run (10);
		Start ();
		Assert.Equal (3, PlayerPrefs.GetInt ("wa_sesNum"));
		Assert.InRange (PlayerPrefs.GetInt ("wa_timesession"), 18, 25);
		var upload = Servers.statsUploads.Single (u => u.Key.EndsWith ("setDataOffline.php")).Value;
		Assert.Equal ("127.0.0.1", upload["u_ip"]);
		Assert.Equal ("3", upload["u_session"]);
		Assert.Equal ("NO", upload["u_buyinapps"]);
		Assert.Equal ("Android", upload["u_plataform"]);
		Assert.Equal ("null", upload["u_email"]);
		// Assert.Equal on sequences also checks that the upload's fields come in this order.
		Assert.Equal (new[] { "u_player_id", "u_ip", "u_city", "u_invitefriends", "u_buyinapps", "u_session", "u_lastLevel", "u_plataform", "u_country", "u_ad_id", "u_email", "u_name", "u_age", "u_link", "u_gender", "u_locale", "u_timesession" }, upload.Keys);
	}

	[Fact]
	public void WithoutGeolocationNothingIsSent () {
		// With GAME_OFFLINE set, the start must log Could not connect and upload nothing; finally
		// clears it even if Start throws, so later tests are unaffected.
		System.Environment.SetEnvironmentVariable ("GAME_OFFLINE", "1");
		try {
			Start ();
		} finally {
			System.Environment.SetEnvironmentVariable ("GAME_OFFLINE", null);
		}
		Assert.Empty (Servers.statsUploads);
		Assert.Contains ("[log] Could not connect", printed.ToString ());

		string answer = Servers.geolocation;
		// An HTML error page as the geolocation answer must also upload nothing and raise no
		// engine error; printed keeps both runs, hence the count of 2.
		Servers.geolocation = "<html><body>503 Service Unavailable</body></html>";
		try {
			Start ();
		} finally {
			Servers.geolocation = answer;
		}
		Assert.Empty (Engine.errors);
		Assert.Empty (Servers.statsUploads);
		Assert.Equal (2, printed.ToString ().Split ('\n').Count (l => l.StartsWith ("[log] Could not connect")));
	}

	[Fact]
	public void ANewLevelSendsItsTagAndFromLevel20TheEventGoesOnce () {
		StartPastTutorial ();
		// OpenLevel(2) opens Category0/Level2, the third level, so the tag and wa_lastLevel read
		// 3.
		OpenLevel (2);
		Assert.Equal ("3", OneSignal.tags["last_level"]);
		Assert.Equal (3, PlayerPrefs.GetInt ("wa_lastLevel"));
		SessionData session = Engine.Find ("Stats").GetComponent<SOLVAVIOController> ().m_sessionData;
		// Stepping the last level through 19, 20 and 21 with time between checks that the event is
		// logged once from 20 on and marked sent.
		session.setLastLevel (19);
		Engine.Run (3);
		session.setLastLevel (20);
		Engine.Run (3);
		session.setLastLevel (21);
		Engine.Run (3);
		Assert.Equal (1, printed.ToString ().Split ('\n').Count (l => l.StartsWith ("[facebook] event lastLevel Min 20")));
		Assert.Equal ("Si", PlayerPrefs.GetString ("wa_sentEvent"));
	}

	[Fact]
	public void TheSettingsKeepSoundAndNotificationsAcrossStarts () {
		Start ();
		Assert.Contains ("[onesignal] started YOUR_ONESIGNAL_APP_ID with a notification handler", printed.ToString ());
		Tap ("Gift", "DailyGift/CloseButton", "SettingsButton");
		Assert.True (Shown ("Settings"));
		Assert.Equal ("ON", Text ("SoundButton/Label"));
		Tap ("SoundButton", "NotificationsButton");
		Assert.Equal ("OFF", Text ("SoundButton/Label"));
		Assert.Equal (0.94f, Engine.Find ("SoundButton/Label").GetComponent<UnityEngine.UI.Text> ().color.r);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("OFF", Text ("NotificationsButton/Label"));
		Assert.False (OneSignal.subscribed);
		Tap ("Settings/CloseButton");
		Assert.False (Shown ("Settings"));

		// A new start on the same data must restore both settings as off.
		Start ();
		Assert.Equal ("OFF", Text ("SoundButton/Label"));
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("OFF", Text ("NotificationsButton/Label"));
		Assert.False (OneSignal.subscribed);
		Tap ("SettingsButton", "SoundButton", "NotificationsButton");
		Assert.Equal (1f, AudioListener.volume);
		Assert.True (OneSignal.subscribed);
	}

	[Fact]
	public void ShareStartsTheChooserAndRateAndMoreGamesOpenTheStore () {
		StartPastTutorial ();
		OpenLevel (0);
		Tap ("ShareButton");
		// A lower bound of 0 asserts that the screenshot line was printed and came before the
		// share activity line.
		Assert.InRange (printed.ToString ().IndexOf ("[phone] screenshot screenshot.png"), 0, printed.ToString ().IndexOf ("[phone] start activity"));
		Assert.Contains ("[phone] start activity \"" + Utilidades.shareSubject + "\": action=android.content.Intent.ACTION_SEND, android.content.Intent.EXTRA_STREAM=file://", printed.ToString ());
		Assert.Contains ("screenshot.png, type=image/png, android.content.Intent.EXTRA_TEXT=Can you help me with this puzzle?", printed.ToString ());
		Tap ("BackButton", "BackButton", "SettingsButton", "RateButton", "MoreGamesButton");
		Assert.Contains ("[phone] open https://play.google.com/store/apps/details?id=com.amazing.", printed.ToString ());
		Assert.Contains ("[phone] open " + Utilidades.googleMoreGamesUrl, printed.ToString ());
	}
}
