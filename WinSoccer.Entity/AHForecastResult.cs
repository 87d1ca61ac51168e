/*
 * Holds one stored forecast row for a game: two result strings, the ids of the win and lose
 * models, a company name and a save time. FromDataReader fills an existing instance from the
 * current row of an IDataReader and returns that same instance, so a read loop can write new
 * AHForecastResult().FromDataReader(dr). The reader must already be positioned on a row before the
 * call.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class AHForecastResult
    {
        protected int _id;
        protected int _game_id;
        protected String _r_win;
        protected String _r_lose;
        protected int _win_model_id;
        protected int _lose_model_id;
        protected String _company_name;
        protected DateTime _save_time;

        public AHForecastResult()
        {
        }

        public int AHForecastResultId
        {
            get { return _id; }
            set { _id = value; }
        }

        public int GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }

        public String ResultWin
        {
            get { return _r_win; }
            set { _r_win = value; }
        }

        public String ResultLose
        {
            get { return _r_lose; }
            set { _r_lose = value; }
        }

        public DateTime SaveTime
        {
            get { return _save_time; }
            set { _save_time = value; }
        }

        public int WinModelId
        {
            get { return _win_model_id; }
            set { _win_model_id = value; }
        }

        public int LoseModelId
        {
            get { return _lose_model_id; }
            set { _lose_model_id = value; }
        }

        public String CompanyName
        {
            get { return _company_name; }
            set { _company_name = value; }
        }

        public AHForecastResult FromDataReader(IDataReader dr)
        {
            // The ids and the company name are cast directly with no DBNull check, so a null or
            // differently typed value in any of these columns throws InvalidCastException. Only
            // the two result strings fall back to an empty string.
            this.AHForecastResultId = (int)dr["AHForecastResultId"];
            this.WinModelId = (int)dr["WinModelId"];
            this.LoseModelId = (int)dr["LoseModelId"];
            this.GameId = (int)dr["GameId"];
            this.ResultWin = dr["ResultWin"] == DBNull.Value ? "" : (String)dr["ResultWin"];
            this.ResultLose = dr["ResultLose"] == DBNull.Value ? "" : (String)dr["ResultLose"];
            // Convert.ToDateTime accepts a DateTime value or a string it can parse, unlike the
            // direct casts around it, but a DBNull still throws.
            this.SaveTime = Convert.ToDateTime(dr["SaveTime"]);
            this.CompanyName = (String)dr["CompanyName"];

            return this;
        }
    }
}
