/*
 * Wires the client's three events in the static constructor, so every frame, connect start and
 * network error becomes a posted closure. OnReceivedProto picks a case by message id, builds the
 * SDK-side objects from the body on the reading thread, and captures them together with the
 * frame's error code. Only the posted closure touches PVPGlobal state, so room and customData
 * change on the main thread just before the matching handler runs.
 */
using System.Collections.Generic;
using PVPProtobuf;
using PVPSdk.PVP.Handler;

namespace PVPSdk.PVP{

    /// <summary>
    /// Holds the game server client and turns what it raises on its thread into handler calls
    /// queued for the main thread. Bodies are parsed on the network thread; each queued action
    /// first sets the state the handler's callers read (customData, room), then raises it.
    /// </summary>
    internal static class ICM{

        /// <summary>
        /// The one connection shared by sign-in, LocalAppPlayer and the other ops; all of them send
        /// through it.
        /// </summary>
        internal static readonly GameServerClient gameServerClient = new GameServerClient();

        /// <summary>
        /// Runs before the first use of gameServerClient, so the three events are set before
        /// Connect can start a reading thread that raises them.
        /// </summary>
        static ICM(){
            gameServerClient.startConnectEvent = delegate {
                PVPGlobal.Post(delegate {
                    Handlers.startConnectToGameServerEventHandler?.Invoke();
                });
            };
            gameServerClient.networkErrorEvent = delegate {
                PVPGlobal.Post(delegate {
                    Handlers.gameServerNetworkErrorEventHandler?.Invoke();
                });
            };
            gameServerClient.receivedProtoEvent = OnReceivedProto;
        }

        /// <summary>
        /// Read inside each posted closure, so a handler the game assigns after a frame arrived but
        /// before the next Update is still the one called.
        /// </summary>
        private static HandlerRegister Handlers{
            get { return PVPGlobal.handlerRegister; }
        }

