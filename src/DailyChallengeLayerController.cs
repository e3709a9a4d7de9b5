using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily puzzle calendar: one puzzle per day of the current month up to today, each in Easy,
/// Medium and Hard. Cleared difficulties show a medal on the day and on the difficulty buttons.
/// </summary>
public class DailyChallengeLayerController : MonoBehaviour
{
    public static DailyChallengeLayerController _instance;

    #region calendar UI
    public Text monthTitleText;     // month and year, e.g. "June 2025"
    // One item per day of the month, day 1 first; each has the children DayText (Text), EasyMedal,
    // MediumMedal, HardMedal and Lock (Image), found by name.
    public Transform[] dayItemTfArr;

    public GameObject difficultyPanelGo;    // Easy, Medium and Hard buttons for the chosen day
    public Text selectedDateText;   // the chosen day, e.g. "June 14"
    public GameObject easyMedalGo;
    public GameObject mediumMedalGo;
    public GameObject hardMedalGo;
    #endregion

    // dailyLevelType values, in the order of the flags in a record.
    private static string[] levelTypeArr = new string[] { "Easy", "Medium", "Hard" };

    private int year;
    private int month;
    private int today;

    // Cleared flags (easy, medium, hard as "0" or "1") of this month's days, from dailyPassInfo.
    private Dictionary<int, string[]> dayPassDic = new Dictionary<int, string[]>();

    private void Awake()
    {
        _instance = this;
    }

