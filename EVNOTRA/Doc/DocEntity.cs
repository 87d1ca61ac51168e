/*
 * Holds one article record as get/set properties over private fields. Three read-only properties
 * are worked out on every read by calling other modules: the class title from classid, the page
 * link from id and record_createtime, and the creator's name from record_userid. Nothing is
 * cached, so each read repeats the lookup. The source fields should be set before these properties
 * are read.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using EVNOTRA.Common;
using EVNOTRA.Log;
using EVNOTRA.Dictionary;
using EVNOTRA.User;
using EVNOTRA.Html;


namespace EVNOTRA.Doc
{
	public class DocEntity
	{
		public DocEntity()
		{
		}
		/// <summary>
		/// 文章ID
		/// </summary>
		private int m_id;
		/// <summary>
		/// Also feeds href, together with record_createtime.
		/// </summary>
		public int id
		{
			get { return this.m_id; }
			set { this.m_id = value; }
		}
		/// <summary>
		/// 专题ID
		/// </summary>
		private int m_parentid;
		public int parentid
		{
			get { return this.m_parentid; }
			set { this.m_parentid = value; }
		}
		/// <summary>
		/// 子分页数
		/// </summary>
		private int m_childcount;
		public int childcount
		{
			get { return this.m_childcount; }
			set { this.m_childcount = value; }
		}
		/// <summary>
		/// 文章标题
		/// </summary>
		private string m_title;
		public string title
		{
			get { return this.m_title; }
			set { this.m_title = value; }
		}
		/// <summary>
		/// 关键字
		/// </summary>
		private string m_keyword;
		public string keyword
		{
			get { return this.m_keyword; }
			set { this.m_keyword = value; }
		}
		/// <summary>
		/// 作者
		/// </summary>
		private string m_author;
		public string author
		{
			get { return this.m_author; }
			set { this.m_author = value; }
		}
		/// <summary>
		/// 内容
		/// </summary>
		private string m_content;
		public string content
		{
			get { return this.m_content; }
			set { this.m_content = value; }
		}
		/// <summary>
		/// 分类chid
		/// </summary>
		private int m_classid;
		public int classid
		{
			get { return this.m_classid; }
			set { this.m_classid = value; }
		}

		/// <summary>
		/// 来源类型 1本站提供2转载别的网站3用户贡献
		/// </summary>
		private int m_cometype;
		public int cometype
		{
			get { return this.m_cometype; }
			set { this.m_cometype = value; }
		}
		/// <summary>
		/// 点击数
		/// </summary>
		private int m_allhits;
		public int allhits
		{
			get { return this.m_allhits; }
			set { this.m_allhits = value; }
		}
		/// <summary>
		/// 赞扬数
		/// </summary>
		private int m_goodscores;
		public int goodscores
		{
			get { return this.m_goodscores; }
			set { this.m_goodscores = value; }
		}
		/// <summary>
		/// 反对数
		/// </summary>
		private int m_badscores;
		public int badscores
		{
			get { return this.m_badscores; }
			set { this.m_badscores = value; }
		}
		/// <summary>
		/// 创建者ID
		/// </summary>
		private int m_record_memid;
		public int record_memid
		{
			get { return this.m_record_memid; }
			set { this.m_record_memid = value; }
		}
		/// <summary>
		/// 创建者UserID
		/// </summary>
		private int m_record_userid;
		public int record_userid
		{
			get { return this.m_record_userid; }
			set { this.m_record_userid = value; }
		}

		/// <summary>
		/// 内容状态0待审，1审核，2删
		/// </summary>
		private int m_record_status;
		public int record_status
		{
			get { return this.m_record_status; }
			set { this.m_record_status = value; }
		}
		/// <summary>
		/// 是否删除
		/// </summary>
		private int m_record_deleted;
		/// <summary>
		/// Kept apart from record_status, whose value 2 also marks deletion; this class does
		/// nothing to keep the two in step.
		/// </summary>
		public int record_deleted
		{
			get { return this.m_record_deleted; }
			set { this.m_record_deleted = value; }
		}

		/// <summary>
		/// 创建时间
		/// </summary>
		private DateTime m_record_createtime;
		public DateTime record_createtime
		{
			get { return this.m_record_createtime; }
			set { this.m_record_createtime = value; }
		}
		/// <summary>
		/// 升级时间
		/// </summary>
		private DateTime m_record_updatetime;
		public DateTime record_updatetime
		{
			get { return this.m_record_updatetime; }
			set { this.m_record_updatetime = value; }
		}

		/// <summary>
		/// 来自哪个URL
		/// </summary>
		private string m_comeurl;
		public string comeurl
		{
			get { return this.m_comeurl; }
			set { this.m_comeurl = value; }
		}



		/// <summary>
		/// The class id is passed as its decimal string to DocClassModule.GetTitlesByIds. A classid
		/// left at 0 is still looked up.
		/// </summary>
		public string classtitle
		{
			get
			{
				return DocClassModule.GetTitlesByIds(this.m_classid.ToString());
			}
		}

		/// <summary>
		/// Built from both id and record_createtime, so changing either one changes the link. An
		/// unset record_createtime passes DateTime.MinValue.
		/// </summary>
		public string href
		{
			get
			{
				return DocModule.GetSinglePathHref(this.m_id, this.record_createtime);
			}
		}

		/// <summary>
		/// The lookup uses record_userid, not record_memid, so the two creator ids are not
		/// interchangeable here.
		/// </summary>
		public string record_userrealnameCN
		{
			get
			{
				return EVNOTRA.User.Module.GetUserRealNameCn(this.m_record_userid);
			}
		}
	}
}
