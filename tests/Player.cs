using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the game as example/ does, on a data folder of its own: starts it, taps as a player
/// would and runs time on; what the stand-ins print is kept in printed.
/// </summary>
public abstract class Player : IDisposable {
	readonly string data = Path.Combine (Path.GetTempPath (), "wordgame-test-" + Guid.NewGuid ().ToString ("N"));
	protected readonly StringWriter printed = new StringWriter ();
	protected Scene scene;

	protected Player () {
		Console.SetOut (printed);
	}

	public void Dispose () {
		if (Directory.Exists (data)) {
			Directory.Delete (data, true);
		}
	}

	/// <summary>
	/// Starts the game and runs it to the main menu.
	/// </summary>
	protected void Start () {
		Load ();
		Engine.Run (5);
	}

	protected void Load () {
		scene = Scene.Load (data);
	}

	/// <summary>
	/// Starts as a player who has done the tutorial and taken today's gift.
	/// </summary>
	protected void StartPastTutorial () {
		Start ();
		PlayerPrefs.SetInt ("wa_tutorial", 0);
		PlayerPrefs.SetString ("wordstar_gift_time", DateTime.Now.ToString ());
		Start ();
	}

	protected void Tap (params string[] taps) {
		foreach (string tap in taps) {
			Assert.Null (scene.Tap (tap));
			Engine.Run (1.5f);
			Assert.True (Engine.errors.Count == 0, string.Join ("\n", Engine.errors));
		}
	}

	protected bool Refused (string tap) {
		return scene.Tap (tap) != null;
	}

	protected string Text (string path) {
		return Engine.Find (path).GetComponent<UnityEngine.UI.Text> ().text;
	}

	protected bool Shown (string path) {
		return Engine.Find (path).activeInHierarchy;
	}

	protected void OpenLevel (int level) {
		Tap ("PlayButton", "Category" + level / 6 + "/Level" + level % 6);
	}

	protected Word WordAt (int cell) {
		Level level = scene.game.levelController.getCurrentDataLevel ();
		return level.words.Last (w => w.positions.Contains (cell));
	}

	/// <summary>
	/// Selects the word at cell and taps the tiles of its missing letters.
	/// </summary>
	protected void Solve (int cell, string letters = null) {
		Word word = WordAt (cell);
		Tap ("Cell" + cell);
		letters = letters ?? new string (word.positions.Select ((p, i) => scene.game.letters[p].GetText () == string.Empty ? word.name[i] : ' ').Where (c => c != ' ').ToArray ());
		foreach (char letter in letters) {
			int tile = Array.FindIndex (scene.game.answerLetters, t => t.gameObject.activeSelf && !t.isUsed () && t.GetText () == letter.ToString ());
			Tap ("Tile" + tile);
		}
	}

	/// <summary>
	/// Solves every word of the open level and runs on past its complete panel.
	/// </summary>
	protected void SolveLevel () {
		Level level = scene.game.levelController.getCurrentDataLevel ();
		foreach (Word word in level.words) {
			if (word.positions.Any (p => scene.game.letters[p].GetText () == string.Empty)) {
				Solve (word.positions.First (p => level.words.Count (w => w.positions.Contains (p)) == 1));
			}
		}
		Engine.Run (5);
	}
}
