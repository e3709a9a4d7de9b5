/// <summary>
/// Enums and one struct that name device kinds, log levels, sounds, game modes, network messages,
/// screens, popups, rankings, analytics keys and plugin tasks. A member without an explicit value
/// takes the previous value plus one. Inserting or reordering members therefore shifts every later
/// number, which matters wherever a value is stored, sent or compared as an int.
/// </summary>
public enum DeviceType
{
    IOSPhone,
    IOSPad,
    AndroidPhone,
    AndroidPad,
}

public enum LogLevel
{
    All = 0,
    Log = 1,
    Warning = 2,
    Error = 3,
    /// <summary>
    /// Implicitly 4, and None below is 5, counting on from Error = 3.
    /// </summary>
    Exception,
    None
}

/// <summary>
/// A value type, so assigning it copies Index and both string references together.
/// </summary>
public struct LogInfo
{
    public int Index;
    public string Content;
    public string Stack;
}

public enum AudioAction
{
    NormalButton = 0,
    LevelClear = 1,
    Order = 2,
    ShuffleStart = 3,
    SmallLevelCompleted = 4,//小关卡通关
    HintWord = 5,//提示
    RightOrder = 6,//作对
    RepeatOrder = 7,//重复
    WrongOrder = 8,//作错
    TouchWordBlock = 9,//点词块
    PanelOut = 10,//日历离屏幕
    PanelIn = 11,//日历入屏幕
    Match = 12,//匹配
    MatchSuccess = 13,//匹配成功
    OpponentRightOrder = 14,
    PVPWin = 15,
    PVPLose = 16,
    StampMedal = 17,//奖牌盖章音效
    ProgressBarAdd=18,
    LevelUp=19
}

[UnityEngine.HideInInspector]
public enum GameType
{
    BattleType=0,//对战
    DailyChallenge=1//每日挑战
}

/// <summary>
/// Only STARTBATTLE is numbered, and the rest count up from it: EMOJI_0 is 5 and BATTLEDATA2 is 10.
/// Reordering members changes these numbers.
/// </summary>
public enum GameMessageType
{
    STARTBATTLE = 0,
    WORD,
    REMATCH,
    REMATCH_AGREE,
    REMATCH_AGAINST,
    EMOJI_0,
    EMOJI_1,
    EMOJI_2,
    EMOJI_3,
    BATTLEDATA1,
    BATTLEDATA2

}

public enum RankType
{
    World = 0,
    Country = 1,
}

public enum CurrentPopUpPanel
{
    OneButtonPanel, TwoButtonPanel, WaittingPanel
}

[UnityEngine.HideInInspector]
public enum EmojiType
{
    Gamelayer, WinLayer, LoseLayer
}

[UnityEngine.HideInInspector]
public enum CurrentLayer
{
    HomeLayer,
    MatchLayer,
    DailyChallengeLayer,
    GameLayer,
    RankLayer,
    InviteFriendsLayer,
    ProfileLayer,
    SettingLayer
}

public enum LineColor
{
    White,
    Green,
    Yellow,
    Red,
    Blue
}

public enum PopUpPanelType
{
    InviteFriendReceive = 0,
    InviteFriendFeedBack = 1,
    GameLayerQuitPVP = 2,
    GameLayerOpponentLeave = 3,
    GameLayerOpponentLosedConnection = 4,
    SettlementRematch = 5,
    SettlementRematchFeedBack = 6,
    NoInternet = 7,
    InviteFriendSubmitFailed=8,
    InviteFriendSubmitSuccess=9,
}

public enum SettlemenPanelType
{
    WinPanel,LosePanel,DailyPanel
}

public enum BattleLevel
{
    BattleEasy = 0,
    BattleNormal = 1,
    BattleHard = 2
}

/// <summary>
/// Numbered from Match = 0 in declaration order up to ThirdGame = 19. The settlement screen also
/// passes the member name "Emojibtn_over" as a literal string, so the names matter as text too.
/// </summary>
public enum AdjustEventKey
{
    Match, Friends, Daily, Daily_easy, Daily_medium, Daily_hard,
    Emojibtn_game, Emojibtn_over, Emoji_smile, Emoji_glasses, Emoji_cry, Emoji_angry, 
    InviteBtn, Invitesuccess,
    FriendStart, Connect, Disconnect,
    FirstGame, SecondGame, ThirdGame
}

/// <summary>
/// Every member is implicitly numbered, starting with OnBackPressed = 0. The semicolon after the
/// closing brace is allowed and has no effect.
/// </summary>
public enum PluginTaskType
{
    OnBackPressed,
    GetOnlineConfigParam, ShowBanner, HideBanner, ShowInterstitialHome, ShowInterstitialParam, ShowInterstitialSuccess, ShowInterstitialPause, CloseHomeShowInterstitial,
    SendEmail, Purchase, RateUs, Share, ShowVideo, PurchaseInit, LikeUS, PrintDebug, CheckHasVideo,
    FirebaseAnalyEven, FirebaseAnalyEvenNumParam, FirebaseSetUserProperty, 
    UMengStartLevel, UMengFinishLevel, UMengFailLevel,UMengOnEvent,UMengPay,
    GetSystemVersion, NewVersionRateUs,
    SendAdjustEvent,SendDesignEvent
};
