/*
 * Plain data holder for a URL record: an integer id, the URL text and its creation time, each a
 * property over a private field with no validation.
 */
using System;
namespace EVNOTRA.Html
{
	/// <summary>
	/// UrlBaseEntity:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class UrlBaseEntity
	{
		public UrlBaseEntity()
		{}
		#region Model
		private int m_id;
		private string m_url;
		private DateTime m_record_createtime;
		public int id
		{
			set{ m_id=value;}
			get{return m_id;}
		}
		public string url
		{
			set{ m_url=value;}
			get{return m_url;}
		}
		public DateTime record_createtime
		{
			set{ m_record_createtime=value;}
			get{return m_record_createtime;}
		}
		#endregion Model
	}
}
