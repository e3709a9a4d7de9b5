using PVPProtobuf;
using PVPSdk.PVP;

namespace PVPSdk
{
    /// <summary>
    /// The lobby a match request went to.
    /// </summary>
    public class Lobby
    {
        /// <summary>
        /// Asks for an opponent in the lobby whose window (score + minDelta .. score + maxDelta)
        /// holds this score while this window holds theirs. True when the request was sent. When
        /// this request completes a pair, roomMatchOpponentResponseHandler gets isMatchFinished
        /// true; when it waits, false, and roomMatchOpponentFinishedBroadcastHandler follows once
        /// another request completes the pair. PVPGlobal.room is set before either. The server
        /// pairs by lobby and score window only, so the four options are not sent.
        /// </summary>
        public static bool OpMatchOpponentWithLobbyId(int lobbyId, int score, int minDelta, int maxDelta, int option1, int option2, int option3, int option4, int connectTimeout, int timeout)
        {
            Room_MatchOpponent_Request req = new Room_MatchOpponent_Request();
            req.lobby_id = lobbyId;
            req.score = score;
            req.min_delta = minDelta;
            req.max_delta = maxDelta;
            if (!ICM.gameServerClient.Send(MessageId.MatchOpponent, req))
            {
                return false;
            }
            PVPGlobal.lobby = new Lobby();
            return true;
        }

        /// <summary>
        /// Takes this player's waiting request off the server's list.
        /// </summary>
        public bool OpCancelMatchOpnnent(int timeout)
        {
            return ICM.gameServerClient.Send(MessageId.CancelMatchOpponent, null);
        }
    }
}
