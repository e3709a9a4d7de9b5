using UnityEngine;

namespace PVPSdk
{
    /// <summary>
    /// api - leaderboard 
    /// </summary>
    public class Leaderboard
    {
        /// <summary>
        /// @parma id : 排行榜模塊的編號
        /// @parma score : 要上傳的成績
        /// @parma updateType : 如何上傳分數模式 
        /// 	Always : 不斷地更新分數
        /// 	Only1 : 只會更新一次分數
        /// 	Best : 只會記錄最高分
        /// 	Worst : 只會記錄最低分
        /// 	Lately : 只會記錄最後次成績
        /// @parma timeout : timeout秒內沒連上主機則斷線
        /// </summary>
        public static bool OpLeaderboardSubmitScore(string id, uint score, Leaderboards.UpdateType updateType, int submitMark=0, int timeout = 5)
        {
			// 沒有登入驗證,則拒絕此操作
			if(PVPGlobal.isLogined == false) {
				// False here means no request was sent. A logged-in call returns the game server
				// client's own result.
				return false;
			}
			return PVP.ICM.gameServerClient.LeaderboardSubmitScore(id, score, updateType, submitMark, timeout);
		}
        /// <summary>
        /// @parma id : 排行榜模塊的編號
        /// @parma spatialDimension : 榜單類型
        /// @parma timeDimension : 榜單時間結構
        /// @parma offset : 榜單資料起始
        /// @parma length : 榜單資料長度
        /// @parma connectTimeut : timeout秒內沒連上主機則斷線
        /// @parma timeout : timeout秒內沒連上主機則斷線
        /// </summary>
        /// <returns>return : 回傳是否有投遞成功</returns>
        public static bool OpLeaderboardGetList(string id, Leaderboards.SpatialDimension spatialDimension, Leaderboards.TimeDimension timeDimension, int offset=-1, int length=-1, int connectTimeut=5, int timeout=5)
		{
			// 沒有登入驗證,則拒絕此操作
			if(PVPGlobal.isLogined == false) {
				return false;
			}
			// The -1 defaults for offset and length are passed through unchanged. Neither value is
			// range-checked here.
			return PVP.ICM.gameServerClient.LeaderboardGetList(id, spatialDimension, timeDimension, offset, length, connectTimeut, timeout);
		}
    }
}
