/*
 * A data holder for a dictionary word pair with an id and a numeric type.
 */
namespace EVNOTRA.KeyWord
{
	public class DictionaryWordEntity
	{
		private int m_Id;
		private int m_type;
		private string m_TokenWord="";
		private string m_OtherTokenWord="";

		public int Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				m_Id=value;
			}
		}
		public int type
		{
			get
			{
				return m_type;
			}
			set
			{
				m_type=value;
			}
		}

		public string TokenWord
		{
			get
			{
				return m_TokenWord;
			}
			set
			{
				m_TokenWord=value;
			}
		}
		public string OtherTokenWord
		{
			get
			{
				return m_OtherTokenWord;
			}
			set
			{
				m_OtherTokenWord=value;
			}
		}
		
		/// <summary>
		/// Both words default to empty strings rather than null.
		/// </summary>
		public DictionaryWordEntity():this("","")
		{
			
		}
		public DictionaryWordEntity(string _TokenWord,string _OtherTokenWord)
		{
			m_TokenWord=_TokenWord;
			m_OtherTokenWord=_OtherTokenWord;

		}
		
		/// <summary>
		/// The copy carries only the two token words, so Id and type start at zero in the clone
		/// instead of being copied.
		/// </summary>
		public virtual object Clone()
		{
			return new DictionaryWordEntity(this.m_TokenWord,this.m_OtherTokenWord);
		}
	}
}
