/*
 * Holds a player's profile and match stats, and turns accumulated experience into a level through
 * a per-level cost table. getLevel compares exp against running totals from getExpByLevel, which
 * sums getAllExpInThisLevel level by level. GameFriends pairs a friend's id and name with a score
 * for each side.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


public class GamePlayer
{
    public ulong id;
    public float exp;
	public string name=String.Empty;// 名字
	public string imgUrl=String.Empty;// 玩家的头像url
	public string country=String.Empty;// 地区 比如cn us

	// 赢的场次
    public int winCount;
	// 一共玩了多少场
    public int totalNumber;
    public int cupCount;

    public int highestCupCount;

    // 是不是ai
    public bool isAI;
    // 玩家设备版本号
    public ulong versionCode;

    public GamePlayer(ulong id)
    {
        this.id = id;
    }

    public GamePlayer() { }

    public int getLevel()
    {
        int level = 0;
        // 24810 is the cumulative exp through level 95 (225 for levels 1-5, 2550 through 20, 24450
        // through 94). Below it, the first level whose total exceeds exp wins; from there on, every
        // 360 exp adds one level, so 24810 gives 96 and 25170 gives 97.
        if (this.exp < 24810)
        {
            // The total through level 95 is 24810, which is above any exp reaching this branch, so
            // the loop always returns. For example, exp 15 does not exceed level 1's total of 15,
            // so the result is 2.
            for (int i = 1; i <= 95; i++)
            {
                if (getExpByLevel(i) > exp)
                {
                    return i;
                }
            }
        }
        else
        {
            // The cast truncates fractional exp before dividing.
            int surExp = ((int)exp - 24810);
            level = (96 + surExp / 360);
        }
        return level;
    }

    /*
	 * 通过等级判定当前等级达到多少经验
	 */
    public int getExpByLevel(int level)
    {
        // A level of 0 or below skips the loop and gives 0.
        int allExp = 0;
        for (int i = 1; i <= level; i++)
        {
            allExp = allExp + getAllExpInThisLevel(i);
        }
        return allExp;
    }

    /// <summary>
    /// Cost of one level alone: 15 times the level up to 5, then from 85 at level 6 rising by 10 to
    /// 225 at level 20, then flat steps reaching 360 from 95 on.
    /// </summary>
    public int getAllExpInThisLevel(int level)
    {
        int allExp = 0;
        if (level <= 5)
        {
            allExp = 15 * level;
        }
        else if (level <= 20)
        {
            allExp = (level - 5) * 10 + 75;
        }
        else if (level <= 27)
        {
            allExp = 240;
        }
        else if (level <= 35)
        {
            allExp = 255;
        }
        else if (level <= 44)
        {
            allExp = 270;
        }
        else if (level <= 54)
        {
            allExp = 285;
        }
        else if (level <= 64)
        {
            allExp = 300;
        }
        else if (level <= 74)
        {
            allExp = 315;
        }
        else if (level <= 84)
        {
            allExp = 330;
        }
        else if (level <= 94)
        {
            allExp = 345;
        }
        else {
            allExp = 360;
        }
        return allExp;
    }

    /// <summary>
    /// Exp 50 at level 3, minus 45 through level 2, gives 5. Level 1 subtracts nothing.
    /// </summary>
    public int getCurrentExpInThisLevel(int level)
    {
        return (int)this.exp - getExpByLevel(level - 1);
    }

}


public class GameFriends
{
    public ulong playerId;
    public string name = String.Empty;
    // 我的得分
    public int myScore;
    // 我朋友的得分
    public int friendScore;

    public GameFriends(ulong playerId, string name)
    {
        this.playerId = playerId;
        this.name = name;
    }

    public GameFriends() { }
}
