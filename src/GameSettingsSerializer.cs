using System;

/// <summary>
/// The saved settings: device resolution, graphics level (1 to 4) and both volumes.
/// </summary>
[Serializable]
public class GameSettingsSerializer
{
    public int deviceResolutionWidth;
    public int deviceResolutionHeight;
    public int currentResolutionVal;
    public float gameSfxVolume;
    public float gameMusicVolume;
}
