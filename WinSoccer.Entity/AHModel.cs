/*
 * Holds one named model record keyed by an id. It ties a game result type, a league and a company
 * to a water-level range and a power-value range, plus the time it was last updated.
 * FromDataReader fills every property from the current row of an open IDataReader and returns the
 * same instance, so creating and loading can be chained as new AHModel().FromDataReader(dr). The
 * reader must already be positioned on a row, because the method never calls Read.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class AHModel
    {
        protected int _ah_model_id;

        public int AHModelId
        {
            get { return _ah_model_id; }
            set { _ah_model_id = value; }
        }

        protected string _model_name;

        public string ModelName
        {
            get { return _model_name; }
            set { _model_name = value; }
        }

        protected WinSoccerEnums.GameResult _result_type;

        public WinSoccerEnums.GameResult ResultType
        {
            get { return _result_type; }
            set { _result_type = value; }
        }
        protected string _league_name;

        public string LeagueName
        {
            get { return _league_name; }
            set { _league_name = value; }
        }


        protected string _company_name;

        public string CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        /// <summary>
        /// Nothing in this class compares this bound with _max_wl, and the same goes for the power
        /// pair; any ordering of the two comes only from the stored data.
        /// </summary>
        protected decimal _min_wl;

        public decimal MinWaterLevel
        {
            get { return _min_wl; }
            set { _min_wl = value; }
        }

        protected decimal _max_wl;

        public decimal MaxWaterLevel
        {
            get { return _max_wl; }
            set { _max_wl = value; }
        }

        protected decimal _min_power;

        public decimal MinPowerValue
        {
            get { return _min_power; }
            set { _min_power = value; }
        }

        protected decimal _max_power;

        public decimal MaxPowerValue
        {
            get { return _max_power; }
            set { _max_power = value; }
        }

        protected DateTime _update_time;

        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }

        /// <summary>
        /// Columns are looked up by name, so their order in the query does not matter. The numeric,
        /// enum and time columns are unboxed with no DBNull check and throw InvalidCastException on
        /// a null, while the three text columns go through ToString and turn a null into an empty
        /// string.
        /// </summary>
        public AHModel FromDataReader(IDataReader dr)
        {
            this.AHModelId = (int)dr["AHModelId"];
            this.MaxPowerValue = (decimal)dr["MaxPowerValue"];
            this.UpdateTime = (DateTime)dr["UpdateTime"];
            this.ModelName = dr["ModelName"].ToString();
            // Unboxing straight to the enum needs the column to hold exactly the enum's underlying
            // integer type; a number outside the defined members is still accepted and kept as-is.
            this.ResultType=(WinSoccerEnums.GameResult)dr["ResultType"];
            this.LeagueName = dr["LeagueName"].ToString();
            this.CompanyName = dr["CompanyName"].ToString();
            this.MinWaterLevel = (decimal)dr["MinWaterLevel"];
            this.MaxWaterLevel = (decimal)dr["MaxWaterLevel"];
            this.MinPowerValue = (decimal)dr["MinPowerValue"];
            return this;
        }
    }
}
