/*
 * Plays levels through taps and checks the grid and the answer tiles: selection, shuffling,
 * checking, taking letters back, hints kept over a restart, hidden controls, the tutorial, the
 * picture and the last level reached. Tiles joins the letters of the active answer tiles; Grid
 * joins a word's grid letters in the word's order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Player {
	string Tiles () {
		return string.Concat (scene.game.answerLetters.Where (t => t.gameObject.activeSelf).Select (t => t.GetText ()));
	}

	string Grid (Word word) {
		return string.Concat (word.positions.Select (p => scene.game.letters[p].GetText ()));
	}

	[Fact]
	public void SelectingAWordPaintsItAndShowsItsLettersAndDecoys () {
		StartPastTutorial ();
		OpenLevel (2);
		// Selecting the word at cell 9 paints its cells and lays out its letters plus decoys as 10
		// tiles, compared sorted because their order is shuffled.
		Word shark = WordAt (1 * 8 + 1);
		Tap ("Cell9");
		Assert.All (shark.positions, p => Assert.True (scene.game.letters[p].isPainted));
		Assert.True (scene.game.GetisAnswerOpen ());
		Assert.Equal ((shark.name + shark.randomLetters).OrderBy (c => c), Tiles ().OrderBy (c => c));
		Assert.Equal (10, Tiles ().Length);

		// Once solved, tapping the word opens no answer and leaves its cells unpainted.
		Solve (9);
		Tap ("Cell9");
		Assert.False (scene.game.GetisAnswerOpen ());
		Assert.False (scene.game.letters[9].isPainted);
	}

	[Fact]
	public void TheTilesAreShuffledOverEveryPlaceButKeptInOrderOnLevelZero () {
		StartPastTutorial ();
		OpenLevel (0);
		Tap ("Cell10");
		// On level 0 the tiles keep the word's order, so COW leads.
		Assert.Equal ("COW", Tiles ().Substring (0, 3));
		Tap ("BackButton", "Category0/Level2");
		bool lastMoved = false;
		// A shuffle can leave the last tile in place by chance, so the word is reselected up to 12
		// times until tile 7 differs from the unshuffled order.
		for (int i = 0; i < 12 && !lastMoved; i++) {
			Tap ("Cell9", "Cell3");
			Word crab = WordAt (3);
			lastMoved = Tiles ()[7] != (crab.name + crab.randomLetters)[7];
		}
		Assert.True (lastMoved);
	}

	[Fact]
	public void AFilledWordIsCheckedRightIsSavedAndLockedWrongStays () {
		StartPastTutorial ();
		OpenLevel (1);
		Word dog = WordAt (4);
		// The filled word reads DOG and is saved to the level; tapping it again keeps its letters.
		Solve (4, "OG");
		Assert.Equal ("DOG", Grid (dog));
		Assert.False (scene.game.GetisAnswerOpen ());
		Assert.Contains (scene.game.levelController.getCurrentSaveLevel ().words, w => w.name == "DOG");
		Tap ("Cell4");
		Assert.Equal ("G", scene.game.letters[4].GetText ());

		Word kitten = WordAt (3 * 8 + 7);
		// Five right letters and a decoy play the wrong sound and stay in the grid.
		Solve (3 * 8 + 7, kitten.name.Substring (0, 5) + kitten.randomLetters[0]);
		Assert.Contains ("[sound] soundWrong", printed.ToString ());
		Assert.Equal (kitten.name.Substring (0, 5) + kitten.randomLetters[0], Grid (kitten));
	}

	[Fact]
	public void AFilledCellTakesItsLetterBackButNotAGivenOne () {
		StartPastTutorial ();
		OpenLevel (1);
		// Cell 10 is 8 + 2; tapping a filled cell empties it and frees its tile, while the D in
		// cell 2, which was never filled, stays.
		Solve (8 + 2, "U");
		Assert.Equal ("U", scene.game.letters[10].GetText ());
		Tap ("Cell10");
		Assert.Equal (string.Empty, scene.game.letters[10].GetText ());
		Assert.False (scene.game.answerLetters.First (t => t.GetText () == "U").isUsed ());
		Tap ("Cell2");
		Assert.Equal ("D", scene.game.letters[2].GetText ());

		// Four reveals on the word at cell 31 fill KITT and use both T tiles; the taps on cells 4
		// and 31 leave the revealed letters in place.
		Tap ("Cell31", "RevealButton", "RevealButton", "RevealButton", "RevealButton", "Cell4", "Cell31");
		Assert.Equal ("KITT", string.Concat (new[] { 26, 27, 28, 29 }.Select (p => scene.game.letters[p].GetText ())));
		Assert.Equal (2, scene.game.answerLetters.Count (t => t.isUsed () && t.GetText () == "T"));
	}

	[Fact]
	public void SolvedWordsHintsAndRemovedDecoysComeBackAfterARestart () {
		StartPastTutorial ();
		OpenLevel (3);
		Solve (1);
		Tap ("Cell34", "RevealButton", "RemoveButton");
		string decoy = scene.game.answerLetters.First (t => t.isUsed () && WordAt (34).randomLetters.Contains (t.GetText ())).GetText ();
		// The restart brings back the solved TAPIR, the revealed H at cell 34 and the removed
		// decoy, and a tap still does not take the H back.
		Start ();
		OpenLevel (3);
		Assert.Equal ("TAPIR", Grid (WordAt (1)));
		Assert.Equal ("H", scene.game.letters[34].GetText ());
		Tap ("Cell35");
		Assert.Contains (scene.game.answerLetters, t => t.isUsed () && t.GetText () == decoy);
		Tap ("Cell34");
		Assert.Equal ("H", scene.game.letters[34].GetText ());
	}

	[Fact]
	public void WhatThePhoneHidesDoesNotAnswer () {
		StartPastTutorial ();
		OpenLevel (1);
		foreach (string hidden in new[] { "RevealButton", "RemoveButton", "Tile3" }) {
			// scene.Tap answers with this message for a control the phone does not show.
			Assert.Equal ("The tap on " + hidden + " does nothing", scene.Tap (hidden));
		}
		Tap ("StoreButton");
		// Right after the store opens from the game the back button refuses taps; after 1.5 s the
		// game screen is shown.
		Assert.True (Refused ("BackButton"));
		Engine.Run (1.5f);
		Assert.True (Shown ("GameMenu"));
	}

	[Fact]
	public void TheBackButtonReturnsToTheList () {
		StartPastTutorial ();
		OpenLevel (0);
		Tap ("BackButton");
		Assert.True (Shown ("SelectLevel"));
		Assert.False (Shown ("GameMenu"));
	}

	[Fact]
	public void TheTutorialGuidesTheFirstWordAndIsNotShownAgain () {
		Start ();
		Tap ("Gift", "DailyGift/CloseButton", "PlayButton");
		// A null result means the tap took effect; the tutorial backdrop appears between 0.9 and
		// 1.3 s later.
		Assert.Null (scene.Tap ("Category0/Level0"));
		Engine.Run (0.9f);
		Assert.False (Shown ("TutorialBg"));
		Engine.Run (0.4f);
		Assert.True (Shown ("TutorialBg"));
		Assert.True (Shown ("TutorialHand"));
		Engine.Run (1);
		// During the tutorial hints and the picture refuse taps; tapping the guided cell moves the
		// hand to its second animation, and solving COW stores wa_tutorial 0 and frees the
		// picture.
		Assert.True (Refused ("RevealButton"));
		Assert.True (Refused ("GameImage"));
		Assert.Null (scene.Tap ("Cell10"));
		Engine.Run (0.5f);
		Assert.Equal ("HandSecondEntry", scene.tutorial.m_tutoHandAnimator.playing);
		Engine.Run (1);
		Solve (10, "COW");
		Assert.Equal (0, PlayerPrefs.GetInt ("wa_tutorial", 1));
		Assert.False (scene.tutorial.m_tutoBg.activeInHierarchy);
		Assert.False (Refused ("GameImage"));

		// After the restart every level image takes taps and the tutorial does not come back.
		Start ();
		Tap ("PlayButton");
		Assert.True (Engine.Find ("Category0").GetComponent<ScrollElementCallback> ().m_levelImage.All (i => i.raycastTarget));
		Tap ("Category0/Level0");
		Engine.Run (1);
		Assert.False (scene.tutorial.m_tutoBg.activeInHierarchy);
	}

	[Fact]
	public void TheGameImageEnlargesAndReduces () {
		StartPastTutorial ();
		OpenLevel (4);
		// The first tap shows the large picture and hides the top panel; the second returns the
		// medium one.
		Tap ("GameImage");
		Assert.Equal ("level 4 large", scene.tutorial.m_gameImage.sprite.name);
		Assert.False (Shown ("TopPanel"));
		Tap ("GameImage");
		Assert.Equal ("level 4 medium", scene.tutorial.m_gameImage.sprite.name);
		Assert.True (Shown ("TopPanel"));
	}

	[Fact]
	public void ReplayingAnEarlierLevelKeepsTheLastLevelReached () {
		StartPastTutorial ();
		OpenLevel (3);
		// Opening level index 3 stores 4, and reopening level 1 keeps that value in PlayerPrefs
		// and in the last_level tag.
		Assert.Equal (4, PlayerPrefs.GetInt ("wa_lastLevel"));
		Tap ("BackButton", "Category0/Level1");
		Assert.Equal (4, PlayerPrefs.GetInt ("wa_lastLevel"));
		Assert.Equal ("4", OneSignal.tags["last_level"]);
	}
}
