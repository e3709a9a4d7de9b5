// Stand-in for the game's server: what it keeps in memory about players, rooms and challenges.
using System.Collections.Generic;
using PVPProtobuf;

namespace PVPServer
{
    internal class PlayerRecord
    {
        internal ulong id;
        internal string name;
        internal string avatar = string.Empty;
        internal string countryCode;
        internal int loginType;
        /// <summary>Null for a guest.</summary>
        internal string facebookUid;
        /// <summary>What auto-login must present: the guest token, or the Facebook access token.</summary>
        internal string autoLoginToken;
        /// <summary>The game server token of the latest sign-in.</summary>
        internal string token;
        /// <summary>Friends ask for this player's info with it.</summary>
        internal string infoToken;
        internal readonly Dictionary<string, byte[]> customData = new Dictionary<string, byte[]>();
        internal int level;
        internal int score;
        internal int winTimes;
        internal int loseTimes;
        /// <summary>Score per leaderboard id; a player without an entry is not on that board.</summary>
        internal readonly Dictionary<string, uint> scores = new Dictionary<string, uint>();
        /// <summary>Null while not connected.</summary>
        internal Session session;
        /// <summary>The waiting match request, if any.</summary>
        internal Room_MatchOpponent_Request match;
        internal RoomRecord room;

        /// <summary>
        /// Sends to this player's connection; a player not connected misses it.
        /// </summary>
        internal void Send(MessageId id, int errorCode, ProtoBuf.IExtensible body)
        {
            if (session != null)
            {
                session.Send(id, errorCode, body);
            }
        }
    }

    internal class RoomRecord
    {
        internal readonly List<PlayerRecord> members = new List<PlayerRecord>();
        internal readonly List<ulong> randomSequence = new List<ulong>();
    }

    internal class Challenge
    {
        internal string key;
        internal PlayerRecord from;
        internal PlayerRecord to;
        internal bool fromAccepted;
        internal bool toAccepted;
    }
}
