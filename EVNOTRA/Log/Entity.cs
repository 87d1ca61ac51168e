/*
 * A plain record of one log entry: who logged it, from which IP, when, and its content. Each
 * property is backed by its own field, with no validation and no defaults beyond the type
 * defaults.
 */
using System;

namespace EVNOTRA.Log
{
	public class Entity
	{
		public Entity()
		{
		}
		private int m_id;
		public int id 
		{
			get { return m_id; }
			set { m_id = value; }
		}
		/// <summary>
		/// Typed as object, so logtype accepts any value and callers must cast it when reading.
		/// </summary>
		private object m_logtype;
		public object logtype
		{
			get { return m_logtype; }
			set { m_logtype = value; }
		}
		private string m_logusername;
		public string logusername
		{
			get { return m_logusername; }
			set { m_logusername = value; }
		}
		private string m_logContent;
		public string logContent
		{
			get { return m_logContent; }
			set { m_logContent = value; }
		}
		private int m_loguserid;
		public int loguserid
		{
			get { return m_loguserid; }
			set { m_loguserid = value; }
		}
		private string m_logip;
		public string logip
		{
			get { return m_logip; }
			set { m_logip = value; }
		}
		private DateTime m_recordtime;
		public DateTime recordtime
		{
			get { return m_recordtime; }
			set { m_recordtime = value; }
		}
		

		private int m_record_memid;
		public int record_memid
		{
			get { return m_record_memid; }
			set { m_record_memid = value; }
		}
	}
}