        /// <summary>
        /// Called on the reading thread inside GameServerClient's lock; a Parse that throws lands
        /// in Run's catch, which closes the connection and reports a network error.
        /// </summary>
        private static void OnReceivedProto(ReceivedProtoEventArgs e){
            MessageFrame frame = e.frame;
            int error = frame.errorCode;
            switch (frame.id){
            // The body is parsed even for a refused token; only error 0 replaces customData.
            case MessageId.CheckToken:
                AppPlayer_CustomData data = frame.Parse<AppPlayer_CustomData>();
                PVPGlobal.Post(delegate {
                    if (error == 0){
                        // Replaces the whole dictionary, so keys merged locally before connecting
                        // are dropped in favour of the server's copy.
                        PVPGlobal.localAppPlayer.customData = data.custom_data;
                    }
                    Handlers.connectedToGameServerEventHandler?.Invoke(error);
                });
                break;
            case MessageId.LeaderboardGetList:
                Leaderboards.LeaderboardData board = new Leaderboards.LeaderboardData(frame.Parse<Leaderboard_GetList_Response>());
                PVPGlobal.Post(delegate {
                    Handlers.leaderboardGetListResponseHandler?.Invoke(error, board);
                });
                break;
            case MessageId.MatchOpponent:
                // The players list keeps the order of random_sequence; a room is made only when
                // is_match_finished is true, otherwise the handler just sees the players so far.
                Room_MatchOpponent_Response match = frame.Parse<Room_MatchOpponent_Response>();
                List<PlayerMiniInfo> players = new List<PlayerMiniInfo>();
                foreach (ulong playerId in match.random_sequence){
                    players.Add(new PlayerMiniInfo(playerId));
                }
                PVPGlobal.Post(delegate {
                    if (match.is_match_finished){
                        PVPGlobal.room = new Room(match.random_sequence);
                    }
                    Handlers.roomMatchOpponentResponseHandler?.Invoke(error, match.is_match_finished, players);
                });
                break;
            case MessageId.MatchOpponentFinished:
                // Parsed with the match response type; the room is replaced whatever the error
                // code is.
                List<ulong> sequence = frame.Parse<Room_MatchOpponent_Response>().random_sequence;
                PVPGlobal.Post(delegate {
                    PVPGlobal.room = new Room(sequence);
                    Handlers.roomMatchOpponentFinishedBroadcastHandler?.Invoke(error);
                });
                break;
            case MessageId.LeaveRoom:
                // No body is read; leaving clears room before the handler runs, so isInRoom is
                // already false there.
                PVPGlobal.Post(delegate {
                    PVPGlobal.room = null;
                    Handlers.leaveRoomResponseHandler?.Invoke(error);
                });
                break;
            case MessageId.OtherMemberLeaveRoom:
                ulong leaverId = frame.Parse<Room_OtherMember_Broadcast>().player_id;
                PVPGlobal.Post(delegate {
                    Handlers.otherMemberLeaveRoomBroadcastHandler?.Invoke(error, leaverId);
                });
                break;
            case MessageId.OtherConnectionLosed:
                ulong lostId = frame.Parse<Room_OtherMember_Broadcast>().player_id;
                PVPGlobal.Post(delegate {
                    Handlers.otherConnectionLosedBroadcastHandler?.Invoke(error, lostId);
                });
                break;
            case MessageId.RoomNewMessage:
                RoomNewMessage message = new RoomNewMessage(frame.Parse<Room_NewMessage>().message);
                PVPGlobal.Post(delegate {
                    Handlers.roomNewMessageBroadcastHandler?.Invoke(error, message);
                });
                break;
            case MessageId.GetFriendList:
                List<SocialFriend> friends = new List<SocialFriend>();
                foreach (Social_Friend friend in frame.Parse<Social_FriendList>().friends){
                    friends.Add(new SocialFriend(friend));
                }
                PVPGlobal.Post(delegate {
                    Handlers.socialGetFriendListHandler?.Invoke(error, friends);
                });
                break;
            case MessageId.GetAppPlayerInfo:
                // The body is parsed only on error 0; otherwise the handler gets null.
                AppPlayerInfo info = error == 0 ? new AppPlayerInfo(frame.Parse<Social_Friend>()) : null;
                PVPGlobal.Post(delegate {
                    Handlers.socialGetAppPlayerInfoHandler?.Invoke(error, info);
                });
                break;
            case MessageId.ReceivedChallenge:
                SocialChallengeInfo challenge = new SocialChallengeInfo(frame.Parse<Social_Challenge>());
                PVPGlobal.Post(delegate {
                    Handlers.socialReceivedChallengeBroadcastHandler?.Invoke(error, challenge);
                });
                break;
            case MessageId.OtherCancelChallenge:
                Social_Challenge cancel = frame.Parse<Social_Challenge>();
                PVPGlobal.Post(delegate {
                    Handlers.socialOtherCancelChallengeBroadcastHandler?.Invoke(error, cancel.key, cancel.player_id);
                });
                break;
            case MessageId.TakeUpChallengeFinished:
                Social_Challenge finished = frame.Parse<Social_Challenge>();
                PVPGlobal.Post(delegate {
                    if (error == 0){
                        // The room comes from the challenge's random_sequence and is set only on
                        // error 0.
                        PVPGlobal.room = new Room(finished.random_sequence);
                    }
                    // The other player's id goes to the handler as text, for example 42 becomes
                    // "42".
                    Handlers.socialTakeUpChallengeFinishedBroadcastHandler?.Invoke(error, finished.key, finished.player_id.ToString());
                });
                break;
            case MessageId.CheckGooglePlayBilling:
                Payment_CheckGooglePlayBilling billing = frame.Parse<Payment_CheckGooglePlayBilling>();
                PVPGlobal.Post(delegate {
                    Handlers.paymentCheckGooglePlayBillingHandler?.Invoke(error, billing.is_valid, billing.purchase_data);
                });
                // Ids with no case fall out of the switch, and nothing is posted for them.
                break;
            }
        }
    }
}
