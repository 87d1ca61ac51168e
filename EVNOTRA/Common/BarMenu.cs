/*
 * Assembles one collapsible menu block as HTML text: a title div, plus a content div that starts
 * hidden. Content is built up with AddHtmlToContent or set through barcontent before GetHtml is
 * called.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;

namespace EVNOTRA.Common
{
    /// <summary>
    /// 菜单项附加
    /// </summary>
    public class BarMenu
    {
        private int m_id;
        private string m_bartitle;
        private string m_barcontent;
        /// <summary>
        /// Placed after each emitted piece so the generated markup has one element per line.
        /// </summary>
        private string enterkey = "\r\n";
        public BarMenu()
        {
            m_bartitle = "";
            m_barcontent = "";
        }

        public BarMenu( int id)
        {
            m_id = id;
            m_bartitle = "";
            m_barcontent = "";
        }

        public void AddHtmlToContent(string content)
        {
            m_barcontent = m_barcontent + content;
        }



        /// <summary>
        /// 获得菜单的Html代码
        /// </summary>
        /// <returns></returns>
        public string GetHtml()
        {
            StringBuilder sbHtml = new StringBuilder();
            //计算出导航菜单的Html代码
            sbHtml.Append("<!--开始一个菜单,编号:" + m_id + "-->" + enterkey);
            //div部分
            sbHtml.Append("<div class=\"barmenu\">" + enterkey);
            // The element ids and the deploy('barcontentN') click call are built from m_id. Two
            // menus on one page therefore need different ids, and the parameterless constructor
            // leaves the id at 0.
            sbHtml.Append("<div class=\"bartitle\" id=\"bartitle" + m_id + "\" onclick=\"deploy('barcontent" + m_id + "')\" >" + bartitle + "</div>" + enterkey);
            sbHtml.Append("<div class=\"barcontent\" id=\"barcontent" + m_id + "\" style=\"display:none;\">" + enterkey);
            sbHtml.Append(m_barcontent + enterkey);
            sbHtml.Append("</div>" + enterkey);
            sbHtml.Append("</div>" + enterkey);
            sbHtml.Append("<!--菜单" + m_id + "结束-->" + enterkey);
            return sbHtml.ToString();
        }

        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string bartitle
        {
            get { return m_bartitle; }
            set { m_bartitle = value; }
        }

        public string barcontent
        {
            get { return m_barcontent; }
            set { m_barcontent = value; }
        }
    }
}
