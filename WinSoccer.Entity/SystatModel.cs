/*
 * Describes one analysis model: its name, league, calculation type, target result, three custom
 * decimal values, two pairs of minimum and maximum bounds, an accuracy figure and an update time.
 * FromDataReader copies a reader row into this instance and returns it. Apart from Accuracy and
 * the two name columns, no column is null-checked, so the row must supply each of the others with
 * a matching database type.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 数据分析模型
    /// </summary>
    [Serializable]
    public class SystatModel
    {
        #region local field
        protected int _id;
        protected string _model_name;
        protected string _league_name;
        protected WinSoccerEnums.SystatCalType _cal_type;
        protected WinSoccerEnums.GameResult _result_type;
        protected decimal _custom3;
        protected decimal _custom1;
        protected decimal _custom0;
        protected decimal _nor_dis_min;
        protected decimal _nor_dis_max;
        protected decimal _du_dis_min;
        protected decimal _du_dis_max;
        protected decimal _accuracy;

        protected List<CompanyRepetitions> _com_rep;
        protected DateTime _update_time;
        #endregion

        #region properties
        public int SystatModelId
        {
            get { return _id; }
            set { _id = value; }
        }
        public string ModelName
        {
            get { return _model_name; }
            set { _model_name = value; }
        }
        public string LeagueName
        {
            get { return _league_name; }
            set { _league_name = value; }
        }
        /// <summary>
        /// 结果
        /// </summary>
        public WinSoccerEnums.GameResult ResultType
        {
            get { return _result_type; }
            set { _result_type = value; }
        }
        /// <summary>
        /// 分析类型
        /// </summary>
        public WinSoccerEnums.SystatCalType CalType
        {
            get { return _cal_type; }
            set { _cal_type = value; }
        }
        public decimal Custom3
        {
            get { return _custom3; }
            set { _custom3 = value; }
        }
        public decimal Custom1
        {
            get { return _custom1; }
            set { _custom1 = value; }
        }
        public decimal Custom0
        {
            get { return _custom0; }
            set { _custom0 = value; }
        }
        public decimal NorDisMin
        {
            get { return _nor_dis_min; }
            set { _nor_dis_min = value; }
        }
        public decimal NorDisMax
        {
            get { return _nor_dis_max; }
            set { _nor_dis_max = value; }
        }
        public decimal DUDisMin
        {
            get { return _du_dis_min; }
            set { _du_dis_min = value; }
        }
        /// <summary>
        /// 最大差(主客间)
        /// </summary>
        public decimal DUDisMax
        {
            get { return _du_dis_max; }
            set { _du_dis_max = value; }
        }
        public DateTime UpdateTime
        {
            get { return _update_time; }
            set { _update_time = value; }
        }
        /// <summary>
        /// 预测准确性
        /// </summary>
        public decimal Accuracy
        {
            get { return _accuracy; }
            set { _accuracy = value; }
        }
        #endregion

        /// <summary>
        /// 分析数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public SystatModel FromDataReader(IDataReader dr)
        {
            SystatModelId = (int)dr["SystatModelId"];
            // UpdateTime is unboxed with no null check, so a null update time throws
            // InvalidCastException.
            UpdateTime = (DateTime)dr["UpdateTime"];
            // ToString on a null column gives an empty string, because DBNull converts to empty
            // text, so these two lines never fail on null.
            ModelName = dr["ModelName"].ToString();
            LeagueName = dr["LeagueName"].ToString();
            // Both enums are unboxed directly from the column, which succeeds only when the value
            // is a boxed integer of each enum's underlying type; any number is accepted, even one
            // that names no member.
            CalType = (WinSoccerEnums.SystatCalType)dr["CalType"];
            ResultType = (WinSoccerEnums.GameResult)dr["ResultType"];
            // The custom values and the four bounds must be non-null decimals; a null, float or
            // double column makes these casts throw.
            Custom3 = (decimal)dr["Custom3"];
            Custom1 = (decimal)dr["Custom1"];
            Custom0 = (decimal)dr["Custom0"];
            NorDisMin = (decimal)dr["NorDisMin"];
            NorDisMax = (decimal)dr["NorDisMax"];
            DUDisMin = (decimal)dr["DUDisMin"];
            DUDisMax = (decimal)dr["DUDisMax"];
            // Accuracy is the only numeric column allowed to be null, which reads as 0, so 0 can
            // mean either that no accuracy was recorded or a measured zero.
            Accuracy = dr["Accuracy"] == DBNull.Value ? 0 : (decimal)dr["Accuracy"];

            return this;
        }
    }
}
