/*
 * Stores a per-game prediction of home win, draw and away win values with a flag, an update time
 * and a count, loaded from one data reader row. FromDataReader fills this instance in place and
 * returns it. Every column is null-checked, so a row of nulls yields zero values, false, a fixed
 * fallback date and a count of 0, and only a present value of the wrong database type throws.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 根据趋势的走向下注
    /// </summary>
    [Serializable]
    public class EUOddsTrendsTypeForecast
    {
        #region local field
        private int _id;
        private int _game_id;
        private decimal _home_win_pr;
        private decimal _draw_pr;
        private decimal _away_win_pr;
        private bool _is_diff_type;
        private DateTime _update_time;
        private int _same_code_count;
        #endregion

        #region properties
        public int EUOddsTrendsTypeForecastId
        {
            get { return _id; }
            set { _id = value; }
        }
        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }
        public decimal HomeWinPr
        {
            get { return _home_win_pr; }
            set { _home_win_pr = value; }
        }
        public decimal DrawPr
        {
            get { return _draw_pr; }
            set { _draw_pr = value; }
        }
        public decimal AwayWinPr
        {
            get { return _away_win_pr; }
            set { _away_win_pr = value; }
        }
        public bool IsDiffType
        {
            get { return _is_diff_type; }
            set { _is_diff_type = value; }
        }
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        /// <summary>
        /// 临场赛事类型与同走势代码的临场赛事类型出现的次数
        /// </summary>
        public int SameCodeCount
        {
            get { return _same_code_count; }
            set { _same_code_count = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public EUOddsTrendsTypeForecast FromDataReader(IDataReader dr)
        {
            this.EUOddsTrendsTypeForecastId = dr["EUOddsTrendsTypeForecastId"] == DBNull.Value ? 0 : (int)dr["EUOddsTrendsTypeForecastId"];
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : (int)dr["GameId"];
            // The three decimal columns are read independently; nothing here checks that they add
            // up or lie in a range, so whatever the row holds is kept.
            HomeWinPr = dr["HomeWinPr"] == DBNull.Value ? 0 : (decimal)dr["HomeWinPr"];
            DrawPr = dr["DrawPr"] == DBNull.Value ? 0 : (decimal)dr["DrawPr"];
            AwayWinPr = dr["AwayWinPr"] == DBNull.Value ? 0 : (decimal)dr["AwayWinPr"];
            IsDiffType = dr["IsDiffType"] == DBNull.Value ? false : (bool)dr["IsDiffType"];
            // A null UpdateTime becomes a fixed constructed date rather than DateTime.MinValue, so
            // a test for a missing time has to compare against that same constant.
            UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 5, 24) : (DateTime)dr["UpdateTime"];
            SameCodeCount = dr["SameCodeCount"] == DBNull.Value ? 0 : (int)dr["SameCodeCount"];
            return this;
        }
    }
}
