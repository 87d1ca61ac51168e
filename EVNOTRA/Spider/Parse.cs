using System;

namespace EVNOTRA.Spider
{
	/// <summary>
	/// 逐字符读取 Source 的基础解析器，ParseHTML 的基类。
	/// 当前标签的属性存在自身的列表里，标签名（或注释文本）存在 m_tag
	/// </summary>
	public class Parse : AttributeList
	{
		/// <summary>
		/// 当前标签名，注释时为注释文本
		/// </summary>
		protected string m_tag = "";
		private string m_source = "";
		private int m_idx;
		private string m_parseName = "";
		private string m_parseValue = "";
		private char m_parseDelim;
		private bool m_hasValue;

		/// <summary>
		/// 要解析的文本，设置时从头开始
		/// </summary>
		public string Source
		{
			get
			{
				return m_source;
			}
			set
			{
				// Null is stored as an empty string so Eof and indexing never see null.
				m_source = value == null ? "" : value;
				m_idx = 0;
			}
		}

		public string ParseName
		{
			get
			{
				return m_parseName;
			}
			set
			{
				m_parseName = value;
			}
		}

		public string ParseValue
		{
			get
			{
				return m_parseValue;
			}
			set
			{
				m_parseValue = value;
			}
		}

		/// <summary>
		/// 属性值两边的引号，(char)0 表示没有
		/// </summary>
		public char ParseDelim
		{
			get
			{
				return m_parseDelim;
			}
			set
			{
				m_parseDelim = value;
			}
		}

		public bool Eof()
		{
			return m_idx >= m_source.Length;
		}

		public char GetCurrentChar()
		{
			return GetCurrentChar( 0 );
		}

		/// <summary>
		/// 当前位置后第 peek 个字符。超出末尾时返回 '&gt;'：ParseHTML.ParseTag 读属性直到 '&gt;'，
		/// 这样被文本末尾截断的标签就在末尾结束，而不会死循环
		/// </summary>
		public char GetCurrentChar( int peek )
		{
			if( m_idx + peek < m_source.Length )
				return m_source[m_idx + peek];
			return '>';
		}

		public void Advance()
		{
			m_idx++;
		}

		/// <summary>
		/// 返回当前字符并前进一位；已到末尾时返回 (char)0
		/// </summary>
		public char AdvanceCurrentChar()
		{
			if( Eof() )
				return (char)0;
			return m_source[m_idx++];
		}

		public static bool IsWhiteSpace( char ch )
		{
			return ch == '\t' || ch == '\n' || ch == '\r' || ch == ' ';
		}

		public void EatWhiteSpace()
		{
			while( !Eof() && IsWhiteSpace( GetCurrentChar() ) )
				Advance();
		}

		/// <summary>
		/// 读属性名，到空白、'='、'&gt;' 或末尾为止，前后空白跳过
		/// </summary>
		public void ParseAttributeName()
		{
			// Call order is name, then value, then AddAttribute. This flag is cleared here and set
			// only when ParseAttributeValue consumes an '='.
			m_hasValue = false;
			EatWhiteSpace();
			while( !Eof() )
			{
				char ch = GetCurrentChar();
				if( IsWhiteSpace( ch ) || ch == '=' || ch == '>' )
					break;
				// Appends rather than replaces, so ParseName (and likewise ParseValue) must be
				// cleared before each new attribute.
				m_parseName += ch;
				Advance();
			}
			EatWhiteSpace();
		}

		/// <summary>
		/// 读 '=' 后的属性值：带引号时读到对应引号（或末尾），否则读到空白、'&gt;' 或末尾
		/// </summary>
		public void ParseAttributeValue()
		{
			// If ParseDelim still holds a quote char from the previous attribute, this returns at
			// once and reads nothing. ParseDelim must be reset to (char)0 between attributes.
			if( m_parseDelim != (char)0 )
				return;
			if( GetCurrentChar() == '=' && !Eof() )
			{
				m_hasValue = true;
				Advance();
				EatWhiteSpace();
				char ch = GetCurrentChar();
				// Eof is tested because past the end GetCurrentChar yields '>', not a quote.
				if( !Eof() && ( ch == '\'' || ch == '\"' ) )
				{
					m_parseDelim = ch;
					Advance();
					while( !Eof() && GetCurrentChar() != m_parseDelim )
					{
						m_parseValue += GetCurrentChar();
						Advance();
					}
					// An unclosed quote reads to the end of Source. The closing quote is skipped
					// only when it is present.
					if( !Eof() )
						Advance();
				}
				else
				{
					while( !Eof() )
					{
						ch = GetCurrentChar();
						if( IsWhiteSpace( ch ) || ch == '>' )
							break;
						m_parseValue += ch;
						Advance();
					}
				}
			}
			EatWhiteSpace();
		}

		/// <summary>
		/// 加入当前属性；没有 '=' 的属性（如 &lt;input checked&gt;）值为 null，BuildTag 据此只写名称
		/// </summary>
		public void AddAttribute()
		{
			Add( new Attribute( m_parseName, m_hasValue ? m_parseValue : null, m_parseDelim ) );
		}
	}
}
