using PVPProtobuf;
using PVPSdk.PVP;

namespace PVPSdk
{
    /// <summary>
    /// Friends and friend challenges. Each op returns whether its request was sent.
    /// </summary>
    public static class Social
    {
        /// <summary>
        /// The list goes to socialGetFriendListHandler.
        /// </summary>
        public static bool OpGetFriendList()
        {
            return ICM.gameServerClient.Send(MessageId.GetFriendList, null);
        }

        /// <summary>
        /// The info of the friend whose entry carried this token goes to
        /// socialGetAppPlayerInfoHandler.
        /// </summary>
        public static bool OpGetAppPlayerInfo(string playerInfoAccessToken, int timeout)
        {
            Social_GetAppPlayerInfo_Request req = new Social_GetAppPlayerInfo_Request();
            req.player_info_access_token = playerInfoAccessToken;
            return ICM.gameServerClient.Send(MessageId.GetAppPlayerInfo, req);
        }

        /// <summary>
        /// The friend gets socialReceivedChallengeBroadcastHandler with a new key and this
        /// player's id and name. When the friend takes it up, this player gets the same broadcast
        /// with the friend's id and name, and answers with OpTakeUpChallenge too; once both took
        /// it up, both get socialTakeUpChallengeFinishedBroadcastHandler and are in one room.
        /// </summary>
        public static bool OpSubmitChallenge(int challengeType, ulong playerId)
        {
            Social_Challenge req = new Social_Challenge();
            req.challenge_type = challengeType;
            req.player_id = playerId;
            return ICM.gameServerClient.Send(MessageId.SubmitChallenge, req);
        }

        /// <summary>
        /// A challenge declined here ends it: the other player gets
        /// socialOtherCancelChallengeBroadcastHandler.
        /// </summary>
        public static bool OpTakeUpChallenge(string key, bool accept)
        {
            Social_Challenge req = new Social_Challenge();
            req.key = key;
            req.is_accept = accept;
            return ICM.gameServerClient.Send(MessageId.TakeUpChallenge, req);
        }

        /// <summary>
        /// Withdraws a challenge that is still open; the other player gets
        /// socialOtherCancelChallengeBroadcastHandler.
        /// </summary>
        public static bool OpCancelChallenge(string key)
        {
            Social_Challenge req = new Social_Challenge();
            req.key = key;
            return ICM.gameServerClient.Send(MessageId.CancelChallenge, req);
        }
    }
}
