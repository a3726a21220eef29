using UnityEngine;

/// <summary>
/// Static key strings for the sound and music volume settings. Instances hold no data.
/// </summary>
public class Config
{
    /// <summary>
    /// 系统音量
    /// </summary>
    public static string            mSound      = "KEY_SOUND";
    /// <summary>
    ///  背景音量
    /// </summary>
    public static string            mMusic      = "KEY_MUSIC";

    public Config()
    {
        
    }
}
