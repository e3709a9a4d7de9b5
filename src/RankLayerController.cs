/*
 * Shows the game's leaderboards in three tabs (world, country and friends), each with its own
 * pooled scroll view, plus a header row for the local player. RankLayerInit clears the shared
 * lists in GameController, builds the three scroll views from prefabs and wires each one to a
 * callback (WorldInitUI, CountryInitUI or FriendInitUI) that builds or reuses one row per index.
 * Row 0 is always a blank row, and row i shows list entry i-1. The world and country lists load 20
 * entries per request, and scrolling past the end asks for the next page while a wait icon spins.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankLayerController : PanelController
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened instance.
    /// </summary>
    public static RankLayerController _instance;

    public Animator animator;
    public Text rankText;
    public Text winsText;
    public Text ratioText;

    public Image playerOneIconImage;
    public Text playerOneLevelText;
    public Text playerOneNameText;
    public Image playerOneNationFlagImage;
    public PooledScrollRect worldScrollRect;
    public PooledScrollRect countryScrollRect;
    public PooledScrollRect friendScrollRect;

    public Transform worldContentTf;
    public Transform countryContentTf;
    public Transform friendContentTf;

    public Sprite worldBtnNormalSprite;
    public Sprite worldBtnPressSprite;
    public Sprite countryBtnNormalSprite;
    public Sprite countryBtnPressSprite;
    public Sprite friendBtnNormalSprite;
    public Sprite friendBtnPressSprite;
    public Sprite goldSprite;
    public Sprite sliverSprite;
    public Sprite bronzeSprite;

    public Image worldBtnImage;
    public Image countryBtnImage;
    public Image friendBtnImage;

    /// <summary>
    /// Data rows use rankLayerItmePrefab; index 0 of every list uses the blank prefab instead.
    /// </summary>
    public GameObject rankLayerItmePrefab;
    public GameObject rankLayerBlankItemPrefab;
    /// <summary>
    /// Scratch reference shared by the three row callbacks; it holds the row most recently built or
    /// reused.
    /// </summary>
    private GameObject rankLayerItemGo;

    public GameObject worldScrollViewGo;
    public GameObject countryScrollViewGo;
    public GameObject friendScrollViewGo;

    public Image playerOneLevelProgessBarImage;
    public Transform scrollViewTf;

    public GameObject worldScrollViewPrefab;
    public GameObject countryScrollViewPrefab;
    public GameObject friendScrollViewPrefab;

    /// <summary>
    /// Paging start for the next world or country request. 0 means nothing has been fetched for
    /// that tab yet, so a tab click fetches instead of opening. This class only writes 0 and -2; -2
    /// blocks further page requests, and -1 blocks both requests and the wait icon.
    /// </summary>
    public int worldNextIndex  = 0;
    public int countryNextIndex  =0;

    /// <summary>
    /// Wait icon of the row currently marked as the end of the world or country list; null once a
    /// middle row has been built.
    /// </summary>
    private Transform worldWaitImageTf = null;
    private Transform countryWaitImageTf = null;

    /// <summary>
    /// Only while a flag is true does Update spin the matching wait icon; StopRollWaitImageTf
    /// clears it.
    /// </summary>
    private bool isRollWorldWaitImageTf = false;
    private bool isRollCountryWaitImageTf = false;

    private void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (isRollWorldWaitImageTf && worldWaitImageTf != null)
        {
            // -500 degrees per second around Z, scaled by frame time, so the speed does not depend
            // on frame rate (about 1.4 turns a second).
            worldWaitImageTf.Rotate(new Vector3(0, 0, -500 * Time.deltaTime));
        }

        if (isRollCountryWaitImageTf && countryWaitImageTf != null)
        {
            countryWaitImageTf.Rotate(new Vector3(0, 0, -500 * Time.deltaTime));
        }
    }

    /// <summary>
    /// 显示并旋转等待图标
    /// </summary>
    /// <param name="rankType"></param>
    void RollWaitImageTf(RankType rankType)
    {
        if (rankType == RankType.World)
        {
            // Takes the last child of the content, which is assumed to carry a
            // RankLayerItemController, as the row showing the spinner.
            worldWaitImageTf = worldContentTf.GetChild(worldContentTf.childCount - 1).GetComponent<RankLayerItemController>().waitImageTf;
            worldWaitImageTf.gameObject.SetActive(true);
            isRollWorldWaitImageTf = true;
        }
        else if (rankType == RankType.Country)
        {
            countryWaitImageTf = countryContentTf.GetChild(countryContentTf.childCount - 1).GetComponent<RankLayerItemController>().waitImageTf;
            countryWaitImageTf.gameObject.SetActive(true);
            isRollCountryWaitImageTf = true;
        }
    }

    /// <summary>
    /// 停止旋转并隐藏等待图标
    /// </summary>
    /// <param name="rankType"></param>
    public void StopRollWaitImageTf(RankType rankType)
    {
        // Clears the spin flag even if no icon was recorded; the icon is hidden only when one
        // exists.
        Transform tf = null;

        if (rankType == RankType.World)
        {
            tf = worldWaitImageTf;
            isRollWorldWaitImageTf = false;
        }
        else if (rankType == RankType.Country)
        {
            tf = countryWaitImageTf;
            isRollCountryWaitImageTf = false;
        }
        if (tf != null)
        {
            tf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets everything before rebuilding. The lists are cleared and both paging indexes set to 0
    /// so the first tab click fetches fresh data. The scroll views must exist before
    /// OnWorldButtonClickListener runs.
    /// </summary>
    public void RankLayerInit()
    {
        GameController._instance.worldInfoList.Clear();
        GameController._instance.friendInfoList.Clear();
        GameController._instance.countryInfoList.Clear();

        isRollWorldWaitImageTf = false;
        isRollCountryWaitImageTf = false;
        worldNextIndex = 0; 
        countryNextIndex = 0; 

        // Each view is a new instance under scrollViewTf, with scale forced to 1 after parenting;
        // ClearCache destroys these instances.
        worldScrollViewGo = Instantiate(worldScrollViewPrefab, scrollViewTf);
        worldScrollViewGo.transform.localScale = new Vector3(1, 1, 1);
        worldContentTf = worldScrollViewGo.transform.Find("Viewport/Content");
        worldScrollRect = worldScrollViewGo.GetComponent<PooledScrollRect>();
        // The scroll rect calls this back with a row index and a possibly reused row object, and
        // it returns the row to show.
        worldScrollRect.CreateItemCallback = WorldInitUI;

        countryScrollViewGo = Instantiate(countryScrollViewPrefab, scrollViewTf);
        countryScrollViewGo.transform.localScale = new Vector3(1, 1, 1);
        countryContentTf = countryScrollViewGo.transform.Find("Viewport/Content");
        countryScrollRect = countryScrollViewGo.GetComponent<PooledScrollRect>();
        countryScrollRect.CreateItemCallback = CountryInitUI;

        friendScrollViewGo = Instantiate(friendScrollViewPrefab, scrollViewTf);
        friendScrollViewGo.transform.localScale = new Vector3(1, 1, 1);
        friendContentTf = friendScrollViewGo.transform.Find("Viewport/Content");
        friendScrollRect = friendScrollViewGo.GetComponent<PooledScrollRect>();
        friendScrollRect.CreateItemCallback = FriendInitUI;

        // Selects the World tab; since worldNextIndex was just set to 0, this requests the first
        // 20 world entries.
        OnWorldButtonClickListener();
        
        PVPManager._instance.SetPVPExpImage(GameInfo._instance.gamePlayer, playerOneLevelProgessBarImage);

        PanelInit();
    }


    /// <summary>
    /// Fills the header row for the local player from a leaderboard entry, using the same rules as
    /// RankLayerItemInit but without medals.
    /// </summary>
    public void SetOwnItemUi(PVPSdk.Leaderboards.LeaderboardMemberinfo info)
    {
        if (!string.IsNullOrEmpty(info.avatar))
        {
            AsyncImageDownload.Instance.SetAsyncImage(info.avatar, playerOneIconImage);
        }
        else
        {
            Sprite iconTexture = null;

            // With no avatar URL, a guest avatar is picked by playerId modulo the name list size,
            // e.g. playerId 7 with 5 names gives entry 2.
            iconTexture = ResourcesManager.Instance.GetAvatar(GameInfo._instance.GuestAvatarNameList[(int)info.playerId % GameInfo._instance.GuestAvatarNameList.Count]);
            // A missing sprite leaves the icon as it was; the rest of the row is still filled.
            if (iconTexture != null)
            {
                playerOneIconImage.sprite = iconTexture;
            }
        }

        if (!string.IsNullOrEmpty(info.countryCode))
        {
            Sprite nationTexture = null;
            nationTexture = ResourcesManager.Instance.GetCountryTexture(info.countryCode.ToLower());
            if (nationTexture != null)
            {
                playerOneNationFlagImage.sprite = nationTexture;
            }
        }

        // For example, "guest123" is shown as "Guest_123".
        if (info.name.StartsWith("guest"))
        {
            string name = info.name;
            // Drops the leading "guest".
            string subname = name.Substring(5);
            playerOneNameText.text = "Guest_" + subname;
        }
        else
        {
            playerOneNameText.text = info.name;
        }
        playerOneLevelText.text = info.level.ToString();
        rankText.text = info.order.ToString();
        winsText.text = "Wins:" + info.winTimes;
        // With zero wins the ratio is 0 anyway, and this branch also avoids dividing 0 by 0 when
        // there are no losses either.
        if (info.winTimes == 0)
        {
            ratioText.text = "WinRatio:" + 0 + "%";
        }
        else
        {
            // Truncates toward zero: 2 wins and 1 loss gives 66.67, shown as "WinRatio:66%".
            ratioText.text = "WinRatio:" + (int)(((float)info.winTimes / (info.winTimes + info.loseTimes)) * 100) + "%";
        }
    }

    public void OnBackBtnClick()
    {
        AudioManager._instance.playSound(AudioAction.NormalButton);
        StartCoroutine(Close());
    }

    /// <summary>
    /// The interstitial is requested only when the current layer is the home layer; the banner is
    /// requested every time.
    /// </summary>
    public override void ShowAD()
    {
        if (GameInfo._instance.currentLayer == CurrentLayer.HomeLayer)
        {
            PluginUtils.PluginTask(PluginTaskType.ShowInterstitialParam, "backmain");
        }

        PluginUtils.PluginTask(PluginTaskType.ShowBanner, string.Empty);

    }

    /// <summary>
    /// Destroys the three scroll views made by RankLayerInit, so RankLayerInit must run again
    /// before the tabs are used.
    /// </summary>
    public override void ClearCache()
    {
        Destroy(worldScrollViewGo);
        Destroy(countryScrollViewGo);
        Destroy(friendScrollViewGo);
    }

    /// <summary>
    /// World 按钮
    /// </summary>
    public void OnWorldButtonClickListener()
    {
        worldBtnImage.sprite = worldBtnPressSprite;
        countryBtnImage.sprite = countryBtnNormalSprite;
        friendBtnImage.sprite = friendBtnNormalSprite;

        // The first visit fetches page one and does not open the view here; later visits just
        // switch views.
        if (worldNextIndex == 0)
        {
            GetWorldLeaderBoards(worldNextIndex, 20);
        }
        else
        {
            OpenWorldScrollViewGo();
        }
    }

    public void OpenWorldScrollViewGo()
    {
        worldScrollViewGo.SetActive(true);
        countryScrollViewGo.SetActive(false);
        friendScrollViewGo.SetActive(false);
    }

    /// <summary>
    /// Country 按钮
    /// </summary>
    public void OnCountryButtonClickListener()
    {
        worldBtnImage.sprite = worldBtnNormalSprite;
        countryBtnImage.sprite = countryBtnPressSprite;
        friendBtnImage.sprite = friendBtnNormalSprite;

        if (countryNextIndex == 0)
        {
            GetCountryLeaderBoards(countryNextIndex, 20);
        }
        else
        {
            OpenCountryScrollViewGo();
        }
    }

    public void OpenCountryScrollViewGo()
    {
        worldScrollViewGo.SetActive(false);
        countryScrollViewGo.SetActive(true);
        friendScrollViewGo.SetActive(false);
    }

    /// <summary>
    /// Friend 按钮
    /// </summary>
    public void OnFriendButtonClickListener()
    {
        worldBtnImage.sprite = worldBtnNormalSprite;
        countryBtnImage.sprite = countryBtnNormalSprite;
        friendBtnImage.sprite = friendBtnPressSprite;


        // The friends list has no paging: any entries already loaded mean the view is opened, and
        // an empty list triggers a fetch.
        if (GameController._instance.friendInfoList.Count > 0)
        {
            OpenFriendScrollViewGo();
        }
        else
        {
            GetFriendLeaderBoards();
        }

    }

    public void OpenFriendScrollViewGo()
    {
        worldScrollViewGo.SetActive(false);
        countryScrollViewGo.SetActive(false);
        friendScrollViewGo.SetActive(true);
    }


    /// <summary>
    /// 获取世界排行榜
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="offset"></param>
    public bool GetWorldLeaderBoards(int startIndex, int offset)
    {
        // The bool result is ignored by every caller in this class.
        return NetWorkManager.Instance.GetGlobalLeaderboardList(startIndex, offset);
    }

    /// <summary>
    /// 获取国家排行榜
    /// </summary>
    /// <param name="startIndex"></param>
    /// <param name="offset"></param>
    private bool GetCountryLeaderBoards(int startIndex, int offset)
    {
        return NetWorkManager.Instance.GetCountryLeaderboardList(startIndex, offset);
    }

    /// <summary>
    /// 获取朋友排行榜
    /// </summary>
    private bool GetFriendLeaderBoards()
    {
        return NetWorkManager.Instance.GetFriendsLeaderboardList();
    }

    #region  生成列表动态项

    /// <summary>
    /// index start at 0
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private GameObject WorldInitUI(int index, GameObject pooledObject)
    {
        // Builds world row `index`; the scroll rect gets null for indexes it should not show.
        if (index < 0)
        {
            return null;
        }

        // Asked for a row beyond the last data row (Count+1 rows exist including the blank one).
        // For example, with 20 entries and worldNextIndex 20, index 21 requests entries from 20
        // onward and spins the last row's icon, then -2 stops repeated requests until the index is
        // changed again.
        if (index > GameController._instance.worldInfoList.Count)
        {
            if (worldNextIndex >= 0)
            {
                GetWorldLeaderBoards(worldNextIndex, 20);
                RollWaitImageTf(RankType.World);
            }
            if (worldNextIndex != -1)
            {
                worldNextIndex = -2;
            }
            return null;
        }

        // Row 0 is the blank row and gets no data.
        if (index == 0)
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerBlankItemPrefab, worldContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerItmePrefab, worldContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }

            // Data rows are shifted by one because row 0 is blank.
            RankLayerItemInit(rankLayerItemGo, GameController._instance.worldInfoList[index - 1]);
        }

        // The last row (the blank row if the list is empty) shows the wait icon unless
        // worldNextIndex is -1.
        if (index == GameController._instance.worldInfoList.Count)
        {
            if (worldNextIndex != -1)
            {
                worldWaitImageTf = rankLayerItemGo.transform.GetComponent<RankLayerItemController>().waitImageTf;
                if (worldWaitImageTf != null)
                {
                    worldWaitImageTf.gameObject.SetActive(true);
                }
            }
        }
        else if (index < GameController._instance.worldInfoList.Count)
        {
            // Rows are reused, so once a middle row is built the recorded end-of-list icon is
            // hidden and forgotten.
            if (worldWaitImageTf != null)
            {
                worldWaitImageTf.gameObject.SetActive(false);
            }
            worldWaitImageTf = null;
        }
        return rankLayerItemGo;
    }
    /// <summary>
    /// index start at 0
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private GameObject CountryInitUI(int index, GameObject pooledObject)
    {
        if (index < 0)
        {
            return null;
        }

        // Same paging, blank-row and wait-icon rules as WorldInitUI, applied to the country list
        // and countryNextIndex.
        if (index > GameController._instance.countryInfoList.Count)
        {
            if (countryNextIndex >= 0)
            {
                GetCountryLeaderBoards(countryNextIndex, 20);
                RollWaitImageTf(RankType.Country);
            }
            if (countryNextIndex != -1)
            {
                countryNextIndex = -2;
            }
            return null;
        }

        if (index == 0)
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerBlankItemPrefab, countryContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerItmePrefab, countryContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }

            RankLayerItemInit(rankLayerItemGo, GameController._instance.countryInfoList[index - 1]);
        }

        if (index == GameController._instance.countryInfoList.Count)
        {
            if (countryNextIndex != -1)
            {
                countryWaitImageTf = rankLayerItemGo.transform.GetComponent<RankLayerItemController>().waitImageTf;
                if (countryWaitImageTf != null)
                {
                    countryWaitImageTf.gameObject.SetActive(true);
                }
            }
        }
        else if (index < GameController._instance.countryInfoList.Count)
        {
            if (countryWaitImageTf != null)
            {
                countryWaitImageTf.gameObject.SetActive(false);
            }
            countryWaitImageTf = null;
        }
        return rankLayerItemGo;
    }
    /// <summary>
    /// index start at 0
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private GameObject FriendInitUI(int index, GameObject pooledObject)
    {
        // Friend rows never page or show a wait icon; valid indexes are 0 to Count, with 0 the
        // blank row.
        if (index < 0 || index > GameController._instance.friendInfoList.Count)
        {
            return null;
        }

        if (index == 0)
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerBlankItemPrefab, friendContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            if (pooledObject != null)
            {
                rankLayerItemGo = pooledObject;
            }
            else
            {
                rankLayerItemGo = Instantiate(rankLayerItmePrefab, friendContentTf);
                rankLayerItemGo.transform.localScale = new Vector3(1, 1, 1);
            }

            RankLayerItemInit(rankLayerItemGo, GameController._instance.friendInfoList[index - 1]);
        }

        return rankLayerItemGo;
    }


    /// <summary>
    /// 初始化动态项UI显示
    /// </summary>
    /// <param name="rankLayerItemGo"></param>
    /// <param name="info"></param>
    private void RankLayerItemInit(GameObject rankLayerItemGo, PVPSdk.Leaderboards.LeaderboardMemberinfo info)
    {
        // Shared by all three tabs; a missing avatar or flag sprite leaves only that image as it
        // was, and the rest of a reused row still shows this player.
        RankLayerItemController rankLayerItemCtrl = rankLayerItemGo.GetComponent<RankLayerItemController>();

        if (!string.IsNullOrEmpty(info.avatar))
        {
            AsyncImageDownload.Instance.SetAsyncImage(info.avatar, rankLayerItemCtrl.playerIconImage);
        }
        else
        {
            Sprite iconTexture = null;

            // Same guest avatar choice as SetOwnItemUi: playerId modulo the guest name count.
            iconTexture = ResourcesManager.Instance.GetAvatar(GameInfo._instance.GuestAvatarNameList[(int)info.playerId % GameInfo._instance.GuestAvatarNameList.Count]);
            if (iconTexture != null)
            {
                rankLayerItemCtrl.playerIconImage.sprite = iconTexture;
            }
        }

        if (!string.IsNullOrEmpty(info.countryCode))
        {
            Sprite nationTexture = null;
            nationTexture =  ResourcesManager.Instance.GetCountryTexture(info.countryCode.ToLower());
            if (nationTexture != null)
            {
                rankLayerItemCtrl.nationalFlagImage.sprite = nationTexture;
            }
        }

        if (info.name.StartsWith("guest"))
        {
            string name = info.name;
            string subname = name.Substring(5);
            rankLayerItemCtrl.playerNameText.text = "Guest_" + subname;
        }
        else
        {
            rankLayerItemCtrl.playerNameText.text = info.name;
        }

        rankLayerItemCtrl.levelText.text = info.level.ToString();

        // Ranks 1 to 3 show a medal in place of the number. An order of 0 or less also enters this
        // branch but sets no sprite, so the medal image keeps what it already showed.
        if (info.order <= 3)
        {
            // Both objects are switched in both branches because a reused row may have shown the
            // other style before.
            rankLayerItemCtrl.rankBgGo.SetActive(false);
            rankLayerItemCtrl.medalImageGo.SetActive(true);

            rankLayerItemCtrl.rankText.text = string.Empty;

            if (info.order == 1)
            {
                rankLayerItemCtrl.medalImage.sprite = goldSprite;
            }
            else if (info.order == 2)
            {
                rankLayerItemCtrl.medalImage.sprite = sliverSprite;
            }
            else if (info.order == 3)
            {
                rankLayerItemCtrl.medalImage.sprite = bronzeSprite;
            }

        }
        else
        {
            rankLayerItemCtrl.rankBgGo.SetActive(true);
            rankLayerItemCtrl.medalImageGo.SetActive(false);
            rankLayerItemCtrl.rankText.text = info.order.ToString();
        }

        rankLayerItemCtrl.winsText.text = "Wins:" + info.winTimes;
        // Same ratio rule as the header: 0 wins shows 0%, otherwise wins/(wins+losses) is
        // truncated, e.g. 3 wins and 1 loss gives 75%.
        if (info.winTimes == 0)
        {
            rankLayerItemCtrl.ratioText.text = "WinRatio:" + 0 + "%";
        }
        else
        {
            rankLayerItemCtrl.ratioText.text = "WinRatio:" + (int)(((float)info.winTimes / (info.winTimes + info.loseTimes)) * 100) + "%";
        }
    }

    #endregion

    public void OnShareBtnClickListener()
    {
        // Forwards the share click to GameController.
        GameController._instance.OnShareButtonClickListener();
    }


}
