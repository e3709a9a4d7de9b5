/*
 * Keeps PVP match helpers on a scene-wide singleton. It seeds a shared random generator, fills
 * player info widgets, maps levels to rank strings and win ratios to leaderboard scores, and saves
 * the player record locally and to the server. It also parses underscore-joined level data before
 * switching to the game layer. Awake stores the instance in _instance, so other components can use
 * it only after that has run. Most methods read or write the shared GameInfo._instance.gamePlayer,
 * so Save stores whatever those fields hold when it is called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using PVPSdk;
using System;
using System.Collections.Generic;
using System.Text;

public class PVPManager : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake; if more than one instance wakes, the last one wins. Callers such as
	/// ProfileLayerController reach this class through it.
	/// </summary>
	public static PVPManager _instance;

	public delegate void FunctionNetEvent(NetWorkData.WordrawEvent message);
	public delegate void FunctionNoParameter();
	/// <summary>
	/// Null until SetRandomBySeed runs, so draws from it must come after that call. Two generators
	/// built from the same seed yield the same sequence.
	/// </summary>
	public System.Random currentRandom = null;
	//匹配停止标志位
    public bool stopMatching = false;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Pvp功能设置区
	/// </summary>
	#region Pvp功能设置区
	/// <summary>
	/// 得随机种子
	/// </summary>
	/// <returns>返回随机种子</returns>
	public int GetRandSeed()
    {
        // Range with int arguments excludes the maximum, so the seed lies between 0 and
        // int.MaxValue - 1. The seed is stored in GameInfo as well as returned, but currentRandom
        // is not rebuilt here; SetRandomBySeed does that.
        GameInfo._instance.gameSeed = UnityEngine.Random.Range(0, int.MaxValue);
        return GameInfo._instance.gameSeed;
    }

	/// <summary>
	/// 设置随机数
	/// </summary>
	/// <param name="seed">随机种子</param>
	public void SetRandomBySeed(int seed)
    {
        GameInfo._instance.gameSeed = seed;
        // A fresh generator replaces any earlier one, so the sequence restarts from the beginning
        // for this seed.
        currentRandom = new System.Random(seed);
    }

	/// <summary>
	/// 设置双方信息界面UI
	/// </summary>
	/// <param name="player">玩家游戏结构体</param>
	/// <param name="playerIconImage">玩家头像组件</param>
	/// <param name="levelText">玩家等级文本</param>
	/// <param name="nameText">玩家昵称文本</param>
	/// <param name="nationalFlagImage">玩家所在国旗</param>
    public void SetPVPUI(GamePlayer player, Image playerIconImage = null, Text levelText = null, Text nameText = null, Image nationalFlagImage = null)
    {
        // Each widget argument is optional and a null one is skipped, so callers can fill only the
        // parts they show.
        if (playerIconImage != null)
        {
			//玩家头像地址不为空,异步下载头像
            if (!string.IsNullOrEmpty(player.imgUrl) && !player.isAI)
            {
                // A real player with an avatar URL gets the image downloaded asynchronously, so
                // the icon may change after this method returns.
                AsyncImageDownload.Instance.SetAsyncImage(player.imgUrl, playerIconImage);
            }
			//获取游客头像
            else if (player.name.Contains("guest") && !player.isAI)
            {
                Sprite avatar = null;
                // Guests get an avatar chosen by id modulo the list size, e.g. id 7 with 5 names
                // picks index 2, so the same guest always shows the same picture. An empty list
                // makes the modulo throw.
                avatar = ResourcesManager.Instance.GetAvatar(GameInfo._instance.GuestAvatarNameList[(int)player.id % GameInfo._instance.GuestAvatarNameList.Count]);
                // A missing sprite leaves the icon as it was; level, name and flag are still set.
                if (avatar != null)
                {
                    playerIconImage.sprite = avatar;
                }
            }
			//使用机器人头像
            else
            {
                // AI players, and real players with no URL whose name lacks "guest", pass imgUrl
                // to GetAvatar as a sprite key.
                Sprite avatar = ResourcesManager.Instance.GetAvatar(player.imgUrl);
                if (avatar != null)
                {
                    playerIconImage.sprite = avatar;
                }
            }
        }
        if (levelText != null)
        {
            levelText.text = player.getLevel().ToString();
        }
        if (nameText != null)
        {
            // An empty name leaves the name text as it was; the flag is still set.
            if (!string.IsNullOrEmpty(player.name))
            {
                // This test is StartsWith, while the avatar branch uses Contains. A name with
                // "guest" in the middle therefore gets a guest avatar but keeps its own name text.
                if (player.name.StartsWith("guest"))
                {
                    // Skips the leading "guest".
                    string name = player.name.Substring(5);
                    // For example, "guest123" is shown as "Guest_123".
                    nameText.text = "Guest_" + name;
                }
                else
                {
                    nameText.text = player.name;
                }
            }
        }
        if (nationalFlagImage != null)
        {
			//有国家
            if (!string.IsNullOrEmpty(player.country))
            {
                Sprite nationalFlag = null;
                // Country codes are lowercased before the lookup, so "US" and "us" find the same
                // sprite.
                nationalFlag = ResourcesManager.Instance.GetCountryTexture(player.country.ToLower());
                if (nationalFlag == null)
                {
                    // Returning here only skips the flag assignment, since the flag is the last
                    // widget set.
                    return;
                }
                else
                {
                    nationalFlagImage.sprite = nationalFlag;
                }
            }
        }
    }

	/// <summary>
	/// Sets the PVP rank text.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="rankText">Rank text.</param>
    public void SetPVPRankText(GamePlayer player, Text rankText)
    {
        // Levels map to 14 bands with upper bounds 3, 6, 10, 15, 21, 28, 36, 45, 55, then steps of
        // ten up to 95. For example, level 12 gives index 3, and level 95 or above gives 13, so
        // rankStrArr needs at least 14 entries.
        int level = player.getLevel();
        int count = 0;
        if (level < 3)
        {
            count = 0;
        }
        else if (level < 6)
        {
            count = 1;
        }
        else if (level < 10)
        {
            count = 2;
        }
        else if (level < 15)
        {
            count = 3;
        }
        else if (level < 21)
        {
            count = 4;
        }
        else if (level < 28)
        {
            count = 5;
        }
        else if (level < 36)
        {
            count = 6;
        }
        else if (level < 45)
        {
            count = 7;
        }
        else if (level < 55)
        {
            count = 8;
        }
        else if (level < 65)
        {
            count = 9;
        }
        else if (level < 75)
        {
            count = 10;
        }
        else if (level < 85)
        {
            count = 11;
        }
        else if (level < 95)
        {
            count = 12;
        }
        else
        {
            count = 13;
        }
        rankText.text = GameInfo._instance.rankStrArr[count];
    }

	/// <summary>
	/// Sets the PVP exp image.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="expImage">Exp image.</param>
    public void SetPVPExpImage(GamePlayer player, Image expImage)
    {
        // Zero total exp is handled first, so a new player gets an empty bar without calling the
        // per-level helpers. Otherwise the bar shows progress within the level over that level's
        // span, e.g. 30 of 120 gives 0.25; the * 1.0f forces float division.
        if (player.exp == 0)
        {
            expImage.fillAmount = 0;
        }
        else
        {
            expImage.fillAmount = player.getCurrentExpInThisLevel(player.getLevel()) / (player.getAllExpInThisLevel(player.getLevel()) * 1.0f);
        }
    }

	/// <summary>
	/// 保存玩家信息
	/// </summary>
    public void Save()
    {
        // Identity fields are copied from the network player when one is present. The id comes
        // from PVPGlobal.player rather than from that object.
        if (NetWorkManager.GetPlayer() != null)
        {
            GameInfo._instance.gamePlayer.name = NetWorkManager.GetPlayer().name;
            GameInfo._instance.gamePlayer.imgUrl = NetWorkManager.GetPlayer().avatar;
            GameInfo._instance.gamePlayer.id = PVPSdk.PVPGlobal.player.playerId;
            GameInfo._instance.gamePlayer.country = NetWorkManager.GetPlayer().countryCode;
        }

        if (NetWorkManager.GetPlayerInfo() != null)
        {
        }

        // versionCode rises on every save, including offline ones, and is serialized with the rest
        // of the record.
        GameInfo._instance.gamePlayer.versionCode++;
		//玩家信息结构化为Json
        string jsonStr = JsonUtility.ToJson(GameInfo._instance.gamePlayer);
		//保存游戏结构体，供下次登录时读取
        PlayerPrefsManager.SaveStringData("infos", jsonStr);
        // The same JSON goes to the server only when connected. Losses are sent as totalNumber
        // minus winCount, and the leaderboard gets GetLeaderboardScore cast to uint.
        if (NetWorkManager.IsConnectPVP)
        {
            Dictionary<string, byte[]> pre = new Dictionary<string, byte[]>();
            pre.Add("infos", System.Text.Encoding.UTF8.GetBytes(jsonStr));
            NetWorkManager.UpdateInfo(pre);
            NetWorkManager.UpdateInfo_User(GameInfo._instance.gamePlayer.getLevel(), GameInfo._instance.gamePlayer.cupCount, GameInfo._instance.gamePlayer.winCount, GameInfo._instance.gamePlayer.totalNumber - GameInfo._instance.gamePlayer.winCount);
            int leaderboardScore = GetLeaderboardScore();
            NetWorkManager.Instance.SubmitLeaderboard((uint)leaderboardScore);
        }
    }

	/// <summary>
	/// 得到排行榜分数
	/// </summary>
	/// <returns>排行榜分数</returns>
    public int GetLeaderboardScore()
    {
        int n;
        // The ratio is a percentage truncated to a whole number, e.g. 7 wins in 20 games gives 35.
        float winRatio = (int)((GameInfo._instance.gamePlayer.winCount / (GameInfo._instance.gamePlayer.totalNumber * 1.0f) * 100.0f));
        // Ratios fall into four-point bands starting at 2: below 2 gives 1, 98 and above gives 26.
        // A ratio of 35 lands in 34 to 38 and gives 10.
        if (winRatio < 2)
        {
            n = 1;
        }
        else if (winRatio >= 2 && winRatio < 6)
        {
            n = 2;
        }
        else if (winRatio >= 6 && winRatio < 10)
        {
            n = 3;
        }
        else if (winRatio >= 10 && winRatio < 14)
        {
            n = 4;
        }
        else if (winRatio >= 14 && winRatio < 18)
        {
            n = 5;
        }
        else if (winRatio >= 18 && winRatio < 22)
        {
            n = 6;
        }
        else if (winRatio >= 22 && winRatio < 26)
        {
            n = 7;
        }
        else if (winRatio >= 26 && winRatio < 30)
        {
            n = 8;
        }
        else if (winRatio >= 30 && winRatio < 34)
        {
            n = 9;
        }
        else if (winRatio >= 34 && winRatio < 38)
        {
            n = 10;
        }
        else if (winRatio >= 38 && winRatio < 42)
        {
            n = 11;
        }
        else if (winRatio >= 42 && winRatio < 46)
        {
            n = 12;
        }
        else if (winRatio >= 46 && winRatio < 50)
        {
            n = 13;
        }
        else if (winRatio >= 50 && winRatio < 54)
        {
            n = 14;
        }
        else if (winRatio >= 54 && winRatio < 58)
        {
            n = 15;
        }
        else if (winRatio >= 58 && winRatio < 62)
        {
            n = 16;
        }
        else if (winRatio >= 62 && winRatio < 66)
        {
            n = 17;
        }
        else if (winRatio >= 66 && winRatio < 70)
        {
            n = 18;
        }
        else if (winRatio >= 70 && winRatio < 74)
        {
            n = 19;
        }
        else if (winRatio >= 74 && winRatio < 78)
        {
            n = 20;
        }
        else if (winRatio >= 78 && winRatio < 82)
        {
            n = 21;
        }
        else if (winRatio >= 82 && winRatio < 86)
        {
            n = 22;
        }
        else if (winRatio >= 86 && winRatio < 90)
        {
            n = 23;
        }
        else if (winRatio >= 90 && winRatio < 94)
        {
            n = 24;
        }
        else if (winRatio >= 94 && winRatio < 98)
        {
            n = 25;
        }
        else
        {
            n = 26;
        }
        // The score is 1200 plus wins times 0.25 times the band, truncated. With 7 wins and band
        // 10 this is 1200 + 17.5 = 1217.5, which becomes 1217.
        int score = (int)((GameInfo._instance.gamePlayer.winCount * 0.25 * n) + 1200d);
        return score;
    }

	/// <summary>
	/// 得到答案字符串数组
	/// </summary>
	/// <param name="battleAnswerStr">传输的答案字符</param>
    public void SetPVPAnswerStrArr(string battleAnswerStr)
    {
        // Each underscore-separated part becomes an uppercased answer, e.g. "cat_act" gives CAT
        // and ACT. The array goes through GameInfo.SortAnswerStrArr before it is stored for
        // display.
        string[] astr = battleAnswerStr.Split('_');
        string[] fstr = new string[astr.Length];
        for (int i = 0; i < fstr.Length; i++)
        {
            fstr[i] = astr[i].ToUpper();
        }
        GameInfo._instance.SortAnswerStrArr(fstr);
        GameInfo._instance.answerShowStrArr = fstr;
    }

	/// <summary>
	/// 初始化对战场景UI信息
	/// </summary>
	/// <param name="battleLevelDataStr">Battle level data string.</param>
    public void InitBattleGameLayer(string battleLevelDataStr)
    {
        // The first part is the letter set and the rest are answers, e.g. "tac_cat_act" sets
        // letterStr to TAC and answers to CAT and ACT. Input with no underscore yields an empty
        // answer array.
        string[] tempSubLevelData = battleLevelDataStr.Split('_');
        GameInfo._instance.letterStr = tempSubLevelData[0].ToUpper();
        string[] tempAnswerStrArr = new string[tempSubLevelData.Length - 1]; 
        for (int i = 0; i < tempAnswerStrArr.Length; i++)
        {
            tempAnswerStrArr[i] = tempSubLevelData[i + 1].ToUpper();
        }
        GameInfo._instance.answerStrArr = tempAnswerStrArr;    
        // Letters and answers are stored before the coroutine starts, so they are in place when
        // the layer switch begins.
        StartCoroutine(TurnToBattle());
    }

   	/// <summary>
   	/// 正式到达对战界面
   	/// </summary>
   	/// <returns>The to battle.</returns>
    IEnumerator TurnToBattle()
    {
        // Coming from the match screen, a two-second wait comes before the switch; from any other
        // layer the switch starts at once.
        if (GameInfo._instance.currentLayer == CurrentLayer.MatchLayer)
        {

            yield return new WaitForSeconds(2.0f);
            StartCoroutine(GameController._instance.TurnToGameLayer());
        }
        else
        {
            StartCoroutine(GameController._instance.TurnToGameLayer());
        }
    }

    #endregion Pvp功能设置区
}
