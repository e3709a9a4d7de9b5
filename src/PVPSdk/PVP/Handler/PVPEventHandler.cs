/*
 * Delegate types for SDK server events, named as Response handlers for replies to this client's
 * requests and Broadcast handlers for pushed news about rooms, players and friends. Every delegate
 * except the two parameterless connection events takes an int errorCode first, followed by its
 * payload. Exactly two are internal and usable only inside this assembly; the rest are public so
 * game code can subscribe with them.
 */
namespace PVPSdk.PVP.Handler{

    public delegate void StartConnectToGameServerEventHandler();

    public delegate void ConnectedToGameServerEventHandler(int errorCode);

    /// <summary>
    /// Internal, like the lobby-list handler below, so code outside this assembly cannot name it.
    /// </summary>
    internal delegate void EnterLobbyResponseHandler(int errorCode);

    public delegate void GameServerNetworkErrorEventHandler();

    internal delegate void LobbyGetLobbyListResponHandler(int errorCode,System.Collections.Generic.List<Lobby> lobbyInfoList);

    public delegate void LoginOrRegisterResponHandler(int errorCode);

    public delegate void AutoLoginOrRegisterResponseHandler(int errorCode);

    public delegate void SocketCheckTokenResponseHandler(int errorCode);

    public delegate void PVPSdkExceptionEventHandler(int errorCode);

    public delegate void AppPlayerGetPlayerInfoResponseHandler(int errorCode,System.Collections.Generic.List<ulong> playerId);

    public delegate void AppPlayerUpdateInfoResponseHandler(int errorCode,UpdateAppPlayerInfoResult meta);

    public delegate void AppPlayerUpdateCustomDataResponseHandler(int errorCode,NewCustomData meta);

    public delegate void PaymentCheckGooglePlayBillingHandler(int errorCode, bool isValid, string purchaseData);

    public delegate void LeaderboardSubmitScoreResponseHandler(int errorCode);

    public delegate void LeaderboardGetListResponseHandler(int errorCode, Leaderboards.LeaderboardData l);

    /// <summary>
    /// Delivers the isMatchFinished flag together with the list of matched players' mini info in
    /// one call.
    /// </summary>
    public delegate void RoomMatchOpponentResponseHandler(int errorCode, bool isMatchFinished, System.Collections.Generic.List<PlayerMiniInfo> PlayerMiniInfos);

    /// <summary>
    /// One call carries both a joining player's info and a leaving player's id, so a handler has to
    /// look at both arguments.
    /// </summary>
    public delegate void RoomMatchOpponentBroadcastHandler(int errorCode, PlayerMiniInfo playerMiniInfo, ulong leavedPlayerId);

    public delegate void RoomNewMessageResponseHandler(int errorCode,RoomNewMessage meta);

    public delegate void RoomNewMessageBroadcastHandler(int errorCode,RoomNewMessage m);

    public delegate void RoomCancelMatchOpponentResonseHandler(int errorCode);

    public delegate void RoomMemberCustomDataResponseHandler(int errorCode,NewCustomData meta);

    public delegate void RoomMemberCustomDataBroadcastHandler(int errorCode,NewCustomData meta);

    public delegate void RoomCustomDataResponseHandler(int errorCode,NewCustomData meta);

    public delegate void RoomCustomDataBroadcastHandler(int errorCode,NewCustomData meta);

    public delegate void RoomMatchOpponentFinishedBroadcastHandler(int errorCode);

    public delegate void LeaveRoomResponseHandler(int errorCode);

    public delegate void OtherConnectionLosedBroadcastHandler(int errorCode,ulong otherPlayerId);

    public delegate void OtherConnectingRecoveryBroadcastHandler(int errorCode,ulong otherPlayerId);

    public delegate void OtherConnectionJitterBroadcastHandler(int errorCode, ulong otherPlayerId);

    public delegate void OtherMemberLeaveRoomBroadcastHandler(int errorCode, ulong memberPlayerId);

    public delegate void SocialGetAppInfoHandler(int errorCode,AppPlayerInfo info);

    public delegate void SocialGetFriendListHandler(int errorCode,System.Collections.Generic.List<SocialFriend> sfs);

    public delegate void SocialNewFriendNeedDeterminedBroadcastHandler(int errorCode, bool isAll, System.Collections.Generic.List<SocialStranger> ss);

    /// <summary>
    /// Same signature as the delegate above. A method matching one converts to either type, but an
    /// instance of one type cannot be assigned to the other without wrapping.
    /// </summary>
    public delegate void SocialNewFriendNeedDeleterminiedBroadcastHandler(int errorCode, bool isAll, System.Collections.Generic.List<SocialStranger> ss);

    /// <summary>
    /// The response receives a list of sender ids, while the broadcast below receives a single
    /// target id.
    /// </summary>
    public delegate void SocialAcceptFriendResponseHandler(int errorCode, System.Collections.Generic.List<ulong> fromPlayerId, bool isFriend);

    public delegate void SocialAcceptFriendBroadcastHandler(int errorCode, ulong toPlayerId, bool isFriend);

    public delegate void SocialReceivedChallengeBroadcastHandler(int errorCode, SocialChallengeInfo c);

    public delegate void SocialSubmitChallengeResponseHandler(int errorCode);

    public delegate void SocialCancelChallengeResponse(int errorCode);

    public delegate void SocialOtherCancelChallengeBroadcastHandler(int errorCode, string key, ulong challengePlayerId);

    public delegate void RoomMemberCustomDataFinishBroadcastHandler(int errorCode, NewCustomData meta);

    public delegate void SocialTakeUpChallengeResponseHandler(int errorCode, string key, bool isTakeUped);

    /// <summary>
    /// Unlike the ulong player ids in the other handlers, the challenger id here is a string, so
    /// comparing it with those ids needs a conversion.
    /// </summary>
    public delegate void SocialTakeUpChallengeFinishedBroadcastHandler(int errorCode, string key, string challengePlayerId);

    public delegate void SocialSearchStrangerListHandler(int errorCode, System.Collections.Generic.List<SocialStranger> sss);

    public delegate void SocialAddFriendResponseHanlder(int errorCode, ulong playerId);

    /// <summary>
    /// Takes a list, so a single broadcast can announce several new room members.
    /// </summary>
    public delegate void OtherMemberEnterRoomBroadcastHandler(int errorCode, System.Collections.Generic.List<Room.MemberInfo> newMembers);

}
