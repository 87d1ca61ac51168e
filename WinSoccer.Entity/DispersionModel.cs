/*
 * Describes one model as three min/max bounds, one pair for each outcome labelled 3, 1 and 0, tied
 * to a league, a result type and a model name. FromDataReader fills every field from the current
 * row of an open reader and returns this for chaining. The model name comes from the column
 * DispersionModelName, not ModelName, so any query feeding this loader has to supply that column
 * name.
 */
using System;
using System.Data;

namespace WinSoccer.Entity
{
    /// <summary>
    /// 离散经验模型
    /// </summary>
    [Serializable]
    public class DispersionModel
    {
        public DispersionModel()
        { }
        #region Model
        protected int _id;
        /// <summary>
        /// 记录ID
        /// </summary>
        public int DispersionModelId
        {
            set { this._id = value; }
            get { return this._id; }
        }
        /// <summary>
        /// With max_dis3 this bounds outcome 3. The class only holds the numbers: it never tests a
        /// value against them and never checks that min is at most max.
        /// </summary>
        protected decimal min_dis3;
        /// <summary>
        /// 胜平负 3 - 离散值下限
        /// </summary>
        public decimal MinDis3
        {
            set { min_dis3 = value; }
            get { return min_dis3; }
        }
        protected decimal max_dis3;
        public decimal MaxDis3
        {
            set { max_dis3 = value; }
            get { return max_dis3; }
        }
        protected decimal min_dis1;
        /// <summary>
        /// 胜平负 1 - 离散值下限
        /// </summary>
        public decimal MinDis1
        {
            set { min_dis1 = value; }
            get { return min_dis1; }
        }
        protected decimal max_dis1;
        public decimal MaxDis1
        {
            set { max_dis1 = value; }
            get { return max_dis1; }
        }
        protected decimal min_dis0;
        /// <summary>
        /// 胜平负 0 - 离散值下限
        /// </summary>
        public decimal MinDis0
        {
            set { min_dis0 = value; }
            get { return min_dis0; }
        }
        protected decimal max_dis0;
        public decimal MaxDis0
        {
            set { max_dis0 = value; }
            get { return max_dis0; }
        }
        protected string league_name;
        /// <summary>
        /// 联赛名称
        /// </summary>
        public string LeagueName
        {
            set { league_name = value; }
            get { return league_name; }
        }
        protected WinSoccerEnums.GameResult result_type;

        public WinSoccerEnums.GameResult ResultType
        {
            get { return result_type; }
            set { result_type = value; }
        }

        protected string model_name;

        public string ModelName
        {
            get { return model_name; }
            set { model_name = value; }
        }
        protected DateTime update_time;
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime
        {
            set { update_time = value; }
            get { return update_time; }
        }
        /// <summary>
        /// ModelName and LeagueName go through ToString, so DBNull becomes "" there. The int, enum
        /// and decimal columns are unboxed directly and throw InvalidCastException on DBNull or on
        /// a value of another type, such as a double in a decimal column.
        /// </summary>
        public DispersionModel FromDataReader(IDataReader dr)
        {
            DispersionModelId = (int)dr["DispersionModelId"];
            ModelName = dr["DispersionModelName"].ToString();
            LeagueName = dr["LeagueName"].ToString();
            // Unlike the casts around it, Convert.ToDateTime also takes a string column holding a
            // date and parses it with the current culture.
            UpdateTime = Convert.ToDateTime(dr["UpdateTime"]);
            // The column must hold the enum's exact underlying integer type for the unbox to
            // succeed.
            ResultType = (WinSoccerEnums.GameResult)dr["ResultType"];
            MinDis3 = (decimal)dr["MinDis3"];
            MaxDis3 = (decimal)dr["MaxDis3"];
            MinDis1 = (decimal)dr["MinDis1"];
            MaxDis1 = (decimal)dr["MaxDis1"];
            MinDis0 = (decimal)dr["MinDis0"];
            MaxDis0 = (decimal)dr["MaxDis0"];
            return this;
        }
        #endregion Model
    }
}
