using PVPProtobuf;

namespace PVPSdk
{
    /// <summary>
    /// A room member, as the match response lists them.
    /// </summary>
    public class PlayerMiniInfo
    {
        public ulong playerId { get; private set; }

        internal PlayerMiniInfo(ulong playerId)
        {
            this.playerId = playerId;
        }
    }

    /// <summary>
    /// A player's info, answered for a friend entry's playerInfoAccessToken.
    /// </summary>
    public class AppPlayerInfo
    {
        public ulong playerId { get; private set; }
        public string name { get; private set; }
        public string avatar { get; private set; }
        public string countryCode { get; private set; }
        public int level { get; private set; }
        public int winTimes { get; private set; }
        public int loseTimes { get; private set; }

        internal AppPlayerInfo(Social_Friend f)
        {
            playerId = f.player_id;
            name = f.name;
            avatar = f.avatar;
            countryCode = f.country_code;
            level = f.level;
            winTimes = f.win_times;
            loseTimes = f.lose_times;
        }
    }

    /// <summary>
    /// Named by the custom data handlers, which this game does not use.
    /// </summary>
    public class NewCustomData
    {
    }

    /// <summary>
    /// Named by AppPlayerUpdateInfoResponseHandler, which this game does not use.
    /// </summary>
    public class UpdateAppPlayerInfoResult
    {
    }
}
