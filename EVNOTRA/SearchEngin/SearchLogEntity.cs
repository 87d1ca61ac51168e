/*
 * A plain record of one search: the word searched, the requesting IP and the time, each exposed
 * through a property over its own private field.
 */
using System;

namespace EVNOTRA.SearchEngin
{

	public class SearchLogEntity
	{
		private int m_id;
		public int id 
		{
			get { return m_id; }
			set { m_id = value; }
		}
		private string m_SearchWord;
		public string SearchWord
		{
			get { return m_SearchWord; }
			set { m_SearchWord = value; }
		}
		private string m_SearchIp;
		public string SearchIp
		{
			get { return m_SearchIp; }
			set { m_SearchIp = value; }
		}
		private DateTime m_SearchTime;
		public DateTime SearchTime
		{
			get { return m_SearchTime; }
			set { m_SearchTime = value; }
		}
	}
}
