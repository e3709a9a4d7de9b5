/*
 * Fills one row of the friend list from a SocialFriend: the score, level, name, avatar and a
 * challenge button that is enabled or locked by online state. Clicking the enabled button submits
 * a challenge to that friend. On success it marks FriendBattleController as initiator, so the
 * later FRIENDS_CHALLENGE response is handled as the sender's side.
 */
using UnityEngine;
using UnityEngine.UI;
using PVPSdk.PVP;

public class InviteFriendsLayerItemController : MonoBehaviour
{
    public Image playerIconImage;
    public Text levelText;
    public Text playerNameText;
    public Text scoreText;
    [HideInInspector]
    public ulong playerId;
    public GameObject playerBtnGo;
    public GameObject lockPlayerBtnGo;
	
    public void InviteFriendsLayerItemInit(SocialFriend friend)
    {
        playerId = friend.playerId;
		// This needs the friendDic entry that InviteFriendsLayerController adds just before
		// calling this method.
		scoreText.text =(GameInfo._instance.friendDic [friend.playerId].friendScore) + " : " + (GameInfo._instance.friendDic [friend.playerId].myScore);
        levelText.text = friend.level + "";
        // A friend with no name returns here, which leaves the name, avatar and both buttons as
        // they are in the prefab.
        if (string.IsNullOrEmpty(friend.name))
        {
            return;
        }
        playerNameText.text = friend.name;
        if (!string.IsNullOrEmpty(friend.avatar))
        {
            AsyncImageDownload.Instance.SetAsyncImage(friend.avatar, playerIconImage);
        }
        else
        {
            // Without an avatar URL, names containing "guest" get a random guest avatar.
            if (friend.name.Contains("guest"))
            {
                //有guest头像库随机设置头像
                Sprite headSprite = ResourcesManager.Instance.GetAvatar(GameInfo._instance.GuestAvatarNameList[Random.Range(0, GameInfo._instance.GuestAvatarNameList.Count)]);
                if (headSprite != null)
                {
                    playerIconImage.overrideSprite = headSprite;
                }
            }
            else
            {
                // The upper bound is exclusive for ints, so index is 0 or 1, which makes guest and
                // Facebook avatars equally likely.
                int index = Random.Range(0, 2);
                Sprite headSprite = null;
                if (index == 1)
                { //本地offilne好友guest头像设置
                    headSprite = ResourcesManager.Instance.GetAvatar(GameInfo._instance.GuestAvatarNameList[Random.Range(0, GameInfo._instance.GuestAvatarNameList.Count)]);
                }
                else
                {
                    headSprite = ResourcesManager.Instance.GetAvatar(GameInfo._instance.FBAvatarNameList[Random.Range(0, GameInfo._instance.FBAvatarNameList.Count)]);
                }
                if (headSprite != null)
                {
                    playerIconImage.overrideSprite = headSprite;
                }
            }
        }

        // Offline friends (online 0) get the locked button instead of the challenge button.
        if (friend.online == 0)
        {
            playerBtnGo.SetActive(false);
            lockPlayerBtnGo.SetActive(true);
        }
        else
        {
            playerBtnGo.SetActive(true);
            lockPlayerBtnGo.SetActive(false);
        }
    }

    public void OnPlayerBtnClickListener()
    {
		Debug.Log ("好友发起挑战");
		Debug.Log (playerId);
        // A refused submission shows the failure popup and leaves isInitiator unchanged.
        if (!NetWorkManager.Instance.SubmitChallengeToFriend(playerId))
        {
            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.InviteFriendSubmitFailed);
        }
        else
        {
			FriendBattleController._instance.isInitiator = true;
            PopUpPanelController._instance.PopUpPanelInit(PopUpPanelType.InviteFriendSubmitSuccess);
        }
    }
}
