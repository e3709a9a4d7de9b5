using PVPProtobuf;

namespace PVPSdk.PVP{

    /// <summary>
    /// A friend entry; online is 0 while the friend is not connected.
    /// </summary>
    public class SocialFriend{

        public ulong playerId { get; private set; }
        public string name { get; private set; }
        public string avatar { get; private set; }
        public int level { get; private set; }
        public int online { get; private set; }
        public string playerInfoAccessToken { get; private set; }

        internal SocialFriend(Social_Friend f){
            playerId = f.player_id;
            name = f.name;
            avatar = f.avatar;
            level = f.level;
            online = f.is_online;
            playerInfoAccessToken = f.player_info_access_token;
        }
    }

    /// <summary>
    /// A challenge broadcast: challengePlayerId and challengeName are the other player's.
    /// </summary>
    public class SocialChallengeInfo{

        public string key { get; private set; }
        public ulong challengePlayerId { get; private set; }
        public string challengeName { get; private set; }

        internal SocialChallengeInfo(Social_Challenge c){
            key = c.key;
            challengePlayerId = c.player_id;
            challengeName = c.name;
        }
    }

    public class RoomNewMessage{

        public byte[] message { get; private set; }

        internal RoomNewMessage(byte[] message){
            this.message = message;
        }
    }

    /// <summary>
    /// Named by the stranger handlers, which this game does not use.
    /// </summary>
    public class SocialStranger{
    }
}
