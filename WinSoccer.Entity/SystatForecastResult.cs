/*
 * Stores one saved statistical forecast for a game: three decimal results, each with its own model
 * id, and a save time. FromDataReader fills this instance from a reader row and returns it. Only
 * SaveTime is null-checked, so a null in any id or result column throws, while a null save time
 * becomes DateTime.MinValue.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    [Serializable]
    public class SystatForecastResult
    {
        #region local field
        protected int _id;
        protected Int32 _game_id;
        protected decimal _r_3;
        protected decimal _r_1;
        protected decimal _r_0;
        protected int _model3_id;
        protected int _model1_id;
        protected int _model0_id;
        protected DateTime _save_time;
        #endregion

        #region Builder
        public SystatForecastResult()
        { }
        #endregion

        #region properties

        public Int32 SystatForecastResultId
        {
            get { return _id; }
            set { _id = value; }
        }

        public Int32 GameId
        {
            get { return _game_id; }
            set { _game_id = value; }
        }

        public decimal Result3
        {
            get { return _r_3; }
            set { _r_3 = value; }
        }

        public decimal Result1
        {
            get { return _r_1; }
            set { _r_1 = value; }
        }

        public decimal Result0
        {
            get { return _r_0; }
            set { _r_0 = value; }
        }

        public DateTime SaveTime
        {
            get { return _save_time; }
            set { _save_time = value; }
        }

        public int Model3Id
        {
            get { return _model3_id; }
            set { _model3_id = value; }
        }

        public int Model1Id
        {
            get { return _model1_id; }
            set { _model1_id = value; }
        }

        public int Model0Id
        {
            get { return _model0_id; }
            set { _model0_id = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public SystatForecastResult FromDataReader(IDataReader dr)
        {
            // Ids and results are cast without null checks, so the row must supply int ids and
            // decimal result columns; a failure partway leaves the properties set before it
            // already assigned.
            SystatForecastResultId = (int)dr["SystatForecastResultId"];
            Model3Id = (int)dr["Model3Id"];
            Model1Id = (int)dr["Model1Id"];
            Model0Id = (int)dr["Model0Id"];
            GameId = (Int32)dr["GameId"];
            // Result3, Result1 and Result0 are read from columns named R3, R1 and R0.
            Result3 = (decimal)dr["R3"];
            Result1 = (decimal)dr["R1"];
            Result0 = (decimal)dr["R0"];
            // Convert.ToDateTime accepts either a DateTime or a date string parsed with the
            // current culture, so a text column also loads.
            SaveTime = dr["SaveTime"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["SaveTime"]);
            return this;
        }
    }
}
