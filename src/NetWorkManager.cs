/// <summary>
/// Connects the game to the PVPSdk service. Awake starts the SDK with the app key and subscribes
/// private handlers to the SDK's handler register, and OnDestroy removes the same handlers. A
/// successful login leads to a game-server connection. Lobby matching or a finished friend
/// challenge leads to EventMatchFinished, which rebuilds GameInfo's player list from the room's
/// random sequence, makes the first entry the host, and sends a STARTBATTLE message. Incoming room
/// messages are protobuf-decoded WordrawEvent objects, dispatched by type to the game controllers
/// and the rematch delegates. Most state lives in static flags that other code reads, while results
/// reach listeners through onResponse, tagged with a ResponseType.
/// </summary>
public class NetWorkManager : global::UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Raised with a ResponseType and a success flag by most handlers below. Every raise site
	/// checks for null first, so having no subscriber is allowed.
	/// </summary>
	public event global::System.Action<NetWorkManager.ResponseType, bool> onResponse;

	public event global::System.Action<NetWorkManager.ResponseType, bool> onLANSResponse;

	/// <summary>
	/// Raised only when the friend-list request returns errorCode 0. The list is passed on exactly
	/// as the SDK delivered it.
	/// </summary>
	public event global::System.Action<global::System.Collections.Generic.List<PVPSdk.PVP.SocialFriend>> onUpdateFriendList;

	/// <summary>
	/// Raised only when errorCode is 0 and the info object is non-null.
	/// </summary>
	public event global::System.Action<PVPSdk.AppPlayerInfo> onUpdatePlayerInfo;

	public event global::System.Action<PVPSdk.Leaderboards.LeaderboardData> onUpdateLeaderboard;

	public event global::System.Action<int> onEmojiEvent;

	/// <summary>
	/// Invoked by SpendResponseMessage with the decoded event for REMATCH messages. This is a plain
	/// public field, so assigning to it replaces any earlier handler instead of adding one.
	/// </summary>
	public PVPManager.FunctionNetEvent onRematchEvent;

	public PVPManager.FunctionNetEvent onRematchAgreeEvent;

	public PVPManager.FunctionNetEvent onRematchAgarnstEvent;

	/// <summary>
	/// Called after every game-server connection result, whether the connection succeeded or
	/// failed.
	/// </summary>
	public PVPManager.FunctionNoParameter onLoginSuccess;

	/// <summary>
	/// Invoked when a STARTBATTLE message arrives from the opponent.
	/// </summary>
	public PVPManager.FunctionNoParameter onMatchComplete;

	/// <summary>
	/// Cleared when a connection attempt starts or a network error occurs, and set true only by a
	/// successful connect. EventStopMatchingGame sends no cancel request while it is false.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsConnectPVP { get; set; }

	/// <summary>
	/// While true, incoming challenge broadcasts are ignored.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsGameGuide { get; set; }

	/// <summary>
	/// Makes both opponent-leave handlers return early, and selects the reset-only branch in
	/// EventMatchAgain.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsGameLocal { get; set; }

	/// <summary>
	/// Set true by EventClearGameData and set false once a STARTBATTLE message arrives.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsGameBot { get; set; }

	/// <summary>
	/// True after a finished friend challenge, false after lobby matching.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsGameFacebook { get; set; }

	/// <summary>
	/// EventMatchFinished leaves the room instead of starting a game while this is false, so
	/// callers set it before calling that method.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsPlayerMatched { get; set; }

	/// <summary>
	/// True when the local player id is the first entry of the room's random sequence. The host
	/// generates the seed and the level data that the guest receives.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static bool IsPlayerHost { get; set; }

	[global::UnityEngine.HideInInspector]
	public static bool IsP2Connected { get; set; }

	/// <summary>
	/// Assigned in Awake, so it is null before any instance has woken.
	/// </summary>
	public static NetWorkManager Instance
	{
		get
		{
			return NetWorkManager._instance;
		}
	}

	private void Awake()
	{
		// GameInfo._instance must already exist at this point, because its app key is read on the
		// next line.
		NetWorkManager._instance = this;
		PVPSdk.PVPGlobal.Init(GameInfo._instance.app_Key);
		PVPSdk.PVPGlobal.handlerRegister.loginOrRegisterResponseHandler += this.OnLoginOrRegister;
		// Manual and automatic login both report their results through OnLoginOrRegister.
		PVPSdk.PVPGlobal.handlerRegister.autoLoginOrRegisterResponseHandler += this.OnLoginOrRegister;
		PVPSdk.PVPGlobal.handlerRegister.startConnectToGameServerEventHandler += this.OnStartConnectToGameServer;
		PVPSdk.PVPGlobal.handlerRegister.connectedToGameServerEventHandler += this.OnConnectedToGameServer;
		PVPSdk.PVPGlobal.handlerRegister.gameServerNetworkErrorEventHandler += this.OnNetworkError;
		PVPSdk.PVPGlobal.handlerRegister.socialGetFriendListHandler += this.OnGetFriendList;
		PVPSdk.PVPGlobal.handlerRegister.socialGetAppPlayerInfoHandler += this.OnGetAppPlayerInfo;
		PVPSdk.PVPGlobal.handlerRegister.leaderboardGetListResponseHandler += this.OnLeaderboardGetListResponse;
		PVPSdk.PVPGlobal.handlerRegister.socialReceivedChallengeBroadcastHandler += this.OnRecChallengeBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.socialOtherCancelChallengeBroadcastHandler += this.OnOtherCancelChallengeBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.socialTakeUpChallengeFinishedBroadcastHandler += this.OnTakeUpChallengeFinished;
		PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentResponseHandler += this.OnMatchResponse;
		PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentFinishedBroadcastHandler += this.OnMatchFinishedBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.leaveRoomResponseHandler += this.OnLeaveRoom;
		PVPSdk.PVPGlobal.handlerRegister.roomNewMessageBroadcastHandler += this.OnRoomNewMessageBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.otherMemberLeaveRoomBroadcastHandler += this.OnOtherLeaveRoom;
		PVPSdk.PVPGlobal.handlerRegister.otherConnectionLosedBroadcastHandler += this.OnLosedConnection;
	}

	/// <summary>
	/// Removes exactly the handlers that Awake added, so the SDK stops calling into this component
	/// once it is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		PVPSdk.PVPGlobal.handlerRegister.loginOrRegisterResponseHandler -= this.OnLoginOrRegister;
		PVPSdk.PVPGlobal.handlerRegister.autoLoginOrRegisterResponseHandler -= this.OnLoginOrRegister;
		PVPSdk.PVPGlobal.handlerRegister.startConnectToGameServerEventHandler -= this.OnStartConnectToGameServer;
		PVPSdk.PVPGlobal.handlerRegister.connectedToGameServerEventHandler -= this.OnConnectedToGameServer;
		PVPSdk.PVPGlobal.handlerRegister.gameServerNetworkErrorEventHandler -= this.OnNetworkError;
		PVPSdk.PVPGlobal.handlerRegister.socialGetFriendListHandler -= this.OnGetFriendList;
		PVPSdk.PVPGlobal.handlerRegister.socialGetAppPlayerInfoHandler -= this.OnGetAppPlayerInfo;
		PVPSdk.PVPGlobal.handlerRegister.leaderboardGetListResponseHandler -= this.OnLeaderboardGetListResponse;
		PVPSdk.PVPGlobal.handlerRegister.socialReceivedChallengeBroadcastHandler -= this.OnRecChallengeBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.socialOtherCancelChallengeBroadcastHandler -= this.OnOtherCancelChallengeBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.socialTakeUpChallengeFinishedBroadcastHandler -= this.OnTakeUpChallengeFinished;
		PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentResponseHandler -= this.OnMatchResponse;
		PVPSdk.PVPGlobal.handlerRegister.roomMatchOpponentFinishedBroadcastHandler -= this.OnMatchFinishedBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.leaveRoomResponseHandler -= this.OnLeaveRoom;
		PVPSdk.PVPGlobal.handlerRegister.roomNewMessageBroadcastHandler -= this.OnRoomNewMessageBroadcast;
		PVPSdk.PVPGlobal.handlerRegister.otherMemberLeaveRoomBroadcastHandler -= this.OnOtherLeaveRoom;
		PVPSdk.PVPGlobal.handlerRegister.otherConnectionLosedBroadcastHandler -= this.OnLosedConnection;
	}

	/// <summary>
	/// A successful login does not raise LOGIN here. Instead it starts the game-server connection,
	/// and OnConnectedToGameServer reports that outcome. A failed login reports LOGIN false.
	/// </summary>
	private void OnLoginOrRegister(int errorCode)
	{
		if (errorCode == 0)
		{
			this.EventConnectToGameServer();
		}
		else if (this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.LOGIN, false);
		}
	}

	private void OnStartConnectToGameServer()
	{
		NetWorkManager.IsConnectPVP = false;
	}

	private void OnConnectedToGameServer(int errorCode)
	{
		if (errorCode == 0)
		{
			NetWorkManager.IsConnectPVP = true;
			// After a successful connect, any room the SDK still reports is left.
			if (PVPSdk.PVPGlobal.isInRoom)
			{
				PVPSdk.PVPGlobal.room.OpLeaveRoom(5);
			}
		}
		else
		{
			NetWorkManager.IsConnectPVP = false;
		}
		if (this.onResponse != null)
		{
			// LOGIN carries IsConnectPVP, so it is true on success and false on failure.
			this.onResponse(NetWorkManager.ResponseType.LOGIN, NetWorkManager.IsConnectPVP);
		}
		if (this.onLoginSuccess != null)
		{
			this.onLoginSuccess();
		}
	}

	/// <summary>
	/// Reports NetWork false and asks for a reconnect at once. The reconnect result comes back
	/// again through OnStartConnectToGameServer and OnConnectedToGameServer.
	/// </summary>
	private void OnNetworkError()
	{
		NetWorkManager.IsConnectPVP = false;
		if (this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.NetWork, false);
		}
		this.ReconnectTheServer();
		global::UnityEngine.Debug.Log("---重连操作---");
	}

	private void ReconnectTheServer()
	{
		// No reconnect is attempted when no SDK player object exists.
		if (PVPSdk.PVPGlobal.player != null)
		{
			PVPSdk.PVPGlobal.player.OpConnectGameServer();
		}
	}

	private void OnGetFriendList(int errorCode, global::System.Collections.Generic.List<PVPSdk.PVP.SocialFriend> sfs)
	{
		if (errorCode == 0 && this.onUpdateFriendList != null)
		{
			this.onUpdateFriendList(sfs);
		}
	}

	private void OnGetAppPlayerInfo(int errorCode, PVPSdk.AppPlayerInfo info)
	{
		if (errorCode == 0 && this.onUpdatePlayerInfo != null && info != null)
		{
			this.onUpdatePlayerInfo(info);
		}
	}

	/// <summary>
	/// Errors are only logged. No event is raised for them.
	/// </summary>
	private void OnLeaderboardGetListResponse(int errorCode, PVPSdk.Leaderboards.LeaderboardData l)
	{
		if (errorCode == 0)
		{
			if (this.onUpdateLeaderboard != null && l != null)
			{
				this.onUpdateLeaderboard(l);
			}
		}
		else
		{
			global::UnityEngine.Debug.Log("OnLeaderboardGetListResponse -> errorCode = " + errorCode);
		}
	}

	private void OnRecChallengeBroadcast(int errorCode, PVPSdk.PVP.SocialChallengeInfo c)
	{
		global::UnityEngine.Debug.LogError("对方已接受挑战");
		GameInfo._instance.matchType = 2;
		if (!NetWorkManager.IsGameGuide)
		{
			// A broadcast is accepted in three cases: there is no outgoing target and nothing
			// cached; it comes from targetPlayerID and nothing is cached; or its key equals the
			// cached key. For example, after SubmitChallengeToFriend(42) with an empty cache, a
			// broadcast from 42 is accepted and cached, while one from 7 is ignored. Once a
			// challenge is cached, only broadcasts with the same key pass.
			if ((this.targetPlayerID == 0UL && this.cacheChallenge == null) || (this.targetPlayerID == c.challengePlayerId && this.cacheChallenge == null) || (this.cacheChallenge != null && this.cacheChallenge.key == c.key))
			{
				global::UnityEngine.Debug.LogError("OnRecChallengeBroadcast");
				this.cacheChallenge = c;
				if (this.onResponse != null)
				{
					this.onResponse(NetWorkManager.ResponseType.FRIENDS_CHALLENGE, errorCode == 0);
				}
			}
		}
	}

	private void OnOtherCancelChallengeBroadcast(int errorCode, string key, ulong challengePlayerId)
	{
		global::UnityEngine.Debug.LogError(string.Format("挑战已被拒绝:{0}", key));
		// Matches a cancel either from the player this side challenged or for the cached key.
		// cacheChallenge is not cleared here; ResetChallenge does that.
		if (this.targetPlayerID == challengePlayerId || (this.cacheChallenge != null && this.cacheChallenge.key == key))
		{
			if (this.onResponse != null)
			{
				this.onResponse(NetWorkManager.ResponseType.FRIENDS_MATCH, false);
			}
			if (PVPSdk.PVPGlobal.isInRoom)
			{
				PVPSdk.PVPGlobal.room.OpLeaveRoom(5);
			}
		}
	}

	private void OnTakeUpChallengeFinished(int errorCode, string key, string challengePlayerId)
	{
		global::UnityEngine.Debug.LogError(string.Format("双方已接收挑战，准备开始游戏:{0}", key));
		global::UnityEngine.Debug.LogError("errorCode:" + errorCode);
		GameInfo._instance.matchType = 2;
		// Error 13103 reports FRIENDS_MATCH false whether or not the key matches. If the key also
		// matches, the else branch below raises a second false.
		if (errorCode == 13103 && this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.FRIENDS_MATCH, false);
		}
		if (this.cacheChallenge != null && this.cacheChallenge.key == key)
		{
			if (errorCode == 0)
			{
				if (this.onResponse != null)
				{
					this.onResponse(NetWorkManager.ResponseType.FRIENDS_MATCH, true);
				}
				// Both flags are set before EventMatchFinished runs, because that method leaves
				// the room instead of starting when IsPlayerMatched is false.
				NetWorkManager.IsPlayerMatched = true;
				NetWorkManager.IsGameFacebook = true;
				this.EventMatchFinished();
			}
			else if (this.onResponse != null)
			{
				this.onResponse(NetWorkManager.ResponseType.FRIENDS_MATCH, false);
			}
		}
	}

	/// <summary>
	/// Sets matchType 1 and starts the game only when the response says matching has finished.
	/// Nothing is raised on onResponse here.
	/// </summary>
	private void OnMatchResponse(int errorCode, bool isMatchFinished, global::System.Collections.Generic.List<PVPSdk.PlayerMiniInfo> PlayerMiniInfos)
	{
		GameInfo._instance.matchType = 1;
		if (errorCode == 0 && isMatchFinished)
		{
			NetWorkManager.IsGameFacebook = false;
			this.EventMatchFinished();
		}
	}

	private void OnMatchFinishedBroadcast(int errorCode)
	{
		global::UnityEngine.Debug.Log(string.Format("最终匹配结果： {0}", errorCode == 0));
		if (errorCode == 0)
		{
			NetWorkManager.IsGameFacebook = false;
			// The game is started, and the STARTBATTLE message sent, before listeners receive
			// MATCH true.
			this.EventMatchFinished();
			if (this.onResponse != null)
			{
				this.onResponse(NetWorkManager.ResponseType.MATCH, true);
			}
		}
		else if (this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.MATCH, false);
		}
	}

	private void OnLeaveRoom(int errorCode)
	{
		// Cleared whatever the errorCode is.
		NetWorkManager.IsPlayerMatched = false;
	}

	private void OnOtherLeaveRoom(int errorCode, ulong otherPlayerId)
	{
		global::UnityEngine.Debug.Log(string.Format("玩家离开房间: {0} 离开原因: {1}", otherPlayerId, errorCode));
		// Local games ignore this. Otherwise the opponent is marked as disconnected and
		// OTHER_LEAVE is reported.
		if (NetWorkManager.IsGameLocal)
		{
			return;
		}
		NetWorkManager.IsP2Connected = false;
		if (this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.OTHER_LEAVE, false);
		}
	}

	private void OnLosedConnection(int errorCode, ulong otherPlayerId)
	{
		global::UnityEngine.Debug.Log(string.Format("玩家网络断开离开房间: {0} 离开原因: {1}", otherPlayerId, errorCode));
		// Same as OnOtherLeaveRoom, but reports OTHER_LEAVE_LOSED_CONNECTION.
		if (NetWorkManager.IsGameLocal)
		{
			return;
		}
		NetWorkManager.IsP2Connected = false;
		if (this.onResponse != null)
		{
			this.onResponse(NetWorkManager.ResponseType.OTHER_LEAVE_LOSED_CONNECTION, false);
		}
	}

	private void OnRoomNewMessageBroadcast(int errorCode, PVPSdk.PVP.RoomNewMessage meta)
	{
		this.SpendResponseMessage(meta.message);
	}

	/// <summary>
	/// Reads PVPGlobal.player without a null check. In this class it is only called after a login
	/// with errorCode 0.
	/// </summary>
	private void EventConnectToGameServer()
	{
		PVPSdk.PVPGlobal.player.OpConnectGameServer();
	}

	/// <summary>
	/// Falls back to guest login when OpAutoLogin returns false. Either way, the result arrives
	/// through OnLoginOrRegister.
	/// </summary>
	public void EventAutoLogin()
	{
		if (!PVPSdk.Player.OpAutoLogin(10, 10))
		{
			this.EventLogin();
		}
	}

	public void EventLogin()
	{
		// The guest login passes empty strings and 0 where the Facebook variant passes the access
		// token and its expiration time.
		PVPSdk.Player.OpLoginOrRegister(PVPSdk.PVP.LoginType.Guest, string.Empty, string.Empty, string.Empty, 0L, 10, 10);
	}

	public void EventLoginFacebook(string accessToken, long facebookExpirationTime)
	{
		PVPSdk.Player.OpLoginOrRegister(PVPSdk.PVP.LoginType.Facebook, string.Empty, string.Empty, accessToken, facebookExpirationTime, 10, 10);
	}

	public void EventLoginOut()
	{
		if (PVPSdk.PVPGlobal.player != null)
		{
			PVPSdk.PVPGlobal.player.OpLoginOut();
		}
	}

	/// <summary>
	/// Returns the SDK call's bool. The list itself arrives later through OnGetFriendList and
	/// onUpdateFriendList.
	/// </summary>
	public bool EventDownloadFriendsInfo()
	{
		return PVPSdk.Social.OpGetFriendList();
	}

	/// <summary>
	/// The friends board passes -1 for the start index and length, while the global and country
	/// variants take both from the caller. All three use leaderboardID with AllTime, and their
	/// results come through onUpdateLeaderboard.
	/// </summary>
	public bool GetFriendsLeaderboardList()
	{
		return PVPSdk.Leaderboard.OpLeaderboardGetList(NetWorkManager.leaderboardID, PVPSdk.Leaderboards.SpatialDimension.Friends, PVPSdk.Leaderboards.TimeDimension.AllTime, -1, -1, 5, 5);
	}

	public bool GetGlobalLeaderboardList(int startIndex, int length)
	{
		return PVPSdk.Leaderboard.OpLeaderboardGetList(NetWorkManager.leaderboardID, PVPSdk.Leaderboards.SpatialDimension.World, PVPSdk.Leaderboards.TimeDimension.AllTime, startIndex, length, 5, 5);
	}

	public bool GetCountryLeaderboardList(int startIndex, int length)
	{
		return PVPSdk.Leaderboard.OpLeaderboardGetList(NetWorkManager.leaderboardID, PVPSdk.Leaderboards.SpatialDimension.Country, PVPSdk.Leaderboards.TimeDimension.AllTime, startIndex, length, 5, 5);
	}

	public void GetPlayerInfo(string playerInfoAccessToken)
	{
		PVPSdk.Social.OpGetAppPlayerInfo(playerInfoAccessToken, 5);
	}

	public bool SubmitLeaderboard(uint score)
	{
		// Submits under the same leaderboardID that the list requests read.
		return PVPSdk.Leaderboard.OpLeaderboardSubmitScore(NetWorkManager.leaderboardID, score, PVPSdk.Leaderboards.UpdateType.TotalScore, 0, 5);
	}

	public static void UpdateInfo(global::System.Collections.Generic.Dictionary<string, byte[]> info)
	{
		// Writes the local player's custom data. GetInfo reads the same customData dictionary
		// back.
		PVPSdk.PVPGlobal.localAppPlayer.OpUpdateAppUserCustomData(1, info, null, null, null);
	}

	public static void UpdateInfo_User(int level, int score = 0, int winTime = 0, int loseTime = 0)
	{
		PVPSdk.PVPGlobal.localAppPlayer.OpUpdateAppUserInfo(1, level, score, winTime, loseTime, null, null, null, null);
	}

	public static global::System.Collections.Generic.Dictionary<string, byte[]> GetInfo()
	{
		return PVPSdk.PVPGlobal.localAppPlayer.customData;
	}

	public static PVPSdk.Player GetPlayer()
	{
		return PVPSdk.PVPGlobal.player;
	}

	public static PVPSdk.LocalAppPlayer GetPlayerInfo()
	{
		return PVPSdk.PVPGlobal.localAppPlayer;
	}

	public bool EventMatchingGame(int versionCode)
	{
		// The rating sent is the PVPManager leaderboard score, with a window of -100 to +100
		// around it.
		int option1 = 5;
		int leaderboardScore = PVPManager._instance.GetLeaderboardScore();
		int minDelta = -100;
		int maxDelta = 100;
		int option2 = -1;
		int option3 = -1;
		int option4 = 5;
		int lowLevelLimit = 4;
		int level = GameInfo._instance.gamePlayer.getLevel();
		// At level 4 or below, option2 and option3 change from -1 to -2. For example, level 3
		// sends -2 and -2, while level 5 sends -1 and -1.
		if (level <= lowLevelLimit)
		{
			option2 = -2;
			option3 = -2;
		}
		if (PVPSdk.Lobby.OpMatchOpponentWithLobbyId(NetWorkManager.lobbyID, leaderboardScore, minDelta, maxDelta, option1, option2, option3, option4, 0, 0))
		{
			// This reflects only whether the SDK accepted the request. Completion arrives later
			// through OnMatchResponse or OnMatchFinishedBroadcast.
			NetWorkManager.IsPlayerMatched = true;
		}
		else
		{
			NetWorkManager.IsPlayerMatched = false;
		}
		return NetWorkManager.IsPlayerMatched;
	}

	public bool EventStopMatchingGame()
	{
		NetWorkManager.IsPlayerMatched = false;
		// IsPlayerMatched is cleared first in every case. Because of short-circuiting, no cancel
		// request is made and false is returned when not connected or when there is no lobby.
		return NetWorkManager.IsConnectPVP && PVPSdk.PVPGlobal.lobby != null && PVPSdk.PVPGlobal.lobby.OpCancelMatchOpnnent(5);
	}

	public void EventMatchAgain()
	{
		// An online rematch empties playerList and rebuilds the host and slots from the room
		// sequence. A local rematch only resets the timing flags.
		if (!NetWorkManager.IsGameLocal)
		{
			// Resets the timing flags and IsPlayerHost before the host is recomputed. Unlike
			// EventClearGameData, this keeps the win counts and IsGameBot.
			this.EventClearAgainGameData();
			GameInfo._instance.playerList.Clear();
			global::System.Collections.Generic.List<ulong> randomSequence = PVPSdk.PVPGlobal.room.randomSequence;
			// The host is whoever comes first in randomSequence, so the sequence must not be
			// empty.
			NetWorkManager.IsPlayerHost = (randomSequence[0] == PVPSdk.PVPGlobal.player.playerId);
			for (int i = 0; i < randomSequence.Count; i++)
			{
				GameInfo._instance.playerList.Add(new GamePlayer(randomSequence[i]));
			}
		}
		else
		{
			// The local path keeps playerList and IsPlayerHost as they are, so
			// EventSendOriginGameInfo writes into the existing slots.
			NetWorkManager.m_iHosterRandSeed = -1;
			NetWorkManager.checkTime = false;
			NetWorkManager.checkCount = 0;
			NetWorkManager.checkTimeStamp = 0f;
			NetWorkManager.readyStart = false;
			NetWorkManager.delayStart = 0f;
			NetWorkManager.averagePlayTimes = 0;
			NetWorkManager.IsP2Connected = true;
			NetWorkManager.finishCHeck = true;
			NetWorkManager.checkTimeOut = 0f;
			NetWorkManager.waitInitGame = -255f;
			NetWorkManager.isGame = false;
			NetWorkManager.readyGame = false;
		}
		this.EventSendOriginGameInfo();
	}

	/// <summary>
	/// When not matched, any room is left and nothing is sent. When matched, the data is cleared,
	/// the list is rebuilt and STARTBATTLE is sent. For example, with randomSequence [A, B] and the
	/// local player B: IsPlayerHost is false, slot 0 is A and slot 1 is B.
	/// </summary>
	private void EventMatchFinished()
	{
		if (!NetWorkManager.IsPlayerMatched)
		{
			if (PVPSdk.PVPGlobal.isInRoom)
			{
				PVPSdk.PVPGlobal.room.OpLeaveRoom(5);
			}
		}
		else
		{
			this.EventClearGameData();
			global::System.Collections.Generic.List<ulong> randomSequence = PVPSdk.PVPGlobal.room.randomSequence;
			NetWorkManager.IsPlayerHost = (randomSequence[0] == PVPSdk.PVPGlobal.player.playerId);
			for (int i = 0; i < randomSequence.Count; i++)
			{
				GameInfo._instance.playerList.Add(new GamePlayer(randomSequence[i]));
			}
			this.EventSendOriginGameInfo();
		}
	}

	/// <summary>
	/// The host fills slot 0 with its own profile and sends its seed, level data and answer
	/// strings. It also stores those in battleLevelDataStr and battleAnswerStr for its own battle
	/// start. The guest fills slot 1 and sends only its profile, so the list needs at least two
	/// entries.
	/// </summary>
	private void EventSendOriginGameInfo()
	{
		NetWorkData.WordrawEvent wordrawEvent = new NetWorkData.WordrawEvent();
		if (NetWorkManager.IsPlayerHost)
		{
			// The seed is applied locally here. The guest applies the same seed, read from this
			// message, in SpendResponseMessage.
			int randSeed = PVPManager._instance.GetRandSeed();
			PVPManager._instance.SetRandomBySeed(randSeed);
			GameInfo._instance.playerList[0].name = NetWorkManager.GetPlayer().name;
			GameInfo._instance.playerList[0].imgUrl = NetWorkManager.GetPlayer().avatar;
			GameInfo._instance.playerList[0].country = NetWorkManager.GetPlayer().countryCode;
			GameInfo._instance.playerList[0].exp = (int)GameInfo._instance.gamePlayer.exp;
			global::UnityEngine.Debug.Log("seed0 = " + randSeed);
			wordrawEvent.name = NetWorkManager.GetPlayer().name;
			wordrawEvent.avatar = NetWorkManager.GetPlayer().avatar;
			wordrawEvent.exp = (int)GameInfo._instance.gamePlayer.exp;
			wordrawEvent.level = GameInfo._instance.gamePlayer.getLevel();
			wordrawEvent.seed = randSeed;
			wordrawEvent.country = NetWorkManager.GetPlayer().countryCode;
			wordrawEvent.type = (int)GameMessageType.STARTBATTLE;
			wordrawEvent.battleLevelData = GameData.GetBattleLevelData(randSeed);
			this.battleLevelDataStr = wordrawEvent.battleLevelData;
			wordrawEvent.battleLevelDataShow = GameData.GetPVPAnswerStrArr(GameInfo._instance.answerStrArr);
			this.battleAnswerStr = wordrawEvent.battleLevelDataShow;
		}
		else
		{
			GameInfo._instance.playerList[1].name = NetWorkManager.GetPlayer().name;
			GameInfo._instance.playerList[1].imgUrl = NetWorkManager.GetPlayer().avatar;
			GameInfo._instance.playerList[1].country = NetWorkManager.GetPlayer().countryCode;
			GameInfo._instance.playerList[1].exp = (int)GameInfo._instance.gamePlayer.exp;
			wordrawEvent.name = NetWorkManager.GetPlayer().name;
			wordrawEvent.avatar = NetWorkManager.GetPlayer().avatar;
			wordrawEvent.exp = (int)GameInfo._instance.gamePlayer.exp;
			wordrawEvent.level = GameInfo._instance.gamePlayer.getLevel();
			wordrawEvent.country = NetWorkManager.GetPlayer().countryCode;
			wordrawEvent.type = (int)GameMessageType.STARTBATTLE;
		}
		this.SendNetMessage(wordrawEvent);
	}

	/// <summary>
	/// A full reset for a new match: it empties playerList, clears IsPlayerHost, sets IsGameBot,
	/// zeroes both win counts and restores the timing flags to their field defaults.
	/// </summary>
	public void EventClearGameData()
	{
		GameInfo._instance.playerList.Clear();
		NetWorkManager.IsPlayerHost = false;
		NetWorkManager.m_iHosterRandSeed = -1;
		NetWorkManager.checkTime = false;
		NetWorkManager.checkCount = 0;
		NetWorkManager.checkTimeStamp = 0f;
		NetWorkManager.readyStart = false;
		NetWorkManager.delayStart = 0f;
		NetWorkManager.averagePlayTimes = 0;
		NetWorkManager.IsP2Connected = true;
		NetWorkManager.finishCHeck = true;
		NetWorkManager.checkTimeOut = 0f;
		NetWorkManager.waitInitGame = -255f;
		NetWorkManager.isGame = false;
		NetWorkManager.readyGame = false;
		NetWorkManager.IsGameBot = true;
		NetWorkManager.m_iP1WinCount = 0;
		NetWorkManager.m_iP2WinCount = 0;
	}

	/// <summary>
	/// Matches EventClearGameData, except that it keeps playerList, IsGameBot and the win counts.
	/// </summary>
	private void EventClearAgainGameData()
	{
		NetWorkManager.IsPlayerHost = false;
		NetWorkManager.m_iHosterRandSeed = -1;
		NetWorkManager.checkTime = false;
		NetWorkManager.checkCount = 0;
		NetWorkManager.checkTimeStamp = 0f;
		NetWorkManager.readyStart = false;
		NetWorkManager.delayStart = 0f;
		NetWorkManager.averagePlayTimes = 0;
		NetWorkManager.IsP2Connected = true;
		NetWorkManager.finishCHeck = true;
		NetWorkManager.checkTimeOut = 0f;
		NetWorkManager.waitInitGame = -255f;
		NetWorkManager.isGame = false;
		NetWorkManager.readyGame = false;
	}

	public bool SendNetMessage(NetWorkData.WordrawEvent newEvent)
	{
		if (PVPSdk.PVPGlobal.isInRoom)
		{
			global::UnityEngine.Debug.Log("发送消息成功");
			// Overwrites any id on the event with the local player id.
			newEvent.id = PVPSdk.PVPGlobal.player.playerId.ToString();
			global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream();
			ProtoBuf.Serializer.Serialize<NetWorkData.WordrawEvent>(memoryStream, newEvent);
			// GetBuffer returns the stream's whole internal buffer, which can be longer than the
			// data written. SubArray trims it to memoryStream.Length, so 37 bytes written into a
			// larger buffer send exactly 37 bytes.
			PVPSdk.PVPGlobal.room.OpSendNewMessage(0, PVPSdk.PVP.SocketClientExt.SubArray(memoryStream.GetBuffer(), 0, global::System.Convert.ToInt32(memoryStream.Length)), 5);
			return true;
		}
		global::UnityEngine.Debug.Log("发送消息失败");
		// Outside a room nothing is sent, and false is returned.
		return false;
	}

	private void SpendResponseMessage(byte[] msg)
	{
		global::System.IO.MemoryStream memoryStream = new global::System.IO.MemoryStream(msg);
		memoryStream.Position = 0L;
		// Decodes the bytes that SendNetMessage produced on the other side.
		NetWorkData.WordrawEvent wordrawEvent = ProtoBuf.Serializer.Deserialize<NetWorkData.WordrawEvent>(memoryStream);
		switch (wordrawEvent.type)
		{
		case (int)GameMessageType.STARTBATTLE:
			// The guest takes the seed, puts the host's profile into slot 0 and stores the host's
			// level and answer strings. The host puts the guest's profile into slot 1. Both sides
			// then clear IsGameBot, stop AI matching, notify listeners, refresh the match layer if
			// it is showing, and start the battle.
			if (!NetWorkManager.IsPlayerHost)
			{
				PVPManager._instance.SetRandomBySeed(wordrawEvent.seed);
				GameInfo._instance.playerList[0].name = wordrawEvent.name;
				GameInfo._instance.playerList[0].imgUrl = wordrawEvent.avatar;
				GameInfo._instance.playerList[0].country = wordrawEvent.country;
				GameInfo._instance.playerList[0].exp = wordrawEvent.exp;
				global::UnityEngine.Debug.LogError("非房主");
				this.battleLevelDataStr = wordrawEvent.battleLevelData;
				this.battleAnswerStr = wordrawEvent.battleLevelDataShow;
			}
			else
			{
				GameInfo._instance.playerList[1].name = wordrawEvent.name;
				GameInfo._instance.playerList[1].imgUrl = wordrawEvent.avatar;
				GameInfo._instance.playerList[1].exp = wordrawEvent.exp;
				GameInfo._instance.playerList[1].country = wordrawEvent.country;
				global::UnityEngine.Debug.LogError("房主");
			}
			NetWorkManager.IsGameBot = false;
			GameController._instance.stopAIMatching = true;
			if (this.onMatchComplete != null)
			{
				this.onMatchComplete();
			}
			if (GameInfo._instance.currentLayer == CurrentLayer.MatchLayer)
			{
				MatchLayerController._instance.PlayerTwoInit(GameInfo._instance.playerList);
			}
			// On the guest these strings come from the message. On the host they were stored by
			// EventSendOriginGameInfo.
			PVPManager._instance.SetPVPAnswerStrArr(this.battleAnswerStr);
			PVPManager._instance.InitBattleGameLayer(this.battleLevelDataStr);
			break;
		case (int)GameMessageType.WORD:
			GameLayerController._instance.OpponentSelectWordHandler(wordrawEvent.searchWord);
			break;
		case (int)GameMessageType.REMATCH:
			if (this.onRematchEvent != null)
			{
				this.onRematchEvent(wordrawEvent);
			}
			break;
		case (int)GameMessageType.REMATCH_AGREE:
			if (this.onRematchAgreeEvent != null)
			{
				this.onRematchAgreeEvent(wordrawEvent);
			}
			break;
		case (int)GameMessageType.REMATCH_AGAINST:
			if (this.onRematchAgarnstEvent != null)
			{
				this.onRematchAgarnstEvent(wordrawEvent);
			}
			break;
		case (int)GameMessageType.EMOJI_0:
			GameLayerController._instance.ReceiveEmoji0FromOpponent();
			break;
		case (int)GameMessageType.EMOJI_1:
			GameLayerController._instance.ReceiveEmoji1FromOpponent();
			break;
		case (int)GameMessageType.EMOJI_2:
			GameLayerController._instance.ReceiveEmoji2FromOpponent();
			break;
		case (int)GameMessageType.EMOJI_3:
			GameLayerController._instance.ReceiveEmoji3FromOpponent();
			break;
		// BATTLEDATA1 and BATTLEDATA2 come from SendBattleDataCoroutine, and only the guest acts
		// on them. BATTLEDATA2 starts the battle, so the BATTLEDATA1 level data must already be
		// stored by then.
		case (int)GameMessageType.BATTLEDATA1:
			if (!NetWorkManager.IsPlayerHost)
			{
				this.battleLevelDataStr = wordrawEvent.battleLevelData;
			}
			break;
		case (int)GameMessageType.BATTLEDATA2:
			if (!NetWorkManager.IsPlayerHost)
			{
				this.battleAnswerStr = wordrawEvent.battleLevelDataShow;
				this.StartBattleCoroutine();
			}
			break;
		}
	}

	/// <summary>
	/// Waits 1 s, derives level data from the current PVPManager seed and sends it as BATTLEDATA1.
	/// It then waits 0.5 s and sends the answer strings as BATTLEDATA2, and after another 0.5 s
	/// starts its own battle with the same stored strings.
	/// </summary>
	public global::System.Collections.IEnumerator SendBattleDataCoroutine()
	{
		yield return new global::UnityEngine.WaitForSeconds(1f);
		int seed = PVPManager._instance.GetRandSeed();
		NetWorkData.WordrawEvent gameEvent = new NetWorkData.WordrawEvent();
		gameEvent.battleLevelData = GameData.GetBattleLevelData(seed);
		this.battleLevelDataStr = gameEvent.battleLevelData;
		gameEvent.type = (int)GameMessageType.BATTLEDATA1;
		this.SendNetMessage(gameEvent);
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		NetWorkData.WordrawEvent answerEvent = new NetWorkData.WordrawEvent();
		answerEvent.battleLevelDataShow = GameData.GetPVPAnswerStrArr(GameInfo._instance.answerStrArr);
		this.battleAnswerStr = answerEvent.battleLevelDataShow;
		answerEvent.type = (int)GameMessageType.BATTLEDATA2;
		this.SendNetMessage(answerEvent);
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		this.StartBattleCoroutine();
		yield break;
	}

	/// <summary>
	/// Applies the answer array before the battle layer is initialised, in the same order
	/// SpendResponseMessage uses.
	/// </summary>
	public void StartBattleCoroutine()
	{
		PVPManager._instance.SetPVPAnswerStrArr(this.battleAnswerStr);
		PVPManager._instance.InitBattleGameLayer(this.battleLevelDataStr);
	}

	public bool SubmitChallengeToFriend(ulong playerId)
	{
		// The target is stored before submitting, so challenge and cancel broadcasts from this
		// player can be matched.
		this.targetPlayerID = playerId;
		return PVPSdk.Social.OpSubmitChallenge(1, playerId);
	}

	public void CancelChallenge()
	{
		global::UnityEngine.Debug.LogError("CancelChallenge Start");
		// Only a challenge cached by OnRecChallengeBroadcast can be cancelled.
		if (this.cacheChallenge != null)
		{
			global::UnityEngine.Debug.LogError("cacheChallenge != null");
			PVPSdk.Social.OpCancelChallenge(this.cacheChallenge.key);
		}
	}

	/// <summary>
	/// Clears both matching keys, so OnRecChallengeBroadcast accepts the next incoming challenge
	/// from anyone.
	/// </summary>
	public void ResetChallenge()
	{
		this.cacheChallenge = null;
		this.targetPlayerID = 0UL;
	}

	public void AnswerChallengeToFriend(bool accept)
	{
		// Answers using the key of the challenge cached by OnRecChallengeBroadcast.
		PVPSdk.Social.OpTakeUpChallenge(this.cacheChallenge.key, accept);
	}

	public void ReadyGame()
	{
	}

	public void LeaveGame()
	{
		if (PVPSdk.PVPGlobal.isInRoom)
		{
			PVPSdk.PVPGlobal.room.OpLeaveRoom(5);
		}
	}

	private void FixedUpdate()
	{
	}

	/// <summary>
	/// Checks only the device's network reachability. IsConnectPVP tracks the SDK connection
	/// separately.
	/// </summary>
	public static bool IsConnectInternet()
	{
		return global::UnityEngine.Application.internetReachability != global::UnityEngine.NetworkReachability.NotReachable;
	}

	private static NetWorkManager _instance;

	/// <summary>
	/// Filled by the host when it builds the match, or by the guest from incoming messages.
	/// StartBattleCoroutine and the STARTBATTLE branch read it.
	/// </summary>
	private string battleLevelDataStr;

	private string battleAnswerStr;

	/// <summary>
	/// Zeroed only by EventClearGameData, so a rematch keeps the count.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static int m_iP1WinCount = 0;

	[global::UnityEngine.HideInInspector]
	public static int m_iP2WinCount = 0;

	/// <summary>
	/// Every lobby match request uses this lobby id.
	/// </summary>
	public const int lobbyID = 1;

	public const string leaderboardID = "id1";

	[global::UnityEngine.HideInInspector]
	public static int averagePlayTimes = 0;

	/// <summary>
	/// The challenge accepted by OnRecChallengeBroadcast. Its key is compared against later cancel
	/// and finish broadcasts.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public PVPSdk.PVP.SocialChallengeInfo cacheChallenge;

	/// <summary>
	/// Zero means no outgoing challenge is pending.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public ulong targetPlayerID;

	/// <summary>
	/// Reset to -1 by both clear methods and by the local rematch path.
	/// </summary>
	[global::UnityEngine.HideInInspector]
	public static int m_iHosterRandSeed = -1;

	/// <summary>
	/// This and the timing fields below are reset together by both clear methods and by the local
	/// rematch path.
	/// </summary>
	private static bool checkTime = false;

	private static int checkCount = 0;

	private static float checkTimeStamp = 0f;

	private static bool finishCHeck = true;

	private static bool readyStart = false;

	private static float delayStart = 0f;

	private static float checkTimeOut = 0f;

	private static bool readyGame = false;

	private static bool isGame = false;

	/// <summary>
	/// Reset to -255 in every reset path.
	/// </summary>
	private static float waitInitGame = -255f;

	/// <summary>
	/// The tag passed with onResponse, so listeners can tell which handler produced a result.
	/// </summary>
	public enum ResponseType
	{
		LOGIN,
		MATCH,
		FRIENDS_CHALLENGE,
		FRIENDS_MATCH,
		NetWork,
		REMATCH,
		OTHER_LEAVE,
		OTHER_LEAVE_LOSED_CONNECTION
	}
}
