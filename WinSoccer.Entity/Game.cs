/*
 * Extends OneSoccerGame with three slots for the latest forecast results: one EU-odds result, a
 * list of AH results and one systat result. FromDataReader never fills these slots, so they stay
 * null unless set through their properties. FromDataReader loads only the inherited game columns
 * from the current reader row, replaces every DBNull with a default, and returns this.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 界面展示
    /// </summary>
    [Serializable]
    public class Game : OneSoccerGame
    {
        protected EUOddsForecastResult _euodds_fr;

        public EUOddsForecastResult LatestEUOddsFR
        {
            get { return _euodds_fr; }
            set { _euodds_fr = value; }
        }

        /// <summary>
        /// The class never creates this list, so code that adds to LatestAHFRList must first assign
        /// one, or it gets a NullReferenceException.
        /// </summary>
        protected List<AHForecastResult> _ah_fr_list;

        public List<AHForecastResult> LatestAHFRList
        {
            get { return _ah_fr_list; }
            set { _ah_fr_list = value; }
        }

        protected SystatForecastResult _systat_fr;

        public SystatForecastResult LatestSystatFR
        {
            get { return _systat_fr; }
            set { _systat_fr = value; }
        }

        /// <summary>
        /// Null text columns become "", null counts, ids and scores become 0, and null odds and Dis
        /// values become 0m. The two handicap columns use a different fallback, and a non-null
        /// value of the wrong type still throws at the unbox.
        /// </summary>
        public Game FromDataReader(IDataReader dr)
        {
            base.Id = dr["Id"] == DBNull.Value ? 0 : (int)dr["Id"];
            base.GameId = dr["GameId"] == DBNull.Value ? 0 : (int)dr["GameId"];
            base.LeagueName = dr["LeagueName"] == DBNull.Value ? "" : (string)dr["LeagueName"];
            base.Rounds = dr["Rounds"] == DBNull.Value ? 0 : (int)dr["Rounds"];
            base.HomeTeam = dr["HomeTeam"] == DBNull.Value ? "" : (string)dr["HomeTeam"];
            base.AwayTeam = dr["AwayTeam"] == DBNull.Value ? "" : (string)dr["AwayTeam"];
            base.HomeScore = dr["HomeScore"] == DBNull.Value ? 0 : (int)dr["HomeScore"];
            base.AwayScore = dr["AwayScore"] == DBNull.Value ? 0 : (int)dr["AwayScore"];
            base.AvgOdds0 = dr["AvgOdds0"] == DBNull.Value ? 0m : (decimal)dr["AvgOdds0"];
            base.AvgOdds1 = dr["AvgOdds1"] == DBNull.Value ? 0m : (decimal)dr["AvgOdds1"];
            base.AvgOdds3 = dr["AvgOdds3"] == DBNull.Value ? 0m : (decimal)dr["AvgOdds3"];
            // A null start time becomes a fixed placeholder date. It is the same value
            // OneSoccerBigBet uses for UpdateTime, but not the one Member and SystemLog use.
            base.StartTime = dr["StartTime"] == DBNull.Value ? new DateTime(1982, 1, 1) : (DateTime)dr["StartTime"];
            base.OddsCount = dr["OddsCount"] == DBNull.Value ? 0 : (int)dr["OddsCount"];
            base.AHCount = dr["AHCount"] == DBNull.Value ? 0 : (int)dr["AHCount"];
            base.BigCount = dr["BigCount"] == DBNull.Value ? 0 : (int)dr["BigCount"];
            base.Dis3 = dr["Dis3"] == DBNull.Value ? 0m : (decimal)dr["Dis3"];
            base.Dis1 = dr["Dis1"] == DBNull.Value ? 0m : (decimal)dr["Dis1"];
            base.Dis0 = dr["Dis0"] == DBNull.Value ? 0m : (decimal)dr["Dis0"];
            // Null handicap and big-bets values become -10000 rather than 0, so a stored handicap
            // of 0 stays distinct from a missing one. Code reading AsiaHandicapValue or
            // BigBetsValue must test for -10000 before using the number, or it will treat the
            // fallback as a real line.
            base.AsiaHandicapValue = dr["AsiaHandicapValue"] == DBNull.Value ? -10000m : (decimal)dr["AsiaHandicapValue"];
            base.BigBetsValue = dr["BigBetsValue"] == DBNull.Value ? -10000m : (decimal)dr["BigBetsValue"];
            return this;
        }
    }
}
