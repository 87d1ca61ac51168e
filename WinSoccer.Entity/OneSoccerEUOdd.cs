/*
 * Holds one odds quote from a named company for a game: three decimal odds, the time of the quote
 * and whether it is the initial quote. FromDataReader copies a reader row into this instance and
 * returns it, replacing each null column with 0, an empty string, false or a fixed fallback date.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 欧赔记录实体
    /// </summary>
    [Serializable]
    public class OneSoccerEUOdd
    {
        #region local field
        protected int _id;
        protected int _game_id;
        /// <summary>
        /// Starts as an empty string so that a new instance that was never loaded still has a
        /// non-null CompanyName.
        /// </summary>
        protected string _company_name = String.Empty;
        protected decimal _odd_3;
        protected decimal _odd_1;
        protected decimal _odd_0;
        protected DateTime _update_time;
        protected bool _is_initial;
        #endregion

        #region properties
        public int OddsId
        {
            get { return _id; }
            set { _id = value; }
        }
        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }
        public string CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }
        public decimal Odd3
        {
            get { return _odd_3; }
            set { _odd_3 = value; }
        }
        public decimal Odd1
        {
            get { return _odd_1; }
            set { _odd_1 = value; }
        }
        public decimal Odd0
        {
            get { return _odd_0; }
            set { _odd_0 = value; }
        }
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        public bool IsInitial
        {
            get { return _is_initial; }
            set { _is_initial = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public OneSoccerEUOdd FromDataReader(IDataReader dr)
        {
            OddsId = dr["OddsId"] == DBNull.Value ? 0 : (int)dr["OddsId"];
            GameId = dr["GameId"] == DBNull.Value ? 0 : (int)dr["GameId"];
            CompanyName = dr["CompanyName"] == DBNull.Value ? "" : (String)dr["CompanyName"];
            // Odd3, Odd1 and Odd0 come from columns of the same names and must arrive as decimal.
            // A null odd becomes 0, so dividing by an odd read from a null column throws
            // DivideByZeroException.
            Odd3 = dr["Odd3"] == DBNull.Value ? 0 : (decimal)dr["Odd3"];
            Odd1 = dr["Odd1"] == DBNull.Value ? 0 : (decimal)dr["Odd1"];
            Odd0 = dr["Odd0"] == DBNull.Value ? 0 : (decimal)dr["Odd0"];
            UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["UpdateTime"];
            // DBNull.Value.Equals gives the same test as the == comparisons above, since DBNull
            // has a single instance.
            IsInitial = DBNull.Value.Equals(dr["IsInitial"]) ? false : (bool)dr["IsInitial"];
            return this;
        }
    }
}
