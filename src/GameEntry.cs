/*
 * Runs the startup scene. It reads the share text and, unless the player has chosen never to rate,
 * the rating thresholds from the plugin's online config into GameInfo. It then loads six
 * TextAssets from Resources and parses each into a list of entries on GameInfo. Finally it shows a
 * home interstitial and loads scene build index 1. The loading coroutine yields between steps so
 * the work is spread over several frames, not done in one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEntry : MonoBehaviour
{
    TextAsset battleEasyTxt;
    TextAsset battleNoramlTxt;
    TextAsset battleHardTxt;

    TextAsset dailyEasyTxt;
    TextAsset dailyNormalTxt;
    TextAsset dailyHardTxt;

    private void Awake()
    {
        
    }

    // Use this for initialization
    private void Start()
    {
        GetOnlineConfigParam();
        StartCoroutine(TranslateToNextScene());
    }
    /// <summary>
    /// Each yield return null gives one load or parse its own frame. The last one-second wait comes
    /// before the switch to scene 1.
    /// </summary>
    IEnumerator TranslateToNextScene()
    {
        yield return new WaitForSeconds(0.5f);
        battleEasyTxt = (TextAsset)Resources.Load("GameData/BattleEasy");
        yield return null;
        battleNoramlTxt = (TextAsset)Resources.Load("GameData/BattleNormal");
        yield return null;
        battleHardTxt = (TextAsset)Resources.Load("GameData/BattleHard");

        yield return null;
        dailyEasyTxt = (TextAsset)Resources.Load("GameData/DailyEasy");
        yield return null;
        dailyNormalTxt = (TextAsset)Resources.Load("GameData/DailyNormal");
        yield return null;
        dailyHardTxt = (TextAsset)Resources.Load("GameData/DailyHard");
        yield return null;
        PluginUtils.PluginTask(PluginTaskType.ShowInterstitialHome,string.Empty);
        yield return null;
        GameInfo._instance.battleEasyList = GetGameDataList(battleEasyTxt.text);
        yield return null;
        GameInfo._instance.battleNormalList = GetGameDataList(battleNoramlTxt.text);
        yield return null;
        GameInfo._instance.battleHardList = GetGameDataList(battleHardTxt.text);

        yield return null;
        GameInfo._instance.dailyEasyList = GetGameDataList(dailyEasyTxt.text);
        yield return null;
        GameInfo._instance.dailyNormalList = GetGameDataList(dailyNormalTxt.text);
        yield return null;
        GameInfo._instance.dailyHardList = GetGameDataList(dailyHardTxt.text);
        yield return null;
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Takes the text between each '{' and the next '}'. For example, "{abc}{d}x{ef}" splits into
    /// "{abc", "{d", "x{ef" and "", which gives "abc" and "ef". "d" is dropped by the length check.
    /// </summary>
    private List<string> GetGameDataList(string textStr)
    {
        string[] strArr;
        string[] realStrArr;
        string gameText;

        List<string> dataList = new List<string>();
        strArr = textStr.Split('}');

        for (int i = 0; i < strArr.Length; i++)
        {
            realStrArr = strArr[i].Split('{');

            // Pieces without a '{' fail this check, and trailing text after the last '}' is
            // ignored.
            if (realStrArr.Length >= 2)
            {
                gameText = realStrArr[1];
                if (gameText != null && gameText.Length > 1)
                {
                    dataList.Add(gameText);
                }
            }
        }
        return dataList;
    }

    private void GetOnlineConfigParam()
    {
		GetShareOnlineConfigParam ();
		// GetInt returns 0 when the key has never been saved, so a fresh install counts as not
		// never-rate.
		int neverRateState = PlayerPrefs.GetInt("neverRateState");

		if (neverRateState==0){
			GameInfo._instance.isNeverRate = false;
		}else{
			GameInfo._instance.isNeverRate = true;
		}
		if (!GameInfo._instance.isNeverRate) {
			GetRateOnlineConfigParam ();

		}
    }
	private void GetShareOnlineConfigParam(){
		string str = PluginUtils.PluginTask (PluginTaskType.GetOnlineConfigParam,"share");
		// An empty or null config value falls back to the built-in share text.
		if (str!=null&&str.Length>0) {
			GameInfo._instance.shareStr = str;
		} else {
			GameInfo._instance.shareStr = "Challenge this PvP Word Online game with me! https://share.example/pvpword";
		}
	}

	/// <summary>
	/// Expects at least three '}'-separated parts of the form key=value, the third holding a comma
	/// list. For example, "w=3}d=4}l=5,6" gives win 3, daily 4 and later {5, 6}. Keys are ignored:
	/// only the position of a part matters.
	/// </summary>
	private void GetRateOnlineConfigParam(){
		string str = PluginUtils.PluginTask (PluginTaskType.GetOnlineConfigParam,"rate");
		if (str!=null&&str.Length>0) {
			string[] tempArr = str.Split('}');
			GameInfo._instance.winRateOLConfigNum = int.Parse(tempArr[0].Split('=')[1]);
			GameInfo._instance.dailyRateOLConfigNum = int.Parse(tempArr[1].Split('=')[1]);
			string[] tempArr2 = tempArr[2].Split('=')[1].Split(',');
			GameInfo._instance.laterRateOLConfigNumArr = new int[tempArr2.Length];
			for (int i = 0; i < tempArr2.Length; i++) {
				GameInfo._instance.laterRateOLConfigNumArr [i] = int.Parse(tempArr2 [i]);
			}
		} else {
			// These defaults apply only when the config value is missing or empty, not when it is
			// malformed.
			GameInfo._instance.winRateOLConfigNum = 2;
			GameInfo._instance.dailyRateOLConfigNum = 2;
			GameInfo._instance.laterRateOLConfigNumArr = new int[2];
			GameInfo._instance.laterRateOLConfigNumArr[0] = 5;
			GameInfo._instance.laterRateOLConfigNumArr[1] = 5;
		}
	}
}
