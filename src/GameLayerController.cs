/*
 * Runs one round of the word-swipe screen for both the daily challenge and the networked PVP
 * battle. Blocks report touches through BlockTouchHandler, Update follows the pointer to extend a
 * curved trail, and on release CompareSelectedWord checks the joined letters against GameInfo's
 * answer list. Each hit lowers wordsNum, and when it reaches zero CompletedLevelHandler awards
 * experience, stores counters in PlayerPrefs and opens the settlement panel. Opponent words are
 * applied through OpponentSelectWordHandler, which shares hasSelectedAnswerStrList and wordsNum
 * with the player's own hits, so a word counts only for whoever claims it first. A timed novice
 * guide, emoji exchange and opponent-leave handling run alongside through Invoke and coroutines
 * started by name, which is why several methods stop a coroutine by name before restarting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面
/// </summary>
public class GameLayerController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the latest instance so other components can reach this controller without
    /// holding a reference; nothing in this class clears it.
    /// </summary>
    public static GameLayerController _instance;

    #region initialized member variable
    /// <summary>
    /// While true, Update redraws the trail toward the pointer every frame; BlockTouchHandler sets
    /// it, and a release or a completed round clears it.
    /// </summary>
    private bool isStartDrawLine = false;    // 是否开始划线

    /// <summary>
    /// BlockTouchHandler checks this first and, when it is true, only deselects the touched block.
    /// Update raises it around its release handling.
    /// </summary>
    public bool isStopTouchBlock = false;   // 是否停止响应触碰块的操作

    /// <summary>
    /// True from the first touched block until the mouse button is released; Update only looks for
    /// the release while this is set.
    /// </summary>
    public bool isWordBlockHasSelected = false;     // 是否有单词块被选中 
    /// <summary>
    /// Blocks of the current swipe in touch order. Update uses the count to tell a tap from a
    /// swipe, a wrong word shakes each of them, and on release each block's isSelected flag is
    /// cleared before the list is emptied.
    /// </summary>
    private List<Transform> selectedBlockTfList = new List<Transform>(); // 存选中词块的List
    /// <summary>
    /// Letters are appended one per accepted touch. On release the string is compared with the
    /// answers, and a PVP hit sends it to the opponent. RevertToInitialState empties it again.
    /// </summary>
    private string selectedWordStr = string.Empty;   // 被选中的词块组成的字符串

    /// <summary>
    /// Words already claimed this round by either player; a word found here again is judged a
    /// duplicate rather than a new hit. ClearCache empties it.
    /// </summary>
    public List<string> hasSelectedAnswerStrList = new List<string>();  // 已经正确选中开了的词块组成的字符串

    public GameObject selectedWordPopupBgGo;    // 被选单词的弹出框
    public Sprite[] selectedWordPopupBgSprite;  // 存被选的词块组成的底板Sprite，[0]：默认白底板，[1]：正确绿底板，[2]：重复yellow底板，[3]：错误red底板；

    private Image selectedWordPopupBgImage; // 这里存储selectedWordPopupBgGo的Image组件的引用
    private RectTransform selectedWordPopupBgRTf;   // 这里存储selectedWordPopupBgGo的RectTransform组建的引用

    /// <summary>
    /// Grows by one letter-image width per touched letter and is set back to
    /// selectedWordPopupBgGoWidthOri, captured in Start, when the swipe is reverted.
    /// </summary>
    public float selectedWordPopupBgGoWidth;    // 存放selectedWordPopupBgGo的宽度
    private float selectedWordPopupBgGoHeight;  // 存放selectedWordPopupBgGo的高度
    public float selectedWordPopupBgGoWidthOri; // 存放selectedWordPopupBgGo的初始宽度
    private float selectedWordPopupBgGoHeightOri;   // 存放selectedWordPopupBgGo的初始高度

    /// <summary>
    /// SelectedWordPopupHandler indexes this by the running letter count, so it needs at least as
    /// many slots as the longest swipe.
    /// </summary>
    public Transform[] selectedWordPopupImageTfArr; // 放被选单词块图片的Transform数组
    private float selectedWordPopupImageWidth;  // 放被选单词块图片的宽度
    /// <summary>
    /// Indexed by (letter - 'A') % 26, so it is laid out as 26 sprites with A at index 0; for 'C'
    /// the index is 2.
    /// </summary>
    public Sprite[] selectedWordPopupImageSpriteArr;    // 放被选单词块的Sprite数组

    public GameObject dailyTitleGo;
    public GameObject battleTitleGo;

    /// <summary>
    /// Number of letter images shown in the popup, which is also the next free slot in
    /// selectedWordPopupImageTfArr.
    /// </summary>
    public int selectedWordPopupImageIndex = 0; // 被选单词块的数量count 
    /// <summary>
    /// SelectedRightOrder sets it, and Update reads it right after CompareSelectedWord to decide
    /// whether RightOrderHandler runs; a revert clears it.
    /// </summary>
    private bool isRightOrder = false;  // 判断【划线选中的词】是否顺序正确
    private bool isHasSelectedRightOrder = false;   // 判断【划线选中的词】是否重复选择

    public Camera camera;   // 摄像机

    public Canvas canvas;   // 画布

    /// <summary>
    /// Multiplier from screen pixels to the trail's coordinate space, computed once in Start. Every
    /// pointer and block position is scaled by it before it enters pointList or the guide line.
    /// </summary>
    private float ratio;    // 点到屏幕像素和划线轨迹点比值

    #endregion

    #region initialized 连线轨迹相关的变量
    /// <summary>
    /// The full polyline handed to DrawLine. It holds the curve samples between block centres and,
    /// while dragging, one trailing pointer point that is removed and re-added each frame.
    /// </summary>
    private List<Vector3> pointList = new List<Vector3>();  // 存储连线轨迹点的集合

    /// <summary>
    /// Screen-scaled centre of each touched block in touch order; these are the anchors that
    /// DrawLineHandler rebuilds the curve through.
    /// </summary>
    private List<Vector3> pointListTemp = new List<Vector3>();  // 存储连线轨迹【节点点】的集合
    /// <summary>
    /// Together with designScale this makes the numerator of ratio 1920 × 1/192 = 10. With
    /// Screen.height 1920 and a canvas y scale of 0.01, ratio = 10 / 19.2 ≈ 0.52.
    /// </summary>
    private float designHeight = 1920f;     // 设计稿尺寸高度
    private float designScale = 1f / 192f;  // 设计稿尺寸到屏幕尺寸比值 5.2083333e-3

    

    /// <summary>
    /// Slot i holds the control point for the segment between anchors i and i+1, so the eight slots
    /// cover swipes of up to nine blocks.
    /// </summary>
    private Vector3[] bezierControlPointArr = new Vector3[8]; // 存储贝兹曲线控制点的数组

    private int pointListTempCount; // pointListTemp集合的count
    /// <summary>
    /// Samples for one segment between two anchors, returned by BezierUtils.GetBeizerList and
    /// copied into pointList.
    /// </summary>
    private Vector3[] bezierPointArrTemp;   // 两个节点点之间的曲线轨迹点数组
    #endregion

    #region Variables required of point to point drawing track, control the slide at the edge of the box automatic shutdown the line.
    /// <summary>
    /// True when pointList ends in the live pointer point, which must be removed before a block
    /// centre or rebuilt samples are appended.
    /// </summary>
    private bool lastPointIsMousePoint = false; // 存储连线轨迹的最后一个点是否是鼠标点
    private Vector3 mousePoint; 
    public bool isBlocksCanTouch = false;   // 是否能点击词块

    /// <summary>
    /// Beyond 0.6 block heights from the last trail point the trail follows the pointer; closer
    /// than that, the gesture may still be a tap.
    /// </summary>
    private float mouseBlockDistance;   // 鼠标与最新块距离
    public RectTransform blockRTf;  // 词块的RectTransform
    #endregion

    #region Did not choose to restore the initial state of the material variables
    /// <summary>
    /// True during the 0.6 s fade after a release. A new touch in that window cancels the delayed
    /// revert and reverts at once.
    /// </summary>
    private bool isWaitForRevert = false;   // 等待恢复初始状态

    /// <summary>
    /// Answers still unclaimed this round. GameLayerInit sets it from answerShowStrArr.Length for
    /// daily and PVP, a hit by either player lowers it, and the round ends when it reaches zero.
    /// </summary>
    private int wordsNum;   // 单词总数

    public GameObject completedPanel;  // 通关面板

    public GameObject settlemenPanelGo; // 结算界面

    private int curLevelNum;  // 存储当前关卡ID

    /// <summary>
    /// Counts duplicate and wrong swipes; in this class it is only incremented.
    /// </summary>
    private int wrongOrderNum = 0;  // 错误顺序数（连对）
    public RectTransform answerPanelRTf;    // 答案面板RectTransform
    #endregion

    public GameObject howToPlayPanelGo; // HowToPlayPanel

    private bool isChapterLevel;    // 用来判断是章节关卡还是OL关卡

    /// <summary>
    /// Incremented once per accepted block touch and reset on release, so it tracks the touches in
    /// the current swipe.
    /// </summary>
    public int touchBlockCounter = 0;   // 触碰块计时器

    #region PVP variables
    /// <summary>
    /// Update sets it each frame while the pointer stays within 0.6 block heights of the last point
    /// and fewer than two blocks are chosen; a release while it is set counts as a tap.
    /// </summary>
    private bool isClickBlock = false;  // 鼠标左键是否已经点击了块（判断是否是划线还是点击）
    /// <summary>
    /// Counts taps on release and wraps back to 0 when it reaches 3.
    /// </summary>
    private int clickBlockCounter = 0;  // 鼠标左键点击块的计数器

    public Text scoreText;  //  比分

    private int myScore = 0;

    private int opponentScore = 0;

    /// <summary>
    /// Starts at 9, but GameLayerInit sets it to the answer count for each PVP round. A player with
    /// more than half of it, using integer division, wins.
    /// </summary>
    private int pvpTotalScore = 9;  // PVP答题总数

    public Image playerOneIconImage;
    public Text playerOneLevelText;
    public Text playerOneNameText;
    public Image playerOneNationFlagImage;

    public Image playerTwoIconImage;
    public Text playerTwoLevelText;
    public Text playerTwoNameText;
    public Image playerTwoNationFlagImage;

    //---------emoji-------------------
    public bool isEmojiPopUpActive = false;
    public GameObject emojiPopUpGo;
    public GameObject myEmojiDialogGo;
    public Image myEmojiImage;
    public GameObject opponentEmojiDialogGo;
    public Image opponentEmojiImage;
    public Animator myEmojiDialogAnimator;
    public Animator opponentEmojiDialogAnimator;

    /// <summary>
    /// Index 0 to 3 matches the four emoji buttons and the four received emoji handlers.
    /// </summary>
    public Sprite[] emojiSpriteArr;
    [HideInInspector]
    public float emojiPositionY;

    public GameObject emojiButtonGo;
    #endregion

    //--------离开对战界面弹框-------
    public GameObject popUpPanelGo;

    //--------对手离开弹框-------
    public GameObject opponentLeavePopUpPanelGo;

    /// <summary>
    /// Divisor for the guide hand's speed: speed is the start-to-target distance divided by 200, so
    /// short and long moves under the same parent take the same time.
    /// </summary>
    private float speedRatio = 200f; // 行军速度

    #region Win animator
    /// <summary>
    /// Set when the player answers an opponent-leave popup. It makes the round a win whatever the
    /// score and adds the 3-point win bonus in GetExpByScore.
    /// </summary>
    public bool isWinBattle = false;
    public Animator animator;   // 胜利动画

    public Image playerOneLevelProgessBarImage;
    public Image playerTwoLevelProgessBarImage;

    /// <summary>
    /// Progress-bar fractions between 0 and 1 within the current level, before and after this
    /// round's experience; CompletedLevelHandler and DailyChallengeGetExp fill them in.
    /// </summary>
    public float playerOneProgressBarPercentBef;
    public float playerTwoProgressBarPercentBef;
    public float playerOneProgressBarPercentAft;
    public float playerTwoProgressBarPercentAft;

    public bool isProgessAdd = false;

    /// <summary>
    /// Levels before and after the round's experience, paired with the fractions above so a
    /// level-up can be shown.
    /// </summary>
    public int playerOneLevelBef;
    public int playerTwoLevelBef;
    public int playerOneLevelAft;
    public int playerTwoLevelAft;

    public GameObject winPanelGo;
    public GameObject losePanelGo;
    #endregion

    #region Hand animator
    public GameObject handImageGo;
    public LineRenderer noviceGuidanceLineRenderer;
    public GameObject noviceGuidancePopUp1Go;
    public GameObject noviceGuidancePopUp2Go;

    public Material lineMaterial1;
    public Material lineMaterial2;

    /// <summary>
    /// Distances to the target before and after one frame's step in Move; an increase means the
    /// hand passed the target.
    /// </summary>
    private float remainderDistance;
    private float remainderDistanceBefore;

    /// <summary>
    /// Move raises it when it finishes. NoviceGuidanceCoroutine polls it and lowers it again before
    /// waiting on the next move.
    /// </summary>
    private bool isArriveTarget = false;    // 是否已达到目标位置

    /// <summary>
    /// 0 for the first guided word and 1 for the second. It indexes noviceGuidanceWords and
    /// noviceGuidanceTipsStrArr and picks the block path the hand follows.
    /// </summary>
    private int moveHandNum = 0;

    public Text noviceGuidanceTipsText;
    public Transform popUpPosition1Tf;
    public Transform popUpPosition2Tf;

    public GameObject colouredRibbonGo; // 彩色飘带

    public bool isMoveHand = true; // 是否需要让手动起来

    /// <summary>
    /// Compared exactly with selectedWordStr in CompareSelectedWord while the guide is active.
    /// </summary>
    private string[] noviceGuidanceWords = new string[] { "ME", "PET" };    // 新手引导预设词
    /// <summary>
    /// State of the hand move in progress. MoveToTarget overwrites all four and Move reads them, so
    /// a second MoveToTarget redirects any Move still running.
    /// </summary>
    private Transform sourceTf;
    private Vector3 dir;
    private float speed;
    private Vector3 targetPos;
    private string[] noviceGuidanceTipsStrArr = new string[] { "Swipe the word <color=#00FF00>\"ME\"</color>\nto fill the box.", "Swipe the word <color=#00FF00>\"PET\"</color>\nto fill the box." };    // 新手引导提示语
    #endregion

    #region rate
    public GameObject ratePanelGo;  // 推荐评价面板
    #endregion


    /// <summary>
    /// Runs before Start, so the singleton and the subscription of OnResponse to network responses
    /// are in place before any round begins.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        NetWorkManager.Instance.onResponse += OnResponse;
    }

    /// <summary>
    /// Caches the popup's components and starting size, the width of one letter image and the emoji
    /// rest height; SelectedWordPopupHandler and RevertToInitialState depend on these values.
    /// </summary>
    void Start()
    {
        //获取屏幕到面板的比值
        ratio = designHeight * designScale / (Screen.height * canvas.transform.localScale.y);

        selectedWordPopupBgImage = selectedWordPopupBgGo.GetComponent<Image>();
        selectedWordPopupBgRTf = selectedWordPopupBgGo.GetComponent<RectTransform>();
        selectedWordPopupBgGoWidth = selectedWordPopupBgRTf.rect.width;
        selectedWordPopupBgGoHeight = selectedWordPopupBgRTf.rect.height;

        selectedWordPopupBgGoWidthOri = selectedWordPopupBgGoWidth;
        selectedWordPopupImageWidth = selectedWordPopupImageTfArr[0].GetComponent<RectTransform>().rect.width;

        emojiPositionY = myEmojiDialogGo.transform.localPosition.y;
        
    }

    /// <summary>
    /// On release, ends the current swipe; while a swipe is active, extends the trail toward the
    /// pointer each frame.
    /// </summary>
    void Update()
    {
        if (isWordBlockHasSelected)
        {
            // Order matters on release. Touches are blocked, the word is judged and a hit may end
            // the round, then block flags are cleared and the trail fades for 0.6 s before the
            // delayed revert.
            if (Input.GetMouseButtonUp(0))  // 如果第0个鼠标按钮被松开
            {
                touchBlockCounter = 0;

                isWordBlockHasSelected = !isWordBlockHasSelected;

                isStopTouchBlock = true;    // 停止响应触碰块的操作
                // CompareSelectedWord sets isRightOrder, which the next line reads.
                CompareSelectedWord();  // 匹配选中的单词
                if (isRightOrder)   // 如果选对
                {
                    RightOrderHandler();    // 顺序正确处理
                }
                
                isStartDrawLine = false;    // 停止划线
                isWaitForRevert = true;     // 等一下恢复初始状态

                isStopTouchBlock = false;   // 可以响应触碰块的操作

                // Clearing isSelected on each swiped block lets it be touched again in the next
                // swipe.
                for (int i = 0; i < selectedBlockTfList.Count; i++)
                {
                    selectedBlockTfList[i].GetComponent<BlockController>().isSelected = false;
                }
                selectedBlockTfList.Clear();

                // The fade and the delayed revert share the 0.6 s length, so the revert lands as
                // the fade ends; a touch before then cancels both in BlockTouchHandler.
                DrawLine._instance.LineFadeOut(0.6f);
                StartCoroutine("DelayRevertToInitialState", 0.6f);

                // PVP是否是点击块的操作
                if (isClickBlock)
                {
                    clickBlockCounter++;
                    isClickBlock = false;
                }

                if (clickBlockCounter >= 3)
                {
                    clickBlockCounter = 0;
                }
                    
            }
        }

        if (isStartDrawLine)   // 如果开始划线
        {
            // When the trail already ends in a pointer point, that point is dropped and
            // DrawLineHandler rebuilds the curve and appends the current pointer.
            if (lastPointIsMousePoint)
            {
                pointList.RemoveAt(pointList.Count - 1);
                DrawLineHandler();
            }
            else
            {
                // 获取屏幕和画布的比值，计算出鼠标在屏幕上的坐标
                mousePoint = Input.mousePosition;
                mousePoint = new Vector3(mousePoint.x * ratio, mousePoint.y * ratio, mousePoint.z);
                // 获取鼠标和当前选择颜色最新的Telegraph的距离
                mouseBlockDistance = Vector2.Distance(mousePoint, pointList[pointList.Count - 1]);

                // With a block height of 100, the trail starts following only once the pointer is
                // more than 60 away from the last trail point.
                if (mouseBlockDistance > blockRTf.rect.height * 0.6f)
                {
                    DrawLineHandler();
                    isClickBlock = false;
                }
                else
                {
                    // Near the last point with one block chosen, the gesture still counts as a
                    // tap; with two or more it is a swipe.
                    if (selectedBlockTfList.Count < 2)
                    {
                        isClickBlock = true;
                        
                    }
                    else
                    {
                        isClickBlock = false;
                    }
                }
            }
            
        }
    }

    #region 游戏界面初始化
    /// <summary>
    /// 游戏界面初始化
    /// </summary>
    /// <param name="rectTf"></param>
    /// <param name="isNextLevelInit"></param>
    public void GameLayerInit(RectTransform rectTf, bool isNextLevelInit)
    {
        // Per-round state shared through GameInfo is reset first, so settlement and opponent-leave
        // state from an earlier round does not carry over.
        GameInfo._instance.emojiType = EmojiType.Gamelayer;
        animator.enabled = true;
        isWinBattle = false;
        GameInfo._instance.experienceNum = 0;
        GameInfo._instance.isInSettlemenPanel = false;
        GameInfo._instance.isOpponentLeft = false;
        emojiPopUpGo.SetActive(false);
        isEmojiPopUpActive = false;

        // 统计前三次游戏
        int playGameTimes = PlayerPrefs.GetInt("playGameTimes");
        // playGameTimes in PlayerPrefs counts only to 3. Each of the first three rounds sends one
        // design event and asks for an analytics event key; from the fourth round on no branch
        // matches and the key stays empty.
        string playGameTimesEventKey = string.Empty;
        if (playGameTimes == 0)
        {
            PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "FirstGame");
            PlayerPrefs.SetInt("playGameTimes", 1);
            playGameTimesEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.FirstGame);
        }
        else if (playGameTimes == 1)
        {
            PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "SecondGame");
            PlayerPrefs.SetInt("playGameTimes", 2);
            playGameTimesEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.SecondGame);
        }
        else if (playGameTimes == 2)
        {
            PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "ThirdGame");
            PlayerPrefs.SetInt("playGameTimes", 3);
            playGameTimesEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.ThirdGame);
        }
        // An empty key, whether unconfigured or past the third round, means nothing is sent.
        if (playGameTimesEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, playGameTimesEventKey);
        }

        // A gameType of BattleType is the PVP mode. Answer blocks and control blocks are set up for
        // both daily and PVP.
        if (GameInfo._instance.gameType == GameType.DailyChallenge || GameInfo._instance.gameType == GameType.BattleType)
        {
            // The container is sized first and the control blocks are built 0.05 s later by
            // Invoke, while the answer container is filled right away, before that build.
            AnswerContainerController._instance.AnswerContainerInitSize(0.4f, rectTf);
            Invoke("ControlPanelBlockInit", 0.05f);
            AnswerContainerController._instance.AnswerContainerInit();
            // Both daily and PVP rounds end when this many answers have been claimed.
            wordsNum = GameInfo._instance.answerShowStrArr.Length;

            if (GameInfo._instance.gameType == GameType.BattleType)  // 如果是PVP模式
            {
                if (NetWorkManager.IsGameFacebook)
                {
                    string friendStartEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.FriendStart);
                    if (friendStartEventKey != string.Empty)
                    {
                        PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, friendStartEventKey);
                    }
                    PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "FriendStart");
                }

                string connectEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Connect);
                if (connectEventKey != string.Empty)
                {
                    PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, connectEventKey);
                }
                PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Connect");

                dailyTitleGo.SetActive(false);
                battleTitleGo.SetActive(true);
                emojiButtonGo.SetActive(true);

                // Ties the win threshold to the round's answer count: with 7 answers 7 / 2 = 3, so
                // 4 correct words win.
                pvpTotalScore = GameInfo._instance.answerShowStrArr.Length;
                myScore = 0;
                opponentScore = 0;
                scoreText.text = "0 : 0";

                // Player one is always the local gamePlayer.
                PVPManager._instance.SetPVPUI(GameInfo._instance.gamePlayer, playerOneIconImage, playerOneLevelText, playerOneNameText, playerOneNationFlagImage);
                PVPManager._instance.SetPVPExpImage(GameInfo._instance.gamePlayer, playerOneLevelProgessBarImage);

                // The opponent slot shows playerList[0] in the guide round and on the non-host
                // side, and playerList[1] on the host.
                if (GameInfo._instance.isNoviceGuidance)
                {
                    PVPManager._instance.SetPVPUI(GameInfo._instance.playerList[0], playerTwoIconImage, playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
                    PVPManager._instance.SetPVPExpImage(GameInfo._instance.playerList[0], playerTwoLevelProgessBarImage);
                }
                else if (NetWorkManager.IsPlayerHost)
                {
                    PVPManager._instance.SetPVPUI(GameInfo._instance.playerList[1], playerTwoIconImage, playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
                    PVPManager._instance.SetPVPExpImage(GameInfo._instance.playerList[1], playerTwoLevelProgessBarImage);
                }
                else
                {
                    PVPManager._instance.SetPVPUI(GameInfo._instance.playerList[0], playerTwoIconImage, playerTwoLevelText, playerTwoNameText, playerTwoNationFlagImage);
                    PVPManager._instance.SetPVPExpImage(GameInfo._instance.playerList[0], playerTwoLevelProgessBarImage);
                }
            }
            else
            {
                dailyTitleGo.SetActive(true);
                battleTitleGo.SetActive(false);
                emojiButtonGo.SetActive(false);
            }
        }

        // Blocks become touchable 0.5 s after init, after the 0.05 s block build has run.
        Invoke("SetIsBlocksCanTouchTrue", 0.5f);

        if (GameInfo._instance.isNoviceGuidance)
        {
            // The guide starts 1 s after init, after the blocks it points at have been built.
            Invoke("NoviceGuidanceHandler", 1f);
        }
    }
    #endregion

    //----------------------------新手引导处理方法集合-------------------------------

    #region 新手引导处理方法
    /// <summary>
    /// 新手引导处理方法
    /// </summary>
    private void NoviceGuidanceHandler()
    {
        
        // Starts the first guided word: moveHandNum 0 selects the tip, the line and the hand path
        // from block 0 to block 1.
        isMoveHand = true;
        moveHandNum = 0;

        ShowNoviceGuidanceLine();

        StartCoroutine("NoviceGuidanceCoroutine");
        
    }
    #endregion

    #region 显示新手引导中手的移动路径
    /// <summary>
    /// 显示新手引导中手的移动路径
    /// </summary>
    private void ShowNoviceGuidanceLine()
    {
        // The tip is picked by moveHandNum, so moveHandNum must be 0 or 1 here.
        noviceGuidanceTipsText.text = noviceGuidanceTipsStrArr[moveHandNum];
        noviceGuidancePopUp1Go.SetActive(true);
        noviceGuidancePopUp2Go.SetActive(false);
        Vector3 tempV3;

        if (moveHandNum == 0)
        {
            noviceGuidancePopUp1Go.transform.position = popUpPosition1Tf.position;

            noviceGuidanceLineRenderer.positionCount = 2;
            noviceGuidanceLineRenderer.material = lineMaterial1;

            //---------获取屏幕和画布的比值，计算NetLineRenderer节点坐标-------------
            tempV3 = camera.WorldToScreenPoint(ControlContainerController._instance.blockGoArr[0].transform.position);
            tempV3 = new Vector3(tempV3.x * ratio, tempV3.y * ratio, tempV3.z);
            noviceGuidanceLineRenderer.SetPosition(0, tempV3);
            tempV3 = camera.WorldToScreenPoint(ControlContainerController._instance.blockGoArr[1].transform.position);
            tempV3 = new Vector3(tempV3.x * ratio, tempV3.y * ratio, tempV3.z);
            noviceGuidanceLineRenderer.SetPosition(1, tempV3);
            //---------获取屏幕和画布的比值，计算NetLineRenderer节点坐标-------------
        }
        else
        {
            noviceGuidancePopUp1Go.transform.position = popUpPosition2Tf.position;

            noviceGuidanceLineRenderer.positionCount = 3;
            noviceGuidanceLineRenderer.material = lineMaterial2;

            //---------获取屏幕和画布的比值，计算NetLineRenderer节点坐标-------------
            tempV3 = camera.WorldToScreenPoint(ControlContainerController._instance.blockGoArr[2].transform.position);
            tempV3 = new Vector3(tempV3.x * ratio, tempV3.y * ratio, tempV3.z);
            noviceGuidanceLineRenderer.SetPosition(0, tempV3);
            tempV3 = camera.WorldToScreenPoint(ControlContainerController._instance.blockGoArr[1].transform.position);
            tempV3 = new Vector3(tempV3.x * ratio, tempV3.y * ratio, tempV3.z);
            noviceGuidanceLineRenderer.SetPosition(1, tempV3);
            tempV3 = camera.WorldToScreenPoint(ControlContainerController._instance.blockGoArr[3].transform.position);
            tempV3 = new Vector3(tempV3.x * ratio, tempV3.y * ratio, tempV3.z);
            noviceGuidanceLineRenderer.SetPosition(2, tempV3);
            //---------获取屏幕和画布的比值，计算NetLineRenderer节点坐标-------------
        }
    }
    #endregion

    #region 隐藏新手引导中手的移动路径
    /// <summary>
    /// 隐藏新手引导中手的移动路径
    /// </summary>
    private void HideNoviceGuidanceLine()
    {
        // With positionCount 0 the guide line draws nothing, and the tip popup is hidden.
        noviceGuidancePopUp1Go.SetActive(false);
        noviceGuidanceLineRenderer.positionCount = 0;
    }
    #endregion

    #region 新手引导手动起来协调
    /// <summary>
    /// 新手引导手动起来协调
    /// </summary>
    /// <returns></returns>
    IEnumerator NoviceGuidanceCoroutine()
    {
        // Repeats the hand demo until isMoveHand is cleared. StopMoveHand can also stop it by name
        // because it is started with a string.
        while (isMoveHand)
        {
            if (moveHandNum == 0)
            {
                //1.移到起始位置
                handImageGo.transform.localPosition = ControlContainerController._instance.blockGoArr[0].transform.parent.localPosition;
                handImageGo.SetActive(true);
                //2.移到（划线）目标位置
                MoveToTarget(handImageGo.transform, ControlContainerController._instance.blockGoArr[1].transform.parent.localPosition);
                // Waits one frame at a time until Move reports arrival, then lowers the flag so
                // the next move is waited on afresh.
                while (!isArriveTarget)
                {
                    yield return null;
                }
                isArriveTarget = false;
                //3.暂停0.6秒
                yield return new WaitForSeconds(0.6f);
                //4.隐藏handImageGo
                handImageGo.SetActive(false);
                //5.暂停3秒
                yield return new WaitForSeconds(3);
            }
            else
            {
                //1.移到起始位置
                handImageGo.transform.localPosition = ControlContainerController._instance.blockGoArr[2].transform.parent.localPosition;
                handImageGo.SetActive(true);
                //2.移到（划线）目标位置
                MoveToTarget(handImageGo.transform, ControlContainerController._instance.blockGoArr[1].transform.parent.localPosition);
                // Same wait as the first guide, done once per leg of the three-block path.
                while (!isArriveTarget)
                {
                    yield return null;
                }
                isArriveTarget = false;
                //3.移到（划线）目标位置
                MoveToTarget(handImageGo.transform, ControlContainerController._instance.blockGoArr[3].transform.parent.localPosition);
                while (!isArriveTarget)
                {
                    yield return null;
                }
                isArriveTarget = false;
                //4.暂停0.6秒隐藏handImageGo
                yield return new WaitForSeconds(0.6f);
                //5.隐藏handImageGo
                handImageGo.SetActive(false);
                //6.暂停3秒
                yield return new WaitForSeconds(3f);
            }

        }
        
        
    }
    #endregion

    #region 新手引导手动起来停止方法
    /// <summary>
    /// 新手引导手动起来停止方法
    /// </summary>
    public void StopMoveHand()
    {
        // Clearing isMoveHand first also sends CompareSelectedWord back to checking the real
        // answer list.
        isMoveHand = false;

        StopCoroutine("NoviceGuidanceCoroutine");
        // A word swiped before the second hint shows ends the guide; the hint must not follow.
        CancelInvoke("NoviceGuidance2");
        handImageGo.SetActive(false);

        // After the first guided word, touches are locked and the scripted opponent claims MET 2 s
        // later; after the second nothing more is scheduled here.
        if(moveHandNum == 0)
        {
            isBlocksCanTouch = false;
            Invoke("NoviceGuidanceOpponentSelectWord", 2f);

        }
    }
    #endregion

    #region novice guidance opponent select word
    /// <summary>
    /// novice guidance opponent select word
    /// </summary>
    void NoviceGuidanceOpponentSelectWord()
    {
        // Hides the ribbon shown for the first guided word, then plays the opponent claiming MET
        // through the normal opponent path, which scores it and may end the round if wordsNum
        // reaches zero.
        colouredRibbonGo.SetActive(false);
        OpponentSelectWordHandler("MET");

        // The explanation popup follows 1 s after the opponent's word appears.
        Invoke("ShowNoviceGuidancePopUp2", 1f);
    }
    #endregion

    #region show novice guidance popup 2
    /// <summary>
    /// show novice guidance popup 2
    /// </summary>
    void ShowNoviceGuidancePopUp2()
    {
        noviceGuidancePopUp2Go.SetActive(true);
    }
    #endregion

    #region novice guidance popup 2 ok btn onclick
    /// <summary>
    /// novice guidance popup 2 ok btn onclick
    /// </summary>
    public void OnNoviceGuidancePopUp2OKBtnClick()
    {
        // Unlocks touches and sets up the second guide, which starts 1 s later unless a finished
        // swipe cancels it through StopMoveHand.
        isBlocksCanTouch = true;
        noviceGuidancePopUp2Go.SetActive(false);
        moveHandNum = 1;
        isMoveHand = true;
        Invoke("NoviceGuidance2", 1f);
    }
    #endregion

    #region novice guidance 2
    /// <summary>
    /// novice guidance 2
    /// </summary>
    void NoviceGuidance2()
    {
        // Stops any hand move left from the first guide so it cannot raise isArriveTarget while
        // the new sequence is waiting.
        StopCoroutine("Move");
        isArriveTarget = false;
        ShowNoviceGuidanceLine();
        StartCoroutine("NoviceGuidanceCoroutine");

    }
    #endregion

    #region MoveToTarget
    /// <summary>
    /// MoveToTarget
    /// </summary>
    /// <param name="sourceTf"></param>
    /// <param name="targetPos"></param>
    public void MoveToTarget(Transform sourceTf, Vector3 targetPos)
    {
        // Stores the move in the fields Move reads, turns the gap into a unit direction and a
        // speed of distance / speedRatio, then starts Move by name. A gap of 400 gives a speed of
        // 2.
        this.sourceTf = sourceTf;
        this.targetPos = targetPos;
        // 起点到终点的距离
        float distance = Vector3.Distance(sourceTf.localPosition, targetPos);
        // 方向
        Vector3 dir = targetPos - sourceTf.localPosition;
        dir = dir.normalized;
        this.dir = dir;
        // 速度
        this.speed = distance / speedRatio;
        StartCoroutine("Move");
    }
    #endregion

    #region Move
    /// <summary>
    /// Move
    /// </summary>
    /// <returns></returns>
    IEnumerator Move()
    {
        // Steps the transform along dir each frame. When a step leaves it farther from the target
        // than before, it has overshot, so it snaps to targetPos and stops.
        bool isArrive = false;  // 是否已经到达目标位置
        while (!isArrive)
        {
            remainderDistanceBefore = Vector3.Distance(sourceTf.localPosition, targetPos);

            // Translate works in the transform's own axes, while the overshoot test compares
            // localPosition distances before and after the step.
            sourceTf.Translate(dir * speed * Time.deltaTime);

            remainderDistance = Vector3.Distance(sourceTf.localPosition, targetPos);
            if (remainderDistance > remainderDistanceBefore)
            {
                sourceTf.localPosition = targetPos;
                isArrive = true;
            }
            yield return null;
        }
        // Tells the waiting NoviceGuidanceCoroutine that this leg is finished.
        isArriveTarget = true;
    }
    #endregion

    #region 打开HowToPlayPanel
    /// <summary>
    /// 打开HowToPlayPanel
    /// </summary>
    private void OpenHowToPlayPanel()
    {
        GameController._instance.OnHowToPlayButtonClickListener();
    }
    #endregion

    #region 游戏界面控制生成块容器控制器的初始化方法
    /// <summary>
    /// 游戏界面控制生成块容器控制器的初始化方法
    /// </summary>
    private void ControlPanelBlockInit()
    {
        // Called by name through Invoke from GameLayerInit, 0.05 s after init.
        ControlContainerController._instance.BlockInit();

    }
    #endregion

    #region isBlocksCanTouch = true
    /// <summary>
    /// isBlocksCanTouch = true
    /// </summary>
    private void SetIsBlocksCanTouchTrue()
    {
        // Called by name through Invoke from GameLayerInit, 0.5 s after init.
        isBlocksCanTouch = true;
    }
    #endregion

    #region Clear the variables of cache and close the bullet.
    /// <summary>
    /// Clear the variables of cache and close the bullet.
    /// </summary>
    public void ClearCache()
    {
        // Resets the round for leaving or reloading: the answer container is cleared, control
        // blocks hidden, claimed words forgotten, touches locked and the AI hint flag cleared.
        AnswerContainerController._instance.ClearNormalAnswerContainer();
        ControlContainerController._instance.HideBlocks(); // 隐藏控制界面的块
        hasSelectedAnswerStrList.Clear();   // 每次重新加载清空已经正确选择的单词块集合
        isBlocksCanTouch = false;   // 使得块是否可以点击

        GameController._instance.isAutoDetermineWordByAI = false;   // 消除ai提示下一个单词该取哪个字母的情况下 若该关结束有不再显示提示效果
    }
    #endregion

    #region Deal with block triggered so on.
    /// <summary>
    /// Deal with block triggered so on.
    /// </summary>
    /// <param name="blockTf"></param>
    /// <param name="blockChar"></param>
    public void BlockTouchHandler(Transform blockTf, char blockChar)
    {
        // A refused touch still clears the block's isSelected flag, so the block can be touched
        // again later.
        if (isStopTouchBlock) { // 如果停止响应触碰块的操作--》直接返回
            blockTf.GetComponent<BlockController>().isSelected = false;
            return;
        }

        AudioManager._instance.playSound(AudioAction.TouchWordBlock);

        // Counts touches since the last release; Update zeroes it on release.
        touchBlockCounter++;    // 触碰块计时器增加

        // A touch during the post-release fade starts a new swipe: the delayed revert and the fade
        // are cancelled and the old trail and popup are cleared at once.
        if (isWaitForRevert) {
            StopCoroutine("DelayRevertToInitialState");
            DrawLine._instance.StopLineFadeOutCoroutine();  // 新的划线开始了-》停掉划线协程

            RevertToInitialState();
        }


        Vector3[] arr;
        int arrLength = pointList.Count;
        // Drops the trailing pointer point so the block centre is appended after the real trail.
        if (lastPointIsMousePoint)
        {
            pointList.RemoveAt(arrLength - 1);
            arrLength--;
        }

        if (arrLength <= 0)
        {
            arr = new Vector3[] { blockTf.position, };
        }
        else
        {
            arr = new Vector3[] { blockTf.position, };
        }

        int arrlen = arr.Length;

        // Marks a swipe in progress, so Update follows the pointer and watches for the release.
        isWordBlockHasSelected = true;
        isStartDrawLine = true;
        selectedBlockTfList.Add(blockTf);   // 选择块集合中添加块

        // Plays the block's press animation for each accepted touch.
        blockTf.GetComponent<Animator>().SetTrigger("Press");

        // 计算Touch到的块的中心点——>转换到屏幕上的坐标——>生成划线的节点点
        Vector3 screenV3 = camera.WorldToScreenPoint(blockTf.position);

        // Scaled by ratio to match the pointer points added in Update and DrawLineHandler.
        screenV3 = new Vector3(screenV3.x * ratio, screenV3.y * ratio, screenV3.z);

        // pointListTemp keeps the centre as an anchor for curve rebuilds, while pointList shows it
        // right away until DrawLineHandler next rebuilds the list.
        pointListTemp.Add(screenV3);
        // 将块的中心计算成的划线点， 加入到存放划线点的容器中
        pointList.Add(screenV3);
        DrawLine._instance.Draw(pointList); // 划线
        lastPointIsMousePoint = false;  // 划线容器最后一点不是鼠标的点
        // 被选中的块说话框出现
        SelectedWordPopupHandler(blockChar);

        // Appended after the popup shows the letter, so the string and the popup always hold the
        // same letters in the same order.
        selectedWordStr += blockChar;   // 被选中的块的字符
    }
    #endregion

    #region Behind the delay recovery initial state
    /// <summary>
    /// Behind the delay recovery initial state
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator DelayRevertToInitialState(float time)
    {
        // Started by name from Update, so BlockTouchHandler can stop it by the same name when a
        // new swipe begins.
        yield return new WaitForSeconds(time);
        RevertToInitialState();
    }

    #endregion

    #region Revert to initial state
    /// <summary>
    /// Revert to initial state
    /// </summary>
    public void RevertToInitialState()
    {
        // Returns the swipe UI to idle: both point lists are emptied and the empty line drawn, any
        // fade is stopped, each used popup slot is hidden, the popup width is restored and the
        // word and result flags are cleared.
        isWaitForRevert = false;
        lastPointIsMousePoint = false;
        pointList.Clear();
        pointListTemp.Clear();
        DrawLine._instance.Draw(pointList);
        DrawLine._instance.StopLineFadeOutCoroutine();
        DrawLine._instance.RevertLine();
        //setActive(false) 当前word块上的单词块
        for (int i = 0; i < selectedWordPopupImageIndex; i++)
        {
            // Only slots 0 to selectedWordPopupImageIndex - 1 were shown, so only those are
            // hidden.
            selectedWordPopupImageTfArr[i].gameObject.SetActive(false);
        }
        selectedWordPopupImageIndex = 0;
        selectedWordPopupBgGoWidth = selectedWordPopupBgGoWidthOri;
        selectedWordPopupBgGo.SetActive(false); // word块上的弹出框不显示
        selectedWordStr = string.Empty;
        isRightOrder = false;   // 选择的字母顺序错误
        isHasSelectedRightOrder = false;    // 选择的字母不存在错误
    }
    #endregion

    /// <summary>
    ///  Selected word popup handler.
    /// </summary>
    /// <param name="selectedChar"></param>
    #region Selected word popup handler.
    private void SelectedWordPopupHandler(char selectedChar)
    {
        // The first letter of a swipe opens the popup on the white board and turns the line white.
        if (selectedWordPopupImageIndex == 0)   // 如果被选单词块的数量count 为0
        {
            //lineRenderer颜色搭配
            selectedWordPopupBgGo.SetActive(true);  // 显示被选单词的弹出框
            SelectedWordPopupController._instance.SetSelectedWordContainerImage(selectedWordPopupBgSprite[0]);  // 设置被选单词弹出框图片（白底板）
            DrawLine._instance.SetLineColor(LineColor.White);
            SelectedWordPopupController._instance.SetSelectedWordContainerImage(selectedWordPopupBgSprite[0]);
        }

        selectedWordPopupImageTfArr[selectedWordPopupImageIndex].gameObject.SetActive(true);    // 设置word块上用来放被选块图片的Transform数组对应下标为true（可见）；开关游戏物体
        // The sprite index is the letter's offset from 'A', modulo 26, so 'E' gives 4.
        selectedWordPopupImageTfArr[selectedWordPopupImageIndex].GetComponent<Image>().sprite = selectedWordPopupImageSpriteArr[(selectedChar - 'A') % 26];   // 设置【放被选单词块】sprite对应字母表中该字母拿到模26
        // With an image width of 60, the first letter gives tempLocalPStX 0 and sits at x 0. The
        // second gives 30, so the letters land at -30 and 30. The third gives 60, placing them at
        // -60, 0 and 60. Each letter recentres the whole row.
        float tempLocalPStX = selectedWordPopupImageWidth * selectedWordPopupImageIndex / 2;    // 当前单词块的宽度/2，（将对称的轴放在中心，如果有8个单词块，中间的6,7的中间有一条对称轴）
        selectedWordPopupImageIndex++;  // 被选中的字母（块）数量+1

        // 计算出 word块上面所有选中单词块总宽度  / 2 
        for (int i = 0; i < selectedWordPopupImageIndex; i++)
        {
            selectedWordPopupImageTfArr[i].localPosition = new Vector3(-tempLocalPStX, 0, 0);   // 局部位置x分量=-tempLocalPStX（负的总宽度  / 2 ）
            tempLocalPStX -= selectedWordPopupImageWidth;
        }

        // The background grows by one letter width each time, starting from the width captured in
        // Start.
        selectedWordPopupBgGoWidth += selectedWordPopupImageWidth;  // word块 宽度加上被选中块的宽度
        selectedWordPopupBgRTf.sizeDelta = new Vector2(selectedWordPopupBgGoWidth, selectedWordPopupBgGoHeight); // 设置word块的大小
    }
    #endregion

    /// <summary>
    ///  Compares the selected word with the answer array.
    /// </summary>
    #region Compares the selected word with the answer array
    private void CompareSelectedWord()
    {
        // isSelectedWrongOrder starts true and only a guided hit clears it. In the answer-list
        // path any match returns early, so reaching the end means the word is not an answer.
        bool isSelectedWrongOrder = true;
        bool blockIsMissing = false;

        // While the guide runs, only the expected word counts. ME passes 0 and PET passes 2 to
        // SelectedRightOrder, and any other word is judged wrong, even a real answer.
        if(GameInfo._instance.isNoviceGuidance && isMoveHand)
        {
            if(selectedWordStr == noviceGuidanceWords[moveHandNum])
            {
                if(moveHandNum == 0)
                {
                    SelectedRightOrder(0);
                    colouredRibbonGo.SetActive(true);
                }
                else
                {
                    SelectedRightOrder(2);
                }
                StopMoveHand();
                HideNoviceGuidanceLine();
                isSelectedWrongOrder = false;
                
            }
        }
        else
        {
            for (int i = 0; i < GameInfo._instance.answerStrArr.Length; i++)    // 遍历已知单词
            {
                if (GameInfo._instance.answerStrArr[i] == selectedWordStr)  // 如果选中的块与已知的块相同
                {
                    // -1 from GetAnswerBlockArrListShowIndex means there is no answer block to
                    // show for the word, and the word is then handled like a repeat.
                    if (AnswerContainerController._instance.GetAnswerBlockArrListShowIndex(selectedWordStr) == -1)
                    {
                        blockIsMissing = true;
                    }

                    // Duplicate path: yellow line, yellow board and a shake of the matching
                    // answer. Nothing is scored and wordsNum is unchanged.
                    if (hasSelectedAnswerStrList.Contains(GameInfo._instance.answerStrArr[i])
                        || blockIsMissing)  // 如果存储已经正确选中的块组成的字符串列表已经有了此时新进选中的字符串或者有块缺失
                    {
                        isHasSelectedRightOrder = true; // 设置已经选顺序正确

                        //声音处理

                        AudioManager._instance.playSound(AudioAction.RepeatOrder);

                        DrawLine._instance.SetLineColor(LineColor.Yellow);  // 黄线
                        SelectedWordPopupController._instance.SetSelectedWordContainerImage(selectedWordPopupBgSprite[2]);    // 设置顺序 ture黄色底板
                        wrongOrderNum++;    // 选错的次数增加

                        AnswerContainerController._instance.SelectedAnswerBlockShake(selectedWordStr);  // 选对的单词块抖动

                    }
                    else
                    {
                        SelectedRightOrder(i); // 选择的是正确的
                    }


                    isSelectedWrongOrder = false;


                    // Returns at the first matching answer, so a word listed twice is judged only
                    // once.
                    return;
                }


            }
        }
        
        // 如果顺序选择错误--》这里判断选中的单词是未知词或者有重复选择的情况.
        if (isSelectedWrongOrder)
        {
            // 声音处理
            AudioManager._instance.playSound(AudioAction.WrongOrder);

            DrawLine._instance.SetLineColor(LineColor.Red);
            SelectedWordPopupController._instance.SetSelectedWordContainerImage(selectedWordPopupBgSprite[3]);
            // Every block in the swipe shakes, not only the wrong letters.
            for (int i = 0; i < selectedBlockTfList.Count; i++)
            {
                selectedBlockTfList[i].GetComponent<Animator>().SetTrigger("Shake");

            }
            wrongOrderNum++;
        }
    }
    #endregion

    #region 顺序正确处理
    /// <summary>
    /// 顺序正确处理
    /// </summary>
    /// <param name="i"></param>
    private void SelectedRightOrder(int i)
    {
        // Applies a hit. PVP adds to myScore, refreshes the score and sends the word to the
        // opponent before showing it. Both modes then show the answer with second argument 0,
        // where opponent hits use 1, record the word and set a green result.
        isRightOrder = true;    // 顺序选的对
        int letterNum = 0;    // 被选字母的数量
        // letterNum adds up the lengths of all answers before slot i. For answers "ME" and "PET" and i =
        // 2, letterNum = 5.
        for (int j = 0; j < i; j++)
        {
            letterNum += GameInfo._instance.answerStrArr[j].Length;
        }
        

        if(GameInfo._instance.gameType == GameType.BattleType)   // 如果是PVP模式
        {
            myScore++;
            SetScoreText(myScore, opponentScore);

            SendSelectedWordToOpponent();
            AnswerContainerController._instance.ShowAnswerBlock(selectedWordStr, 0); 
            
        }
        else
        {
            AnswerContainerController._instance.ShowAnswerBlock(selectedWordStr, 0);
        }


        // Recording the word here is what makes a later repeat, by either player, count as a
        // duplicate.
        hasSelectedAnswerStrList.Add(selectedWordStr);  // 已选单词容器集合中添加选中字符串

        //声音处理
        AudioManager._instance.playSound(AudioAction.RightOrder);

        DrawLine._instance.SetLineColor(LineColor.Green);   // 绿线
        SelectedWordPopupController._instance.SetSelectedWordContainerImage(selectedWordPopupBgSprite[1]);  // 设置顺序正确绿色底板

        // RightOrderHandler, which Update calls next, ends the round when this reaches zero.
        wordsNum--; // 准备选的总单词数减少
    }
    #endregion

    #region 对错处理
    /// <summary>
    /// 对错处理
    /// </summary>

    private void RightOrderHandler()
    {
        // Called after every hit, the player's own or the opponent's. Once wordsNum is 0 it
        // schedules CompletedLevelHandler: after 1 s in PVP, once the AI emoji coroutine is
        // stopped, and after 2 s otherwise.
        if (GameInfo._instance.gameType == GameType.BattleType)  // 如果是PVP模式
        {
            if (wordsNum == 0)
            {

                Debug.Log("--------对战结束-------");

                GameController._instance.StopSendEmojiByAICoroutine();  // ai发送emoji协程结束

                Invoke("CompletedLevelHandler", 1f);

            }
        }
        else
        {
            if (wordsNum == 0)  // 如果是关卡模式-》选择的总数为0，则本次结束
            {

                Invoke("CompletedLevelHandler", 2f);
            }
        }

        
    }
    #endregion

    #region 在章节关卡中正确选择
    /// <summary>
    /// 在章节关卡中正确选择
    /// </summary>
    public void CompletedLevelHandler()
    {
        // Settles the round. It awards experience, records before and after progress for the bars,
        // keeps counters in PlayerPrefs, picks the settlement panel and may schedule the rate
        // prompt. The opponent-leave quit button also calls it directly.
        GamePlayer gamePlayer;
        int expAdd = 0;

        // From here on, an opponent leaving is passed to SettlemenPanelController instead of
        // opening the in-game popup.
        GameInfo._instance.isInSettlemenPanel = true;

        if(GameInfo._instance.gameType == GameType.DailyChallenge)  // 如果是在daily 模式下
        {

            AudioManager._instance.playSound(AudioAction.SmallLevelCompleted);

            settlemenPanelGo.SetActive(true);
            gamePlayer = GameInfo._instance.gamePlayer;
            // The progress fraction is the experience gained in the current level divided by that
            // level's total. Before and after start out equal, so a replayed daily shows no
            // growth.
            playerOneProgressBarPercentBef = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
            playerOneProgressBarPercentAft = playerOneProgressBarPercentBef;
            playerOneLevelBef = gamePlayer.getLevel();
            playerOneLevelAft = gamePlayer.getLevel();
            
            // Experience and the pass record are given only on the first completion of this daily
            // level.
            if (!GameInfo._instance.dailyIsLevelCompleted)// 如果daily关卡没通关
            {
                isProgessAdd = true;
                DailyChallengeGetExp(); // 获取daily经验
                string dailyPassInfo = PlayerPrefs.GetString("dailyPassInfo");
                // dailyPassInfo is a comma-separated list of level strings. The first entry is
                // stored as it is, and later ones are merged by GetDailySaveStr.
                if (dailyPassInfo == string.Empty)
                {
                    PlayerPrefs.SetString("dailyPassInfo", GameInfo._instance.dailyLevelStr);
                }
                else
                {
                    PlayerPrefs.SetString("dailyPassInfo", GetDailySaveStr(GameInfo._instance.dailyLevelStr));
                }
                GameInfo._instance.dailyIsLevelCompleted = true;
                GameInfo._instance.dailyIsShowMedal = true;
            }
            SettlemenPanelController._instance.SettlemenPanelInit(SettlemenPanelType.DailyPanel);

            // Counts every completed daily, replays included; ShowRatePanel reads it.
            int dailyPlayNum = PlayerPrefs.GetInt("dailyPlayNum");
            dailyPlayNum++;
            PlayerPrefs.SetInt("dailyPlayNum", dailyPlayNum);

            // --------rate-------
            Invoke("ShowRatePanel", 4.6f);
            // --------rate-------


        }
        else
        {
            // Counts every finished battle, win or loss.
            GameInfo._instance.gamePlayer.totalNumber++;
            settlemenPanelGo.SetActive(true);
            
            if (NetWorkManager.IsGameFacebook)
            {
                // In IsGameFacebook games a friend record is stored under the challenger's id,
                // with false on a win and true otherwise.
                ulong otherUserId = NetWorkManager.Instance.cacheChallenge.challengePlayerId;
                if (myScore > pvpTotalScore / 2 || isWinBattle)
                {
                    GameInfo._instance.SaveFriendRecord(otherUserId, false);
                }
                else
                {
                    GameInfo._instance.SaveFriendRecord(otherUserId, true);
                }
            }
            

            gamePlayer = GameInfo._instance.gamePlayer;
            playerOneProgressBarPercentBef = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
            playerOneLevelBef = gamePlayer.getLevel();
            // With 9 answers and myScore 5, 5 > 4 is a win, so expAdd = 10 + 3 + 5 = 18.
            expAdd = GetExpByScore(myScore);

            GameInfo._instance.gamePlayer.exp += expAdd;
            GameInfo._instance.experienceNum = expAdd;

            // Level and fraction are read again after the experience is added, so the after values
            // reflect any level-up.
            playerOneProgressBarPercentAft = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
            playerOneLevelAft = gamePlayer.getLevel();

            // The opponent is chosen as in GameLayerInit, except that the guide branch also
            // requires the game not to be IsGameFacebook.
            if (GameInfo._instance.isNoviceGuidance && !NetWorkManager.IsGameFacebook)
            {
                gamePlayer = GameInfo._instance.playerList[0];
            }
            else if (NetWorkManager.IsPlayerHost)
            {
                gamePlayer = GameInfo._instance.playerList[1];
            }
            else
            {
                gamePlayer = GameInfo._instance.playerList[0];
            }
            
            playerTwoProgressBarPercentBef = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
            playerTwoLevelBef = gamePlayer.getLevel();
            // The opponent is credited with every answer we did not find, pvpTotalScore - myScore.
            // This includes words nobody claimed. isWinBattle is our win, so its bonus of 3 is
            // not the opponent's.
            gamePlayer.exp += GetExpByScore(pvpTotalScore - myScore) - (isWinBattle ? 3 : 0);
            playerTwoProgressBarPercentAft = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
            playerTwoLevelAft = gamePlayer.getLevel();

            isProgessAdd = true;

            // A win needs more than half the answers, by integer division, or isWinBattle. With 9
            // answers, 5 words win and 4 lose.
            if (myScore > pvpTotalScore / 2 || isWinBattle) // pvp中如果自己赢了（得分够了或者对手跑了）
            {
                GameInfo._instance.emojiType = EmojiType.WinLayer;  // 胜利时-》胜利界面的emoji

                // ----------------------sound handler----------------------
                AudioManager._instance.playSound(AudioAction.PVPWin);
                // -----------------------sound handler-----------------------

                GameInfo._instance.gamePlayer.winCount++;
                SettlemenPanelController._instance.SettlemenPanelInit(SettlemenPanelType.WinPanel);

                // Counts wins; ShowRatePanel tests it against the rate thresholds.
                int battleWinNum = PlayerPrefs.GetInt("battleWinNum");
                battleWinNum++;
                PlayerPrefs.SetInt("battleWinNum", battleWinNum);

                // --------rate-------
                Invoke("ShowRatePanel", 4.6f);
                // --------rate-------

            }
            else    // pvp中如果自己输了（得分不够或者自己跑了）
            { 
                GameInfo._instance.emojiType = EmojiType.LoseLayer; // 失败时-》失败界面的emoji

                // ----------------------sound handler----------------------
                AudioManager._instance.playSound(AudioAction.PVPLose);
                // -----------------------sound handler-----------------------

                SettlemenPanelController._instance.SettlemenPanelInit(SettlemenPanelType.LosePanel);
            }

            // Saves player data after both experience updates.
            PVPManager._instance.Save();

            // Only myScore is zeroed here; GameLayerInit zeroes both scores again when the next
            // PVP round starts.
            myScore = 0;

            GameController._instance.AIBugTest();
        }
        
        // The swipe state is reset last, so the line and popup from the winning word are cleared
        // under the panel. A swipe still held ends here too, as its trail is gone.
        isStartDrawLine = false;
        RevertToInitialState();
    }

    #endregion

    #region Daily挑战获取经验方法
    /// <summary>
    /// Daily挑战获取经验方法
    /// </summary>
    private void DailyChallengeGetExp()
    {
        // Fixed rewards by dailyLevelType: Easy 12, Medium 24, Hard 30. Any other string adds
        // nothing, but the after values and the save still run.
        if (GameInfo._instance.dailyLevelType == "Easy")
        {
            GameInfo._instance.gamePlayer.exp += 12f;
            GameInfo._instance.experienceNum = 12;
        }
        else if (GameInfo._instance.dailyLevelType == "Medium")
        {
            GameInfo._instance.gamePlayer.exp += 24f;
            GameInfo._instance.experienceNum = 24;
        }
        else if (GameInfo._instance.dailyLevelType == "Hard")
        {
            GameInfo._instance.gamePlayer.exp += 30f;
            GameInfo._instance.experienceNum = 30;
        }
        // These after values replace the copies that CompletedLevelHandler set equal to the before
        // values.
        GamePlayer gamePlayer = GameInfo._instance.gamePlayer;
        playerOneProgressBarPercentAft = (float)gamePlayer.getCurrentExpInThisLevel(gamePlayer.getLevel()) / (float)gamePlayer.getAllExpInThisLevel(gamePlayer.getLevel());
        playerOneLevelAft = gamePlayer.getLevel();
        PVPManager._instance.Save();
    }
    #endregion

    #region 模式
    /// <summary>
    /// 获取每次PVP对局之后的经验值
    /// </summary>
    /// <param name="myScore"></param>
    /// <returns></returns>
    private int GetExpByScore(int myScore)
    {
        // The result is a base of 10, plus 1 per word, plus 3 on a win. A 4-of-9 loss gives 10 + 4
        // = 14.
        int exp = 10;   // 初始经验值
        int expByLetter = 1;    // 单词字母会多得到的经验


        // The parameter myScore hides the field, so when CompletedLevelHandler passes
        // pvpTotalScore - myScore the threshold is tested against that count. With 9 answers and 4
        // found, 5 > 4 gives the opponent 10 + 3 + 5 = 18.
        if (myScore > pvpTotalScore / 2 || isWinBattle)
        {
            exp += 3 + myScore * expByLetter;
        }
        else
        {
            exp += myScore * expByLetter;
        }

        return exp;
    }
    #endregion

    #region Daily挑战get存储字符串方法
    /// <summary>
    /// Daily挑战get存储字符串方法
    /// </summary>
    /// <param name="dailyLevelStr"></param>
    /// <returns></returns>
    private string GetDailySaveStr(string dailyLevelStr)
    {
        // Rebuilds dailyPassInfo: an entry whose first three '_'-separated fields match
        // dailyLevelStr numerically is replaced in place, and dailyLevelStr is appended if none
        // matches. Stored "1_2_3_0,4_5_6_0" with new "4_5_6_1" gives "1_2_3_0,4_5_6_1". Every
        // entry needs at least three numeric fields, or int.Parse throws.
        string[] arr = dailyLevelStr.Split('_');
        string dailyPassInfo = PlayerPrefs.GetString("dailyPassInfo");
        string[] arrTemp = dailyPassInfo.Split(',');
        int arrTempLength = arrTemp.Length;
        string[] arr1;
        string returnStr = string.Empty;
        string tempStr = string.Empty;
        bool isHas = false;
        for (int i = 0; i < arrTempLength; i++)
        {
            arr1 = arrTemp[i].Split('_');
            // Fields are compared as numbers, so "01" and "1" match.
            if (int.Parse(arr1[0]) == int.Parse(arr[0]) && int.Parse(arr1[1]) == int.Parse(arr[1]) && int.Parse(arr1[2]) == int.Parse(arr[2]))
            {
                tempStr = dailyLevelStr;
                isHas = true;
            }
            else
            {
                tempStr = arrTemp[i];
            }
            if (returnStr == string.Empty)
            {
                returnStr = tempStr;
            }
            else
            {
                returnStr = returnStr + "," + tempStr;
            }
            
        }
        // The new level is appended only when no entry was replaced, so each level appears at most
        // once.
        if (!isHas)
        {
            if (returnStr == string.Empty)
            {
                returnStr = dailyLevelStr;
            }
            else
            {
                returnStr = returnStr + "," + dailyLevelStr;
            }
        }
        return returnStr;
    }
    #endregion

    #region 进入设置界面
    /// <summary>
    /// 进入设置界面
    /// </summary>
    public void OnSettingBtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        GameController._instance.TurnToSettingLayer();
    }
    #endregion
    
    //---------------------------划线轨迹处理相关代码---------------------------

    #region 划线容器中添加轨迹点
    /// <summary>
    /// 划线容器中添加轨迹点
    /// </summary>
    private void DrawLineHandler()
    {
        //1.获取鼠标坐标值
        mousePoint = Input.mousePosition;
        //2.鼠标坐标在画布上的比值
        mousePoint = new Vector3(mousePoint.x * ratio, mousePoint.y * ratio, mousePoint.z);
        //3.当前选择的最后一个定位点到鼠标的距离
        BezierControlPointArrHandler(mousePoint);
        // 计算pointListTemp的节点点数量
        pointListTempCount = pointListTemp.Count;
        // With two or more anchors the whole curve is rebuilt each frame: pointList is emptied and
        // refilled segment by segment between each pair of anchors, then the pointer point is
        // appended. With one anchor, pointList keeps that anchor and simply gains the pointer, a
        // straight segment.
        if (pointListTempCount >= 2)
        {
            //清除pointList中所有的追踪点（for循环每次只计算出【两个节点点之间】的追踪点，要在循环外才可讲所有的追踪节点点算出来）
            pointList.Clear();
            for (int i = 1; i < pointListTempCount; i++)
            {
                //获取【两个节点点之间】的追踪点
                bezierPointArrTemp = BezierUtils.GetBeizerList(pointListTemp[i - 1], bezierControlPointArr[i - 1], pointListTemp[i], 20);
                //遍历bezierPointArrTemp，并加pointList中
                for (int j = 0; j < bezierPointArrTemp.Length; j++)
                {
                    pointList.Add(bezierPointArrTemp[j]);
                }
            }
        }
        pointList.Add(mousePoint);  // 添加鼠标轨迹点
        lastPointIsMousePoint = true;
        DrawLine._instance.Draw(pointList);
    }

    /// <summary>
    /// 获取贝兹曲线控制点
    /// </summary>
    /// <param name="startPoint"></param>
    private void BezierControlPointArrHandler(Vector3 startPoint)
    {
        // Only the control point of the newest segment, the one ending at the last anchor, is
        // refreshed from the pointer; earlier ones keep the value from when their anchor was last.
        // With 3 anchors, slot 1 is written.
        int pointListTempCount = pointListTemp.Count;
        //如果节点点数量>=2， 则为划线计算曲线节点；防止连续点击到相同块的情况下出现划线突然断一段（清空）
        if (pointListTempCount >= 2)
        {
            bezierControlPointArr[pointListTempCount - 2] = GetBezierControlPoint(startPoint, pointListTemp[pointListTempCount - 1], 80);
        }
    }
    #endregion

    #region 获取贝兹曲线控制点
    /// <summary>
    /// 获取贝兹曲线控制点
    /// </summary>
    /// <param name="startPoint"></param>
    /// <param name="endPoint"></param>
    /// <param name="distance"></param>
    /// <returns></returns>
    private Vector3 GetBezierControlPoint(Vector3 startPoint, Vector3 endPoint, float distance)
    {
        // Finds the two points at the given distance from endPoint on the line through startPoint
        // and endPoint, and returns the one farther from startPoint, the point past endPoint on
        // the side away from the pointer.
        float k;
        // 创建2个位置不同Z轴相同的Vector3
        Vector3 v31 = new Vector3(0, 0, endPoint.z);
        Vector3 v32 = new Vector3(0, 0, endPoint.z);

        //如果endPoint.x == startPoint.x
        if (endPoint.x == startPoint.x)
        {
            v31.x = endPoint.x;
            v31.y = endPoint.y + distance;
            v32.x = endPoint.x;
            v32.y = endPoint.y - distance;
        }
        else if (endPoint.y == startPoint.y)
        {
            // Horizontal line: the candidates sit straight left and right of endPoint.
            v31.x = endPoint.x + distance;
            v31.y = endPoint.y;
            v32.x = endPoint.x - distance;
            v32.y = endPoint.y;
        }
        else
        {
            // With startPoint (0,0), endPoint (3,4) and distance 5: k = 4/3 and sqrt(1 + k²) =
            // 5/3, so the candidates are (6,8) and (0,0), and (6,8), the farther from startPoint,
            // is returned.
            k = (endPoint.y - startPoint.y) / (endPoint.x - startPoint.x);
            v31.x = endPoint.x + distance / Mathf.Sqrt(1 + k * k);
            v31.y = k * (v31.x - endPoint.x) + endPoint.y;

            v32.x = endPoint.x - distance / Mathf.Sqrt(1 + k * k);
            v32.y = k * (v32.x - endPoint.x) + endPoint.y;
        }

        float dis1 = Vector3.Distance(v31, startPoint); // v31到startPoint的距离
        float dis2 = Vector3.Distance(v32, startPoint); // v32到startPoint的距离

        return dis1 >= dis2 ? v31 : v32;
    }
    #endregion

    #region 返回按钮点击监听方法
    /// <summary>
    /// 返回按钮点击监听方法
    /// </summary>
    public void OnBackButtonClickListener()
    {
        // Daily rounds leave at once after ClearCache; PVP asks for confirmation through the quit
        // popup.
        AudioManager._instance.playSound(AudioAction.NormalButton);

        if(GameInfo._instance.gameType == GameType.DailyChallenge)
        {
            ClearCache();
            StartCoroutine(GameController._instance.TurnToHomeLayer());
        }
        else
        {
            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.GameLayerQuitPVP);
        }
        
    }
    #endregion
    //----------PopUp BtnListener-------------------
    #region popUp btn listener
    /// <summary>
    /// popUp btn listener
    /// </summary>
    public void OnPopUpPanelOkBtnClick()
    {
        // Quitting a battle still counts it as played and saves before leaving the network game;
        // no experience or win is recorded on this path.
        AudioManager._instance.playSound(AudioAction.NormalButton);

        GameInfo._instance.gamePlayer.totalNumber++;

        PVPManager._instance.Save();

        NetWorkManager.Instance.LeaveGame();
        popUpPanelGo.SetActive(false);
        ClearCache();
        StartCoroutine(GameController._instance.TurnToHomeLayer());
    }
    public void OnPopUpPanelCancelBtnClick()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        popUpPanelGo.SetActive(false);
    }
    #endregion

    #region 对手离开弹出框继续按钮点击监听
    /// <summary>
    /// 对手离开弹出框继续按钮点击监听
    /// </summary>
    public void OnOpponentLeavePopUpPanelContinueBtnClick()
    {
        // Continuing after the opponent leaves sets isWinBattle, so the round counts as a win when
        // it later completes.
        AudioManager._instance.playSound(AudioAction.NormalButton);

        opponentLeavePopUpPanelGo.SetActive(false);
        isWinBattle = true;

        
    }
    #endregion

    #region 对手离开弹出框退出按钮点击监听
    /// <summary>
    /// 对手离开弹出框退出按钮点击监听
    /// </summary>
    public void OnOpponentLeavePopUpPanelQuitBtnClick()
    {
        // Quitting after the opponent leaves settles the round at once, as a win.
        AudioManager._instance.playSound(AudioAction.NormalButton);
        opponentLeavePopUpPanelGo.SetActive(false);
        isWinBattle = true;
        CompletedLevelHandler();
    }
    #endregion
    //----------PopUp BtnListener-------------------

    #region 发送选择单词给对手
    /// <summary>
    /// 发送选择单词给对手
    /// </summary>
    public void SendSelectedWordToOpponent()
    {
        // Must run while selectedWordStr still holds the word, as it does inside
        // SelectedRightOrder before any revert.
        NetWorkData.WordrawEvent wordDraw = new NetWorkData.WordrawEvent();
        wordDraw.type = (int)GameMessageType.WORD;
        wordDraw.searchWord = selectedWordStr;
        NetWorkManager.Instance.SendNetMessage(wordDraw);
    }
    #endregion

    #region 对手选择单词处理
    /// <summary>
    /// 对手选择单词处理
    /// </summary>
    /// <param name="word"></param>
    public void OpponentSelectWordHandler(string word)
    {
        // Applies an opponent hit unless the word is already claimed or has no answer block to
        // show, the same test as the player's duplicate check. A word that is already claimed is
        // ignored and not scored.
        bool blockIsMissing = false;


        if (AnswerContainerController._instance.GetAnswerBlockArrListShowIndex(word) == -1)
        {
            blockIsMissing = true;
        }

        if (hasSelectedAnswerStrList.Contains(word) || blockIsMissing)    // 如果已经选择过的列表包含了选择的词
        {
            return;
        }

        hasSelectedAnswerStrList.Add(word);
        
        wordsNum--; // 待选择的单词减少
        opponentScore++;    // 对手得分
        SetScoreText(myScore, opponentScore);
        // ----------------------sound handler----------------------
        AudioManager._instance.playSound(AudioAction.OpponentRightOrder);
        AnswerContainerController._instance.ShowAnswerBlock(word, 1);

        // Goes through the same end check as the player's hits, so the opponent claiming the last
        // word also ends the round.
        RightOrderHandler();
        
    }
    #endregion

    #region 设置比分text
    /// <summary>
    /// 设置比分text
    /// </summary>
    public void SetScoreText(int myScore, int opponentScore)
    {
        // A running pulse is stopped before a new one starts, so only one coroutine changes the
        // scale at a time.
        StopCoroutine("ChangeScoreTextScale");
        scoreText.text = myScore + " : " + opponentScore;
        StartCoroutine("ChangeScoreTextScale");
    }

    /// <summary>
    /// Grows the text by 0.02 per frame until its x scale reaches 1.4, then shrinks it back and
    /// snaps it to exactly 1. From scale 1 that takes about 20 frames each way.
    /// </summary>
    IEnumerator ChangeScoreTextScale()
    {
        Transform scoreTextTf = scoreText.transform;

        Vector3 stepVector3 = new Vector3(0.02f, 0.02f);
        while (scoreTextTf.localScale.x < 1.4f)
        {
            scoreTextTf.localScale += stepVector3;
            yield return null;
        }
        while (scoreTextTf.localScale.x > 1f)
        {
            scoreTextTf.localScale -= stepVector3;
            yield return null;
        }
        scoreTextTf.localScale = new Vector3(1f, 1f, 1f);
    }
    #endregion

    //---------------------emoji--------------------
    #region emoji btn listener
    /// <summary>
    /// emoji btn listener
    /// </summary>
    public void OnEmoji0BtnClickListener()
    {
        // Sends the emoji to the opponent, then shows it locally on the active screen: through the
        // win or lose panel's controller after settlement, or in this screen's own dialog during
        // play. Handlers 1 to 3 repeat this with their own index and event names.
        AudioManager._instance.playSound(AudioAction.NormalButton);

        NetWorkData.WordrawEvent wordDraw = new NetWorkData.WordrawEvent();
        wordDraw.type = (int)GameMessageType.EMOJI_0;
        NetWorkManager.Instance.SendNetMessage(wordDraw);
        if(GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(0);
        }
        else if(GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(0);
        }
        else
        {
            // Stops a pending close so the new emoji stays on screen for its full time before
            // closing.
            StopCoroutine("CloseMyEmojiDialog");
            OpenMyEmojiDialog(0);
        }

        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emoji_smile);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emoji_smile");
    }

    /// <summary>
    /// Same flow as emoji 0, with index 1.
    /// </summary>
    public void OnEmoji1BtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        NetWorkData.WordrawEvent wordDraw = new NetWorkData.WordrawEvent();
        wordDraw.type = (int)GameMessageType.EMOJI_1;
        NetWorkManager.Instance.SendNetMessage(wordDraw);
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(1);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(1);
        }
        else
        {
            StopCoroutine("CloseMyEmojiDialog");
            OpenMyEmojiDialog(1);
        }

        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emoji_glasses);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emoji_glasses");
    }

    public void OnEmoji2BtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        NetWorkData.WordrawEvent wordDraw = new NetWorkData.WordrawEvent();
        wordDraw.type = (int)GameMessageType.EMOJI_2;
        NetWorkManager.Instance.SendNetMessage(wordDraw);
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(2);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(2);
        }
        else
        {
            StopCoroutine("CloseMyEmojiDialog");
            OpenMyEmojiDialog(2);
        }

        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emoji_cry);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emoji_cry");
    }

    public void OnEmoji3BtnClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        NetWorkData.WordrawEvent wordDraw = new NetWorkData.WordrawEvent();
        wordDraw.type = (int)GameMessageType.EMOJI_3;
        NetWorkManager.Instance.SendNetMessage(wordDraw);
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(3);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseMyEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenMyEmojiDialog(3);
        }
        else
        {
            StopCoroutine("CloseMyEmojiDialog");
            OpenMyEmojiDialog(3);
        }

        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emoji_angry);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emoji_angry");
    }
    #endregion

    #region open my emoji dialog
    /// <summary>
    /// open my emoji dialog
    /// </summary>
    /// <param name="index"></param>
    private void OpenMyEmojiDialog(int index)
    {
        // Deactivating, resetting to emojiPositionY and reactivating restarts the dialog from its
        // rest position even if an earlier one was mid-animation.
        myEmojiImage.sprite = emojiSpriteArr[index];
        myEmojiDialogGo.SetActive(false);
        myEmojiDialogGo.transform.localPosition = new Vector3(myEmojiDialogGo.transform.localPosition.x, emojiPositionY);
        myEmojiDialogAnimator.SetTrigger("in");
        myEmojiDialogGo.SetActive(true);
        StartCoroutine("CloseMyEmojiDialog");


        // Toggles the emoji picker, which closes it if it is open, and also sends the
        // Emojibtn_game events.
        OnEmojiButtonClickListener();
    }

    /// <summary>
    /// The dialog stays visible for 1 s, then the out animation gets 0.5 s before the dialog is
    /// hidden and its position reset.
    /// </summary>
    IEnumerator CloseMyEmojiDialog()
    {
        yield return new WaitForSeconds(1f);
        myEmojiDialogAnimator.SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        myEmojiDialogGo.SetActive(false);
        myEmojiDialogGo.transform.localPosition = new Vector3(myEmojiDialogGo.transform.localPosition.x, emojiPositionY);
    }
    #endregion

    #region receive emoji 0 from opponent
    /// <summary>
    /// receive emoji 0 from opponent
    /// </summary>
    public void ReceiveEmoji0FromOpponent()
    {
        // Same routing as sending an emoji, without any network message or events.
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(0);
        }
        else if(GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(0);
        }
        else
        {
            StopCoroutine("CloseOpponentEmojiDialog");
            OpenOpponentEmojiDialog(0);
        }
        
    }
    #endregion

    #region receive emoji 1 from opponent
    /// <summary>
    /// receive emoji 1 from opponent
    /// </summary>
    public void ReceiveEmoji1FromOpponent()
    {
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(1);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(1);
        }
        else
        {
            StopCoroutine("CloseOpponentEmojiDialog");
            OpenOpponentEmojiDialog(1);
        }
        
    }
    #endregion

    #region receive emoji 2 from opponent
    /// <summary>
    /// receive emoji 2 from opponent
    /// </summary>
    public void ReceiveEmoji2FromOpponent()
    {
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(2);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(2);
        }
        else
        {
            StopCoroutine("CloseOpponentEmojiDialog");
            OpenOpponentEmojiDialog(2);
        }
        
    }
    #endregion

    #region receive emoji 3 from opponent
    /// <summary>
    /// receive emoji 3 from opponent
    /// </summary>
    public void ReceiveEmoji3FromOpponent()
    {
        if (GameInfo._instance.emojiType == EmojiType.WinLayer)
        {
            winPanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            winPanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(3);
        }
        else if (GameInfo._instance.emojiType == EmojiType.LoseLayer)
        {
            losePanelGo.GetComponent<SettlemenProgressBarController>().StopCloseOpponentEmojiDialogCoroutine();
            losePanelGo.GetComponent<SettlemenProgressBarController>().OpenOpponentEmojiDialog(3);
        }
        else
        {
            StopCoroutine("CloseOpponentEmojiDialog");
            OpenOpponentEmojiDialog(3);
        }
        
    }
    #endregion

    #region show opponent emoji
    /// <summary>
    /// show opponent emoji
    /// </summary>
    /// <param name="index"></param>
    public void ShowOpponentEmoji(int index)
    {
        // Indexes outside 0 to 3 are ignored.
        switch (index)
        {
            case 0:
                ReceiveEmoji0FromOpponent();
                break;
            case 1:
                ReceiveEmoji1FromOpponent();
                break;
            case 2:
                ReceiveEmoji2FromOpponent();
                break;
            case 3:
                ReceiveEmoji3FromOpponent();
                break;
        }
    }
    #endregion

    #region open opponent emoji dialog
    /// <summary>
    /// open opponent emoji dialog
    /// </summary>
    /// <param name="index"></param>
    private void OpenOpponentEmojiDialog(int index)
    {
        // Restarts the opponent's dialog the same way OpenMyEmojiDialog restarts the player's.
        opponentEmojiImage.sprite = emojiSpriteArr[index];
        opponentEmojiDialogGo.SetActive(false);
        opponentEmojiDialogGo.transform.localPosition = new Vector3(opponentEmojiDialogGo.transform.localPosition.x, emojiPositionY);
        opponentEmojiDialogAnimator.SetTrigger("in");
        opponentEmojiDialogGo.SetActive(true);
        StartCoroutine("CloseOpponentEmojiDialog");

    }

    IEnumerator CloseOpponentEmojiDialog()
    {
        yield return new WaitForSeconds(1f);
        opponentEmojiDialogAnimator.SetTrigger("out");
        yield return new WaitForSeconds(0.5f);
        opponentEmojiDialogGo.SetActive(false);
        opponentEmojiDialogGo.transform.localPosition = new Vector3(opponentEmojiDialogGo.transform.localPosition.x, emojiPositionY);
    }
    #endregion

    #region pvp opponent leave response
    /// <summary>
    /// pvp opponent leave response
    /// </summary>
    /// <param name="type"></param>
    /// <param name="isSuccessful"></param>
    private void OnResponse(NetWorkManager.ResponseType type, bool isSuccessful)
    {
        // Reacts to the opponent leaving only while this screen is current in a battle. During
        // settlement the panel controller handles it; otherwise a popup may open and
        // isOpponentLeft is set.
        switch (type)
        {
            case NetWorkManager.ResponseType.MATCH:
                break;
            case NetWorkManager.ResponseType.OTHER_LEAVE:
                //确保在GameLayer界面
                if (GameInfo._instance.currentLayer == CurrentLayer.GameLayer && GameInfo._instance.gameType == GameType.BattleType)
                {
                    if (GameInfo._instance.isInSettlemenPanel)
                    {
                        SettlemenPanelController._instance.OpponentLeftHandler();
                    }
                    else
                    {
                        // IsGameFacebook games always show the popup. Others show it when
                        // Random.Range(0, 100), an integer from 0 to 99, is at most
                        // opponentLeaveOnlineParam, so a value of 49 shows it half the time.
                        if (NetWorkManager.IsGameFacebook || Random.Range(0, 100) <= GameInfo._instance.opponentLeaveOnlineParam)
                        {
                            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.GameLayerOpponentLeave);
                        }
                        GameInfo._instance.isOpponentLeft = true;
                    }
                    
                }
                break;
            // Same as OTHER_LEAVE but with the lost-connection popup, plus a Disconnect event that
            // is sent whatever screen is current.
            case NetWorkManager.ResponseType.OTHER_LEAVE_LOSED_CONNECTION:
                //确保在GameLayer界面
                if (GameInfo._instance.currentLayer == CurrentLayer.GameLayer && GameInfo._instance.gameType == GameType.BattleType)
                {
                    if (GameInfo._instance.isInSettlemenPanel)
                    {
                        SettlemenPanelController._instance.OpponentLeftHandler();
                    }
                    else
                    {
                        if (NetWorkManager.IsGameFacebook || Random.Range(0, 100) <= GameInfo._instance.opponentLeaveOnlineParam)
                        {
                            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.GameLayerOpponentLosedConnection);
                        }
                        GameInfo._instance.isOpponentLeft = true;
                    }
                    
                }

                //----新加adjust数据统计----

                string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Disconnect);
                if (adjustEventKey != string.Empty)
                {
                    PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
                }
                PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Disconnect");
                //----新加adjust数据统计----

                break;
            default:
                break;
        }
    }
    #endregion

    #region on emojiButton click listener
    /// <summary>
    /// on emojiButton click listener
    /// </summary>
    public void OnEmojiButtonClickListener()
    {
        // Toggles the picker and keeps isEmojiPopUpActive in step with its active state.
        emojiPopUpGo.SetActive(!isEmojiPopUpActive);
        isEmojiPopUpActive = !isEmojiPopUpActive;


        string adjustEventKey = PluginUtils.GetAdjustEventKey(AdjustEventKey.Emojibtn_game);
        if (adjustEventKey != string.Empty)
        {
            PluginUtils.PluginTask(PluginTaskType.SendAdjustEvent, adjustEventKey);
        }
        PluginUtils.PluginTask(PluginTaskType.SendDesignEvent, "Emojibtn_game");
    }
    #endregion


    #region bg clicked, close emojiPopUpGo
    /// <summary>
    /// bg clicked, close emojiPopUpGo
    /// </summary>
    public void OnBgClickListener()
    {
        // A background click only closes an open picker and never opens one.
        if (isEmojiPopUpActive)
        {
            emojiPopUpGo.SetActive(false);
            isEmojiPopUpActive = false;
        }

    }
    #endregion

    #region CloseAnimator
    /// <summary>
    /// CloseAnimator
    /// </summary>
    public void CloseAnimator()
    {
        animator.enabled = false;
    }
    #endregion

    #region 展示推荐评价弹框
    /// <summary>
    /// 展示推荐评价弹框
    /// </summary>
    private void ShowRatePanel()
    {
        // Decides whether to show the rate prompt after a completed round; after a daily round it
        // shows the dailyover interstitial instead when the prompt did not open.
        bool isCloseDailyScene = false;
        if (!GameInfo._instance.isNeverRate)// 如果不是永不再次提示
        {
            int laterRateNumTemp;
            if (GameInfo._instance.gameType == GameType.BattleType)
            {
                // 获取battleLaterRateNum次数
                laterRateNumTemp = PlayerPrefs.GetInt("battleLaterRateNum");
                // The deferral count read from PlayerPrefs gates the prompt while it does not
                // exceed the length of laterRateOLConfigNumArr. At 0 the first-time threshold is
                // used; otherwise entry count - 1 is.
                if (laterRateNumTemp <= GameInfo._instance.laterRateOLConfigNumArr.Length)
                {
                    int battleWinNum = PlayerPrefs.GetInt("battleWinNum");
                    int configNumShow;
                    if(laterRateNumTemp == 0)
                    {
                        configNumShow = GameInfo._instance.winRateOLConfigNum;// 第一次出现PVP挑战后评价弹框
                    }
                    else
                    {
                        configNumShow = GameInfo._instance.laterRateOLConfigNumArr[laterRateNumTemp - 1];
                    }
                    // The prompt shows when battleWinNum is a multiple of the threshold: with a
                    // threshold of 3 it appears on wins 3, 6 and 9.
                    if (battleWinNum % configNumShow == 0)
                    {
                        ratePanelGo.SetActive(true);
                        ratePanelGo.GetComponent<RatePanelController>().PanelInit();
                    }
                }
                
            }
            else
            {
                laterRateNumTemp = PlayerPrefs.GetInt("dailyLaterRateNum");
                if (laterRateNumTemp <= GameInfo._instance.laterRateOLConfigNumArr.Length)
                {
                    int dailyPlayNum = PlayerPrefs.GetInt("dailyPlayNum");
                    int configNumShow;
                    if (laterRateNumTemp == 0)
                    {
                        configNumShow = GameInfo._instance.dailyRateOLConfigNum;
                    }
                    else
                    {
                        configNumShow = GameInfo._instance.laterRateOLConfigNumArr[laterRateNumTemp - 1];
                    }
                    if (dailyPlayNum % configNumShow == 0)
                    {
                        ratePanelGo.SetActive(true);
                        ratePanelGo.GetComponent<RatePanelController>().PanelInit();
                        isCloseDailyScene = true;
                    }
                }
            }
        }
        // The interstitial follows daily rounds only, and only when the rate prompt did not open;
        // players who chose never to rate still see it.
        if(GameInfo._instance.gameType == GameType.DailyChallenge)
        {
            if (!isCloseDailyScene)
            {
                ShowDailyOverInterstitial();
            }
        }


    }
    #endregion

    #region 展示daily中插屏广告
    /// <summary>
    /// 展示daily中插屏广告
    /// </summary>
    private void ShowDailyOverInterstitial()
    {
        PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "dailyover");
    }
    #endregion
}
