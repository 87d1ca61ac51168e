/*
 * A cloneable name and value pair with a delimiter character. The shorter constructors pass "" for
 * missing strings and '\0' for a missing delimiter.
 */
using System;

namespace EVNOTRA.Spider
{
	/// <summary>
	/// Spider的通用元素属性定义
	/// </summary>
	public class Attribute : System.ICloneable
	{
		private string m_name;
		private string m_value;
		private char m_delim;
		public Attribute( string name, string value, char delim )
		{
			m_name = name;
			m_value = value;
			m_delim = delim;
		}

		public Attribute() : this( "", "", '\0' )
		{
		}

		public Attribute( string name, string value ) : this( name, value, '\0' )
		{
		}
		public char Delim
		{
			get
			{
				return m_delim;
			}
			set
			{
				m_delim = value;
			}
		}
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		public string Value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
			}
		}
		
		/// <summary>
		/// Builds a new Attribute from the three fields, so later setter calls on the clone leave
		/// the original unchanged. The method is virtual so a subclass can return its own type.
		/// </summary>
		public virtual object Clone()
		{
			return new Attribute( m_name, m_value, m_delim );
		}
	}
}
