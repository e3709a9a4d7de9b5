/*
 * Runs the friends screen. InviteFriendLayerInit fills the player's own icon, level and experience
 * bar and asks NetWorkManager to download the friend list. The list arrives through
 * onUpdateFriendList, subscribed in Awake, and OnGetFriendList rebuilds the scroll view from it.
 * The invite button opens the Facebook invite dialog and sends analytics events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PVPSdk.PVP;
using Facebook.Unity;

public class InviteFriendsLayerController : MonoBehaviour
{
    public static InviteFriendsLayerController _instance;
    public Image playerOneIconImage;
    public Text playerOneLevelText;
    public Transform scrollViewContentTf;
    public GameObject noviceGuideGo;
    public GameObject inviteFriendsLayerItemPrefab;
    public GameObject feedBackPanelGo;
    public Text feedBackPanelText;
    public Image playerOneLevelProgessBarImage;
    private void Awake()
    {
        _instance = this;
		NetWorkManager.Instance.onUpdateFriendList += this.OnGetFriendList;
    }

    public void InviteFriendLayerInit()
    {
		PVPManager._instance.SetPVPUI (GameInfo._instance.gamePlayer, playerOneIconImage, playerOneLevelText, null, null);
		// The result is not used: the list arrives only through the onUpdateFriendList event.
		if (!NetWorkManager.Instance.EventDownloadFriendsInfo ()) { }

		PVPManager._instance.SetPVPExpImage (GameInfo._instance.gamePlayer,playerOneLevelProgessBarImage);
    }

    private void OnGetFriendList(List<SocialFriend> friendList){
		// A null list is handled as an empty one, so the novice guide is shown and no items are
		// made.
		if (friendList == null) {
			friendList = new List<SocialFriend> ();
		}
		Debug.Log ("好友列表friendList.Count:"+friendList.Count);
        ClearContentData();
        if (friendList.Count == 0)
        {
            noviceGuideGo.SetActive(true);
        }
        else
        {
            noviceGuideGo.SetActive(false);
        }
        for (int i = 0; i < friendList.Count; i++)
        {
			
			NetWorkManager.Instance.GetPlayerInfo (friendList[i].playerInfoAccessToken);
            GameObject itemGo = GameObject.Instantiate(inviteFriendsLayerItemPrefab, scrollViewContentTf);
            itemGo.transform.localScale = new Vector3(1, 1, 1);       
			// The entry must exist before the item's init, which reads its scores from friendDic.
			// A repeated playerId overwrites the earlier entry.
			GameInfo._instance.friendDic [friendList[i].playerId] = new GameFriends (friendList[i].playerId, friendList[i].name);
			GameInfo._instance.ReadFriendRecordFromNet ();
            itemGo.GetComponent<InviteFriendsLayerItemController>().InviteFriendsLayerItemInit(friendList[i]);
        }
    }

    private void initInviteFriendsLayerItem()
    {

    }

    public void ClearContentData()
    {
        for (int i = 0; i < scrollViewContentTf.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during the
            // loop.
            Destroy(scrollViewContentTf.GetChild(i).gameObject);
        }
    }

    

    public void OnFeedBackPanelOKBtnClick()
    {
			AudioManager._instance.playSound(AudioAction.NormalButton);
        feedBackPanelGo.SetActive(false);
    }

		public void OnBackButtonClick(){
			AudioManager._instance.playSound(AudioAction.NormalButton);
			GameController._instance.StartCoroutineHomeLayer ();
		}

		public void OnInviteFriendBtnClickListener(){
			// Success events are sent only from the dialog callback, when it reports success.
			FBHelper.InviteFriends(delegate(bool isSuc,string msg){
				if(isSuc){
					string inviteKey = PluginUtils.GetAdjustEventKey (AdjustEventKey.Invitesuccess);
					if (inviteKey!=string.Empty) {					
						PluginUtils.PluginTask (PluginTaskType.SendAdjustEvent, inviteKey);
					}//InviteSuccess
					PluginUtils.PluginTask (PluginTaskType.SendDesignEvent, "Invitesuccess");
				}				
			});
			// Button-click events are sent at once, whatever the invite result. The Adjust event
			// is skipped when no key is configured.
			string btnKey = PluginUtils.GetAdjustEventKey (AdjustEventKey.InviteBtn);
			if (btnKey!=string.Empty) {					
				PluginUtils.PluginTask (PluginTaskType.SendAdjustEvent, btnKey);
			}//Friends Page Invite Button Click
			PluginUtils.PluginTask (PluginTaskType.SendDesignEvent, "InviteBtn");
		}
}
