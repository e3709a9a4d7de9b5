/*
 * Leaderboard query and update options, all numbered from 1, so the default value 0 of an unset
 * field matches no member.
 */
namespace PVPSdk.Leaderboards{

    public enum SpatialDimension{
        Country=1,
        Friends=2,
        World=3
    }

    public enum TimeDimension{
        LastWeek=1,
        AllTime=2,
        ThisWeek=3
    }

    public enum UpdateType{
        TotalScore=1,
        AddScore=2
    }

}
