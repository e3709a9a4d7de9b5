namespace PVPSdk.PVP.Handler{

    /// <summary>
    /// The handlers the game subscribes to, one field each. The SDK raises them on the main
    /// thread, after it has set the state their callers read (PVPGlobal.room, customData).
    /// </summary>
    public class HandlerRegister{

        public LoginOrRegisterResponHandler loginOrRegisterResponseHandler;

        public AutoLoginOrRegisterResponseHandler autoLoginOrRegisterResponseHandler;

        public StartConnectToGameServerEventHandler startConnectToGameServerEventHandler;

        /// <summary>
        /// Raised after the server accepted the sign-in token and sent the custom data, which is
        /// already in PVPGlobal.localAppPlayer.customData.
        /// </summary>
        public ConnectedToGameServerEventHandler connectedToGameServerEventHandler;

        /// <summary>
        /// A failed connect or a dropped connection. A connect started from this handler is tried
        /// no sooner than the next frame.
        /// </summary>
        public GameServerNetworkErrorEventHandler gameServerNetworkErrorEventHandler;

        public SocialGetFriendListHandler socialGetFriendListHandler;

        public SocialGetAppInfoHandler socialGetAppPlayerInfoHandler;

        public LeaderboardGetListResponseHandler leaderboardGetListResponseHandler;

        public SocialReceivedChallengeBroadcastHandler socialReceivedChallengeBroadcastHandler;

        public SocialOtherCancelChallengeBroadcastHandler socialOtherCancelChallengeBroadcastHandler;

        public SocialTakeUpChallengeFinishedBroadcastHandler socialTakeUpChallengeFinishedBroadcastHandler;

        public RoomMatchOpponentResponseHandler roomMatchOpponentResponseHandler;

        public RoomMatchOpponentFinishedBroadcastHandler roomMatchOpponentFinishedBroadcastHandler;

        public LeaveRoomResponseHandler leaveRoomResponseHandler;

        public RoomNewMessageBroadcastHandler roomNewMessageBroadcastHandler;

        public OtherMemberLeaveRoomBroadcastHandler otherMemberLeaveRoomBroadcastHandler;

        public OtherConnectionLosedBroadcastHandler otherConnectionLosedBroadcastHandler;

        public PaymentCheckGooglePlayBillingHandler paymentCheckGooglePlayBillingHandler;
    }
}
