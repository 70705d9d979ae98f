/*
 * Stores the whole SaveData as one JSON string in PlayerPrefs under a single key. Level index and
 * points are copied between it and GameData on load and on save.
 */
using UnityEngine;

public class SaveManager
{
    private const string SaveDataId = "SaveData";

    public bool IsNotLoadedEver { get; private set; }

    public void LoadData(GameData gameData)
    {
        if (!PlayerPrefs.HasKey(SaveDataId))
        {
            // On a first run the defaults in gameData.SaveData are written out; ResetSaveData
            // brings this branch back.
            this.IsNotLoadedEver = true;
            this.WriteAtPlayerPrefs(gameData.SaveData);
        }
        else
        {
            string json = PlayerPrefs.GetString(SaveDataId);
            // Overwrites fields in place; fields missing from the JSON keep their current values.
            JsonUtility.FromJsonOverwrite(json, gameData.SaveData);
        }
        gameData.PlayerLinearLevelIndex = gameData.SaveData.playerLinearLevelIndex;
        gameData.GamePoints = gameData.SaveData.gamePoints;
    }

    public void SaveData(GameData gameData)
    {
        gameData.SaveData.playerLinearLevelIndex = gameData.PlayerLinearLevelIndex;
        gameData.SaveData.gamePoints = gameData.GamePoints;
        this.WriteAtPlayerPrefs(gameData.SaveData);
    }

    private void WriteAtPlayerPrefs(SaveData saveData)
    {
        string value = JsonUtility.ToJson(saveData);
        PlayerPrefs.SetString(SaveDataId, value);
    }

    public void ResetSaveData()
    {
        PlayerPrefs.DeleteKey(SaveDataId);
    }
}
