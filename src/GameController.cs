/*
 * Drives the app's screen flow and match setup. Start wires up the network login and leaderboard
 * callbacks and then logs in automatically. Full-screen layers are swapped by activating the new
 * one, setting its sibling order, waiting for layout and then hiding whichever layer GameInfo
 * records as current before updating currentLayer. The Android back key and the back button route
 * through that same layer state, closing the newest open panel first. In battle mode, if no real
 * opponent arrives in time, coroutines build a fake opponent and then pick answer words on a
 * level-based timer. Leaderboard pages arrive as callbacks and are added to per-dimension lists
 * that the rank layer reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using PVPSdk.Leaderboards;
using UnityEngine;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other scripts can reach this controller from their Start methods onward; if
	/// several instances exist, the one whose Awake ran last wins.
	/// </summary>
	public static GameController _instance;
	public GameObject homeLayerGo;
	public GameObject matchLayerGo;
	public GameObject dailyChallengeLayerGo;
	public GameObject gameLayerGo;
	public GameObject rankLayerGo;
	public GameObject inviteFriendsLayerGo;
	public GameObject profileLayerGo;
	public GameObject settingLayerGo;
	public GameObject howToPlayLayerGo;
	public HowToPlayLayerController howToPlayLayerController;

    /// <summary>
    /// The root RectTransform, fetched in Start and handed to GameLayerInit each time the game
    /// layer opens.
    /// </summary>
    RectTransform rectTf;

    /// <summary>
    /// While false, TurnOnAI builds a fake opponent when its wait ends; the back button and
    /// TurnOnAI itself set it to true, and TurnToMatchLayer clears it before each real matching
    /// request.
    /// </summary>
    public bool stopAIMatching;

	/// <summary>
	/// Read by AutoDetermineWordByAI only after its wait, so setting it false lets the pending step
	/// finish its wait and then end the word-picking chain.
	/// </summary>
	public bool isAutoDetermineWordByAI = false;

	//HomeLayer TopNavigationBar Facebook Button
	public GameObject homeFacebookBtnGo;
	//WinLayer TopNavigationBar Facebook Button
	public GameObject winFacebookBtnGo;
	//LostLayer TopNavigationBar Facebook Button
	public GameObject lostFacebookBtnGo;
	//ProfileLayer TopNavigationBar Facebook Button
	public GameObject profileFacebookBtnGo;
	//SettingLayer TopNavigationBar Facebook Button
	public GameObject settingFacebookBtnGo;

    [HideInInspector]
    private PanelController panelControllerTemp;

    /// <summary>
    /// Guards against repeated back presses while a layer transition coroutine is running; it is
    /// cleared at the end of TurnToHomeLayer and TurnToDailyChallengeLayer, or at once in branches
    /// that start no transition.
    /// </summary>
    private bool isHasClickBackButton;

    //HomeLayer network state images
    public Transform wifiCircleImageTf;
    public Transform wifiCloseImageTf;
    public Transform wifiImageTf;

    /// <summary>
    /// Seconds spent offline while the home layer is shown; RefreshWifi cycles it from 0 to 10 and
    /// back.
    /// </summary>
    private float waitTimeWifi;

    private bool isShowFacebookBtn = true;

    /// <summary>
    /// Leaderboard rows for the rank layer; the world and country lists grow page by page, while
    /// the friends list is rebuilt on each update.
    /// </summary>
    public List<LeaderboardMemberinfo> worldInfoList = new List<LeaderboardMemberinfo>();
    public List<LeaderboardMemberinfo> friendInfoList = new List<LeaderboardMemberinfo>();
    public List<LeaderboardMemberinfo> countryInfoList = new List<LeaderboardMemberinfo>();

    //All Open Panel List
    [HideInInspector]
    public List<PanelController> panelControllerList = new List<PanelController>();

	private void Awake()
	{
		_instance = this;
	}

	// Use this for initialization
	void Start() {
        rectTf = transform.GetComponent<RectTransform>();
        // Both handlers are added in Start, so login responses and leaderboard updates reach this
        // controller only after Start has run.
        NetWorkManager.Instance.onResponse += OnLoginResponse;
        NetWorkManager.Instance.onUpdateLeaderboard += OnUpdateLeaderboard;

        // Init runs first, so the Facebook helper and the locally saved GameInfo are ready before
        // the login request goes out; a successful login response later reloads GameInfo from the
        // network.
        Init();

        //auto login
        AutoLogin();

		PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);

       }

	// Update is called once per frame
	void Update() {
        //check the android backbutton
        if (Application.platform == RuntimePlatform.Android)
        {
            // In Unity, the Android system back key arrives as KeyCode.Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (panelControllerList.Count > 0)
                {
                    // The newest panel is closed first, so repeated back presses unwind panels in
                    // reverse order of opening before any layer changes.
                    panelControllerTemp = panelControllerList[panelControllerList.Count - 1];
                    panelControllerTemp.OnCloseButtonClickListener();

                    // The panel may already have removed itself while closing; this removes it
                    // only if it is still listed.
                    if (panelControllerList.Contains(panelControllerTemp))
                    {
                        panelControllerList.Remove(panelControllerTemp);
                    }
                }
                else
                {
                    OnBackBtnClickListener();
                }
            }
        }

        // The wifi indicator updates only on the home layer, so waitTimeWifi stays frozen while
        // other layers are shown.
        if (GameInfo._instance.currentLayer == CurrentLayer.HomeLayer)
        {
            RefreshWifi();
        }
	} 

    //show the network state on the HomeLayer
    private void RefreshWifi()
    {
        // Shows as offline when the device reports no reachability or when the PVP connection is
        // down, even if the device itself is online.
        if (Application.internetReachability == NetworkReachability.NotReachable || !NetWorkManager.IsConnectPVP)
        {
            waitTimeWifi += Time.deltaTime;

            // Offline cycle: for the first 4 seconds a spinner turns at 500 degrees per second,
            // from 4 to 10 seconds the closed icon shows, then the timer resets. For example, at 5
            // accumulated seconds the closed icon is shown.
            if (waitTimeWifi < 4f)
            {
                wifiCircleImageTf.gameObject.SetActive(true);
                wifiImageTf.gameObject.SetActive(true);
                wifiCloseImageTf.gameObject.SetActive(false);
                wifiCircleImageTf.Rotate(new Vector3(0f, 0f, -500f * Time.deltaTime));
            }
            else if (waitTimeWifi < 10f)
            {
                wifiCircleImageTf.gameObject.SetActive(false);
                wifiImageTf.gameObject.SetActive(true);
                wifiCloseImageTf.gameObject.SetActive(true);
            }
            else
            {
                // The reset frame leaves the icons unchanged; the spinner starts again on the next
                // frame.
                waitTimeWifi = 0f;
            }
        }
        else
        {
            // Resetting on reconnect makes the next outage start again with the spinner rather
            // than partway through the cycle.
            waitTimeWifi = 0f;
            wifiCircleImageTf.gameObject.SetActive(false);
            wifiCloseImageTf.gameObject.SetActive(false);
            wifiImageTf.gameObject.SetActive(false);
        }
    }

    private void Init()
    {
        //Facebook Init
        FBHelper.Init();

		GameInfo._instance.ReadFromLocal();
    }

    //Turn to HomeLayer
    public void StartCoroutineHomeLayer()
    {
        // A wrapper so UI events, which cannot start coroutines themselves, can trigger the
        // transition.
        StartCoroutine(TurnToHomeLayer());
    }
    /// <summary>
    /// currentLayer still names the outgoing layer until after the wait, which is how the code
    /// below knows which layer to hide.
    /// </summary>
    public IEnumerator TurnToHomeLayer()
    {
        homeLayerGo.SetActive(true);
		// Moving the incoming layer to sibling index 4 sets its draw order among its siblings
		// before the outgoing layer is hidden.
		homeLayerGo.transform.SetSiblingIndex(4);
        HomeLayerController._instance.HameLayerInit();

        //wait panel to be anchor to the right position by layout
        yield return new WaitForSeconds(0.6f);

        if (GameInfo._instance.currentLayer==CurrentLayer.GameLayer)
        {
			gameLayerGo.SetActive(false);
			// Leaving a game ends its friend challenge; a rematch before this still reads it.
			NetWorkManager.Instance.ResetChallenge();

			// The interstitial is shown only when leaving a battle game, not a daily challenge
			// game.
			if (GameInfo._instance.gameType == GameType.BattleType)
			{
				PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "backmain");
			}
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.DailyChallengeLayer)
        {
            dailyChallengeLayerGo.SetActive(false);
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.InviteFriendsLayer)
        {
            inviteFriendsLayerGo.SetActive(false);
        }
        else if (GameInfo._instance.currentLayer==CurrentLayer.MatchLayer)
        {
            matchLayerGo.SetActive(false);

            // Leaving the match layer always shows the interstitial, whether or not an opponent
            // was found.
            PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "backmain");
        }

        GameInfo._instance.currentLayer = CurrentLayer.HomeLayer;

        // Releases the back-button guard set in OnBackBtnClickListener now that the transition is
        // complete.
        isHasClickBackButton = false;

		PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);
    }
    

    //Turn to DailyChallengeLayer
    public void StartCoroutineDailyChallenge()
    {
        StartCoroutine(TurnToDailyChallengeLayer());
    }
    /// <summary>
    /// Sets gameType to DailyChallenge, and the back handler reads it to send a game started from
    /// here back to this layer.
    /// </summary>
    public IEnumerator TurnToDailyChallengeLayer()
    {
        dailyChallengeLayerGo.SetActive(true);
		dailyChallengeLayerGo.transform.SetSiblingIndex(4);
        DailyChallengeLayerController._instance.DailyChallengeLayerInit();


        //wait panel to be anchor to the right position by layout
        yield return new WaitForSeconds(0.7f);


        if (GameInfo._instance.currentLayer==CurrentLayer.HomeLayer)
        {
            homeLayerGo.SetActive(false);
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.GameLayer)
        {
            gameLayerGo.SetActive(false);
        }

        GameInfo._instance.gameType = GameType.DailyChallenge;
        GameInfo._instance.currentLayer = CurrentLayer.DailyChallengeLayer;

        isHasClickBackButton = false;

		PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);
    }

    //Turn to GameLayer
    public void StartCoroutineGameLayer()
    {
        StartCoroutine(TurnToGameLayer());
    }
    /// <summary>
    /// gameType is left as set by the match or daily challenge layer; the back handler reads it
    /// while this layer is open.
    /// </summary>
    public IEnumerator TurnToGameLayer()
    {
		// Closes the waiting popup first, so it does not stay over the game layer.
		if(PopUpPanelController._instance.isShowWaittingPanel){
			PopUpPanelController._instance.OnBackBtnClick();
		}

        gameLayerGo.SetActive(true);
		gameLayerGo.transform.SetSiblingIndex(4);
        GameLayerController._instance.GameLayerInit(rectTf,false);

        //wait panel to be anchor to the right position by layout
        yield return new WaitForSeconds(0.7f);

        if (GameInfo._instance.currentLayer==CurrentLayer.DailyChallengeLayer)
        {
            dailyChallengeLayerGo.SetActive(false);
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.MatchLayer)
        {
            matchLayerGo.SetActive(false);
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.InviteFriendsLayer)
        {
            inviteFriendsLayerGo.SetActive(false);
        }
        

        GameInfo._instance.currentLayer = CurrentLayer.GameLayer;

		PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);

    }

    //Turn to MatchLayer
    public void StartCoroutineMatchLayer()
    {
        StartCoroutine(TurnToMatchLayer());
    }
    public IEnumerator TurnToMatchLayer()
    {
		// Unlike the other transitions, the sibling index is set here before the layer is
		// activated.
		matchLayerGo.transform.SetSiblingIndex(4);
        matchLayerGo.SetActive(true);

        //no novice guidance, match a real player
        if (!GameInfo._instance.isNoviceGuidance)
        {
            // Cleared before the request: a real player found during the wait below sets it to
            // true, so the AI opponent does not take over once a real player is found.
            stopAIMatching = false;
            NetWorkManager.Instance.EventMatchingGame(111);  
        }

        // MatchLayerInit runs after the matching request, so a response can arrive before the
        // layer has been initialised.
        MatchLayerController._instance.MatchLayerInit();

        //wait panel to be anchor to the right position by layout
        yield return new WaitForSeconds(0.7f);

        if (GameInfo._instance.currentLayer==CurrentLayer.HomeLayer)
        {
            homeLayerGo.SetActive(false);
        }
        else if(GameInfo._instance.currentLayer==CurrentLayer.GameLayer)
        {
            gameLayerGo.SetActive(false);
        }


		// gameType and currentLayer are set only after the wait, so a back press during the wait
		// still sees the previous layer.
		GameInfo._instance.gameType = GameType.BattleType;
		GameInfo._instance.currentLayer = CurrentLayer.MatchLayer;

        // The AI coroutines are started by name because StopCoroutine with a string can stop only
        // coroutines started with a string; the back button relies on that.
        if (GameInfo._instance.isNoviceGuidance)
        {
            StartCoroutine("TurnOnNoviceGuidanceAI");
        }
        else
        {
            StartCoroutine("TurnOnAI");
        }

		   

		PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);
    }

    //Turn to InviteFriendsLayer
    public IEnumerator TurnToInviteFriendsLayer()
    {

        // loginType 1 is set for non-Facebook logins in OnLoginResponse; in that case only a
        // Facebook login is started here, and the invite layer does not open.
        if (GameInfo._instance.loginType == 1)
        {
            FBHelper.LoginIn((isSuc,msg) =>
            {
                if (isSuc && FBHelper.GetCurAccessToken() != null)
                {
                    Dictionary<string, object> fbDict = Json.Deserialize(msg) as Dictionary<string, object>;
                    // The expiration timestamp is read from the login message JSON as a string and
                    // parsed to a long; a missing key or a non-numeric value throws inside this
                    // callback before the network login call.
                    long expirationTimestamp = long.Parse((string)fbDict["expiration_timestamp"]);
                    NetWorkManager.Instance.EventLoginFacebook(FBHelper.GetCurAccessToken().TokenString, expirationTimestamp);
                }
            });

            
        }
        else
        {
            inviteFriendsLayerGo.transform.SetSiblingIndex(4);
            inviteFriendsLayerGo.SetActive(true);
            InviteFriendsLayerController._instance.InviteFriendLayerInit();

            //wait panel to be anchor to the right position by layout
            yield return new WaitForSeconds(0.7f);

            homeLayerGo.SetActive(false);

            GameInfo._instance.currentLayer = CurrentLayer.InviteFriendsLayer;
	       
            // This layer hides the banner, while home, daily challenge, game and match show it.
            PluginUtils.PluginTask(PluginTaskType.HideBanner, string.Empty);
        }
        
    }

    //Turn to RankLayer
    public void TurnToRankLayer()
    {
        // The rank, profile and setting layers open over the current one without changing
        // currentLayer, so the back handler's layer branches still act on the layer underneath.
        rankLayerGo.SetActive(true);
        RankLayerController._instance.RankLayerInit();

        PluginUtils.PluginTask(PluginTaskType.HideBanner, string.Empty);
    }

    //Turn to ProfileLayer
    public void TurnToProfileLayer()
    {
        profileLayerGo.SetActive(true);
        ProfileLayerController._instance.ProfileLayerInit();
    }

    //Turn to SettingLayer
    public void TurnToSettingLayer()
    {
        settingLayerGo.SetActive(true);
        SettingLayerController._instance.SettingLayerInit();
    }

    //BackButton Click with Android System
    public void OnBackBtnClickListener()
    {
        // Ignores presses while a transition started by an earlier press is still running.
        if(isHasClickBackButton)
        {
            return;
        }

        isHasClickBackButton = true;
        AudioManager._instance.playSound(AudioAction.NormalButton);

        //from DailyChallengeLayer to HomeLayer
        if(GameInfo._instance.currentLayer==CurrentLayer.DailyChallengeLayer)
        {
            StartCoroutine(TurnToHomeLayer());
        }
        //from InviteFriendsLayer to HomeLayer
        else if(GameInfo._instance.currentLayer==CurrentLayer.InviteFriendsLayer)
        {
            StartCoroutine(TurnToHomeLayer());
        }
        //from matchLayer to HomeLayer
        else if(GameInfo._instance.currentLayer==CurrentLayer.MatchLayer)
        {
            // Leaving the match layer cancels everything matching started: background music, the
            // server matching request and game, the PVPManager flag, and the pending AI opponent,
            // so no fake opponent appears on the home layer.
            AudioManager._instance.audioSourceBg.Stop();
            NetWorkManager.Instance.EventStopMatchingGame();

            NetWorkManager.Instance.LeaveGame();

            PVPManager._instance.stopMatching = true;
            
            //stop AI matching
            stopAIMatching = true;
            StopCoroutine("TurnOnAI");
            // The novice AI coroutine runs only in novice guidance mode, so it is stopped only in
            // that case.
            if(GameInfo._instance.isNoviceGuidance)
            {
                StopCoroutine("TurnOnNoviceGuidanceAI");
            }

            StartCoroutine(TurnToHomeLayer());
        }
        //from GameLayer to ? Layer
        else if(GameInfo._instance.currentLayer==CurrentLayer.GameLayer)
        {
            // A daily challenge game returns straight to its layer. Any other game shows a quit
            // confirmation popup instead, and the guard is released at once because no transition
            // coroutine was started.
            if(GameInfo._instance.gameType==GameType.DailyChallenge)
            {
                GameLayerController._instance.ClearCache();
                StartCoroutine(TurnToDailyChallengeLayer());
                PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "dailyback");
            }
            else
            {
                PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.GameLayerQuitPVP);
                isHasClickBackButton = false;
            }
        }
        //from HomeLayer to quit Game
        else if(GameInfo._instance.currentLayer==CurrentLayer.HomeLayer)
        {
			// On the home layer, the back action is passed to the platform plugin.
			PluginUtils.PluginTask(PluginTaskType.OnBackPressed, string.Empty);

            isHasClickBackButton = false;
        }
        else
        {
            // Layers with no back action release the guard straight away, so later presses are not
            // blocked.
            isHasClickBackButton = false;
        }
    }

    //Turn to HowToPlayPanel
    public void OnHowToPlayButtonClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);

        howToPlayLayerGo.SetActive(true);
        howToPlayLayerController.PanelInit();
    }

    //Facebook Login
    public void OnFacebookBtnClickListener()
    {
        FBHelper.LoginIn((isSuc,msg) =>
        {
            if (isSuc && FBHelper.GetCurAccessToken() != null)
            {
				Dictionary<string, object> fbDict = Json.Deserialize(msg) as Dictionary<string, object>;
				long expirationTimestamp = long.Parse((string)fbDict["expiration_timestamp"]);
                NetWorkManager.Instance.EventLoginFacebook(FBHelper.GetCurAccessToken().TokenString, expirationTimestamp);
            }
        });
    }

    //login response handler
    private void OnLoginResponse(NetWorkManager.ResponseType type, bool isSuccess)
    {
        // Only LOGIN responses are handled here, but the home layer is refreshed after every
        // response type.
        if(type== NetWorkManager.ResponseType.LOGIN)
        {
            if (!isSuccess)
            {
                //continue AutoLogin
                AutoLogin();
            }
            else
            {
                // loginType becomes 2 for a Facebook login and 1 otherwise;
                // TurnToInviteFriendsLayer checks for 1 to decide whether a Facebook login is
                // needed first.
                if(NetWorkManager.GetPlayer().loginType==PVPSdk.PVP.LoginType.Facebook)
                {
                    GameInfo._instance.loginType = 2;
                    GameInfo._instance.ReadFromNet();
                    isShowFacebookBtn = false;
                    CloseFacebookBtn();
                }
                else
                {
                    GameInfo._instance.loginType = 1;
                    //read data from Net
                    GameInfo._instance.ReadFromNet();
                }

                PVPManager._instance.Save();

                
            }

        }

        HomeLayerController._instance.HameLayerInit();
    }

    private void AutoLogin()
    {
        // An empty or missing stored "infos" string means there is no saved session, so a fresh
        // login is sent; otherwise an auto-login is sent.
        if (string.IsNullOrEmpty(PlayerPrefsManager.GetStringData("infos")))
            NetWorkManager.Instance.EventLogin();
        else
            NetWorkManager.Instance.EventAutoLogin();
    }

    //according the level num to get waittime
    private float GetAIWaitTime(int levelNum)
    {
        // Returns a random wait between midTime - offset and midTime + offset seconds. For
        // example, level 12 gives offset 4 and midTime 13, so 9 to 17 s; level 60 gives offset 2
        // and midTime 5, so 3 to 7 s. Level 1 falls outside the first offset range and gets offset
        // 2.
        int midTime = 0;
        int waitOffsetTime = 0;

        if(levelNum>1 && levelNum<31)
        {
            waitOffsetTime = 4;
        }
        else if(levelNum>30 && levelNum<41)
        {
            waitOffsetTime = 3;
        }
        else
        {
            waitOffsetTime = 2;
        }

        if(levelNum<6)
        {
            midTime = 15;
        }
        else if(levelNum<10)
        {
            midTime = 14;
        }
        else if(levelNum<15)
        {
            midTime = 13;
        }
        else if(levelNum<21)
        {
            midTime = 12;
        }
        else if(levelNum<26)
        {
            midTime = 11;
        }
        else if(levelNum<31)
        {
            midTime = 10;
        }
        else if(levelNum<36)
        {
            midTime = 9;
        }
        else if(levelNum<41)
        {
            midTime = 8;
        }
        else if(levelNum<46)
        {
            midTime = 7;
        }
        else if(levelNum<51)
        {
            midTime = 6;
        }
        else
        {
            midTime = 5;
        }

        float time = UnityEngine.Random.Range((float)(midTime - waitOffsetTime), (float)(midTime + waitOffsetTime));

        return time;
    }

    /// <summary>
    /// Sets the flag before starting, because the chain checks it after each wait.
    /// </summary>
    public void StartAutoDetermineWordByAICoroutine()
    {
        isAutoDetermineWordByAI = true;
        StartCoroutine("AutoDetermineWordByAI");
    }

	//AI Determine Word
	private IEnumerator AutoDetermineWordByAI()
	{
		//wait time according the player's level 
		float waitTime = 0;
		// The wait depends on the local player's level, so higher-level players face a faster AI
		// opponent.
		int levelNum = GameInfo._instance.gamePlayer.getLevel();

        //according the level num to get waittime
        waitTime = GetAIWaitTime(levelNum);
		

		yield return new WaitForSeconds(waitTime);


        if(isAutoDetermineWordByAI)
        {
            string tempStr = string.Empty;

			// The integer overload of Random.Range excludes its maximum, so the index stays within
			// answerStrArr.
			int tempIndex = UnityEngine.Random.Range(0, GameInfo._instance.answerStrArr.Length);

			tempStr = GameInfo._instance.answerStrArr[tempIndex];


			// Keeps drawing until the word is neither already taken nor missing from the answer
			// container (index -1). It stops once the container is empty, so it cannot loop
			// forever, and in that case the last word drawn is used.
			while (GameLayerController._instance.hasSelectedAnswerStrList.Contains(tempStr) 
					|| AnswerContainerController._instance.GetAnswerBlockArrListShowIndex(tempStr) == -1) {
				
				tempIndex = UnityEngine.Random.Range(0, GameInfo._instance.answerStrArr.Length);
				tempStr = GameInfo._instance.answerStrArr[tempIndex];

                if(AnswerContainerController._instance.answerBlockArrList.Count<=0)
                {
                    break;
                }
			}

            GameLayerController._instance.OpponentSelectWordHandler(tempStr);

			//send emoji randomly
			float sendEmojiRandomInt = UnityEngine.Random.Range(0, 10);

			if (sendEmojiRandomInt >= 7 && AnswerContainerController._instance.answerBlockArrList.Count>1) {
				StartCoroutine("SendEmojiByAI");
			}

			// The chain restarts itself by name while answer blocks remain, so each word gets a
			// new level-based wait, and StopCoroutine("AutoDetermineWordByAI") can end the whole
			// chain.
			if(AnswerContainerController._instance.answerBlockArrList.Count>0)
			StartCoroutine("AutoDetermineWordByAI");
            
        }   
	}

	public void StopSendEmojiByAICoroutine()
	{
		StopCoroutine("SendEmojiByAI");
	}

	public void StartSendEmojiByAICoroutine()
	{
		StartCoroutine("SendEmojiByAI");
	}

	//AI Send emoji
	private IEnumerator SendEmojiByAI()
	{
		// Waits 1 to 3 seconds, then shows one of emoji indices 0 to 3, since the integer overload
		// excludes 4.
		float waitTime = UnityEngine.Random.Range(1f,3f);

		yield return new WaitForSeconds(waitTime);

		int emojiIndex = UnityEngine.Random.Range(0, 4);

		GameLayerController._instance.ShowOpponentEmoji(emojiIndex);
	}

    /// <summary>
    /// Starts the chain without setting isAutoDetermineWordByAI, so it picks words only if the flag
    /// is already true.
    /// </summary>
    public void AIBugTest()
    {
        StartCoroutine("AutoDetermineWordByAI");
    }

    //Turn on AI
    IEnumerator TurnOnAI()
    {
        // A real match has 11 to 15 seconds to set stopAIMatching before the fake opponent takes
        // over.
        float waitTime = UnityEngine.Random.Range(11f, 15f);
        yield return new WaitForSeconds(waitTime);

        if (!stopAIMatching)
        {
            // The server matching is cancelled and the game data cleared before the two players
            // are added; index 0 is always the opponent and index 1 the local player, which
            // requires the list to be empty here.
            NetWorkManager.Instance.EventStopMatchingGame();
            NetWorkManager.Instance.EventClearGameData();

            GameInfo._instance.playerList.Add(new GamePlayer());
            GameInfo._instance.playerList.Add(new GamePlayer());

            //this is yourself info
            GameInfo._instance.playerList[1].name = GameInfo._instance.gamePlayer.name;
            GameInfo._instance.playerList[1].imgUrl = GameInfo._instance.gamePlayer.imgUrl;
            GameInfo._instance.playerList[1].exp = GameInfo._instance.gamePlayer.exp;
            GameInfo._instance.playerList[1].country = GameInfo._instance.gamePlayer.country;

            //this is opponent info
            GameInfo._instance.playerList[0].name = GameInfo._instance.GetAIName();
            GameInfo._instance.playerList[0].country = GameInfo._instance.GetAICountry();
            GameInfo._instance.playerList[0].isAI = true;

            //randomly choose AI avatar from the 2 List -- FBAvatarNameList and GuestAvatarNameList
            int tempPossibility = UnityEngine.Random.Range(0, 2);
            if (tempPossibility == 1)
            {
                GameInfo._instance.playerList[0].imgUrl = GameInfo._instance.GuestAvatarNameList[UnityEngine.Random.Range(0, GameInfo._instance.GuestAvatarNameList.Count)];
            }
            else
            {
                GameInfo._instance.playerList[0].imgUrl = GameInfo._instance.FBAvatarNameList[UnityEngine.Random.Range(0, GameInfo._instance.FBAvatarNameList.Count)];
            }

            // The AI's exp is the player's exp plus a random offset of up to three times the exp
            // span of the player's level, clamped at 0. For example, with a span of 100 and exp
            // 150, the offset is between -300 and 299, giving AI exp from 0 after clamping up to
            // 449.
            int playerLevelExp = GameInfo._instance.gamePlayer.getAllExpInThisLevel(GameInfo._instance.gamePlayer.getLevel());
            int tempAIExp = UnityEngine.Random.Range(-playerLevelExp * 3, playerLevelExp * 3);

            tempAIExp = (int)GameInfo._instance.gamePlayer.exp + tempAIExp;
            if (tempAIExp < 0)
            {
                tempAIExp = 0;
            }

            GameInfo._instance.playerList[0].exp = tempAIExp;

            //trigger MatchComplete event
            if (NetWorkManager.Instance.onMatchComplete != null)
            {
                NetWorkManager.Instance.onMatchComplete();
            }

            MatchLayerController._instance.PlayerTwoInit(GameInfo._instance.playerList);

            //set pvp's choose word list
            int seed = PVPManager._instance.GetRandSeed();
            string battleLevelDataStr = GameData.GetBattleLevelData(seed);

            //create pvp answerStr randomly
            string battleAnswerStr = GameData.GetPVPAnswerStrArr(GameInfo._instance.answerStrArr);
            PVPManager._instance.SetPVPAnswerStrArr(battleAnswerStr);

            PVPManager._instance.InitBattleGameLayer(battleLevelDataStr);

            //auto Determine word by AI
            // The last game's chain may still be waiting to take a word; one AI plays a game.
            StopCoroutine("AutoDetermineWordByAI");
            isAutoDetermineWordByAI = true;
            StartCoroutine("AutoDetermineWordByAI");

            Debug.Log("开启AI");

            // Marks AI matching as done, the same state the back button leaves.
            stopAIMatching = true;
        }
    }

    //Turn on Novice Guidance AI
    IEnumerator TurnOnNoviceGuidanceAI()
    {
        // The novice opponent appears after 3 to 4 seconds with no stop check, since no server
        // matching was requested. It uses a fixed robot identity with 0 exp, and it does not start
        // the word-picking chain here.
        float waitTime = UnityEngine.Random.Range(3f,4f);
        yield return new WaitForSeconds(waitTime);

        NetWorkManager.Instance.EventClearGameData();

        GameInfo._instance.playerList.Add(new GamePlayer());
        GameInfo._instance.playerList.Add(new GamePlayer());

        //this is yourself info
        GameInfo._instance.playerList[1].name = GameInfo._instance.gamePlayer.name;
        GameInfo._instance.playerList[1].imgUrl = GameInfo._instance.gamePlayer.imgUrl;
        GameInfo._instance.playerList[1].exp = GameInfo._instance.gamePlayer.exp;
        GameInfo._instance.playerList[1].country = GameInfo._instance.gamePlayer.country;

        //this is opponent info
        GameInfo._instance.playerList[0].name = "Robot" ;
        GameInfo._instance.playerList[0].country = GameInfo._instance.GetAICountry();
        GameInfo._instance.playerList[0].isAI = true;

        GameInfo._instance.playerList[0].imgUrl = "Robot";

        GameInfo._instance.playerList[0].exp = 0;

        MatchLayerController._instance.PlayerTwoInit(GameInfo._instance.playerList);

        //set pvp's choose word list
        int seed = PVPManager._instance.GetRandSeed();
        string battleLevelDataStr = GameData.GetBattleLevelData(seed);

        //create pvp answerStr randomly
        string battleAnswerStr = GameData.GetPVPAnswerStrArr(GameInfo._instance.answerStrArr);
        PVPManager._instance.SetPVPAnswerStrArr(battleAnswerStr);

        PVPManager._instance.InitBattleGameLayer(battleLevelDataStr);
    }

    //update leaderboard info,push to the rankLayer's scrollview
    private void OnUpdateLeaderboard(LeaderboardData lbInfos)
    {
		// x holds the list size before this page, so each row's expected rank is x + i + 1.
		int x;
        //World-Wide ranking
        if (lbInfos.meta.spatialDimension==SpatialDimension.World)
        {
			//find the best rank
			int bestRankIndex=PlayerPrefs.GetInt("bestWorldwideRank");

			x = worldInfoList.Count;

            for (int i = 0; i < lbInfos.list.Count; i++)
            {
                if (lbInfos.list[i].playerId == GameInfo._instance.gamePlayer.id)
                {
                    RankLayerController._instance.SetOwnItemUi(lbInfos.list[i]);
                    // The player's own row is listed only when its order equals its place in the
                    // list (x + i + 1); otherwise only the own-item UI shows it.
                    if (lbInfos.list[i].order == x + i + 1)
                    {
                        worldInfoList.Add(lbInfos.list[i]);
                    }

					//find the best rank
					if(bestRankIndex==0)
					{
						bestRankIndex = (int)lbInfos.list[i].order;
					}else if(bestRankIndex>(int)lbInfos.list[i].order)
					{
						bestRankIndex = (int)lbInfos.list[i].order;
					}

					PlayerPrefs.SetInt("bestWorldwideRank",bestRankIndex);
                }
                else
                {
                    worldInfoList.Add(lbInfos.list[i]);
                }
            }

			//upadte scrollview when more data popup
			if(worldInfoList.Count>x){
				RankLayerController._instance.worldScrollRect.maxIndex = -1;
				RankLayerController._instance.StopRollWaitImageTf(RankType.World);
			}

			// The next page offset is kept for the rank layer's next request.
			RankLayerController._instance.worldNextIndex = lbInfos.nextOffset;
            RankLayerController._instance.OpenWorldScrollViewGo();
        }
        //Friends ranking
        else if (lbInfos.meta.spatialDimension==SpatialDimension.Friends)
        {
            // The friends list is replaced on each update instead of added to, so the player's own
            // row is compared with i + 1 alone.
            friendInfoList.Clear();

            for (int i = 0; i < lbInfos.list.Count; i++)
            {
                if (lbInfos.list[i].playerId == GameInfo._instance.gamePlayer.id)
                {
                    RankLayerController._instance.SetOwnItemUi(lbInfos.list[i]);
                    if (lbInfos.list[i].order == i + 1)
                    {
                        friendInfoList.Add(lbInfos.list[i]);
                    }

                }
                else
                {
                    friendInfoList.Add(lbInfos.list[i]);
                }
            }

            RankLayerController._instance.OpenFriendScrollViewGo();
        }
        //Country ranking
        else if (lbInfos.meta.spatialDimension==SpatialDimension.Country)
        {
			//find the best rank
			int bestRankIndex=PlayerPrefs.GetInt("bestCountryRank");

			x = countryInfoList.Count;
            for (int i = 0; i < lbInfos.list.Count; i++)
            {
                if (lbInfos.list[i].playerId == GameInfo._instance.gamePlayer.id)
                {
                    RankLayerController._instance.SetOwnItemUi(lbInfos.list[i]);
                    if (lbInfos.list[i].order == x + i + 1)
                    {
                        countryInfoList.Add(lbInfos.list[i]);
                    }

					//find the best rank
					if(bestRankIndex==0)
					{
						bestRankIndex = (int)lbInfos.list[i].order;
					}else if(bestRankIndex>(int)lbInfos.list[i].order)
					{
						bestRankIndex = (int)lbInfos.list[i].order;
					}

					PlayerPrefs.SetInt("bestCountryRank",bestRankIndex);
                }
                else
                {
                    countryInfoList.Add(lbInfos.list[i]);
                }
            }

			//upadte scrollview when more data popup
			if(countryInfoList.Count>x){
				RankLayerController._instance.countryScrollRect.maxIndex = -1;
				RankLayerController._instance.StopRollWaitImageTf(RankType.Country);
			}

			// Stores the next page offset, the same way the world branch does.
			RankLayerController._instance.countryNextIndex = lbInfos.nextOffset;
            RankLayerController._instance.OpenCountryScrollViewGo();
        }
    }

    //Hide All Facebook Btn
    private void CloseFacebookBtn()
    {
        // Hides every Facebook login button once the player is logged in through Facebook.
        homeFacebookBtnGo.SetActive(false);
        winFacebookBtnGo.SetActive(false);
        lostFacebookBtnGo.SetActive(false);
        profileFacebookBtnGo.SetActive(false);
        settingFacebookBtnGo.SetActive(false);
    }

    #region private Btn Event
    //contactUsBtn Onclick
    public void OnContactUsButtonClicklistener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        // Passes the support address to the platform plugin's email action.
        PluginUtils.PluginTask(PluginTaskType.SendEmail,"support@feedback.example");

    }

    //rateBtn Onclick
    public void OnRateButtonClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        // Passes the app's store page to the plugin's rating action.
        PluginUtils.PluginTask(PluginTaskType.RateUs,"https://play.google.com/store/apps/details?id=com.example.puzzleapp");
    }

    //shareBtn Onclick
    public void OnShareButtonClickListener()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        // Shares the text held in GameInfo.shareStr through the platform plugin.
        PluginUtils.PluginTask(PluginTaskType.Share,GameInfo._instance.shareStr);
    }

    #endregion
}
