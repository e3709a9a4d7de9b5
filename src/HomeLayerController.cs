/*
 * Drives the home screen. On start, a saved play count decides whether the novice guide is on. If
 * local data loads, the player panel is filled from GameInfo's player through PVPManager, and then
 * the guide mask and quick-match button are toggled. Each button handler plays a click sound. The
 * online handlers first check network reachability and the PVP connection, and if either fails
 * they show a no-internet popup and stop. Screen changes are handed to GameController, and match,
 * friends and daily clicks also send analytics events through PluginUtils.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeLayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently woken instance; a second instance
    /// overwrites the first.
    /// </summary>
    public static HomeLayerController _instance;

    public Animator animator;
    public Image playerIconImage;   //玩家头像
    public Text levelText;  //玩家等级
    public Text nameText;   //玩家名称
    public Text randText;   //玩家称号
    public Image progressBarImage;  //进度条
    public Image nationFlagImage;   //国家图片

    public GameObject maskImageGo;  //完全遮罩
    public GameObject quickMatchBtnGo;//快速匹配按钮

    private void Awake()
    {
        _instance = this;    
    }

    // Use this for initialization
    void Start ()
    {
        // GetInt returns 0 for a missing key, so a fresh install with no saved count is treated as
        // a first play.
        int playTime = PlayerPrefs.GetInt("playTime");
        if (playTime == 0)  //若“0”则为第一次玩游戏
        {
            GameInfo._instance.isNoviceGuidance = true;
        }
        else
        {
            GameInfo._instance.isNoviceGuidance = false;
        }
        // Only a successful local read fills the player panel here, while the guide toggle below
        // runs either way; after a successful read it runs twice with the same result.
        if (GameInfo._instance.ReadFromLocal())
        {
            HameLayerInit();
        }
        else
        {
        }
        HomeLayerNoviceGuidance();
    }

    /// <summary>
    /// Enables the animator and then fills icon, level, name, flag, rank text and experience bar
    /// from the current game player. It then reapplies the guide toggle so the mask and quick-match
    /// button match isNoviceGuidance.
    /// </summary>
    public void HameLayerInit()
    {
        OpenAnimator();
        PVPManager._instance.SetPVPUI(GameInfo._instance.gamePlayer, playerIconImage, levelText, nameText, nationFlagImage);
        PVPManager._instance.SetPVPRankText(GameInfo._instance.gamePlayer, randText);
        PVPManager._instance.SetPVPExpImage(GameInfo._instance.gamePlayer, progressBarImage);
        HomeLayerNoviceGuidance();
    }

    //快速匹配按钮 点击事件
    public void OnQuickMatchClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        // Failing either check shows the no-internet popup and returns before any transition or
        // analytics event; the click sound has already played.
        if (Application.internetReachability == NetworkReachability.NotReachable || NetWorkManager.IsConnectPVP == false)
        {
            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.NoInternet);
            return;
        }

        // During the guide the mask covers the screen, so this clears it and restores the button
        // before the match layer opens; isNoviceGuidance itself is left true.
        if (GameInfo._instance.isNoviceGuidance == true)
        {
            quickMatchBtnGo.SetActive(true);
            maskImageGo.SetActive(false);
        }
        GameController._instance.StartCoroutineMatchLayer();
        // The Adjust event goes out only when a key exists for Match, while the "Match" design
        // event is always sent.
        string eventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Match);
        if (eventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, eventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Match");
    }

    //Play with friends按钮 点击时间
    public void OnPlayWithFriendsBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        if (Application.internetReachability == NetworkReachability.NotReachable || NetWorkManager.IsConnectPVP == false)
        {
            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.NoInternet);
            return;
        }
        // This transition runs as a coroutine on this component, so it stops if this GameObject is
        // deactivated.
        StartCoroutine(GameController._instance.TurnToInviteFriendsLayer());
        string eventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Friends);
        if (eventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, eventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Friends");
    }

    //点击Daily Puzzle按钮的监听事件，监听到事件转向DailyChallengen界面
    public void OnDailyPuzzleClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        // No network check here, unlike match and friends, so this screen opens offline too.
        StartCoroutine(GameController._instance.TurnToDailyChallengeLayer());
        string eventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Daily);
        if (eventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, eventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Daily");
    }

    //排行榜按钮
    public void OnRankBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        GameController._instance.TurnToRankLayer();
    }

    //设置按钮 
    public void OnSettingBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        GameController._instance.TurnToSettingLayer();
    }

    //点击玩家头像框的事件
    public void OnPlayerIconClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        GameController._instance.TurnToProfileLayer();
    }

    //监听登录按钮事件
    public void OnFacebookLoginBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        GameController._instance.OnFacebookBtnClickListener();
    }

    public void OnRateBtnClickListener()
    {
        // Unlike the other buttons, no click sound is played before handing off.
        GameController._instance.OnRateButtonClickListener();
    }

    /// <summary>
    /// 关闭Animator
    /// </summary>
    public void CloseAnimator()
    {
        animator.enabled = false;
    }

    /// <summary>
    /// 开启Animator
    /// </summary>
    public void OpenAnimator()
    {
        animator.enabled = true;
    }

    //首次登陆HomeLayer的新手引导
    public void HomeLayerNoviceGuidance()
    {
        // The mask and the quick-match button are always set opposite: guide on shows the mask and
        // hides the button, guide off does the reverse.
        if (GameInfo._instance.isNoviceGuidance == true)
        {
            maskImageGo.SetActive(true);
            quickMatchBtnGo.SetActive(false);
        }
        else
        {
            maskImageGo.SetActive(false);
            quickMatchBtnGo.SetActive(true);
        }
    }
}
