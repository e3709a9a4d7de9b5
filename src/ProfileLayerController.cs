/*
 * Fills the profile screen from the shared GameInfo player and two best-rank values kept in
 * PlayerPrefs, then opens it through the base PanelInit. Avatar, name, level, flag, rank and exp
 * bar go through PVPManager's helpers, while the win, loss and win-ratio texts are computed here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileLayerController : PanelController
{
    public static ProfileLayerController _instance;

    //玩家头像
    public Image playerIconImage;
    //游戏等级
    public Text playerLevelText;
    //玩家姓名
    public Text playerNameText;
    //国籍
    public Image playerNationFlagImage;
    //段位等级
    public Text rankText;
    //游戏等级进度条
    public Image progressBarImage;
    //最佳国排名
    public Text bestCountryRankText;
    //最佳世排名
    public Text bestWorldwideRankText;
    //总胜场
    public Text winsText;
    //总负场
    public Text losesText;
    //赢的比分
    public Text winRatioText;
    public Animator animator;

    void Awake()
    {
        _instance = this;
    }

    public void ProfileLayerInit()
    {
        // GetInt returns 0 for a missing key, and below 0 means no rank, so the scene's text is
        // left unchanged.
        int bestWorldwideRank = PlayerPrefs.GetInt("bestWorldwideRank");
        int bestCountryRank = PlayerPrefs.GetInt("bestCountryRank");
        PVPManager._instance.SetPVPUI(GameInfo._instance.gamePlayer, playerIconImage, playerLevelText, playerNameText, playerNationFlagImage);
        PVPManager._instance.SetPVPRankText(GameInfo._instance.gamePlayer, rankText);
        PVPManager._instance.SetPVPExpImage(GameInfo._instance.gamePlayer, progressBarImage);
        winsText.text = GameInfo._instance.gamePlayer.winCount + string.Empty;
        losesText.text = (GameInfo._instance.gamePlayer.totalNumber - GameInfo._instance.gamePlayer.winCount) + string.Empty;
        // Zero games is checked first to avoid dividing by zero. Otherwise the ratio is truncated,
        // e.g. 7 wins in 20 games shows 35%.
        if (GameInfo._instance.gamePlayer.totalNumber == 0)
        {
            winRatioText.text = "0%";
        }
        else
        {
            winRatioText.text = (int)((GameInfo._instance.gamePlayer.winCount / (GameInfo._instance.gamePlayer.totalNumber * 1.0f) * 100.0f)) + "%";
        }
        if(bestWorldwideRank != 0)
        {
            bestWorldwideRankText.text = bestWorldwideRank + string.Empty;
        }
        if(bestCountryRank != 0)
        {
            bestCountryRankText.text = bestCountryRank + string.Empty;
        }
        PanelInit();
    }

    //点击返回按钮
    public void OnBackButtonClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        StartCoroutine(Close());
    }

    /// <summary>
    /// The interstitial ad is requested only when the current layer is home; on any other layer
    /// this override does nothing.
    /// </summary>
    public override void ShowAD()
    {
        if(GameInfo._instance.currentLayer == CurrentLayer.HomeLayer)
        {
            PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "backmain");
        }
    }

    //Public Function
    public void OnFacebookLoginBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        GameController._instance.OnFacebookBtnClickListener();
    }
}
