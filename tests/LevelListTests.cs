/*
 * Checks the level list and the loop scroll under it: which categories and levels answer before
 * and after progress, what a level opens, and how LoopScrollRect keeps cells for the items in
 * view. The scroll test builds its own list around a template carrying Cell, which records the
 * index each ScrollCellIndex message gives it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelListTests : Player {
	ScrollElementCallback Category (int index) {
		return Engine.Find ("Category" + index).GetComponent<ScrollElementCallback> ();
	}

	[Fact]
	public void TheListShowsEveryCategoryAndOnlyTheTutorialLevelRespondsAtFirst () {
		Start ();
		// Before the tutorial only category 0's first level answers; category 1 sits at 0.9 alpha
		// and refuses taps.
		Tap ("Gift", "DailyGift/CloseButton", "PlayButton");
		Assert.True (Shown ("SelectLevel"));
		Assert.False (Shown ("MainMenu"));
		Assert.Equal ("ANIMALS", Text ("Category0/Header"));
		Assert.Equal ("FOOD", Text ("Category1/Header"));
		Assert.Equal ("level 7 small", Category (1).m_levelImage[1].sprite.name);
		Assert.Equal (0.9f, Category (1).m_canvasGroup.alpha);
		Assert.True (Refused ("Category1/Level0"));
		Assert.True (Refused ("Category0/Level1"));
		Assert.True (Category (0).m_levelButton[0].interactable);

		Tap ("BackButton");
		Assert.True (Shown ("MainMenu"));
		Assert.False (Shown ("SelectLevel"));
	}

	[Fact]
	public void ACompletedCategoryOpensTheNextAndSolvedLevelsShowTheirCheckMark () {
		StartPastTutorial ();
		JsonSaveData save = scene.game.jsonReader.jsonSaveData;
		// Levels 0 to 5 fill category 0; of category 1 only its second level is done, so only its
		// second check mark shows.
		save.levels_completed = new[] { 0, 1, 2, 3, 4, 5, 7 };
		save.categories_completed = new[] { 0 };
		scene.game.jsonReader.writeSaveData ();
		Start ();
		Tap ("PlayButton");
		Assert.Equal (1f, Category (1).m_canvasGroup.alpha);
		Assert.True (Category (0).m_checkMarks.All (c => c.activeSelf));
		Assert.Equal (new[] { false, true, false, false, false, false }, Category (1).m_checkMarks.Select (c => c.activeSelf));
		Assert.True (Category (0).m_levelImage[4].raycastTarget);
		Tap ("Category1/Level2");
		Assert.Equal ("BREAKFAST", Text ("TopLevelNumber/Title"));
	}

	[Fact]
	public void TappingALevelOpensItInTheGame () {
		StartPastTutorial ();
		OpenLevel (3);
		Assert.True (Shown ("GameMenu"));
		Assert.Equal ("JUNGLE", Text ("TopLevelNumber/Title"));
		Assert.Equal ("level 3 medium", scene.tutorial.m_gameImage.sprite.name);
		Level level = scene.game.jsonReader.jsonData.levels[3];
		// Each grid cell is active exactly where the level's data string is not empty.
		Assert.Equal (level.data.Select (d => d != string.Empty), scene.game.letters.Select (l => l.gameObject.activeSelf));
	}

	class Cell : MonoBehaviour {
		/// <summary>
		/// Stays -1 until the scroll sends the cell its item.
		/// </summary>
		public int index = -1;

		void ScrollCellIndex (int idx) {
			index = idx;
		}
	}

	static LoopScrollRect MakeScroll (bool vertical) {
		// The template's parent is inactive, so the template is not active in the hierarchy; only
		// the copies made into Content are.
		GameObject template = new GameObject ("Row", new GameObject ("Prefabs").transform);
		template.transform.parent.gameObject.SetActive (false);
		template.AddComponent<Cell> ();
		GameObject list = new GameObject ("List");
		LoopScrollRect scroll = vertical ? (LoopScrollRect)list.AddComponent<LoopVerticalScrollRect> () : list.AddComponent<LoopHorizontalScrollRect> ();
		scroll.content = (RectTransform)new GameObject ("Content", list.transform).transform;
		scroll.cellTemplate = template;
		// A 350 view over 20 items, so only the cells reaching into the view exist.
		scroll.viewSize = new Vector2 (350, 350);
		scroll.totalCount = 20;
		list.AddComponent<InitOnStart> ();
		return scroll;
	}

	static int[] Indexes (LoopScrollRect scroll) {
		return Enumerable.Range (0, scroll.content.childCount).Select (i => scroll.content.GetChild (i).GetComponent<Cell> ().index).ToArray ();
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void ALoopScrollHoldsCellsForTheItemsInViewAndADragMovesThem (bool vertical) {
		Engine.Reset (System.IO.Path.GetTempPath ());
		LoopScrollRect scroll = MakeScroll (vertical);
		Engine.Load ();
		Engine.Run (0.1f);
		// Four cells cover the view at the start.
		Assert.Equal (new[] { 0, 1, 2, 3 }, Indexes (scroll));
		// A 520 drag drops item 0 and reaches item 8, and the indexes stay one unbroken run.
		scroll.ScrollBy (520);
		Engine.Run (0.1f);
		int[] shown = Indexes (scroll);
		Assert.DoesNotContain (0, shown);
		Assert.Contains (8, shown);
		Assert.Equal (Enumerable.Range (shown[0], shown.Length), shown);
		// ScrollBy fills at once and clamps the position at 0, so dragging back brings item 0
		// first without running a frame.
		scroll.ScrollBy (-520);
		Assert.Equal (0, Indexes (scroll)[0]);
	}
}
