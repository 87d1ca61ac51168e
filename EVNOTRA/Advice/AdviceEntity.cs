using System;

namespace EVNOTRA.Advice
{
	/// <summary>
	/// 留言反馈实体（表 Advice）
	/// </summary>
	public class AdviceEntity
	{
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public AdviceEntity()
		{
		}

		/// <summary>
		/// ID
		/// </summary>
		public int id
		{
			set{ m_id = value;}
			get{return m_id;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int userid
		{
			set{ m_userid = value;}
			get{return m_userid;}
		}
		/// <summary>
		/// 所回复留言的ID，0 为顶级留言
		/// </summary>
		public int parentid
		{
			set{ m_parentid = value;}
			get{return m_parentid;}
		}
		/// <summary>
		/// 用户名
		/// </summary>
		public string username
		{
			set{ m_username = value;}
			get{return m_username;}
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string title
		{
			set{ m_title = value;}
			get{return m_title;}
		}
		/// <summary>
		/// 内容
		/// </summary>
		public string content
		{
			set{ m_content = value;}
			get{return m_content;}
		}
		/// <summary>
		/// 类别
		/// </summary>
		public string classtitle
		{
			set{ m_classtitle = value;}
			get{return m_classtitle;}
		}
		/// <summary>
		/// 页面地址
		/// </summary>
		public string pagehref
		{
			set{ m_pagehref = value;}
			get{return m_pagehref;}
		}
		/// <summary>
		/// 文件路径
		/// </summary>
		public string filepath
		{
			set{ m_filepath = value;}
			get{return m_filepath;}
		}
		/// <summary>
		/// 记录时间
		/// </summary>
		public DateTime recordtime
		{
			set{ m_recordtime = value;}
			get{return m_recordtime;}
		}
		#region Private Members
		int m_id;
		int m_userid;
		int m_parentid;
		string m_username;
		string m_title;
		string m_content;
		string m_classtitle;
		string m_pagehref;
		string m_filepath;
		DateTime m_recordtime;
		#endregion
	}
}
