/*
 * Checks the Facebook login and the friends leaderboard, whose list comes from the in-process
 * leaderboard server: it answers the player and the known friends from leaderboard.json, most
 * points first. Row reads one row's position, name and word count as a single string.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FacebookTests : Player {
	string Row (int index) {
		return string.Join (" ", new[] { "Position", "Name", "Words" }.Select (t => Text ("Player" + index + "/" + t)));
	}

	[Fact]
	public void TheLoginPopupLogsInSavesTheProfileAndOpensTheFriendsList () {
		StartPastTutorial ();
		Tap ("MenuLeaderboardButton");
		Assert.True (Shown ("LeaderboardLogin"));
		Assert.False (Shown ("Leaderboard"));
		Tap ("LoginButton");
		Assert.False (Shown ("LeaderboardLogin"));
		Assert.True (Shown ("Leaderboard"));
		// Login stores the profile fields in PlayerPrefs and hands the email to the stats
		// controller.
		Assert.Equal (new[] { "1001", "Alex Morgan", "alex@example.com", "21", "https://facebook.example/alex", "female", "en_US" },
			new[] { "wa_id", "wa_name", "wa_email", "wa_age", "wa_link", "wa_gender", "wa_locale" }.Select (k => PlayerPrefs.GetString (k)));
		Assert.Equal ("alex@example.com", Engine.Find ("Stats").GetComponent<SOLVAVIOController> ()._faceData.email);
		// Rows 0, 1 and 4 hold ranks 1, 2 and 5; Sam's bar fills by 14 over the game's total
		// words, and only the first row wears the crown.
		Assert.Equal (new[] { "1. Sam 14 Words", "2. Max 9 Words", "5. Robin 3 Words" }, new[] { Row (0), Row (1), Row (4) });
		Assert.Equal (14f / scene.game.jsonReader.jsonSaveData.total_words, Engine.Find ("Player0/Bar").GetComponent<Image> ().fillAmount);
		Assert.True (Shown ("Player0/Crown"));
		Assert.False (Shown ("Player1/Crown"));
		Assert.False (Shown ("Player0/Background"));
		Assert.Equal ("1006 picture", Engine.Find ("Player1/Photo").GetComponent<RawImage> ().texture.name);
		// Only rows in view exist: a 600 drag removes Player0 and brings Player8, Alex's own row,
		// the one here whose background shows.
		Assert.Null (Engine.Find ("Player8"));
		Tap ("Leaderboard drag 600");
		Assert.Null (Engine.Find ("Player0"));
		Assert.Equal ("9. Alex 0 Words", Row (8));
		Assert.True (Shown ("Player8/Background"));

		Tap ("BackButton");
		Assert.False (Shown ("Leaderboard"));
		Assert.True (Shown ("MainMenu"));
	}

	[Fact]
	public void ALoggedInPlayerSeesTheListAtOnceRefreshedAndIsFetchedAgainAtStart () {
		StartPastTutorial ();
		Tap ("MenuLeaderboardButton", "LoginButton", "BackButton");
		OpenLevel (0);
		SolveLevel ();
		// Solving level 0 gives 2 points, which the server stores for id 1001; the restart logs
		// the player's data with that id again.
		Start ();
		Assert.Contains ("[log] {\"id\":\"1001\"", printed.ToString ());
		Assert.Equal ("2", scene.game.leaderboardController.leaderboardData.users.Single (u => u.fb_id == "1001").points);
		Tap ("PlayButton", "LeaderboardButton");
		Assert.False (Shown ("LeaderboardLogin"));
		Assert.True (Shown ("Leaderboard"));
		Assert.Equal ("7. Alex 2 Words", Row (6));
		Tap ("BackButton");
		Assert.True (Shown ("SelectLevel"));
		Assert.False (Shown ("Leaderboard"));

		// After a reload with no network every request gets a connection error, yet a logged-in
		// player still opens the leaderboard directly.
		Load ();
		Application.internetReachability = NetworkReachability.NotReachable;
		Engine.Run (5);
		Tap ("MenuLeaderboardButton");
		Assert.True (Shown ("Leaderboard"));
	}

	[Fact]
	public void InvitingGives10CoinsAFriendOnlyForNewFriends () {
		StartPastTutorial ();
		Tap ("MenuStoreButton", "InvitePack");
		// Two new friends at 10 coins each: 200 + 20 = 220.
		Assert.Contains ("[facebook] request \"Invite Friends\" (Word Crunch) sent to 1004, 1005", printed.ToString ());
		Assert.Equal (220, PlayerPrefs.GetInt ("wa_coins"));
		Assert.Equal ("+20 Coins", Text ("Gains/Coins"));
		Assert.Equal (new[] { "1", "2", "1" }, new[] { "send_lives", "friends_invited", "invitations_sent" }.Select (t => OneSignal.tags[t]));
		Assert.Equal ("SI", PlayerPrefs.GetString ("wa_invitedFriend"));

		// Inviting the same friends again adds no coins, while the OneSignal counters still grow
		// to 2, 4 and 2.
		Start ();
		Tap ("MenuStoreButton", "InvitePack");
		Assert.Equal (220, PlayerPrefs.GetInt ("wa_coins"));
		Assert.Equal (new[] { "2", "4", "2" }, new[] { "send_lives", "friends_invited", "invitations_sent" }.Select (t => OneSignal.tags[t]));
	}
}
