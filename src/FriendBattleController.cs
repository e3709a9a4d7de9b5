/*
 * Handles the network side of friend challenges and the buttons of the invite and feedback panels.
 * OnFriendChallenge, registered on NetWorkManager.onResponse in Awake, acts on FRIENDS_CHALLENGE
 * and FRIENDS_MATCH responses. isInitiator tells the sender's side from the receiver's, and
 * PopUpPanelController's isCancelInviteFriend flag marks a challenge this player withdrew. The
 * button handlers send the player's answer or a rematch message.
 */
using UnityEngine;
using UnityEngine.UI;
using PVPSdk.PVP;

public class FriendBattleController : MonoBehaviour
{
	public static FriendBattleController _instance;

	public GameObject receiveInvitePanelGo;
	public Text receiveInvitePanelText;

	public GameObject feedBackPanelGo;
	public Text feedBackPanelText;

	[HideInInspector]
	public bool isInitiator = false;

	private void Awake(){
		_instance = this;
		NetWorkManager.Instance.onResponse += OnFriendChallenge;
	}

	private void OnFriendChallenge(NetWorkManager.ResponseType type, bool isSuccess){
		if (type == NetWorkManager.ResponseType.FRIENDS_CHALLENGE) {
			Debug.LogError ("type == NetWorkManager.ResponseType.FRIENDS_CHALLENGE");
			// A value of 2 marks the session as a friend match, and OnAgainstBtnOnclick ignores
			// clicks unless it is still 2.
			GameInfo._instance.matchType = 2;
			if (isInitiator) {
				Debug.LogError ("isInitiator");
				isInitiator = false;
				// If the sender withdrew before this response, the challenge is refused and the
				// room is left instead of confirmed.
				if (PopUpPanelController._instance.isCancelInviteFriend) {
					NetWorkManager.Instance.AnswerChallengeToFriend (false);
					PopUpPanelController._instance.isCancelInviteFriend = false;
					NetWorkManager.Instance.CancelChallenge ();
					NetWorkManager.Instance.ResetChallenge ();
					NetWorkManager.Instance.LeaveGame ();
					Debug.LogError ("好友挑战 离开房间");
				}else{
					NetWorkManager.Instance.AnswerChallengeToFriend (true);
				}
			} else {
				Debug.LogError ("! isInitiator");
				// A receiver who is already playing or matching declines at once and never sees
				// the invite popup.
				if (GameInfo._instance.currentLayer == CurrentLayer.GameLayer ||
					GameInfo._instance.currentLayer == CurrentLayer.MatchLayer) {
					NetWorkManager.Instance.AnswerChallengeToFriend (false);
					NetWorkManager.Instance.ResetChallenge ();
					return;
				}
				PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.InviteFriendReceive);				
			}
		} else if (type == NetWorkManager.ResponseType.FRIENDS_MATCH) {
			Debug.LogError ("type == NetWorkManager.ResponseType.FRIENDS_MATCH");
			if (!isSuccess) {
				// No failure popup appears when the failure comes from this player's own
				// withdrawal.
				if (!PopUpPanelController._instance.isCancelInviteFriend) {
					PopUpPanelController._instance.PopUpPanelInit (PopUpPanelType.InviteFriendFeedBack);
				}
				Debug.LogError ("好友匹配失败");
				// The challenge is over, declined or withdrawn: this side is free for the next one.
				isInitiator = false;
				NetWorkManager.Instance.ResetChallenge ();
			} else {
				Debug.LogError ("好友匹配成功");
			}
			// Cleared on both outcomes so the next invite does not start with a stale cancel mark.
			PopUpPanelController._instance.isCancelInviteFriend = false;
		}
	}

	public void OnAgreeBtnOnlick(int messageType){
		receiveInvitePanelGo.SetActive (false);
		Debug.LogError ("OnAgreeBtnOnlick:" + messageType);
		// 0 answers a friend challenge, 1 agrees to a rematch and 2 only hides the panel.
		if (messageType == 0) {//同意好友挑战
			NetWorkManager.Instance.AnswerChallengeToFriend (true);
		}else if(messageType == 1){//confirm end game draw
			Debug.Log("friend");
			NetWorkData.WordrawEvent data = new NetWorkData.WordrawEvent (); 
			data.type = (int)GameMessageType.REMATCH_AGREE;  
			NetWorkManager.Instance.SendNetMessage(data);
		}else if(messageType == 2){

		}
	}

	public void OnAgainstBtnOnclick(int messageType){
		receiveInvitePanelGo.SetActive (false);
		Debug.LogError ("OnAgainstBtnOnclick:" + messageType);
		// Outside a friend match the panel closes without sending a refusal.
		if (GameInfo._instance.matchType != 2) {
			return;
		}
		if (messageType == 0) {
			NetWorkManager.Instance.AnswerChallengeToFriend (false);
		}else if(messageType == 1){
			NetWorkData.WordrawEvent drawEvent = new NetWorkData.WordrawEvent ();
			drawEvent.type = (int)GameMessageType.REMATCH_AGAINST;  
			NetWorkManager.Instance.SendNetMessage(drawEvent);
		}
	}

	public void OnFeedBackPanelOKBtnClick(){
		feedBackPanelGo.SetActive (false);
	}
}
