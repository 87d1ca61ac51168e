/*
 * Describes one league: its id, name, tag name, schedule URL, start and end dates, a memo and a
 * prime flag. FromDataReader loads these from one data reader row and returns the same instance.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 联赛表
    /// </summary>
    [Serializable]
    public class OneSoccerLeague
    {
        #region local field
        protected int _id;
        /// <summary>
        /// Only the name and URL get an empty-string initial value; LeagueTagName and Memo stay
        /// null on an instance that FromDataReader has not filled.
        /// </summary>
        protected string _league_name = String.Empty;
        protected string _tag_name;
        protected string _schedules_url = String.Empty;
        protected DateTime _start_date;
        protected DateTime _end_date;
        protected string _memo;
        protected bool _is_prime;
        #endregion

        #region properties
        public int LeagueId
        {
            set { _id = value; }
            get { return _id; }
        }
        public string LeagueName
        {
            set { _league_name = value; }
            get { return _league_name; }
        }
        public string LeagueTagName
        {
            set { _tag_name = value; }
            get { return _tag_name; }
        }
        public string Url
        {
            set { _schedules_url = value; }
            get { return _schedules_url; }
        }
        public DateTime StartDate
        {
            set { _start_date = value; }
            get { return _start_date; }
        }
        public DateTime EndDate
        {
            set { _end_date = value; }
            get { return _end_date; }
        }
        public string Memo
        {
            set { _memo = value; }
            get { return _memo; }
        }
        public bool IsPrime
        {
            set { _is_prime = value; }
            get { return _is_prime; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public OneSoccerLeague FromDataReader(IDataReader dr)
        {
            LeagueId = (dr["LeagueId"] == DBNull.Value ? 0 : (Int32)dr["LeagueId"]);
            LeagueName = (dr["LeagueName"] == DBNull.Value ? "" : (String)dr["LeagueName"]);
            LeagueTagName = (dr["LeagueTagName"] == DBNull.Value ? "" : (String)dr["LeagueTagName"]);
            // The Url property is read from the LeagueUrl column, so the column name and the
            // property name differ here.
            Url = (dr["LeagueUrl"] == DBNull.Value ? "" : (String)dr["LeagueUrl"]);
            // A null StartDate or EndDate becomes a fixed constructed date, so a league with
            // neither date set gets equal start and end dates.
            StartDate = (dr["StartDate"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["StartDate"]);
            EndDate = (dr["EndDate"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["EndDate"]);
            Memo = (dr["Memo"] == DBNull.Value ? "" : (String)dr["Memo"]);
            // A null IsPrime reads as false, which cannot be told apart from an explicit false.
            IsPrime = (dr["IsPrime"] == DBNull.Value ? false : (bool)dr["IsPrime"]);

            return this;
        }
    }
}
