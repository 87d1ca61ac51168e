/*
 * Gathers one game's summary: league, round, teams, score, start time, three average odds with
 * their dispersions, record counts, and the handicap and big-bet values. FromDataReader loads all
 * of it from one reader row and returns the same instance. The two line values use -10000 as a
 * no-value marker. Callers test for that marker after loading with the static
 * IsAsiaHandicapValueNull and IsBigBetsValueNull.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class OneSoccerGame
    {
        protected int _id;
        protected int _game_id;
        protected String _league_name = String.Empty;
        protected int _rounds;
        protected String _home_team = String.Empty;
        protected String _away_team = String.Empty;
        protected int _home_score;
        protected int _away_score;
        protected DateTime _start_time;

        /// <summary>
        /// The odds and dispersion fields start at 0, the same value FromDataReader stores for a
        /// DBNull column. An unloaded instance and one loaded from null columns therefore agree.
        /// </summary>
        protected decimal _ao_3 = 0;
        protected decimal _ao_1 = 0;
        protected decimal _ao_0 = 0;
        protected decimal _dis3 = 0;
        protected decimal _dis1 = 0;
        protected decimal _dis0 = 0;
        protected int _odds_count;
        protected int _ah_count;
        protected int _big_count;
        /// <summary>
        /// This field starts at 0, not -10000. An instance that never went through FromDataReader
        /// reports a value of 0, and IsAsiaHandicapValueNull returns false for it.
        /// </summary>
        protected decimal _ah_vlaue;
        protected decimal _big_value;

        public OneSoccerGame()
        {
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }

        public String LeagueName
        {
            get { return _league_name; }
            set { _league_name = value; }
        }

        public int Rounds
        {
            get { return _rounds; }
            set { _rounds = value; }
        }

        public String HomeTeam
        {
            get { return _home_team; }
            set { _home_team = value; }
        }

        public String AwayTeam
        {
            get { return _away_team; }
            set { _away_team = value; }
        }

        public int HomeScore
        {
            get { return _home_score; }
            set { _home_score = value; }
        }

        public int AwayScore
        {
            get { return _away_score; }
            set { _away_score = value; }
        }

        public DateTime StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        public decimal AvgOdds3
        {
            get { return _ao_3; }
            set { _ao_3 = value; }
        }

        public decimal AvgOdds1
        {
            get { return _ao_1; }
            set { _ao_1 = value; }
        }

        public decimal AvgOdds0
        {
            get { return _ao_0; }
            set { _ao_0 = value; }
        }

        public decimal Dis3
        {
            get { return _dis3; }
            set { _dis3 = value; }
        }

        public decimal Dis1
        {
            get { return _dis1; }
            set { _dis1 = value; }
        }

        public decimal Dis0
        {
            get { return _dis0; }
            set { _dis0 = value; }
        }

        public int OddsCount
        {
            get { return _odds_count; }
            set { _odds_count = value; }
        }

        public int AHCount
        {
            get { return _ah_count; }
            set { _ah_count = value; }
        }

        public int BigCount
        {
            get { return _big_count; }
            set { _big_count = value; }
        }

        public decimal AsiaHandicapValue
        {
            get { return _ah_vlaue; }
            set { _ah_vlaue = value; }
        }

        public decimal BigBetsValue
        {
            get { return _big_value; }
            set { _big_value = value; }
        }

        /// <summary>
        /// Compares against the exact marker. Decimal equality ignores scale, so -10000.00 also
        /// matches, but any other value, including 0, counts as present. Example: a DBNull
        /// AsiaHandicapValue column loads as -10000, and this method returns true for it.
        /// </summary>
        public static bool IsAsiaHandicapValueNull(decimal ah_value)
        {
            if (ah_value == -10000)
                return true;
            return false;
        }

        /// <summary>
        /// Same -10000 test as IsAsiaHandicapValueNull, applied to a BigBetsValue as FromDataReader
        /// stores it.
        /// </summary>
        public static bool IsBigBetsValueNull(decimal big_value)
        {
            if (big_value == -10000)
                return true;
            return false;
        }

        /// <summary>
        /// A DBNull column falls back to 0 ("" for text), or to -10000 for the two line values.
        /// Every cast is direct, so the column types must match exactly: int, decimal, string or
        /// DateTime.
        /// </summary>
        public OneSoccerGame FromDataReader(IDataReader dr)
        {
            this.Id = dr["Id"] == DBNull.Value ? 0 : (int)dr["Id"];
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : (int)dr["GameId"];
            this.LeagueName = dr["LeagueName"] == DBNull.Value ? "" : (String)dr["LeagueName"];
            this.Rounds = dr["Rounds"] == DBNull.Value ? 0 : (int)dr["Rounds"];
            this.HomeTeam = dr["HomeTeam"] == DBNull.Value ? "" : (String)dr["HomeTeam"];
            this.AwayTeam = dr["AwayTeam"] == DBNull.Value ? "" : (String)dr["AwayTeam"];
            this.HomeScore = dr["HomeScore"] == DBNull.Value ? 0 : (int)dr["HomeScore"];
            this.AwayScore = dr["AwayScore"] == DBNull.Value ? 0 : (int)dr["AwayScore"];
            this.AvgOdds0 = dr["AvgOdds0"] == DBNull.Value ? 0 : (decimal)dr["AvgOdds0"];
            this.AvgOdds1 = dr["AvgOdds1"] == DBNull.Value ? 0 : (decimal)dr["AvgOdds1"];
            this.AvgOdds3 = dr["AvgOdds3"] == DBNull.Value ? 0 : (decimal)dr["AvgOdds3"];
            // A null start time becomes the same sentinel DateTime that OneSoccerAsiaHandicap uses
            // for a null UpdateTime.
            this.StartTime = dr["StartTime"] == DBNull.Value ? new DateTime(1982, 1, 1, 0, 0, 0) : (DateTime)dr["StartTime"];
            this.Dis3 = dr["Dis3"] == DBNull.Value ? 0 : (decimal)dr["Dis3"];
            this.Dis1 = dr["Dis1"] == DBNull.Value ? 0 : (decimal)dr["Dis1"];
            this.Dis0 = dr["Dis0"] == DBNull.Value ? 0 : (decimal)dr["Dis0"];
            // The three counts read 0 on DBNull, so a null count and a zero count look the same.
            this.OddsCount = dr["OddsCount"] == DBNull.Value ? 0 : (int)dr["OddsCount"];
            this.AHCount = dr["AHCount"] == DBNull.Value ? 0 : (int)dr["AHCount"];
            this.BigCount = dr["BigCount"] == DBNull.Value ? 0 : (int)dr["BigCount"];
            // Using -10000 rather than 0 keeps a stored 0 distinguishable from a missing value.
            // Test the result with IsAsiaHandicapValueNull, not by comparing it to 0.
            this.AsiaHandicapValue = dr["AsiaHandicapValue"] == DBNull.Value? -10000 : (decimal)dr["AsiaHandicapValue"];
            this.BigBetsValue = dr["BigBetsValue"] == DBNull.Value ? -10000 : (decimal)dr["BigBetsValue"];

            return this;
        }
    }
}
