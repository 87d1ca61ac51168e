/*
 * Holds one company's line for one game: two water levels, the line kept as text, an AH value, the
 * update time and a flag marking the earliest line. FromDataReader copies the current reader row
 * into the instance and returns it. It uses Convert.ToInt32, ToDecimal, ToDateTime and ToBoolean
 * instead of unboxing, so it accepts columns stored in a wider set of types than the other
 * loaders, such as a smallint GameId or the string "True" for IsEarliest.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// OneSoccer大小走盘口数据
    /// </summary>
    [Serializable]
    public class OneSoccerBigBet
    {
        public OneSoccerBigBet()
        {
            // Both string fields start empty rather than null, _company_name through its
            // initializer and _big_small_bets here, so a new instance can be displayed or compared
            // before it is loaded.
            _big_small_bets = string.Empty;
        }
        protected int _id;

        /// <summary>
        /// BigBetsId
        /// </summary>
        public int BigBetsId
        {
            get { return _id; }
            set { _id = value; }
        }
        protected int _game_id;

        /// <summary>
        /// 比赛ID
        /// </summary>
        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }
        protected string _company_name = String.Empty;

        /// <summary>
        /// 数据公司名称
        /// </summary>
        public string CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }
        protected decimal _home_water_level;

        /// <summary>
        /// 主队水位
        /// </summary>
        public decimal HomeWaterLevel
        {
            get { return _home_water_level; }
            set { _home_water_level = value; }
        }
        protected decimal _away_water_level;

        /// <summary>
        /// 客队水位
        /// </summary>
        public decimal AwayWaterLevel
        {
            get { return _away_water_level; }
            set { _away_water_level = value; }
        }
        /// <summary>
        /// The line is stored as text, so whatever format the source uses is kept as-is and never
        /// parsed into a number here.
        /// </summary>
        protected string _big_small_bets;

        /// <summary>
        /// 大小走盘口
        /// </summary>
        public string BigBetsValue
        {
            get { return _big_small_bets; }
            set { _big_small_bets = value; }
        }
        /// <summary>
        /// FromDataReader never reads this value, so it stays 0 unless assigned through
        /// AsiaHandicapValue.
        /// </summary>
        protected decimal _ah_value;

        /// <summary>
        /// 亚盘值
        /// </summary>
        public decimal AsiaHandicapValue
        {
            get { return _ah_value; }
            set { _ah_value = value; }
        }
        protected DateTime _update_time;

        /// <summary>
        /// 数据更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }

        protected bool _is_earliest;

        /// <summary>
        /// 是否为初盘
        /// </summary>
        public bool IsEarliest
        {
            get { return _is_earliest; }
            set { _is_earliest = value; }
        }

        /// <summary>
        /// Convert.ToInt32 on a decimal or double rounds to the nearest even integer, so 2.5 gives
        /// 2 and 3.5 gives 4. Convert.ToBoolean accepts a numeric 0 or 1 and the strings "True" or
        /// "False" in any case, and throws on other text.
        /// </summary>
        public OneSoccerBigBet FromDataReader(IDataReader dr)
        {
            this.BigBetsId = dr["BigBetsId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["BigBetsId"]);
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["GameId"]);
            this.CompanyName = dr["CompanyName"] == DBNull.Value ? "" : dr["CompanyName"].ToString();
            // The int literal 0 is widened to decimal, so a null water level loads as 0m, the same
            // as a real zero.
            this.HomeWaterLevel = dr["HomeWaterLevel"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["HomeWaterLevel"]);
            this.AwayWaterLevel = dr["AwayWaterLevel"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AwayWaterLevel"]);
            this.BigBetsValue = dr["BigBetsValue"] == DBNull.Value ? "" : dr["BigBetsValue"].ToString();
            this.UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : Convert.ToDateTime(dr["UpdateTime"]);
            this.IsEarliest = dr["IsEarliest"] == DBNull.Value ? false : Convert.ToBoolean(dr["IsEarliest"]);
            return this;
        }
    }
}
