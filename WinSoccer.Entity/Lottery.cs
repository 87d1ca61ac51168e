/*
 * Links a lottery issue number and a position within that issue to a game id, along with the
 * lottery type and time. FromDataReader fills these from one data reader row and returns the same
 * instance.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{

    [Serializable]
	public class Lottery
	{
		#region local field
		String _lottery_no;
        int _game_sort;
		int _game_id;
		WinSoccerEnums.LotteryType _lot_type;
		DateTime _lot_time;
		#endregion

		#region properties

        /// <summary>
        /// 彩票编号
        /// </summary>
		public String LotteryNo
		{
			get { return _lottery_no; }
			set { _lottery_no = value; }
		}

        /// <summary>
        /// 比赛顺序
        /// </summary>
        public int GameSort
        {
            get { return _game_sort; }
            set { _game_sort = value; }
        }

        /// <summary>
        /// 比赛Id
        /// </summary>
		public int GameId
		{
			get { return _game_id; }
			set { _game_id = value; }
		}

        /// <summary>
        /// 彩票类型
        /// </summary>
		public WinSoccerEnums.LotteryType LotteryType
		{
			get { return _lot_type; }
			set { _lot_type = value; }
		}

        /// <summary>
        /// 彩票时间
        /// </summary>
        public DateTime LotteryTime
		{
			get { return _lot_time; }
			set { _lot_time = value; }
		}
		#endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public Lottery FromDataReader(IDataReader dr)
        {
            this.LotteryNo = dr["LotteryNo"] == DBNull.Value ? "" : (String)dr["LotteryNo"];
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : (Int32)dr["GameId"];
            this.GameSort = dr["GameSort"] == DBNull.Value ? 0 : (int)dr["GameSort"];
            // The lottery type is unboxed straight to the enum, which works only for a boxed value
            // of its underlying integer type; a null gives WinLose.
            this.LotteryType = dr["LotteryType"] == DBNull.Value ? WinSoccerEnums.LotteryType.WinLose : (WinSoccerEnums.LotteryType)dr["LotteryType"];
            // A null time falls back to a fixed constructed date, the same one used for
            // OneSoccerEUOdd and OneSoccerLeague times.
            this.LotteryTime = dr["LotteryTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["LotteryTime"];

            return this;
        }
	}
}
