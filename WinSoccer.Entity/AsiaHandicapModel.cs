/*
 * Describes one model for a company, league, handicap value and result type, together with two
 * lists of PowerWaterLevel entries and their integer totals, one set for the win side and one for
 * the lose side. FromDataReader fills the instance from the current reader row and returns it. The
 * two lists arrive as byte arrays and are rebuilt through SerializeHelper.Deserialize, so those
 * columns hold serialized list objects.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class AsiaHandicapModel
    {
        protected int _id;
        protected String _model_name;
        protected String _company_name;
        protected String _league_name;
        protected decimal _ah_value;
        protected WinSoccerEnums.GameResult _result_type;

        /// <summary>
        /// Win-side list. After FromDataReader it is never null, because a null deserialization
        /// result is replaced with an empty list.
        /// </summary>
        protected List<PowerWaterLevel> _pwlWinLst;
        protected int _total_win_pv;

        protected List<PowerWaterLevel> _pwlLoseLst;
        protected int _total_lose_pv;

        protected DateTime _update_time;

        public int AsiaHandicapModelId
        {
            get { return _id; }
            set { _id = value; }
        }

        public String ModelName
        {
            get { return _model_name; }
            set { _model_name = value; }
        }

        public String CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        public String LeagueName
        {
            get { return _league_name; }
            set { _league_name = value; }
        }

        public decimal AisaHandicapValue
        {
            get { return _ah_value; }
            set { _ah_value = value; }
        }

        public WinSoccerEnums.GameResult ResultType
        {
            get { return _result_type; }
            set { _result_type = value; }
        }

        public List<PowerWaterLevel> WinCupPowerWaterLevelList
        {
            get { return _pwlWinLst; }
            set { _pwlWinLst = value; }
        }

        public int TotalWinPowerValues
        {
            get { return _total_win_pv; }
            set { _total_win_pv = value; }
        }

        public List<PowerWaterLevel> LoseCupPowerWaterLevelList
        {
            get { return _pwlLoseLst; }
            set { _pwlLoseLst = value; }
        }

        public int TotalLosePowerValues
        {
            get { return _total_lose_pv; }
            set { _total_lose_pv = value; }
        }

        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }

        public AsiaHandicapModel FromDataReader(IDataReader dr)
        {
            // Each scalar column here is cast directly with no DBNull check, so it must be
            // non-null and of the exact type. ModelName, LeagueName and CompanyName use ToString
            // instead, and DBNull.ToString gives an empty string.
            this.AsiaHandicapModelId = (int)dr["AHModelId"];
            this.UpdateTime = (DateTime)dr["UpdateTime"];
            this.ModelName = dr["ModelName"].ToString();
            this.LeagueName = dr["LeagueName"].ToString();
            this.CompanyName = dr["CompanyName"].ToString();
            this.AisaHandicapValue = (decimal)dr["AsiaHandicapValue"];
            // The stored integer is cast straight to GameResult. A number outside the named
            // members (3, 1, 0, -1, 100) is kept as an unnamed enum value and is not rejected.
            this.ResultType = (WinSoccerEnums.GameResult)dr["ResultType"];
            // The column must hold a byte array. A DBNull here fails the cast before
            // SerializeHelper is reached.
            object winObj = SerializeHelper.Deserialize((byte[])dr["WinCupPowerWaterLevelListObj"]);
            if (winObj != null)
            {
                this.WinCupPowerWaterLevelList = (List<PowerWaterLevel>)winObj;
            }
            else
            {
                // An empty list here means callers can iterate the list without a null check.
                this.WinCupPowerWaterLevelList = new List<PowerWaterLevel>();
            }
            object loseObj = SerializeHelper.Deserialize((byte[])dr["LoseCupPowerWaterLevelListObj"]);
            if (loseObj != null)
            {
                this.LoseCupPowerWaterLevelList = (List<PowerWaterLevel>)loseObj;
            }
            else
            {
                this.LoseCupPowerWaterLevelList = new List<PowerWaterLevel>();
            }
            // The totals come from their own columns and are not summed from the deserialized
            // lists.
            this.TotalWinPowerValues = (int)dr["TotalWinPowerValues"];
            this.TotalLosePowerValues = (int)dr["TotalLosePowerValues"];
            return this;
        }
    }
}
