/*
 * Selects a battle's question entry and builds underscore-joined strings from it.
 * GetBattleLevelData takes either the fixed guidance array or one entry from the easy, normal or
 * hard list chosen by player level, then splits it on commas. It stores every element after the
 * first in GameInfo's answerStrArr and returns all elements joined with "_". Outside guidance it
 * also sets GameInfo's battleLevel, which GetPVPAnswerStrArr reads to decide how many answers to
 * draw, so the level should be chosen first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Used unsplit during guidance: the first element heads the returned string and the other
    /// three become the answers.
    /// </summary>
    public static string[] battleNoviceGuidanceLevel = new string[4] { "mept", "me", "met", "pet" };

    public static string GetBattleLevelData(int seed)
    {
        string battleLevelData = string.Empty;

        List<string> battleLevelList;
        string[] answerStringArr;

        //新手指引之后的数值
        int battleEasyMaxNum = 4;
        if (GameInfo._instance.isNoviceGuidance)
        {
            answerStringArr = battleNoviceGuidanceLevel;
        }
        else
        {
            int playerLevel = GameInfo._instance.gamePlayer.getLevel();
            //动态生成题库
            if (playerLevel <= battleEasyMaxNum)
            {
                int battleGroupNumMax = 10;
                // The counter is persisted in PlayerPrefs, and a missing key reads as 0. It rises
                // once per call while below 10, so the first ten easy battles walk through
                // consecutive groups.
                int battleEasyNum = PlayerPrefs.GetInt("BattleEasyNum");
                if (battleEasyNum < battleGroupNumMax)
                {
                    List<string> battleLevelOrderList = new List<string>();
                    // With 25 easy entries the group size is 2, so when battleEasyNum is 3 the
                    // entries at indices 6 and 7 are taken.
                    int battleLevelGroupNum = GameInfo._instance.battleEasyList.Count / battleGroupNumMax;
                    for (int i = 0; i < battleLevelGroupNum; i++)
                    {
                        if (battleLevelGroupNum * battleEasyNum + i < GameInfo._instance.battleEasyList.Count)
                        {
                            battleLevelOrderList.Add(GameInfo._instance.battleEasyList[battleLevelGroupNum * battleEasyNum + i]);
                        }
                    }
                    battleLevelList = battleLevelOrderList;
                    //战斗数提升
                    PlayerPrefs.SetInt("BattleEasyNum", battleEasyNum + 1);
                }
                else
                {
                    battleLevelList = GameInfo._instance.battleEasyList;
                }
                // With fewer than 10 easy entries the group size is 0, the ordered list stays
                // empty, and the full list is used instead.
                if (battleLevelList.Count < 1)
                {
                    battleLevelList = GameInfo._instance.battleEasyList;
                }
                GameInfo._instance.battleLevel = BattleLevel.BattleEasy;
            }
            else if (playerLevel <= 14)
            {
                battleLevelList = GameInfo._instance.battleNormalList;
                GameInfo._instance.battleLevel = BattleLevel.BattleNormal;
            }
            else
            {
                battleLevelList = GameInfo._instance.battleHardList;
                GameInfo._instance.battleLevel = BattleLevel.BattleHard;
            }
            // Seed 23 with 10 entries picks index 3.
            int battleLevelOrder = seed % battleLevelList.Count;

            answerStringArr = battleLevelList[battleLevelOrder].Split(',');
        }


        // Element 0 is a header that appears only in the returned string. For "a,b,c" the method
        // returns "a_b_c" and stores {"b","c"}.
        string[] battleAnswer = new string[answerStringArr.Length - 1];
        battleLevelData += answerStringArr[0];
        for (int i = 1; i < answerStringArr.Length; i++)
        {
            battleAnswer[i - 1] = answerStringArr[i];
            battleLevelData += ("_" + answerStringArr[i]);
        }
        GameInfo._instance.answerStrArr = battleAnswer;

        return battleLevelData;
    }

    public static string GetPVPAnswerStrArr(string[] answerStrArr)
    {
        string[] gameAnswerStrArr;
        // Guidance draws 3 answers, easy 5 and normal 7.
        if (GameInfo._instance.isNoviceGuidance)
        {
            gameAnswerStrArr = new string[3];
        }
        else if (GameInfo._instance.battleLevel == BattleLevel.BattleEasy)
        {
            gameAnswerStrArr = new string[5];
        }
        else if (GameInfo._instance.battleLevel == BattleLevel.BattleNormal)
        {
            gameAnswerStrArr = new string[7];
        }
        else
        {//如果是困难模式
            // Only inputs with more than 11 answers can draw 11. The integer Random.Range(0, 2)
            // returns 0 or 1 with equal chance.
            if (answerStrArr.Length > 11)
            {
                int randArrLengthValue = Random.Range(0, 2);
                if (randArrLengthValue < 1)
                {
                    gameAnswerStrArr = new string[9];
                }
                else
                {
                    gameAnswerStrArr = new string[11];
                }
            }
            else
            {
                gameAnswerStrArr = new string[9];
            }
        }

        string battleLevelData = string.Empty;
        // Working copy, so removals leave the caller's array untouched.
        List<string> answerList = new List<string>();
        int arrLength = gameAnswerStrArr.Length;

        for (int i = 0; i < answerStrArr.Length; i++)
        {
            answerList.Add(answerStrArr[i]);
        }


        //在新手教程中
        if (GameInfo._instance.isNoviceGuidance)
        {
            //按照顺序取出数据
            for (int i = 0; i < arrLength; i++)
            {
                // Taking from the front keeps the original order.
                gameAnswerStrArr[i] = answerList[0];
                answerList.RemoveAt(0);
            }
        }
        else
        {
            //随机取出答案
            for (int i = 0; i < arrLength; i++)
            {
                // Removing each drawn item prevents repeats, so the input needs at least arrLength
                // entries.
                int randIndex = Random.Range(0, answerList.Count);
                gameAnswerStrArr[i] = answerList[randIndex];
                answerList.RemoveAt(randIndex);
            }
        }

        

        battleLevelData += gameAnswerStrArr[0];
        for (int i = 1; i < gameAnswerStrArr.Length; i++)
        {
            battleLevelData += ("_" + gameAnswerStrArr[i]);
        }

        return battleLevelData;
    }
}
