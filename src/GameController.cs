/*
 * Runs a crossword-style word puzzle. loadLevel pulls the level definition and saved progress from
 * LevelController, fills the grid of LetterController cells and resets the answer tiles. Tapping a
 * cell calls paintWord, which picks the word through that cell, highlights it and deals answer
 * tiles; addLetter fills the word's first empty cell, and once all cells hold text finishWord
 * checks the word and saves a match. Hints spend coins and store their effect in the same save
 * entry. Since currentWord, currentDataLevel and currentSaveLevel are shared, loadLevel and then
 * paintWord must run before the other game methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public Text m_levelTitle;
	public FacebookController facebookController;
	public LeaderboardController leaderboardController;
	public StatsController m_statsController;
	public ContainersController m_uiController;
	public CoinsController m_coinsController;
	public LevelController levelController;
	public JsonReader jsonReader;
	public LetterController[] letters;
	public AnswerLetterController[] answerLetters;
	public TutorialController m_tutorialController;

	public SOLVAVIOController m_solvavioController;

	public AudioSource soundMatch;
	public AudioSource soundWin;
	public AudioSource soundWrong;
	public AudioSource soundClick;

	/// <summary>
	/// Level definition for the current id, set by loadLevel; its data and dataHighlighted arrays
	/// are indexed by grid cell, the same index each LetterController receives through SetIndex.
	/// </summary>
	private Level currentDataLevel;    
	/// <summary>
	/// Progress entry for the current level: solved words, revealed cell positions in hints, and
	/// per-word removed tiles in hints2. Methods that change it pass it to
	/// levelController.saveLevel and then call writeSaveData.
	/// </summary>
	private SaveLevel currentSaveLevel;
	/// <summary>
	/// GameBotChoice receives 1 when this flag was false and 2 when it was already true, and 3
	/// wherever the flag is cleared.
	/// </summary>
	private bool isAnswerOpen;
	private List<LetterController> currentLetters;
	/// <summary>
	/// Word being edited, chosen by paintWord; addLetter, finishWord, revealLetter and
	/// removeAnswerLetter read it, so paintWord must have run first.
	/// </summary>
	private Word currentWord;

	void Start () {
		currentLetters = new List<LetterController>();
	}

	/// <summary>
	/// The id goes into the save data first because the other overload and LevelController look the
	/// level up through jsonSaveData.current_level_id.
	/// </summary>
	public void loadLevel (int levelId) {
		jsonReader.jsonSaveData.current_level_id = levelId;
		loadLevel ();
	}

	public void loadLevel () {
		
		// Stats and session data are updated only when this level is past the highest level stored
		// in PlayerPrefs, which SessionData.setLastLevel writes.
		if (PlayerPrefs.GetInt (Utilidades.prefix + "lastLevel", 0) < (jsonReader.jsonSaveData.current_level_id + 1)) {
			m_statsController.reachLevel (jsonReader.jsonSaveData.current_level_id + 1);
			m_solvavioController.m_sessionData.setLastLevel (jsonReader.jsonSaveData.current_level_id + 1);
		}

		// An id missing from the level data yields a new empty Level; a missing save entry yields
		// a fresh SaveLevel carrying the current id.
		currentDataLevel = levelController.getCurrentDataLevel();
		currentSaveLevel = levelController.getCurrentSaveLevel();


		// A cell with null or empty data is blanked and hidden; later loops skip hidden cells
		// through activeSelf.
		for (int i = 0; i < currentDataLevel.data.Length; i++) {
			letters [i].SetIndex (i);
			if (string.IsNullOrEmpty (currentDataLevel.data [i])) {
				letters [i]._thisText.text = string.Empty;
				letters [i]._thisObject.SetActive (false);
			} else {
				
				letters [i]._thisObject.SetActive (true);
			}
		}
		
		// initLetters runs after activation because it only fills cells that are active.
		initLetters();
		initAnswerLetters();

		currentLetters.Clear();
		// Resetting the flag makes the first paintWord of this level send GameBotChoice(1).
		isAnswerOpen = false;
		m_levelTitle.text = currentDataLevel.name.ToUpper();
	}


	/// <summary>
	/// Rebuilds cell text in three layers, each marking its cells permanent: preset letters from
	/// dataHighlighted, then revealed hints, then letters of solved words. Filled cells then play
	/// the normal entry clip and empty ones the alternate clip.
	/// </summary>
	private void initLetters () {
		for (int i = 0; i < letters.Length; i++) {
			if (letters [i]._thisObject.activeSelf) {
				letters[i].unpaintLetter();
				letters[i].isPermanent = false;
				if (currentDataLevel.dataHighlighted [i]) {
					letters [i].SetText (currentDataLevel.data [i]);
					letters[i].isPermanent = true;
				} else {
					letters [i].SetText (string.Empty);
				}
			}
		}

		// A hint stores only a cell index, so its letter is found by searching the level's words
		// for that position. Example: a hint at cell 14, with word "CAT" at positions {12, 13,
		// 14}, shows "T". The first word holding the position supplies the letter.
		for (int i = 0; i < currentSaveLevel.hints.Length; i++) {
			bool end = false;
			for (int j = 0; j < currentDataLevel.words.Length; j++) {
				for (int k = 0; k < currentDataLevel.words[j].positions.Length; k++) {
					if (currentDataLevel.words[j].positions[k] == currentSaveLevel.hints[i].position) {
						letters[currentDataLevel.words[j].positions[k]].SetText(currentDataLevel.words[j].name.ToUpper()[k].ToString());
						letters[currentDataLevel.words[j].positions[k]].isPermanent = true;
						end = true;
						break;
					}
				}
				if (end) {
					break;
				}
			}
		}

		// Solved words carry their own positions, so name[j] is copied straight to cell
		// positions[j].
		for (int i = 0; i < currentSaveLevel.words.Length; i++) {
			for (int j = 0; j < currentSaveLevel.words[i].positions.Length; j++) {
				letters[currentSaveLevel.words[i].positions[j]].SetText(currentSaveLevel.words[i].name.ToUpper()[j].ToString());
				letters[currentSaveLevel.words[i].positions[j]].isPermanent = true;
			}
		}
		for (int i = 0; i < letters.Length; i++) {
			if (letters[i]._thisObject.activeSelf) {
				if (!string.IsNullOrEmpty (letters [i].GetText ())) {
					letters[i].BlockEntryAnimation (true);
				} else {
					letters[i].BlockEntryAnimation (false);
				}
			}
		}
	}

	public void initAnswerLetters() {
		for (int i = 0; i < answerLetters.Length; i++) {
			answerLetters[i].reset();
		}
	}

	/// <summary>
	/// Puts the tile's letter in the first empty cell of currentWord and counts cells holding text.
	/// Example: four cells [A, _, _, D] put the letter in the second cell and reach filled = 3, so
	/// selection moves to the third cell. Returns true only when a letter was placed.
	/// </summary>
	public bool addLetter (AnswerLetterController letter) {
		bool isAdd = false;
		int filled = 0;
		for (int i = 0; i < currentWord.positions.Length; i++) {
			if (string.IsNullOrEmpty (letters [currentWord.positions[i]].GetText ())) {
				if (!isAdd) {
					letters[currentWord.positions[i]].SetText (letter.GetText ());
					letters[currentWord.positions[i]].BlockInputAnimation();
					isAdd = true;
					filled++;
				}
			} else {
				filled++;
			}
		}

		// filled counts positions, so finishWord runs once every cell of the word holds text.
		if (currentWord.name.Length == filled) {
			finishWord();
		} else {
			unselectLetters();
			selectLetter();
		}
		return isAdd;
	}

	private void unselectLetters () {
		for (int i = 0; i < currentWord.positions.Length; i++) {
			letters[currentWord.positions[i]].unselectLetter();	
		}
	}

	/// <summary>
	/// Only the first empty cell is selected; every other cell has its animation stopped and its
	/// scale reset to 1.
	/// </summary>
	private void selectLetter () {
		bool end = false;
		for (int i = 0; i < currentWord.positions.Length; i++) {
			if (string.IsNullOrEmpty (letters[currentWord.positions[i]].GetText ()) && !end) {
				letters[currentWord.positions[i]].selectLetter();
				end = true;
			} else {
				letters[currentWord.positions[i]].BlockStopAnimation();
			}
		}
	}

	/// <summary>
	/// Clears a player-entered letter from a painted cell and frees a tile. Cells preset by
	/// dataHighlighted, cells in a solved word and cells revealed by a hint keep their letter. The
	/// freed tile is the first used tile with the same letter.
	/// </summary>
	public void removeLetter (LetterController letter) {
		// Buttons stay disabled until EnableGameButtons runs through Invoke 0.3 seconds later.
		m_uiController.DisableButtons();
		Invoke("EnableGameButtons", 0.3f);
		if (letter.isPainted && !currentDataLevel.dataHighlighted[letter.GetIndex()]) {
			bool isRemovable = true;
			for (int i = 0; i < currentSaveLevel.words.Length; i++) {
				for (int j = 0; j < currentSaveLevel.words[i].positions.Length; j++) {
					if (letter.GetIndex() == currentSaveLevel.words[i].positions[j]) {
						isRemovable = false;
						break;
					}
				}
			}

			if (isRemovable) {
				for (int i = 0; i < currentSaveLevel.hints.Length; i++) {
					if (currentSaveLevel.hints[i].position == letter.GetIndex()) {
						isRemovable = false;
						break;
					}
				}
			}
			
			if (isRemovable) {
				for (int i = 0; i < answerLetters.Length; i++) {
					if (answerLetters[i].GetText() == letter.GetText() && answerLetters[i].isUsed()) {
						letter.SetText (string.Empty);
						answerLetters[i].reset();
						answerLetters[i].ChoiceBlockRelease();
						break;
					}
				}
			}
			// Selection is recomputed so that a cell just emptied can become the next target.
			unselectLetters();
			selectLetter();
		}
	}

	public void paintWord (int index) {
		// Each cell of the previous word goes through removeLetter, which clears unfinished
		// entries and frees their tiles before the switch.
		if (currentWord != null) {
			for (int i = 0; i < currentWord.positions.Length; i++) {
				removeLetter (letters[currentWord.positions[i]]);
			}
		}
		m_uiController.DisableButtons();
		Invoke("EnableGameButtons", 0.3f);

		// The outer loop has no break, so where two words cross at index, the word listed later in
		// currentDataLevel.words is chosen. If no word holds index, currentWord keeps its previous
		// value.
		for (int i = 0; i < currentDataLevel.words.Length; i++) {
			for (int j = 0; j < currentDataLevel.words[i].positions.Length; j++) {
				if (currentDataLevel.words[i].positions[j] == index) {
					currentWord = currentDataLevel.words[i];
					break;
				}
			}
		}
		
		// A word counts as solved when its upper-cased name matches a saved word's name.
		bool isFinished = false;
		for (int i = 0; i < currentSaveLevel.words.Length; i++) {
			if (currentWord.name.ToUpper() == currentSaveLevel.words[i].name.ToUpper()) {
				isFinished = true;
				break;
			}
		}

		// Every visible cell is reset to white and unpainted, and empty cells are dimmed to 70%
		// alpha, before the chosen word is repainted.
		for (int i = 0; i < letters.Length; i++) {
			if (letters[i]._thisObject.activeSelf) {
				letters[i].BlockStopAnimation();
				letters[i].unpaintLetter();
				if (string.IsNullOrEmpty(letters[i].GetText())) {
					letters[i].alphaLetter();
				}
			}
		}

		// An unsolved word is painted and gets a fresh tile set; for a solved word the panel is
		// only closed, and only if it was open.
		if (!isFinished) {
			for (int i = 0; i < currentWord.positions.Length; i++) {
				letters[currentWord.positions[i]].paintLetter();
			}
			initAnswerLetters();
			setAnswerLetters();
		} else if (isAnswerOpen) {
			m_uiController.GameBotChoice (3);
			isAnswerOpen = false;
		}
		selectLetter();

		// The tutorial key defaults to 1, so the tutorial moves to its second step whenever the
		// key is absent or still 1.
		if (PlayerPrefs.GetInt (Utilidades.prefix + "tutorial", 1) == 1) {
			m_tutorialController.m_tutoHandAnimator.Play("HandExit");
			m_tutorialController.PaintBlocks();
			m_tutorialController.StartTutorialSecondStep();
		}
	}

	public void EnableGameButtons () {
		m_uiController.EnableButtons();
	}

	private void setAnswerLetters () {
		if (!isAnswerOpen) {
			m_uiController.GameBotChoice (1);
			isAnswerOpen = true;
		} else {
			m_uiController.GameBotChoice(2);
		}
		// Tile letters are the word plus its randomLetters, upper-cased and cut to twice the word
		// length, capped at 12. Example: "CAT" with "XQZWR" gives n = 6 and "CATXQZ". The combined
		// string must be at least n long, or Substring throws.
		int n = Mathf.Clamp (currentWord.name.Length * 2, 0, 12);
		System.Text.StringBuilder sb = new System.Text.StringBuilder ((currentWord.name + currentWord.randomLetters ).ToUpper ().Substring (0, n));
		string text = string.Empty;

		// Level id 0 keeps the letters in order, so the answer comes first. Other levels shuffle
		// by repeatedly moving a random remaining character into text.
		if (currentDataLevel.id == 0) {
			text = sb.ToString ();
		} else {
			while (sb.Length > 0) {
				// The int overload of Random.Range excludes its upper bound, so sb.Length lets every
				// remaining character be picked.
				int rand = UnityEngine.Random.Range (0, sb.Length);
				text += sb [rand];
				sb.Remove (rand, 1);
			}
		}
	
	
		
		// answerLetters needs at least as many entries as text has characters, which is at most
		// 12; extra tiles are hidden.
		for (int i = 0; i < text.Length; i++) {
			answerLetters [i].gameObject.SetActive (true);
			answerLetters [i].SetText (text [i].ToString ());
		}
		
		for (int i = text.Length; i < answerLetters.Length; i++) {
			answerLetters [i].gameObject.SetActive (false);
		}
		
		// Each cell that already holds a letter uses up one matching unused tile. The free tiles
		// are then those for the empty cells, plus decoys.
		for (int i = 0; i < currentWord.positions.Length; i++) {
			if (!string.IsNullOrEmpty (letters [currentWord.positions [i]].GetText ())) {
				for (int j = 0; j < answerLetters.Length; j++) {
					if (answerLetters [j].GetText () == letters [currentWord.positions [i]].GetText () && !answerLetters [j].isUsed ()) {
						answerLetters [j].useLetter ();
						break;
					}
				}
			}
		}

		// Decoys removed through removeAnswerLetter are stored per word name in hints2, and each
		// stored character marks one matching tile used again.
		for (int h = 0; h < currentSaveLevel.hints2.Length; h++) {
			if (currentWord.name == currentSaveLevel.hints2 [h].name) {
				char[] letters = currentSaveLevel.hints2 [h].randomLetters.ToCharArray ();
				for (int l = 0; l < letters.Length; l++) {
					string letter = letters[l].ToString ();
					for (int a = 0; a < answerLetters.Length; a++) {
						if (letter == answerLetters[a].GetText () && !answerLetters[a].isUsed ()) {
							answerLetters[a].useLetter();
							break;
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Reads the word from its cells and compares it with the upper-cased name. On a match that is
	/// not yet saved, a Word with the same positions is appended to the save entry and written out.
	/// </summary>
	public void finishWord() {
		string wordBuilder = string.Empty;
		bool logWin = false;
		bool levelFinish = false;
		for (int i = 0; i < currentWord.positions.Length; i++) {
			wordBuilder += letters [currentWord.positions [i]].GetText ();
		}
		
		if (wordBuilder == currentWord.name.ToUpper()) {
			List<Word> words = new List<Word>();
			bool isFinishedSave = false;
			// The copied list is stored only when no saved word matched, and in that case the loop
			// has copied every saved word.
			for (int i = 0; i < currentSaveLevel.words.Length; i++) {
				words.Add(currentSaveLevel.words[i]);
				if (wordBuilder == currentSaveLevel.words[i].name) {
					isFinishedSave = true;
					break;
				}
			}
			if (!isFinishedSave) {
				Word w = new Word ();
				w.name = wordBuilder;
				List<int> p = new List<int> ();
				for (int i = 0; i < currentWord.positions.Length; i++) {
					p.Add(currentWord.positions [i]);
				}
				w.positions = p.ToArray();
				words.Add (w);
				logWin = true;

				// Example: a level with 5 words is finished when this save makes the list 5 long.
				if (words.Count == currentDataLevel.words.Length) {
					levelFinish = true;
				}

				currentSaveLevel.words = words.ToArray();
				levelController.saveLevel(currentSaveLevel);
				jsonReader.writeSaveData();
			}
		}
		
		// Completed cells start their complete clip 0.1 s apart along the word and become
		// permanent, so later colouring uses the permanent colour.
		if (logWin) {
			soundMatch.Play ();
			for (int i = 0; i < currentWord.positions.Length; i++) {
				letters[currentWord.positions[i]].unpaintLetter();
				letters[currentWord.positions[i]].BlockCompleteAnimation (0.1f * i);
				letters[currentWord.positions[i]].isPermanent = true;
			}
			if (isAnswerOpen) {
				m_uiController.GameBotChoice (3);
				isAnswerOpen = false;
			}

			if (PlayerPrefs.GetInt (Utilidades.prefix + "tutorial", 1) == 1) {
				m_tutorialController.TutorialFinish ();
			}
		} else {
			// logWin is also false when the letters match a word that is already saved, so this
			// sound plays then too.
			soundWrong.Play ();
		}

		if (levelFinish) {
			m_uiController.DisableButtons();
			// The level's word count is added as points only if the level was not already in
			// levels_completed. The total is copied as a string to the leaderboard user.
			if (!levelController.isCurrentLevelAlreadyComplete()) {
				jsonReader.jsonSaveData.points = jsonReader.jsonSaveData.points + currentDataLevel.words.Length;
				leaderboardController.user.points = string.Empty + jsonReader.jsonSaveData.points;
			}
			// The completion screen and win sound follow 1.2 seconds later through LevelFinished.
			Invoke("LevelFinished", 1.2f);
		}
	}

	public void saveDataOnServer () {
		if (facebookController.isLogged()) {
			leaderboardController.OnSaveAndGetData();
		}
	}

	public void LevelFinished () {
		m_uiController.UILevelComplete(true);
		soundWin.Play();
	}

	/// <summary>
	/// Until this runs, isCurrentLevelAlreadyComplete reports whether the level was completed
	/// earlier, which finishWord uses to award points only once.
	/// </summary>
	public void finishCurrentLevel () {
		levelController.finishLevel (currentSaveLevel);
	}

	public bool GetisAnswerOpen () {
		return isAnswerOpen;
	}

	/// <summary>
	/// Visible empty cells play the alternate exit clip and filled ones the normal clip.
	/// </summary>
	public void ExitGame () {
		for (int i = 0; i < letters.Length; i++) {
			if (letters [i]._thisObject.activeSelf) {
				if (string.IsNullOrEmpty (letters [i].GetText ())) {
					letters [i].BlockExitAnimation (false);
				} else {
					letters [i].BlockExitAnimation (true);
				}
			}
		}
	}

	/// <summary>
	/// Finds the first empty cell of currentWord, then the first unused tile holding the letter
	/// expected there, and presses that tile. isPermanent is set first, so the cell shows the
	/// permanent colour. Coins are charged and the cell index is saved as a Hint only when such a
	/// tile is found.
	/// </summary>
	public void revealLetter () {
		if (m_coinsController.IsPurchasable (Utilidades.revealCost)) {
			for (int i = 0; i < currentWord.positions.Length; i++) {
				if (string.IsNullOrEmpty (letters [currentWord.positions[i]].GetText ())) {
					for (int j = 0; j < answerLetters.Length; j++) {
						if (answerLetters [j].GetText () == currentWord.name.ToUpper () [i].ToString () && !answerLetters [j].isUsed ()) {
							letters [currentWord.positions[i]].isPermanent = true;
							answerLetters [j].OnPointerDown ();
							answerLetters [j].ChoiceBlockReveal();
							m_coinsController.DiscountCoins (Utilidades.revealCost);
							List<Hint> hints = new List<Hint> ();
							for (int k = 0; k < currentSaveLevel.hints.Length; k++) {
								hints.Add (currentSaveLevel.hints[k]);
							}
							Hint h = new Hint ();
							h.position = letters [currentWord.positions[i]].GetIndex ();
							hints.Add (h);
							currentSaveLevel.hints = hints.ToArray ();
							levelController.saveLevel (currentSaveLevel);
							jsonReader.writeSaveData();
							break;
						}
					}
					// Only the first empty cell is tried; if no tile matched it, nothing is
					// charged.
					break;
				}
			}
		} else {
			// With too few coins, the coins panel opens instead.
			m_uiController.UICoins(true);
		}
	}

	/// <summary>
	/// Marks the first unused tile whose letter occurs in currentWord.randomLetters as used and
	/// charges removeCost. The letter is saved in this word's hints2 entry so that setAnswerLetters
	/// hides it again.
	/// </summary>
	public void removeAnswerLetter () {
		if (m_coinsController.IsPurchasable (Utilidades.removeCost)) {
			for (int i = 0; i < answerLetters.Length; i++) {
				if (!answerLetters [i].isUsed () && currentWord.randomLetters.Contains (answerLetters [i].GetText())) {
					answerLetters [i].useLetter ();
					answerLetters [i].ChoiceBlockClick();
					m_coinsController.DiscountCoins (Utilidades.removeCost);
					List<Word> words = new List<Word> ();
					bool isRevistLetter = false;
					// Every existing entry is copied; the entry whose upper-cased name equals the
					// word gets the letter appended, and a new entry is added if none matched.
					for (int k = 0; k < currentSaveLevel.hints2.Length; k++) {
						Word w = currentSaveLevel.hints2 [k];
						if (w.name.ToUpper () == currentWord.name.ToUpper ()) {
							w.randomLetters = w.randomLetters + answerLetters [i].GetText ();
							isRevistLetter = true;
						}
						words.Add (w);
					}

					if (!isRevistLetter) {
						Word w = new Word ();
						w.name = currentWord.name;
						w.randomLetters = answerLetters [i].GetText ();
						words.Add (w);
					}

					currentSaveLevel.hints2 = words.ToArray ();
					levelController.saveLevel (currentSaveLevel);
					jsonReader.writeSaveData();
					break;
				}
			}
		} else {
			m_uiController.UICoins(true);
		}
	}
}
