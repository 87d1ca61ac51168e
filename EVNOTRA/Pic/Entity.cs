/*
 * A plain record for one picture: class and source ids, title, extension, file name and path,
 * size, description, and record bookkeeping fields. Each property only reads or writes its backing
 * field, with no checks.
 */
using System;
using System.Data.SqlClient;

using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Pic
{
	public class Entity
	{
		private int m_id;
		private int m_picclassid;
		private int m_comefrom;
		private string m_pictitle;
		private string m_picext;
		private string m_fileName;
		/// <summary>
		/// Stored as a double, so the size can hold a fractional value. No unit is fixed by this
		/// class.
		/// </summary>
		private double m_picsize;
		private string m_picdesc;
		private int m_record_memid;
		private int m_record_userid;
		private int m_record_status;
		private int m_record_deleted;
		private DateTime m_record_createtime;
		/// <summary>
		/// Kept apart from m_fileName; nothing in this class combines the two into one path.
		/// </summary>
		private string m_filePath;
		
		public int id{get{return m_id;}set{m_id=value;}}
		public int picclassid{get{return m_picclassid;}set{m_picclassid=value;}}
		public int comefrom{get{return m_comefrom;}set{m_comefrom=value;}}
		public string pictitle{get{return m_pictitle;}set{m_pictitle=value;}}
		public string picext{get{return m_picext;}set{m_picext=value;}}
		public string fileName{get{return m_fileName;}set{m_fileName=value;}}
		public double picsize{get{return m_picsize;}set{m_picsize=value;}}
		public string picdesc{get{return m_picdesc;}set{m_picdesc=value;}}
		public int record_memid{get{return m_record_memid;}set{m_record_memid=value;}}
		public int record_userid{get{return m_record_userid;}set{m_record_userid=value;}}
		public int record_status{get{return m_record_status;}set{m_record_status=value;}}
		public int record_deleted{get{return m_record_deleted;}set{m_record_deleted=value;}}
		public DateTime record_createtime{get{return m_record_createtime;}set{m_record_createtime=value;}}

        public string filePath { get { return m_filePath; } set { m_filePath = value; } }
	}
}
