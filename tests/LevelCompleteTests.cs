/*
 * Checks what ends a level: the reward, the saved points and leaderboard update, the move on to
 * the next level or back to the list, and when interstitials show. Completed writes a list of
 * finished levels into the save file and restarts so the game loads it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelCompleteTests : Player {
	JsonSaveData Save {
		get { return scene.game.jsonReader.jsonSaveData; }
	}

	void Completed (params int[] levels) {
		Save.levels_completed = levels;
		scene.game.jsonReader.writeSaveData ();
		Start ();
	}

	[Fact]
	public void SolvingTheLastWordShowsTheRewardSendsTheProgressAndOpensTheNextLevel () {
		StartPastTutorial ();
		Tap ("MenuLeaderboardButton", "LoginButton", "BackButton");
		OpenLevel (1);
		// Level 1's three words start at cells 4, 10 and 31 (3 * 8 + 7); the popup waits for the
		// last.
		Solve (4);
		Solve (10);
		Assert.False (Shown ("GameComplete"));
		Solve (3 * 8 + 7);
		Assert.True (Shown ("GameComplete"));
		Assert.Equal ("2", Text ("GameComplete/LevelNumber"));
		Assert.Equal ("LEVEL COMPLETE!", Text ("GameComplete/Result"));
		// 200 + 4 = 204; points rise by one per solved word, 3 here, and the leaderboard holds
		// them after half a second.
		Assert.Equal ("+ 4 Coins", Text ("GameComplete/Reward"));
		Assert.Equal ("204", Text ("CoinsBar/Coins"));
		Assert.Equal (3, Save.points);
		Engine.Run (0.5f);
		Assert.Contains (scene.game.leaderboardController.leaderboardData.users, u => u.fb_id == "1001" && u.points == "3");

		// Five more seconds close the popup, with the next level, titled SEA, open.
		Engine.Run (5);
		Assert.False (Shown ("GameComplete"));
		Assert.Equal ("SEA", Text ("TopLevelNumber/Title"));
		Assert.Equal ("level 2 medium", scene.tutorial.m_gameImage.sprite.name);
		Tap ("BackButton");
		Assert.True (Shown ("Category0/Level1/Check"));
	}

	[Fact]
	public void ALevelSolvedBeforeGivesNoRewardAgain () {
		StartPastTutorial ();
		OpenLevel (0);
		SolveLevel ();
		// Replaying level 0 solves its words at cells 10 and 25 again; coins stay 204 and points
		// 2.
		Tap ("BackButton", "Category0/Level0");
		Solve (10);
		Solve (25);
		Assert.Equal ("LEVEL ALREADY SOLVED!", Text ("GameComplete/Result"));
		Assert.False (Shown ("GameComplete/Reward"));
		Assert.Equal ("204", Text ("CoinsBar/Coins"));
		Assert.Equal (2, Save.points);
	}

	[Fact]
	public void TheLastLevelOfACategoryLeadsOnOnlyWhenTheCategoryIsComplete () {
		StartPastTutorial ();
		// With levels 3 and 4 unsolved, solving level 5 returns to the list; once 0 to 4 are done
		// it completes category 0, opens FRUIT and turns category 1 fully opaque.
		Completed (0, 1, 2);
		OpenLevel (5);
		SolveLevel ();
		Assert.True (Shown ("SelectLevel"));
		Assert.False (Shown ("GameMenu"));
		Assert.Empty (Save.categories_completed);

		Completed (0, 1, 2, 3, 4);
		OpenLevel (5);
		SolveLevel ();
		Assert.Equal ("FRUIT", Text ("TopLevelNumber/Title"));
		Assert.Equal (new[] { 0 }, Save.categories_completed);
		Tap ("BackButton");
		Assert.Equal (1f, Engine.Find ("Category1").GetComponent<UnityEngine.UI.CanvasGroup> ().alpha);

		// Category 1 is incomplete, so solving its Level5 returns to the list.
		Tap ("Category1/Level5");
		SolveLevel ();
		Assert.True (Shown ("SelectLevel"));
	}

	[Fact]
	public void AnInterstitialFollowsAtMostEvery120SecondsAndNeverAfterAPurchase () {
		StartPastTutorial ();
		OpenLevel (0);
		SolveLevel ();
		Assert.DoesNotContain ("[applovin] interstitial shown", printed.ToString ());
		// The first solve comes too soon for an ad; after 120 s two solves show exactly one
		// interstitial, and with wa_noads set none follows even after 121 s.
		Engine.Run (120);
		SolveLevel ();
		SolveLevel ();
		Assert.Single (printed.ToString ().Split ('\n'), l => l.StartsWith ("[applovin] interstitial shown"));

		PlayerPrefs.SetInt ("wa_noads", 1);
		Start ();
		Engine.Run (121);
		Tap ("PlayButton", "Category0/Level3");
		SolveLevel ();
		Assert.Single (printed.ToString ().Split ('\n'), l => l.StartsWith ("[applovin] interstitial shown"));
	}
}
