/*
 * Drives one popup that appears as a one-button, two-button or waiting panel, chosen by the
 * PopUpPanelType given to PopUpPanelInit. Init picks the active panel, sets its texts and records
 * the type. Each click handler then plays a sound, runs the action that type needs and starts
 * Close. Those actions include answering challenges, sending rematch messages, leaving the game
 * and marking a win. Close plays the matching out animation and removes this controller from
 * GameController's panel list. After 0.63 seconds it hides all panels and clears the click guards.
 * On the waiting panel a coroutine spins an icon until Close clears isWaitting.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopUpPanelController : PanelController
{
	/// <summary>
	/// Set in Awake; other classes reach the popup through it.
	/// </summary>
	public static PopUpPanelController _instance;

	//弹窗面板对象
	public GameObject oneButtonPanel;
	public GameObject TwoButtonPanel;
	public GameObject waittingPanel;
	//弹窗类型
	PopUpPanelType popUpPanelType;
	//弹窗面板文本
	public Text oneButtonPanelText;
	public Text twoButtonPanelText;
	public Text waittingPanelText;
	public Text twoButtonPanelAgreeBtnText;
	public Text twoButtonPanelRejectBtnText;
	//弹窗面板动画状态机
	public Animator oneButtonPanelAnimator;
	public Animator twoButtonPanelAnimator;
	public Animator waittingPanelAnimator;
	//当前弹窗
	[HideInInspector]
	public CurrentPopUpPanel currentPopUpPanel;

	private bool hadClickOkButton;
	private bool hadClickAgreeButton;
	private bool hadClickRejectButton;
	private bool hadClickCancelButton;

	public Transform waittingCircleImage;
	/// <summary>
	/// True while the waiting panel is up. WaittingCircleCoroutine loops on it and Close clears it.
	/// </summary>
	private bool isWaitting;

	/// <summary>
	/// Set when the waiting panel opens and cleared at the end of Close. It is public, so other
	/// code can check whether the waiting dialog is showing.
	/// </summary>
	public bool isShowWaittingPanel;
	/// <summary>
	/// Set when the waiting dialog is closed or cancelled; nothing in this class clears it.
	/// </summary>
	public bool isCancelInviteFriend;

	// Use this for initialization
	void Awake ()
	{
		_instance = this;
	}

	/// <summary>
	/// 初始化弹窗面板
	/// </summary>
	public void PopUpPanelInit(PopUpPanelType type)
	{
		// The type is stored first because every click handler later branches on it.
		popUpPanelType = type;
		// Stops any pending Close coroutine so a dialog opened during another dialog's fade-out is
		// not hidden when that older coroutine finishes. This works only because Close is started
		// by name. The click guards that Close would have reset are reset here instead.
		StopCoroutine("Close");
		hadClickOkButton = false;
		hadClickAgreeButton = false;
		hadClickRejectButton = false;
		hadClickCloseButton = false;
		hadClickCancelButton = false;
		// Each case activates exactly one of the three panels and records which one in
		// currentPopUpPanel, which Close uses to pick the animator. A type with no case leaves the
		// panels and currentPopUpPanel as they were, though PanelInit still runs.
		switch(popUpPanelType)
		{	
			case PopUpPanelType.InviteFriendReceive:
				currentPopUpPanel = CurrentPopUpPanel.TwoButtonPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(true);
				// The challenger's name comes from the challenge cached in NetWorkManager, so that
				// cache must be filled before this type is shown.
				twoButtonPanelText.text = NetWorkManager.Instance.cacheChallenge.challengeName + "\nrequests to challenge you";
				twoButtonPanelAgreeBtnText.text = "Accept";
				twoButtonPanelRejectBtnText.text = "Decline";
				break;
			case PopUpPanelType.InviteFriendFeedBack:
				currentPopUpPanel = CurrentPopUpPanel.OneButtonPanel;
				oneButtonPanel.SetActive(true);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(false);
				oneButtonPanelText.text = "Your friend has declined";
				break;
			case PopUpPanelType.GameLayerQuitPVP:
				currentPopUpPanel = CurrentPopUpPanel.TwoButtonPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(true);
				twoButtonPanelText.text = "Are you sure to quit the game?";
				twoButtonPanelAgreeBtnText.text = "Resume";
				twoButtonPanelRejectBtnText.text = "Quit";
				break;
			case PopUpPanelType.GameLayerOpponentLeave:
				currentPopUpPanel = CurrentPopUpPanel.TwoButtonPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(true);
				if(NetWorkManager.IsGameFacebook)
				{
					twoButtonPanelText.text = "Your friend has left. You already won this game. Do you want to finish it or quit now?";
				}
				else
				{
					twoButtonPanelText.text = "Your opponent has left. You already won this game. Do you want to finish it or quit now?";
				}
				twoButtonPanelAgreeBtnText.text = "Continue";
				twoButtonPanelRejectBtnText.text = "Quit";
				break;
			case PopUpPanelType.GameLayerOpponentLosedConnection:
				currentPopUpPanel = CurrentPopUpPanel.TwoButtonPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(true);
				if(NetWorkManager.IsGameFacebook)
				{
					twoButtonPanelText.text = "Your friend has lost connection. You already won this game. Do you want to finish it or quit now?";
				}
				else
				{
					twoButtonPanelText.text = "Your opponent has lost connection. You already won this game. Do you want to finish it or quit now?";
				}
				twoButtonPanelAgreeBtnText.text = "Continue";
				twoButtonPanelRejectBtnText.text = "Quit";
				break;
			case PopUpPanelType.SettlementRematch:
				currentPopUpPanel = CurrentPopUpPanel.TwoButtonPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(true);
				string name = string.Empty;
				// The opponent is the other entry of playerList: the host reads index 1 and the
				// other side reads index 0, so the list must hold both players.
				if(NetWorkManager.IsPlayerHost)
				{
					name = GameInfo._instance.playerList[1].name;
				}
				else
				{
					name = GameInfo._instance.playerList[0].name;
				}
				twoButtonPanelText.text = name + "\nrequests to challenge you";
				twoButtonPanelAgreeBtnText.text = "Accept";
				twoButtonPanelRejectBtnText.text = "Decline";
				break;
			case PopUpPanelType.SettlementRematchFeedBack:
				currentPopUpPanel = CurrentPopUpPanel.OneButtonPanel;
				oneButtonPanel.SetActive(true);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(false);
				oneButtonPanelText.text = "Your opponent has left!";
				break;
			case PopUpPanelType.NoInternet:
				currentPopUpPanel = CurrentPopUpPanel.OneButtonPanel;
				oneButtonPanel.SetActive(true);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(false);
				oneButtonPanelText.text = "Network connection failed,please try again";
				break;
			case PopUpPanelType.InviteFriendSubmitFailed:
				currentPopUpPanel = CurrentPopUpPanel.OneButtonPanel;
				oneButtonPanel.SetActive(true);
				waittingPanel.SetActive(false);
				TwoButtonPanel.SetActive(false);
				oneButtonPanelText.text = "Challenge failed Please try again!";
				break;
			case PopUpPanelType.InviteFriendSubmitSuccess:
				currentPopUpPanel = CurrentPopUpPanel.WaittingPanel;
				oneButtonPanel.SetActive(false);
				waittingPanel.SetActive(true);
				TwoButtonPanel.SetActive(false);
				waittingPanelText.text = "Waiting your friend to join";
				isWaitting = true;
				// Started by name so that Close can stop it with StopCoroutine by name.
				StartCoroutine("WaittingCircleCoroutine");

				isShowWaittingPanel = true;
				break;
		}
		PanelInit();
	}

	IEnumerator WaittingCircleCoroutine()
	{
		while(isWaitting)
		{
			// Turns the icon 500 degrees per second around z in the negative direction. Scaling by
			// frame time keeps the speed independent of frame rate.
			waittingCircleImage.Rotate(new Vector3( 0, 0, -500 * Time.deltaTime));
			yield return null;
		}
	}
	#region 点击事件

	/// <summary>
	/// 点击OK按钮事件
	/// </summary>
	public void OnOkButtonClickListener()
	{
		// Each button has its own guard against repeated clicks. The guards are reset when Close
		// finishes after its delay, or when the next dialog opens before that.
		if(hadClickOkButton)
		{
			return;
		}
		hadClickOkButton = true;
		AudioManager._instance.playSound(AudioAction.NormalButton);
		// Only the rematch feedback does extra work here: it clears the game cache and closes the
		// settlement panel with 0. Other types just close the popup.
		switch(popUpPanelType)
		{
			case PopUpPanelType.InviteFriendFeedBack:
				break;
			case PopUpPanelType.SettlementRematchFeedBack:
				GameLayerController._instance.ClearCache();
				SettlemenPanelController._instance.StartCloseCoroutine(0);
				break;
			case PopUpPanelType.NoInternet:
				break;
		}
		OnBackBtnClick();
	}

	/// <summary>
	/// 点击Agree按钮事件
	/// </summary>
	public void OnAgreeButtonClickListener()
	{
		if(hadClickAgreeButton)
		{
			return;
		}
		hadClickAgreeButton = true;
		AudioManager._instance.playSound(AudioAction.NormalButton);
		// For GameLayerQuitPVP this button reads Resume, so it only closes the popup. For the
		// opponent-left types, Continue marks the win but does not call CompletedLevelHandler,
		// unlike Reject, so play goes on.
		switch(popUpPanelType)
		{
			case PopUpPanelType.InviteFriendReceive:
				NetWorkManager.Instance.AnswerChallengeToFriend(true);
				break;
			case PopUpPanelType.GameLayerQuitPVP:
				break;
			case PopUpPanelType.GameLayerOpponentLeave:
				GameLayerController._instance.isWinBattle = true;
				break;
			case PopUpPanelType.GameLayerOpponentLosedConnection:
				GameLayerController._instance.isWinBattle = true;
				break;
			case PopUpPanelType.SettlementRematch:
				// The rematch acceptance carries the player's exp cast to int. The settlement
				// panel then closes with 3 instead of the 0 used on the decline paths.
				NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent();
				message.type = (int)GameMessageType.REMATCH_AGREE;
				message.exp = (int)GameInfo._instance.gamePlayer.exp;
				NetWorkManager.Instance.SendNetMessage(message);

				GameLayerController._instance.ClearCache();
				SettlemenPanelController._instance.StartCloseCoroutine(3);
				break;
		}
		OnBackBtnClick();
	}

	/// <summary>
	/// 点击Reject按钮事件
	/// </summary>
	public void OnRejectButtonClickListener()
	{
		if(hadClickRejectButton)
		{
			return;
		}
		hadClickRejectButton = true;
		AudioManager._instance.playSound(AudioAction.NormalButton);
		switch(popUpPanelType)
		{
			case PopUpPanelType.InviteFriendReceive:
				// When matchType is not 2, the challenge is not answered; the dialog still closes.
				if(GameInfo._instance.matchType != 2)
				{
					break;
				}
				NetWorkManager.Instance.AnswerChallengeToFriend(false);
				NetWorkManager.Instance.ResetChallenge();
				break;
			case PopUpPanelType.GameLayerQuitPVP:
				// Quitting counts a game without a win: totalNumber rises and Save stores it
				// before LeaveGame and the return home.
				GameInfo._instance.gamePlayer.totalNumber ++;
				PVPManager._instance.Save();
				NetWorkManager.Instance.LeaveGame();
				GameLayerController._instance.ClearCache();
				GameController._instance.StartCoroutineHomeLayer();
				break;
			case PopUpPanelType.GameLayerOpponentLeave:
				// Quit after the opponent left still records a win, and CompletedLevelHandler ends
				// the level at once.
				GameLayerController._instance.isWinBattle = true;
				GameLayerController._instance.CompletedLevelHandler();
				break;
			case PopUpPanelType.GameLayerOpponentLosedConnection:
				GameLayerController._instance.isWinBattle = true;
				GameLayerController._instance.CompletedLevelHandler();
				break;
			case PopUpPanelType.SettlementRematch:
				// Declining a rematch sends REMATCH_AGAINST to the opponent before leaving the
				// game. It then clears the cache and closes the settlement panel.
				NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent();
				message.type = (int)GameMessageType.REMATCH_AGAINST;
				NetWorkManager.Instance.SendNetMessage(message);
				NetWorkManager.Instance.LeaveGame();
				GameLayerController._instance.ClearCache();
				SettlemenPanelController._instance.StartCloseCoroutine(0);
				break;
		}
		OnBackBtnClick();
	}

	/// <summary>
	/// 点击返回按钮事件
	/// </summary>
	public void OnBackBtnClick()
	{
		// Every click handler ends here, so each path goes through the same out animation and
		// delayed reset.
		StartCoroutine("Close");
	}

	/// <summary>
	/// 点击关闭按钮事件
	/// </summary>
	public override void OnCloseButtonClickListener()
	{
		if(hadClickCloseButton)
		{
			return;
		}
		hadClickCloseButton = true;
		AudioManager._instance.playSound(AudioAction.NormalButton);
		// For most types the close button does what Reject does, so closing an invite or rematch
		// declines it. On the waiting panel it cancels the invite like the Cancel button.
		switch(popUpPanelType)
		{
			case PopUpPanelType.InviteFriendReceive:
				// As with Reject, when matchType is not 2 the dialog closes unanswered.
				if(GameInfo._instance.matchType != 2)
				{
					break;
				}
				NetWorkManager.Instance.AnswerChallengeToFriend(false);
				NetWorkManager.Instance.ResetChallenge();
				break;
			case PopUpPanelType.InviteFriendFeedBack:
				break;
			case PopUpPanelType.GameLayerQuitPVP:
				break;
			case PopUpPanelType.GameLayerOpponentLeave:
				GameLayerController._instance.isWinBattle = true;
				GameLayerController._instance.CompletedLevelHandler();
				break;
			case PopUpPanelType.GameLayerOpponentLosedConnection:
				GameLayerController._instance.isWinBattle = true;
				GameLayerController._instance.CompletedLevelHandler();
				break;
			case PopUpPanelType.SettlementRematch:
				NetWorkData.WordrawEvent message = new NetWorkData.WordrawEvent();
				message.type = (int)GameMessageType.REMATCH_AGAINST;
				NetWorkManager.Instance.SendNetMessage(message);
				NetWorkManager.Instance.LeaveGame();
				GameLayerController._instance.ClearCache();
				SettlemenPanelController._instance.StartCloseCoroutine(0);
				break;
			case PopUpPanelType.SettlementRematchFeedBack:
				GameLayerController._instance.ClearCache();
				SettlemenPanelController._instance.StartCloseCoroutine(0);
				break;
			case PopUpPanelType.NoInternet:
				break;
			case PopUpPanelType.InviteFriendSubmitSuccess:
				isCancelInviteFriend = true;
				break;
		}
		OnBackBtnClick();
	}

	/// <summary>
	/// 点击取消按钮事件
	/// </summary>
	public void OnCancelButtonClickListener()
	{
		if(hadClickCancelButton)
		{
			return;
		}
		hadClickCancelButton = true;
		AudioManager._instance.playSound(AudioAction.NormalButton);
		// Only the waiting dialog has a cancel action; for any other type the popup just closes.
		switch(popUpPanelType)
		{
			case PopUpPanelType.InviteFriendSubmitSuccess:
				isCancelInviteFriend = true;
				break;
		}

		OnBackBtnClick();
	}

	public override IEnumerator Close()
	{
		// currentPopUpPanel picks the animator, and any value other than the two button panels is
		// treated as the waiting panel.
		if(currentPopUpPanel == CurrentPopUpPanel.OneButtonPanel)
		{
			oneButtonPanelAnimator.SetTrigger("out");
		}
		else if(currentPopUpPanel == CurrentPopUpPanel.TwoButtonPanel)
		{
			twoButtonPanelAnimator.SetTrigger ("out");
		}
		else
		{
			waittingPanelAnimator.SetTrigger("out");
		}
		// The spinner stops right away, before the delay, so the icon stops turning as the fade
		// begins.
		isWaitting = false;
		StopCoroutine("WaittingCircleCoroutine");
		// Removal from the panel list also happens before the wait, so the popup leaves that list
		// at the start of the fade rather than at its end.
		GameController._instance.panelControllerList.Remove(this);
		// The panels are deactivated and the guards cleared only after this wait, giving the out
		// animation time to play.
		yield return new WaitForSeconds(0.63f);
		hadClickOkButton = false;
		hadClickAgreeButton = false;
		hadClickRejectButton = false;
		hadClickCloseButton = false;
		hadClickCancelButton = false;
		oneButtonPanel.SetActive(false);
		TwoButtonPanel.SetActive(false);
		waittingPanel.SetActive(false);
		isShowWaittingPanel = false;
	}

	public void ClosePanel()
	{
		// Hides all three panels at once, with no animation, guard reset, spinner stop or list
		// removal, unlike Close.
		oneButtonPanel.SetActive(false);
		TwoButtonPanel.SetActive(false);
		waittingPanel.SetActive(false);
	}
	#endregion 点击事件
}
