/*
 * Drives the end-of-match result screen: SettlemenPanelInit picks the win, lose or daily
 * sub-panel, fills it with the players' icons, names, flags, levels and score, and decides whether
 * a rematch is offered. Button handlers and three network rematch events (request, agree, refuse)
 * all end in the Close coroutine, whose integer argument selects the next layer once the exit
 * animation has played. Rematch data is shared through GameInfo: SetPVPLevelData splits the level
 * string into letterStr and answerStrArr, and each side writes the opponent's exp into playerList.
 * The panelTypte value set at init must stay unchanged until Close runs, because Close reads it to
 * pick the animator.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettlemenPanelController : PanelController {
	public static SettlemenPanelController _instance;

	public GameObject winPanelGo;
	public GameObject losePanelGo;
	public GameObject dailyPanelGo;
	public Animator animator;

	public Image winPlayerOneIconImage;
	public Text winPlayerOneLevelText;
	public Text winPlayerOneNameText;
	public Image winPlayerOneNationFlagImage;

	public Image winPlayerTwoIconImage;
	public Text winPlayerTwoLevelText;
	public Text winPlayerTwoNameText;
	public Image winPlayerTwoNationFlagImage;

	public Image losePlayerOneIconImage;
	public Text losePlayerOneLevelText;
	public Text losePlayerOneNameText;
	public Image losePlayerOneNationFlagImage;

	public Image losePlayerTwoIconImage;
	public Text losePlayerTwoLevelText;
	public Text losePlayerTwoNameText;
	public Image losePlayerTwoNationFlagImage;

	public Image dailyPlayerOneIconImage;
	public Text dailyPlayerOneLevelText;
	public Text dailyPlayerOneNameText;
	public Image dailyPlayerOneNationFlagImage;

	public GameObject rematchPanel;
	public Text rematchText;
	public GameObject rematchFeedBackPanel;
	public Text rematchFeedBackText;

	public Text winScoreText;
	public Text loseScoreText;

	[HideInInspector]
	public SettlemenPanelType panelTypte;

	public Animator winPanelAnimator;
	public Animator losePanelAnimator;
	public Animator dailyPanelAnimator;

	public Image winPlayerOneLevelProgessBarImage;
	public Image winPlayerTwoLevelProgessBarImage;
	public Image losePlayerOneLevelProgessBarImage;
	public Image losePlayerTwoLevelProgessBarImage;
	public Image dailyPlayerOneLevelProgessBarImage;

	/// <summary>
	/// Two anchors for each rematch button: Facebook games, which hide the new-opponent button, use
	/// the second one and all other games use the first.
	/// </summary>
	public Transform winRematchPosTf1;
	public Transform winRematchPosTf2;
	public Transform loseRematchPosTf1;
	public Transform loseRematchPosTf2;
	public Transform winRematchBtnTf;
	public Transform loseRematchBtnTf;

	public GameObject winNewOpponentBtnGo;
	public GameObject loseNewOpponentBtnGo;

	public Text winExpText;
	public Text loseExpText;
	public Text dailyExpText;

	public GameObject winLeftImageGo;
	public GameObject loseLeftImageGo;
	public GameObject maskImageGo;


	void Awake(){
		_instance = this;

		// The handlers are attached in Awake, which Unity runs when the object is first activated,
		// so these events have no handler here before that.
		NetWorkManager.Instance.onRematchEvent += OnRematchEvent;
		NetWorkManager.Instance.onRematchAgreeEvent += OnRematchAgreeEvent;
		NetWorkManager.Instance.onRematchAgarnstEvent += OnRematchAgarnstEvent;
	}

	/// <summary>
	/// Used when no rematch is possible: hides the rematch button on both the win and lose panels
	/// and shows their opponent-left images instead.
	/// </summary>
	public void OpponentLeftHandler(){
		
		winRematchBtnTf.gameObject.SetActive (false);
		loseRematchBtnTf.gameObject.SetActive (false);
		winLeftImageGo.SetActive (true);
		loseLeftImageGo.SetActive (true);
	}

	public void SettlemenPanelInit(SettlemenPanelType type){
		panelTypte = type;
		// A bot game is handled like an opponent who has left, so the rematch buttons start out
		// hidden against a bot.
		if (GameInfo._instance.isOpponentLeft || NetWorkManager.IsGameBot) {
			OpponentLeftHandler ();
		} else {
			winRematchBtnTf.gameObject.SetActive (true);
			loseRematchBtnTf.gameObject.SetActive (true);
			winLeftImageGo.SetActive (false);
			loseLeftImageGo.SetActive (false);
		}

		if (type == SettlemenPanelType.WinPanel) {
			winPanelGo.SetActive (true);
			losePanelGo.SetActive (false);
			dailyPanelGo.SetActive (false);
			winPanelAnimator.enabled = true;
			winExpText.text = "EXP + " + GameInfo._instance.experienceNum;
			// Outside novice guidance the mask is hidden at once; during guidance it stays up
			// until SettlemenNoviceGuidance runs.
			if (!GameInfo._instance.isNoviceGuidance) {
				maskImageGo.SetActive (false);
			}
			Invoke ("SettlemenNoviceGuidance",5);//试玩五秒后立即消失

			// Facebook games drop the new-opponent button and move the rematch button to the
			// second anchor.
			if (NetWorkManager.IsGameFacebook) {
				winRematchBtnTf.position = winRematchPosTf2.position;
				winNewOpponentBtnGo.SetActive (false);
			} else {
				winRematchBtnTf.position = winRematchPosTf1.position;
				winNewOpponentBtnGo.SetActive (true);
			}

			PVPManager._instance.SetPVPUI (GameInfo._instance.gamePlayer, winPlayerOneIconImage, null, winPlayerOneNameText, winPlayerOneNationFlagImage);
			// Level and bar fill come from GameLayerController's stored values rather than from
			// the player record; SetPVPUI is given null for the level text here.
			winPlayerOneLevelText.text = GameLayerController._instance.playerOneLevelBef + "";
			winPlayerOneLevelProgessBarImage.fillAmount = GameLayerController._instance.playerOneProgressBarPercentBef;

			// Chooses the opponent entry: playerList[1] when this client is host and playerList[0]
			// otherwise, except that a non-Facebook game under novice guidance always uses
			// playerList[0].
			if (GameInfo._instance.isNoviceGuidance && !NetWorkManager.IsGameFacebook) {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [0], winPlayerTwoIconImage, null, winPlayerTwoNameText, winPlayerTwoNationFlagImage);
			} else if (NetWorkManager.IsPlayerHost) {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [1], winPlayerTwoIconImage, null, winPlayerTwoNameText, winPlayerTwoNationFlagImage);
			} else {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [0], winPlayerTwoIconImage, null, winPlayerTwoNameText, winPlayerTwoNationFlagImage);
			}
			winPlayerTwoLevelText.text = GameLayerController._instance.playerTwoLevelBef + "";
			winPlayerTwoLevelProgessBarImage.fillAmount = GameLayerController._instance.playerTwoProgressBarPercentBef;

			// Copies the score exactly as it is shown in the game layer's text.
			winScoreText.text = GameLayerController._instance.scoreText.text;
		} else if (type == SettlemenPanelType.LosePanel) {
			winPanelGo.SetActive (false);
			losePanelGo.SetActive (true);
			dailyPanelGo.SetActive (false);
			losePanelAnimator.enabled = true;
			loseExpText.text = "EXP + " + GameInfo._instance.experienceNum;

			if (NetWorkManager.IsGameFacebook) {
				loseRematchBtnTf.position = loseRematchPosTf2.position;
				loseNewOpponentBtnGo.SetActive (false);
			} else {
				loseRematchBtnTf.position = loseRematchPosTf1.position;
				loseNewOpponentBtnGo.SetActive (true);
			}

			// Unlike the win branch, the level text is passed to SetPVPUI, and the next line then
			// sets it to playerOneLevelBef.
			PVPManager._instance.SetPVPUI (GameInfo._instance.gamePlayer, losePlayerOneIconImage, losePlayerOneLevelText, losePlayerOneNameText, losePlayerOneNationFlagImage);
			losePlayerOneLevelText.text = GameLayerController._instance.playerOneLevelBef + "";
			losePlayerOneLevelProgessBarImage.fillAmount = GameLayerController._instance.playerOneProgressBarPercentBef;

			if (GameInfo._instance.isNoviceGuidance && !NetWorkManager.IsGameFacebook) {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [0], losePlayerTwoIconImage, null, losePlayerTwoNameText, losePlayerTwoNationFlagImage);
			} else if (NetWorkManager.IsPlayerHost) {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [1], losePlayerTwoIconImage, null, losePlayerTwoNameText, losePlayerTwoNationFlagImage);
			} else {
				PVPManager._instance.SetPVPUI (GameInfo._instance.playerList [0], losePlayerTwoIconImage, null, losePlayerTwoNameText, losePlayerTwoNationFlagImage);
			}
			losePlayerTwoLevelText.text = GameLayerController._instance.playerTwoLevelBef + "";
			losePlayerTwoLevelProgessBarImage.fillAmount = GameLayerController._instance.playerTwoProgressBarPercentBef;

			loseScoreText.text = GameLayerController._instance.scoreText.text;
		} else {
			winPanelGo.SetActive (false);
			losePanelGo.SetActive (false);
			dailyPanelGo.SetActive (true);
			dailyPanelAnimator.enabled = true;
			dailyExpText.text = "EXP + " + GameInfo._instance.experienceNum;

			PVPManager._instance.SetPVPUI (GameInfo._instance.gamePlayer, dailyPlayerOneIconImage, null, dailyPlayerOneNameText, dailyPlayerOneNationFlagImage);
			PVPManager._instance.SetPVPExpImage (GameInfo._instance.gamePlayer, dailyPlayerOneLevelProgessBarImage);
			dailyPlayerOneLevelText.text = GameLayerController._instance.playerOneLevelBef + "";
			dailyPlayerOneLevelProgessBarImage.fillAmount = GameLayerController._instance.playerOneProgressBarPercentBef;
		}
		// The base panel setup runs last, after the chosen sub-panel has been activated.
		PanelInit ();
	}
	/// <summary>
	/// Invoked by name five seconds after a win panel opens. During novice guidance it shows the
	/// mask, clears the flag and stores playTime as 1 in PlayerPrefs; outside guidance it does
	/// nothing.
	/// </summary>
	private void SettlemenNoviceGuidance(){
		if (GameInfo._instance.isNoviceGuidance) {
			maskImageGo.SetActive (true);
			GameInfo._instance.isNoviceGuidance = false;
			PlayerPrefs.SetInt ("playTime",1);
		}

	}
	/// <summary>
	/// Leaves the network game and returns home through Close(0); hadClickCloseButton makes a
	/// repeated click return early until Close resets the flag.
	/// </summary>
	public override void OnCloseButtonClickListener (){
		if (hadClickCloseButton) {
			return;
		}
		hadClickCloseButton = true;
		AudioManager._instance.playSound (AudioAction.NormalButton);

		GameLayerController._instance.ClearCache ();
		NetWorkManager.Instance.LeaveGame ();

		StartCoroutine (Close (0));
	}

	/// <summary>
	/// Goes to the daily challenge through Close(1) and, unlike the close button, does not call
	/// LeaveGame.
	/// </summary>
	public void OnNextButtonClickListener(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		GameLayerController._instance.ClearCache ();
		StartCoroutine (Close (1));
	}

	/// <summary>
	/// Lets other code close the panel with the same type codes that Close uses.
	/// </summary>
	public void StartCloseCoroutine(int type){
		StartCoroutine (Close (type));
	}

	/// <summary>
	/// Type codes: 0 home, 1 daily challenge, 2 match layer, 3 game layer; any other value only
	/// hides the panel after the animation.
	/// </summary>
	IEnumerator Close(int type){
		hadClickCloseButton = false;

		if (panelTypte == SettlemenPanelType.WinPanel) {
			winPanelAnimator.enabled = true;
			winPanelAnimator.SetTrigger ("out");

			// In bot games the AI emoji coroutine is stopped as the panel leaves.
			if (NetWorkManager.IsGameBot) {
				GameController._instance.StopSendEmojiByAICoroutine ();
			}
		} else if (panelTypte == SettlemenPanelType.LosePanel) {
			losePanelAnimator.enabled = true;
			losePanelAnimator.SetTrigger ("out");

			if (NetWorkManager.IsGameBot) {
				GameController._instance.StopSendEmojiByAICoroutine ();
			}
		} else {
			dailyPanelAnimator.enabled = true;
			dailyPanelAnimator.SetTrigger ("out");
		}
		// The main animator plays its out trigger alongside the sub-panel's animator.
		animator.SetTrigger ("out");

		// The 0.7 seconds of scaled time let the out animations play before the panel is removed
		// and the next layer starts.
		yield return new WaitForSeconds(0.7f);



		// The panel is removed from the controller list before the next layer's coroutine is
		// started.
		GameController._instance.panelControllerList.Remove (this);
		if (type == 0) {
			GameController._instance.StartCoroutineHomeLayer ();
		} else if (type == 1) {
			GameController._instance.StartCoroutineDailyChallenge ();
		} else if (type == 2) {
			GameController._instance.StartCoroutineMatchLayer ();
		} else if (type == 3) {
			GameController._instance.StartCoroutineGameLayer ();
		}

		// The flag is cleared and the object deactivated only after the next layer has been
		// started.
		GameInfo._instance.isInSettlemenPanel = false;
		transform.gameObject.SetActive (false);
	}

	public void OnRematchButtonClickListener(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		// Against a bot no message is sent; the feedback popup is shown locally.
		if (NetWorkManager.IsGameBot) {
			GameController._instance.StopSendEmojiByAICoroutine ();
			PopUpPanelController._instance.PopUpPanelInit (PopUpPanelType.SettlementRematchFeedBack);
		} else {
			NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent ();
			message.type = (int)GameMessageType.REMATCH;


			// A fresh seed builds the new board string, which is applied locally as well as sent,
			// so both players get the same letters and answers.
			int randSeed = PVPManager._instance.GetRandSeed ();
			message.battleLevelData = GameData.GetBattleLevelData (randSeed);
			SetPVPLevelData (message.battleLevelData);

			// Must come after SetPVPLevelData, because it reads the answerStrArr that call has
			// just replaced; swapping them would send the previous match's answers.
			message.battleLevelDataShow = GameData.GetPVPAnswerStrArr (GameInfo._instance.answerStrArr);
			PVPManager._instance.SetPVPAnswerStrArr (message.battleLevelDataShow);
			message.exp = (int)GameInfo._instance.gamePlayer.exp;
			NetWorkManager.Instance.SendNetMessage (message);
		}
	}

	/// <summary>
	/// Calls LeaveGame, then after a 0.2 second wait starts a new match search through Close(2)
	/// with matchType set to 1.
	/// </summary>
	public void OnNewOpponentButtonClickListener(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		NetWorkManager.Instance.LeaveGame ();
		StartCoroutine (DoStartMatch ());
	}
	protected IEnumerator DoStartMatch(){
		yield return new WaitForSeconds (0.2f);
		Debug.Log ("房间已退出，准备重新加入");

		StartMatch ();
	}
	protected void StartMatch(){
		GameInfo._instance.matchType = 1;
		GameLayerController._instance.ClearCache ();
		StartCoroutine (Close (2));
	}

	/// <summary>
	/// The opponent has asked for a rematch: the popup is shown and the opponent's board string is
	/// applied, so this side builds the same level.
	/// </summary>
	protected void OnRematchEvent(NetWorkData.WordrawEvent message){
		PopUpPanelController._instance.PopUpPanelInit (PopUpPanelType.SettlementRematch);

		SetPVPLevelData (message.battleLevelData);
		// The opponent's exp goes into playerList[0] on a non-host and into playerList[1] on the
		// host; a value of zero or less is ignored and the old exp is kept.
		if (!NetWorkManager.IsPlayerHost) {
			if (message.exp > 0) {
				GameInfo._instance.playerList [0].exp = message.exp;
			}
		} else {
			if (message.exp > 0) {
				GameInfo._instance.playerList [1].exp = message.exp;
			}
		}
		// The answer display is replaced only when the message carries a non-empty array.
		if (message.battleLevelDataShow != null && message.battleLevelDataShow.Length > 0) {		
			PVPManager._instance.SetPVPAnswerStrArr (message.battleLevelDataShow);
		}
	}

	/// <summary>
	/// The opponent accepted our request; the level was applied when the request was sent, so this
	/// only updates exp and goes to the game layer through Close(3).
	/// </summary>
	protected void OnRematchAgreeEvent(NetWorkData.WordrawEvent message){
		GameLayerController._instance.ClearCache ();

		if (!NetWorkManager.IsPlayerHost) {
			if (message.exp > 0) {
				GameInfo._instance.playerList [0].exp = message.exp;
			}
		} else {
			if (message.exp > 0) {
				GameInfo._instance.playerList [1].exp = message.exp;
			}
		}

		StartCoroutine (Close (3));
	}

	/// <summary>
	/// The opponent refused: the feedback popup is shown, the game is left, and after two seconds
	/// BackToHomeLayer runs.
	/// </summary>
	protected void OnRematchAgarnstEvent(NetWorkData.WordrawEvent message){
		PopUpPanelController._instance.PopUpPanelInit (PopUpPanelType.SettlementRematchFeedBack);

		NetWorkManager.Instance.LeaveGame ();
		Invoke ("BackToHomeLayer", 2f);
	}

	/// <summary>
	/// Called by Invoke by name after a refused rematch; goes home the way the feedback popup's OK
	/// button does.
	/// </summary>
	private void BackToHomeLayer(){
		PopUpPanelController._instance.OnOkButtonClickListener ();
	}

	/// <summary>
	/// Accepting relies on the level data OnRematchEvent has already applied; it sends the
	/// agreement and goes to the game layer.
	/// </summary>
	public void OnAgreeBtnOnlick(){
		NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent ();
		message.type = (int)GameMessageType.REMATCH_AGREE;
		NetWorkManager.Instance.SendNetMessage (message);

		rematchPanel.SetActive (false);
		GameLayerController._instance.ClearCache ();
		StartCoroutine (Close (3));
	}

	public void OnAgainstBtnOnclick(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent ();
		message.type = (int)GameMessageType.REMATCH_AGAINST;
		// The refusal is sent before LeaveGame so it goes out while this client is still in the
		// game, and the panel then closes to home.
		NetWorkManager.Instance.SendNetMessage (message);

		NetWorkManager.Instance.LeaveGame ();
		rematchPanel.SetActive (false);
		GameLayerController._instance.ClearCache ();
		StartCoroutine (Close (0));
	}

	/// <summary>
	/// Splits on '_': the first piece becomes letterStr and the rest become answerStrArr, all
	/// upper-cased. Example: "abcde_bead_cab" gives letterStr "ABCDE" and answers ["BEAD","CAB"]; a
	/// string with no '_' gives an empty answer array.
	/// </summary>
	private void SetPVPLevelData(string battleLevelDataStr){
		string[] chessStrArr = battleLevelDataStr.Split ('_');
		GameInfo._instance.letterStr = chessStrArr [0].ToUpper ();
		string[] tempArr = new string [chessStrArr.Length - 1];
		for (int i = 0; i < tempArr.Length; i++) {
			tempArr [i] = chessStrArr [i + 1].ToUpper ();
		}
		GameInfo._instance.answerStrArr = tempArr;
	}

	/// <summary>
	/// This handler and the two after it forward to GameController; only the share handler plays no
	/// button sound.
	/// </summary>
	public void OnFacebookLoginBtnClickListener(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		GameController._instance.OnFacebookBtnClickListener ();
	}

	public void OnRankBtnClickListener(){
		AudioManager._instance.playSound (AudioAction.NormalButton);
		GameController._instance.TurnToRankLayer ();
	}

	public void OnShareBtnClickListener(){
		GameController._instance.OnShareButtonClickListener ();
	}
}
