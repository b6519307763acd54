/*
 * Loads the saved settings into static fields at start, applies the stored graphics level and both
 * volumes, and writes each later change back through GamePersistance. The static methods depend on
 * Start having run, because they use the loaded gameSettings and the cached SoundManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Settings : MonoBehaviour
{

    public static int resolutionWidth;
    public static int resolutionHeight;

    public static int defaultResolutionLevel;

    public static float gameSfxVolume;
    public static float gameMusicVolume;
    public static string[] resArray = { "Very Low", "Low", "Medium", "High" };
    /// <summary>
    /// Divisors indexed by graphics level minus one, so the level must be between 1 and 4.
    /// </summary>
    public static int[] resValues = { 5, 4, 3, 2 };

    private static SoundManager soundManager;
    private static GameSettingsSerializer gameSettings;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {

        gameSettings = GamePersistance.getGameData();

        resolutionWidth     = gameSettings.deviceResolutionWidth;
        resolutionHeight    = gameSettings.deviceResolutionHeight;
        defaultResolutionLevel = gameSettings.currentResolutionVal;
        gameSfxVolume = gameSettings.gameSfxVolume;
        gameMusicVolume = gameSettings.gameMusicVolume;
        // gameSettings must be loaded first, because SetGraphicsLevel saves into it.
        SetGraphicsLevel(defaultResolutionLevel);       //apply graphics for start

        // Cached before the volume calls, which dereference it.
        soundManager = SoundManager.instance;
        GameVolume(gameSettings.gameMusicVolume);        //apply volume when start
        SfxVolume(gameSettings.gameSfxVolume);
    }

    public static void SetResolutionValue(int resval)
    {
        gameSettings.currentResolutionVal = resval;
        GamePersistance.setGameData(gameSettings);
    }

    public static void SetGraphicsLevel(int sliderVal)
    {
        SetResolutionValue(sliderVal);

        // Each side is divided by half the divisor. Level 4 uses 2 × 0.5 = 1, which is full size;
        // level 1 uses 2.5, so a width of 1920 becomes 768.
        Screen.SetResolution((int)(resolutionWidth / (resValues[sliderVal - 1] * .5)), (int)(resolutionHeight / (resValues[sliderVal - 1] * .5)), true);
    }

    public static void GameVolume(float gameVol)
    {
        soundManager.gameVolume = gameVol;
        soundManager.ChangeSounds();
        gameSettings.gameMusicVolume = gameVol;
        GamePersistance.setGameData(gameSettings);
    }

    public static void SfxVolume(float sfxVol)
    {
        soundManager.sfxVolume = sfxVol;
        soundManager.ChangeSounds();
        gameSettings.gameSfxVolume = sfxVol;
        GamePersistance.setGameData(gameSettings);
    }

}
