/*
 * Reads and updates level records in the JsonReader's level data and save data, keyed by
 * jsonSaveData.current_level_id. In-play save entries are replaced or appended by saveLevel and
 * removed by finishLevel. finishLevel also records the id as completed and checks whether its
 * group of six consecutive levels is all complete. levelUp moves to the next level but holds at
 * the last level of a group until that group is recorded. These methods only change arrays on
 * jsonReader.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelController : MonoBehaviour {

	public JsonReader jsonReader;

	/// <summary>
	/// Returns a new empty Level when no level has the current id.
	/// </summary>
	public Level getCurrentDataLevel() {
		Level l = new Level();
		for (int i = 0; i < jsonReader.jsonData.levels.Length; i++) {
			if (jsonReader.jsonSaveData.current_level_id == jsonReader.jsonData.levels [i].id) {
				l = jsonReader.jsonData.levels [i];
				break;
			}
		}
		return l;
	}

	public SaveLevel getCurrentSaveLevel () {
		// Without a save entry, a fresh one carrying the current id is returned, so the first
		// saveLevel appends it.
		SaveLevel l = new SaveLevel ();
		l.id = jsonReader.jsonSaveData.current_level_id;
		SaveLevel[] levels = jsonReader.jsonSaveData.levels_in_play;
		for (int i = 0; i < levels.Length; i++) {
			if (levels [i].id == jsonReader.jsonSaveData.current_level_id) {
				l = levels [i];
				break;
			}
		}
		return l;
	}

	/// <summary>
	/// Replaces the entry with the same id, or appends one.
	/// </summary>
	public void saveLevel (SaveLevel saveLevel) {
		List<SaveLevel> sl = new List<SaveLevel> ();
		bool levelFound = false;
		for (int i = 0; i < jsonReader.jsonSaveData.levels_in_play.Length; i++) {
			if (saveLevel.id == jsonReader.jsonSaveData.levels_in_play [i].id) {
				levelFound = true;
				sl.Add (saveLevel);
			} else {
				sl.Add (jsonReader.jsonSaveData.levels_in_play[i]);
			}
		}

		if (!levelFound) {
			sl.Add (saveLevel);
		}
		jsonReader.jsonSaveData.levels_in_play = sl.ToArray ();
	}

	/// <summary>
	/// Drops every in-play entry with this id, adds the id to levels_completed unless it is already
	/// there, then updates category completion.
	/// </summary>
	public void finishLevel (SaveLevel saveLevel) {
		List<SaveLevel> sl = new List<SaveLevel> ();
		for (int i = 0; i < jsonReader.jsonSaveData.levels_in_play.Length; i++) {
			if (saveLevel.id != jsonReader.jsonSaveData.levels_in_play [i].id) {
				sl.Add (jsonReader.jsonSaveData.levels_in_play[i]);
			}
		}
		jsonReader.jsonSaveData.levels_in_play = sl.ToArray ();

		List<int> finished = new List<int> ();
		bool isFinished = false;
		for (int i = 0; i < jsonReader.jsonSaveData.levels_completed.Length; i++) {
			finished.Add (jsonReader.jsonSaveData.levels_completed [i]);
			if (saveLevel.id == jsonReader.jsonSaveData.levels_completed [i]) {
				isFinished = true;
			}
		}

		if (!isFinished) {
			finished.Add (saveLevel.id);
		}
		jsonReader.jsonSaveData.levels_completed = finished.ToArray ();
		checkCategory ();
	}


	/// <summary>
	/// Groups follow array position, not id: index i belongs to group i / 6, covering i - i % 6 and
	/// the next five. Example: index 14 is group 2, covering indices 12 to 17. The group is
	/// recorded only when all six ids are in levels_completed, and counting stops at the first
	/// missing one.
	/// </summary>
	private void checkCategory () {
		for (int i = 0; i < jsonReader.jsonData.levels.Length; i++) {
			if (jsonReader.jsonSaveData.current_level_id == jsonReader.jsonData.levels[i].id) {
				var categoryId = i / 6;
				bool isFinished = false;

				int firstLevel = i - (i % 6);
				int finishToLevel = firstLevel + 6;
				int countSuccess = 0;

				for (int j = firstLevel; j < finishToLevel; j++) {
					int levelId = jsonReader.jsonData.levels [j].id;
					bool isLevelSuccess = false;
					for (int k = 0; k < jsonReader.jsonSaveData.levels_completed.Length; k++) {
						if (levelId == jsonReader.jsonSaveData.levels_completed [k]) {
							isLevelSuccess = true;
							countSuccess++;
							break;
						}
					}

					if (!isLevelSuccess) {
						break;
					}
				}

				if (countSuccess == 6) {
					List<int> finished = new List<int> ();
					for (int j = 0; j < jsonReader.jsonSaveData.categories_completed.Length; j++) {
						finished.Add (jsonReader.jsonSaveData.categories_completed [j]);
						if (categoryId == jsonReader.jsonSaveData.categories_completed [j]) {
							isFinished = true;
						}
					}
					
					if (!isFinished) {
						finished.Add (categoryId);
					}
					jsonReader.jsonSaveData.categories_completed = finished.ToArray ();
				}
				break;
			}
		}
	}

	/// <summary>
	/// Moves current_level_id to the next entry in the data array if one exists and its id is below
	/// 10000. From a group's sixth level (index % 6 == 5), it moves only if that group is in
	/// categories_completed. Returns whether the id changed.
	/// </summary>
	public bool levelUp () {
		bool levelUp = false;
		for (int i = 0; i < jsonReader.jsonData.levels.Length; i++) {
			if (jsonReader.jsonSaveData.current_level_id == jsonReader.jsonData.levels [i].id) {
				if (i < jsonReader.jsonData.levels.Length - 1) {
                    if (jsonReader.jsonData.levels [i + 1].id < 10000) {
                        bool isAccess = true;
                        if ((i % 6) == 5) {
                            int categoryId = i / 6;
                            bool isCategoryCompleted = false;
                            for (int j = 0; j < jsonReader.jsonSaveData.categories_completed.Length; j++) {
                                if (categoryId == jsonReader.jsonSaveData.categories_completed [j]) {
                                    isCategoryCompleted = true;
                                    break;
                                }
                            }
                            isAccess = isCategoryCompleted;
                        }
                        if (isAccess) {
                            jsonReader.jsonSaveData.current_level_id = jsonReader.jsonData.levels [i + 1].id;
                            levelUp = true;
                        }
                    }
				}
				break;
			}
		}
		return levelUp;
	}

	public bool isCurrentLevelAlreadyComplete () {
		bool isAlreadyDone = false;
		for (int i = 0; i < jsonReader.jsonSaveData.levels_completed.Length; i++) {
			if (jsonReader.jsonSaveData.current_level_id == jsonReader.jsonSaveData.levels_completed[i]) {
				isAlreadyDone = true;
				break;
			}
		}
		return isAlreadyDone;
	}

	/// <summary>
	/// Returns the id of the last entry in levels_in_play, where saveLevel appends new levels, or
	/// -1 when the array is empty.
	/// </summary>
	public int getLastLevelInPlay () {
		int lastLevel = -1;
		if (jsonReader.jsonSaveData.levels_in_play.Length >= 1) {
			lastLevel = jsonReader.jsonSaveData.levels_in_play [jsonReader.jsonSaveData.levels_in_play.Length - 1].id;
		}
		return lastLevel;
	}
}
