/*
 * Carries two display settings whose getters pass the stored values through Common.DataFormat
 * together with 15 and "yyyy-MM-dd", so a read can differ from what the setter stored.
 */
namespace EVNOTRA.Doc
{
    /// <summary>
    /// 内容文档查看样式
    /// </summary>
    public class DocViewStyleEntity
    {
        private int m_LineWidth;
        private string m_DateTimeFormat;

        /// <summary>
        /// 一行宽度
        /// </summary>
        public int LineWidth
        {
            get { return Common.DataFormat.FormatInt32(m_LineWidth, 15); }
            set { m_LineWidth = value; }
        }


        /// <summary>
        /// 日期的格式
        /// </summary>
        public string DateTimeFormat
        {
            get { return Common.DataFormat.FormatString(m_DateTimeFormat, "yyyy-MM-dd"); }
            set { m_DateTimeFormat = value; }
        }
    }
}
