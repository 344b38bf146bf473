/*
 * Defines the JsonUtility-serializable shapes for level data, categories and player progress, plus
 * a component that loads them. On Awake, readData parses levels and categories from the Resources
 * text assets "Text/data" and "Text/categories" and reads the save data from a PlayerPrefs string.
 * It then recounts total_words. Other components read the three public fields directly, and
 * changes to jsonSaveData are stored only when writeSaveData is called.
 */
using System;
using UnityEngine;

[Serializable]
public class JsonData
{
    public Level[] levels;

    public static JsonData GetJsonData(string jsonString)
    {
        return JsonUtility.FromJson<JsonData>(jsonString);
    }

    public string GetStringData()
    {
        return JsonUtility.ToJson(this);
    }
}

[Serializable]
public class JsonSaveData
{
    public int points;
    public int[] levels_completed = { };
    public int[] categories_completed = { };
    public SaveLevel[] levels_in_play = { };
    public int total_words;
    public int current_level_id;

    public static JsonSaveData GetJsonData(string jsonString)
    {
        return JsonUtility.FromJson<JsonSaveData>(jsonString);
    }

    public string GetStringData()
    {
        return JsonUtility.ToJson(this);
    }
}

[Serializable]
public class JsonCategoriesData
{
    public Category[] categories = { };

    public static JsonCategoriesData GetJsonData(string jsonString)
    {
        return JsonUtility.FromJson<JsonCategoriesData>(jsonString);
    }

    public string GetStringData()
    {
        return JsonUtility.ToJson(this);
    }
}

[Serializable]
public class Category
{
    public int id;
    public string name;
}

[Serializable]
public class Level
{
    public int id;
    public string name;
    public string[] data;
    public bool[] dataHighlighted;
    public Word[] words;
}

[Serializable]
public class SaveLevel
{
    public int id;
    public Word[] words = { };
    public Hint[] hints = { };
    public Word[] hints2 = { };
}

[Serializable]
public class Word
{
    public string name;
    public string randomLetters;
    public int[] positions = { };
}

[Serializable]
public class Hint
{
    public int position;
}

public class JsonReader : MonoBehaviour
{
    public JsonData jsonData;
    public JsonCategoriesData jsonCategoriesData;
    public JsonSaveData jsonSaveData;

    void Awake()
    {
        readData();
    }

    public void readData()
    {
        TextAsset asset = Resources.Load<TextAsset>("Text/data");
        jsonData = JsonData.GetJsonData(asset.text);

        // When no save is stored, the "{}" default still yields a JsonSaveData object, with every
        // field absent from the JSON left at its default.
        String tmpStr = PlayerPrefs.GetString(PP_Constants.SaveData, "{}");
        jsonSaveData = JsonSaveData.GetJsonData(tmpStr);

        asset = Resources.Load<TextAsset>("Text/categories");
        jsonCategoriesData = JsonCategoriesData.GetJsonData(asset.text);

        calculateTotalWords();
    }

    public void writeSaveData()
    {
        PlayerPrefs.SetString(PP_Constants.SaveData, jsonSaveData.GetStringData());
    }

    /// <summary>
    /// Counts every word of every level; for example, three levels with 4, 5 and 6 words give 15.
    /// The result overwrites total_words on each load instead of keeping the saved value.
    /// </summary>
    void calculateTotalWords()
    {
        int tmpTotalWords = 0;
        for (int i = 0; i < jsonData.levels.Length; i++)
        {
            for (int j = 0; j < jsonData.levels[i].words.Length; j++)
            {
                tmpTotalWords++;
            }
        }

        jsonSaveData.total_words = tmpTotalWords;
    }

}
