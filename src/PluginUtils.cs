using UnityEngine;

/// <summary>
/// Hands tasks to the native Android plugin (ads, analytics, share, mail, store page, remote
/// settings). Other platforms have no plugin, so every task answers an empty string there.
/// </summary>
public static class PluginUtils
{
    public static string PluginTask(PluginTaskType type, string param)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return string.Empty;
        }
        // The plugin is the activity itself and knows tasks by number.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return activity.Call<string>("PluginTask", (int)type, param);
    }

    /// <summary>
    /// The event key is the member's name, e.g. AdjustEventKey.Emoji_smile gives "Emoji_smile".
    /// </summary>
    public static string GetAdjustEventKey(AdjustEventKey key)
    {
        return key.ToString();
    }
}
