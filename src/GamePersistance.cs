using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the settings as JSON in the player's data folder.
/// </summary>
public static class GamePersistance
{
    static string SettingsPath { get { return Path.Combine(Application.persistentDataPath, "settings.json"); } }

    /// <summary>
    /// With nothing saved: this device's resolution, "High" graphics and full volumes.
    /// </summary>
    public static GameSettingsSerializer getGameData()
    {
        if (File.Exists(SettingsPath))
        {
            return JsonUtility.FromJson<GameSettingsSerializer>(File.ReadAllText(SettingsPath));
        }
        GameSettingsSerializer data = new GameSettingsSerializer();
        data.deviceResolutionWidth = Screen.width;
        data.deviceResolutionHeight = Screen.height;
        data.currentResolutionVal = 4;
        data.gameSfxVolume = 1f;
        data.gameMusicVolume = 1f;
        return data;
    }

    public static void setGameData(GameSettingsSerializer data)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SettingsPath, JsonUtility.ToJson(data));
    }
}
