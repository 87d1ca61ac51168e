/*
 * Describes a team singled out for a run of consecutive results in a league, with the kind of
 * result, how it was measured, the run length and its start, end and update times. FromDataReader
 * copies one reader row into the instance and returns it, giving each null column an empty string,
 * zero, a fixed fallback date or a default enum member.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 特征队伍实体
    /// </summary>
    [Serializable]
    public class FeatureTeam
    {
        #region local field
        protected int _feature_team_id;
        protected string _team_name;
        protected WinSoccerEnums.GameResultType _fgrt;
        protected WinSoccerEnums.GameResultReferType _fgrrt;
        protected int _trends_nums;
        protected DateTime _start_time;
        protected DateTime _end_time;
        protected DateTime _update_time;
        protected string _league_name;
        #endregion

        #region properties
        public int FeatureTeamId
        {
            get { return _feature_team_id; }
            set { _feature_team_id = value; }
        }
        public string TeamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }
        public WinSoccerEnums.GameResultType FeatureGameResultType
        {
            get { return _fgrt; }
            set { _fgrt = value; }
        }
        public WinSoccerEnums.GameResultReferType FeatureGameResultReferType
        {
            get { return _fgrrt; }
            set { _fgrrt = value; }
        }
        /// <summary>
        /// 连续趋势的场次数.
        /// </summary>
        public int TrendsNums
        {
            get { return _trends_nums; }
            set { _trends_nums = value; }
        }
        /// <summary>
        /// 趋势开始日期
        /// </summary>
        public DateTime StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
        /// <summary>
        /// 趋势结束时间
        /// </summary>
        public DateTime EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }
        /// <summary>
        /// 趋势更新时间
        /// </summary>
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        public string LeagueName
        {
            get { return _league_name; }
            set { _league_name = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public FeatureTeam FromDataReader(IDataReader dr)
        {
            // The column read is FeatureTeamsId, with an s, while the property is FeatureTeamId; a
            // query feeding this method has to expose that exact column name or the lookup fails.
            this.FeatureTeamId = dr["FeatureTeamsId"] == DBNull.Value ? 0 : (int)dr["FeatureTeamsId"];
            LeagueName = dr["LeagueName"] == DBNull.Value ? "" : (string)dr["LeagueName"];
            TrendsNums = dr["TrendsNums"] == DBNull.Value ? 0 : (int)dr["TrendsNums"];
            TeamName = dr["TeamName"] == DBNull.Value ? "" : (string)dr["TeamName"];
            // All three times fall back to the same fixed date when null, so a null StartTime and
            // a null EndTime compare as equal.
            StartTime = dr["StartTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["StartTime"];
            EndTime = dr["EndTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["EndTime"];
            UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["UpdateTime"];
            // The result type goes through ToString and Enum.Parse, so the column may hold either
            // the member name or its number as text; a null gives Win, and text that is neither a
            // member name nor numeric throws ArgumentException.
            this.FeatureGameResultType = dr["FeatureGameResultType"] == DBNull.Value ? WinSoccerEnums.GameResultType.Win : (WinSoccerEnums.GameResultType)Enum.Parse(typeof(WinSoccerEnums.GameResultType), dr["FeatureGameResultType"].ToString());
            // This enum is unboxed directly, which succeeds only when the column comes back as a
            // boxed value of the enum's underlying integer type; a null gives GeneralScore.
            this.FeatureGameResultReferType = dr["FeatureGameResultReferType"] == DBNull.Value ? WinSoccerEnums.GameResultReferType.GeneralScore : (WinSoccerEnums.GameResultReferType)dr["FeatureGameResultReferType"];

            return this;
        }
    }
}
