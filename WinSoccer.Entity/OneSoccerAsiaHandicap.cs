/*
 * Holds one handicap quote for a game from one company: home and away water levels, the handicap
 * as text and as a decimal, an update time and an IsEarliest flag. FromDataReader fills the
 * instance from the current reader row and returns it. Most columns go through Convert, so their
 * database types may differ from int, decimal, DateTime or bool as long as they convert.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class OneSoccerAsiaHandicap
    {
        protected int _id;
        protected int _game_id;
        /// <summary>
        /// Text fields start as empty strings, so an instance built without a reader never holds
        /// null text.
        /// </summary>
        protected String _company_name = String.Empty;
        protected decimal _home_water_level;
        protected decimal _away_water_level;
        protected String _ah_text = String.Empty;
        protected decimal _ah_value;
        protected DateTime _update_time;
        protected bool _is_earliest;

        public OneSoccerAsiaHandicap()
        {
        }

        public int AsiaHandicapId
        {
            get { return _id; }
            set { _id = value; }
        }

        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }

        public String CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        public decimal HomeWaterLevel
        {
            get { return _home_water_level; }
            set { _home_water_level = value; }
        }

        public decimal AwayWaterLevel
        {
            get { return _away_water_level; }
            set { _away_water_level = value; }
        }

        public String AsiaHandicapText
        {
            get { return _ah_text; }
            set { _ah_text = value; }
        }

        public decimal AsiaHandicapValue
        {
            get { return _ah_value; }
            set { _ah_value = value; }
        }

        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }

        public bool IsEarliest
        {
            get { return _is_earliest; }
            set { _is_earliest = value; }
        }

        public OneSoccerAsiaHandicap FromDataReader(IDataReader dr)
        {
            // Convert.ToInt32 accepts any convertible numeric value, for example a smaller integer
            // type or a decimal. A direct cast would throw on those.
            this.AsiaHandicapId = dr["AsiaHandicapId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["AsiaHandicapId"]);
            this.GameId = dr["GameId"] == DBNull.Value ? 0 : Convert.ToInt32(dr["GameId"]);
            this.CompanyName = dr["CompanyName"] == DBNull.Value ? "" : dr["CompanyName"].ToString();
            this.HomeWaterLevel = dr["HomeWaterLevel"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["HomeWaterLevel"]);
            this.AwayWaterLevel = dr["AwayWaterLevel"] == DBNull.Value? 0 : Convert.ToDecimal(dr["AwayWaterLevel"]);
            this.AsiaHandicapText = dr["AsiaHandicapText"] == DBNull.Value? "" : dr["AsiaHandicapText"].ToString();
            // Only AsiaHandicapValue uses a direct cast, so this one column must come back as
            // decimal exactly.
            this.AsiaHandicapValue = dr["AsiaHandicapValue"] == DBNull.Value ? 0 : (decimal)dr["AsiaHandicapValue"];
            // A null update time becomes the same sentinel DateTime that OneSoccerGame uses for a
            // null StartTime.
            this.UpdateTime = dr["UpdateTime"] == DBNull.Value ? new DateTime(1982, 1, 1, 0, 0, 0) : Convert.ToDateTime(dr["UpdateTime"]);
            this.IsEarliest = dr["IsEarliest"] == DBNull.Value? false : Convert.ToBoolean(dr["IsEarliest"]);

            return this;
        }
    }
}
