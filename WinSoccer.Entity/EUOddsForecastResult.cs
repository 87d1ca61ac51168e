/*
 * Carries one stored forecast from an odds-based model for a single game: the model id, the game
 * id, predicted home and away figures and when it was saved. FromDataReader copies the current
 * reader row into this instance and returns it. Unlike most neighbouring entity loaders, the id
 * columns and SaveTime are not null-checked, so a null there throws, while a null predicted value
 * becomes -1.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// EUOdds预测结果
    /// </summary>
    [Serializable]
    public class EUOddsForecastResult
    {
        #region local field
        protected int _id;
        protected int _game_id;
        protected int _r_home;
        protected int _r_away;
        protected int _model_id;
        protected DateTime _save_time;
        #endregion

        #region Builder
        public EUOddsForecastResult()
        { }
        #endregion


        #region properties
        public int EUOddsForecastResultId
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public int GameId
        {
            get
            {
                return _game_id;
            }
            set
            {
                _game_id = value;
            }
        }

        public int ResultHome
        {
            get
            {
                return _r_home;
            }
            set
            {
                _r_home = value;
            }
        }

        public DateTime SaveTime
        {
            get
            {
                return _save_time;
            }
            set
            {
                _save_time = value;
            }
        }

        public int ResultAway
        {
            set { _r_away = value; }
            get { return _r_away; }
        }

        public int EUOddsModelId
        {
            set { _model_id = value; }
            get { return _model_id; }
        }

        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public EUOddsForecastResult FromDataReader(IDataReader dr)
        {
            // The three id columns are cast directly, so a DBNull or a non-int value throws
            // InvalidCastException, and a failure partway leaves the properties assigned before it
            // already set.
            EUOddsModelId = (Int32)dr["EUOddsModelId"];
            EUOddsForecastResultId = (Int32)dr["EUOddsForecastResultId"];
            GameId = (Int32)dr["GameId"];
            // A missing result is stored as -1 rather than 0, so 0 stays a real value; for example
            // a null ResultHome with ResultAway 2 gives -1 and 2.
            ResultHome = DBNull.Value.Equals(dr["ResultHome"]) ? -1 : (Int32)dr["ResultHome"];
            ResultAway = DBNull.Value.Equals(dr["ResultAway"]) ? -1 : (Int32)dr["ResultAway"];
            // Convert.ToDateTime throws on a DBNull value, like the direct casts. A string value is
            // parsed using the current culture.
            SaveTime = Convert.ToDateTime(dr["SaveTime"]);
            return this;
        }
    }
}
