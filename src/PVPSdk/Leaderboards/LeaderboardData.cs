using System.Collections.Generic;
using PVPProtobuf;

namespace PVPSdk.Leaderboards{

    /// <summary>
    /// One page of a leaderboard. nextOffset is where the next page starts, -1 after the last.
    /// </summary>
    public class LeaderboardData{

        public LeaderboardMeta meta { get; private set; }
        public List<LeaderboardMemberinfo> list { get; private set; }
        public int nextOffset { get; private set; }

        internal LeaderboardData(Leaderboard_GetList_Response res){
            meta = new LeaderboardMeta((SpatialDimension)res.spatial_dimension);
            list = new List<LeaderboardMemberinfo>();
            foreach (Leaderboard_Member member in res.list){
                list.Add(new LeaderboardMemberinfo(member));
            }
            nextOffset = res.next_offset;
        }
    }

    /// <summary>
    /// Which list the page belongs to.
    /// </summary>
    public class LeaderboardMeta{

        public SpatialDimension spatialDimension { get; private set; }

        internal LeaderboardMeta(SpatialDimension spatialDimension){
            this.spatialDimension = spatialDimension;
        }
    }

    /// <summary>
    /// One row; order is the 1-based rank in the whole list.
    /// </summary>
    public class LeaderboardMemberinfo{

        public ulong playerId { get; private set; }
        public long order { get; private set; }
        public string name { get; private set; }
        public string avatar { get; private set; }
        public string countryCode { get; private set; }
        public int level { get; private set; }
        public int winTimes { get; private set; }
        public int loseTimes { get; private set; }

        internal LeaderboardMemberinfo(Leaderboard_Member m){
            playerId = m.player_id;
            order = m.order;
            name = m.name;
            avatar = m.avatar;
            countryCode = m.country_code;
            level = m.level;
            winTimes = m.win_times;
            loseTimes = m.lose_times;
        }
    }
}
