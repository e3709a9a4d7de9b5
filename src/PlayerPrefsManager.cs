/*
 * Seeds default values for a fixed set of saved keys on Awake, writing only keys not yet present
 * so existing progress and settings survive. The static helpers wrap PlayerPrefs and skip null or
 * empty keys: saves do nothing and reads return 0 or an empty string.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{


    private void Awake()
    {

        if (!PlayerPrefs.HasKey("dailyPassInfo"))
        {
            PlayerPrefs.SetString("dailyPassInfo", string.Empty);
        }

        if (!PlayerPrefs.HasKey("musicState"))
        {
            // Music and sound start on (1); MyToggle reads soundState to set its initial state.
            PlayerPrefs.SetInt("musicState", 1);

        }

        if (!PlayerPrefs.HasKey("soundState"))
        {
            PlayerPrefs.SetInt("soundState", 1);

        }

        // Ranks and counters from here on start at 0.
        if (!PlayerPrefs.HasKey("bestCountryRank"))
        {
            PlayerPrefs.SetInt("bestCountryRank", 0);

        }

        if (!PlayerPrefs.HasKey("bestWorldwideRank"))
        {
            PlayerPrefs.SetInt("bestWorldwideRank", 0);

        }

        if (!PlayerPrefs.HasKey("playTime"))
        {
            PlayerPrefs.SetInt("playTime", 0);

        }
       
		if (!PlayerPrefs.HasKey("battleLaterRateNum"))
        {
            PlayerPrefs.SetInt("battleLaterRateNum", 0);
        }
		if (!PlayerPrefs.HasKey("dailyLaterRateNum"))
        {
            PlayerPrefs.SetInt("dailyLaterRateNum", 0);
        }

        if (!PlayerPrefs.HasKey("neverRateState"))
        {
            PlayerPrefs.SetInt("neverRateState", 0);
        }
        
        if (!PlayerPrefs.HasKey("battleWinNum"))
        {
            PlayerPrefs.SetInt("battleWinNum", 0);
        }

        if (!PlayerPrefs.HasKey("dailyPlayNum"))
        {
            PlayerPrefs.SetInt("dailyPlayNum", 0);
        }
        if (!PlayerPrefs.HasKey("playGameTimes"))
        {
            PlayerPrefs.SetInt("playGameTimes", 0);
        }
        if (!PlayerPrefs.HasKey("BattleEasyNum"))
        {
            PlayerPrefs.SetInt("BattleEasyNum", 0);
        }
        
    }

    public static void SaveIntData(string key, int data)
    {
        // A null or empty key returns before PlayerPrefs is touched, so nothing is written.
        if (key == null || key == string.Empty) return;
        PlayerPrefs.SetInt(key, data);
    }
    public static void SaveStringData(string key, string data)
    {
        if (key == null || key == string.Empty) return;
        PlayerPrefs.SetString(key, data);
    }
    public static int GetIntData(string key)
    {
        if (key == null || key == string.Empty) return 0;
        // A key never set returns 0, the PlayerPrefs default.
        return PlayerPrefs.GetInt(key);
    }
    public static string GetStringData(string key)
    {
        if (key == null || key == string.Empty) return string.Empty;
        // A key never set returns an empty string, the PlayerPrefs default.
        return PlayerPrefs.GetString(key);
    }


}