    #region init
    /// <summary>
    /// Builds the current month's calendar. After a first clear the difficulty panel of that day
    /// opens again and the new medal is stamped on.
    /// </summary>
    public void DailyChallengeLayerInit()
    {
        DateTime now = DateTime.Now;
        year = now.Year;
        month = now.Month;
        today = now.Day;
        monthTitleText.text = now.ToString("MMMM yyyy", CultureInfo.InvariantCulture);

        ReadDayPassInfo();

        int daysInMonth = DateTime.DaysInMonth(year, month);
        for (int i = 0; i < dayItemTfArr.Length; i++)
        {
            int day = i + 1;
            dayItemTfArr[i].gameObject.SetActive(day <= daysInMonth);
            dayItemTfArr[i].Find("DayText").GetComponent<Text>().text = day.ToString();
            // Days still to come are locked; their puzzle opens on that day.
            dayItemTfArr[i].Find("Lock").gameObject.SetActive(day > today);
            SetMedals(day, dayItemTfArr[i].Find("EasyMedal").gameObject, dayItemTfArr[i].Find("MediumMedal").gameObject, dayItemTfArr[i].Find("HardMedal").gameObject);
        }

        if (GameInfo._instance.dailyIsShowMedal)
        {
            // Cleared at once, so a later replay of another difficulty does not stamp again.
            GameInfo._instance.dailyIsShowMedal = false;
            OpenDifficultyPanel(GameInfo._instance.selectedDateNum);
            StartCoroutine(StampMedal(GameInfo._instance.dailyLevelType));
        }
        else
        {
            difficultyPanelGo.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the records of this month; records are "year_month_day_easy_medium_hard" joined by
    /// commas.
    /// </summary>
    private void ReadDayPassInfo()
    {
        dayPassDic.Clear();
        string[] recordArr = PlayerPrefs.GetString("dailyPassInfo").Split(',');
        for (int i = 0; i < recordArr.Length; i++)
        {
            string[] arr = recordArr[i].Split('_');
            // An empty dailyPassInfo splits into one empty record, which is skipped.
            if (arr.Length == 6 && int.Parse(arr[0]) == year && int.Parse(arr[1]) == month)
            {
                dayPassDic[int.Parse(arr[2])] = new string[] { arr[3], arr[4], arr[5] };
            }
        }
    }

    private string[] GetDayPassFlags(int day)
    {
        if (dayPassDic.ContainsKey(day))
        {
            return dayPassDic[day];
        }
        return new string[] { "0", "0", "0" };
    }

    private void SetMedals(int day, GameObject easyGo, GameObject mediumGo, GameObject hardGo)
    {
        string[] flags = GetDayPassFlags(day);
        easyGo.SetActive(flags[0] == "1");
        mediumGo.SetActive(flags[1] == "1");
        hardGo.SetActive(flags[2] == "1");
    }

    private void OpenDifficultyPanel(int day)
    {
        GameInfo._instance.selectedDateNum = day;
        selectedDateText.text = new DateTime(year, month, day).ToString("MMMM d", CultureInfo.InvariantCulture);
        SetMedals(day, easyMedalGo, mediumMedalGo, hardMedalGo);
        difficultyPanelGo.SetActive(true);
    }

    /// <summary>
    /// The medal just won is hidden until the layer has slid in, then stamped with its sound.
    /// </summary>
    IEnumerator StampMedal(string levelType)
    {
        GameObject buttonMedalGo = new GameObject[] { easyMedalGo, mediumMedalGo, hardMedalGo }[Array.IndexOf(levelTypeArr, levelType)];
        GameObject dayMedalGo = dayItemTfArr[GameInfo._instance.selectedDateNum - 1].Find(levelType + "Medal").gameObject;
        buttonMedalGo.SetActive(false);
        dayMedalGo.SetActive(false);

        yield return new WaitForSeconds(0.7f);

        AudioManager._instance.playSound(AudioAction.StampMedal);
        buttonMedalGo.SetActive(true);
        dayMedalGo.SetActive(true);
    }
    #endregion

    #region start a daily level
    /// <summary>
    /// Sets up the chosen day's puzzle of one difficulty and opens the game layer.
    /// </summary>
    private void StartDailyLevel(string levelType, List<string> levelList, AdjustEventKey eventKey)
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        int day = GameInfo._instance.selectedDateNum;
        // Days since year 1 pick the puzzle, so every day has its own and each player gets the same.
        long dayNum = new DateTime(year, month, day).Ticks / TimeSpan.TicksPerDay;
        string[] levelArr = levelList[(int)(dayNum % levelList.Count)].Split(',');

        // The first field is the wheel's letters, the rest are the words.
        GameInfo._instance.letterStr = levelArr[0].ToUpper();
        string[] answerStrArr = new string[levelArr.Length - 1];
        for (int i = 0; i < answerStrArr.Length; i++)
        {
            answerStrArr[i] = levelArr[i + 1].ToUpper();
        }
        GameInfo._instance.answerStrArr = answerStrArr;
        string[] answerShowStrArr = (string[])answerStrArr.Clone();
        GameInfo._instance.SortAnswerStrArr(answerShowStrArr);
        GameInfo._instance.answerShowStrArr = answerShowStrArr;

        // The record this level saves is the day's flags with this difficulty set; a difficulty
        // already cleared gives no experience again.
        int index = Array.IndexOf(levelTypeArr, levelType);
        string[] flags = (string[])GetDayPassFlags(day).Clone();
        GameInfo._instance.dailyIsLevelCompleted = flags[index] == "1";
        flags[index] = "1";
        GameInfo._instance.dailyLevelStr = year + "_" + month + "_" + day + "_" + string.Join("_", flags);
        GameInfo._instance.dailyLevelType = levelType;
        GameInfo._instance.gameType = GameType.DailyChallenge;

        GameController._instance.StartCoroutineGameLayer();

        string adjustEventKey = PluginUtils.GetAdjustEventKey(eventKey);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, eventKey.ToString());
    }
    #endregion

    #region button listeners
    /// <summary>
    /// A day of the calendar, 1 to 31; days after today do nothing.
    /// </summary>
    public void OnDayBtnClickListener(int day)
    {
        if (day > today)
        {
            return;
        }
        AudioManager._instance.playSound(AudioAction.PanelIn);
        OpenDifficultyPanel(day);
    }

    public void OnDifficultyPanelCloseBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.PanelOut);
        difficultyPanelGo.SetActive(false);
    }

    public void OnEasyBtnClickListener()
    {
        StartDailyLevel("Easy", GameInfo._instance.dailyEasyList, AdjustEventKey.Daily_easy);
    }

    public void OnMediumBtnClickListener()
    {
        StartDailyLevel("Medium", GameInfo._instance.dailyNormalList, AdjustEventKey.Daily_medium);
    }

    public void OnHardBtnClickListener()
    {
        StartDailyLevel("Hard", GameInfo._instance.dailyHardList, AdjustEventKey.Daily_hard);
    }

    /// <summary>
    /// Back to home, the same way as Android back on this layer.
    /// </summary>
    public void OnBackBtnClickListener()
    {
        GameController._instance.OnBackBtnClickListener();
    }
    #endregion
}
