using System.Collections.Generic;
using PVPProtobuf;
using PVPSdk.PVP;

namespace PVPSdk
{
    /// <summary>
    /// The signed-in player's data kept on the game server.
    /// </summary>
    public class LocalAppPlayer
    {
        /// <summary>
        /// Empty after sign-in; replaced by the server's copy on each connect, before
        /// connectedToGameServerEventHandler is raised.
        /// </summary>
        public Dictionary<string, byte[]> customData { get; internal set; }

        internal LocalAppPlayer()
        {
            customData = new Dictionary<string, byte[]>();
        }

        /// <summary>
        /// Merges the given keys into the local and the server's copy; other keys stay. The game
        /// passes null for the trailing arguments, which nothing reads.
        /// </summary>
        public bool OpUpdateAppUserCustomData(int updateRange, Dictionary<string, byte[]> data, object unused1, object unused2, object unused3)
        {
            AppPlayer_CustomData req = new AppPlayer_CustomData();
            foreach (KeyValuePair<string, byte[]> pair in data)
            {
                customData[pair.Key] = pair.Value;
                req.custom_data[pair.Key] = pair.Value;
            }
            return ICM.gameServerClient.Send(MessageId.UpdateCustomData, req);
        }

        /// <summary>
        /// Replaces the level, score, wins and losses that the server shows in friend lists and
        /// leaderboards. The game passes null for the trailing arguments, which nothing reads.
        /// </summary>
        public bool OpUpdateAppUserInfo(int updateRange, int level, int score, int winTimes, int loseTimes, object unused1, object unused2, object unused3, object unused4)
        {
            AppPlayer_UserInfo req = new AppPlayer_UserInfo();
            req.level = level;
            req.score = score;
            req.win_times = winTimes;
            req.lose_times = loseTimes;
            return ICM.gameServerClient.Send(MessageId.UpdateUserInfo, req);
        }
    }
}
