using System;
using System.Collections;

namespace EVNOTRA.Spider
{
	/// <summary>
	/// 元素属性列表，本身也是一个属性（Name 存标签名）
	/// </summary>
	public class AttributeList : Attribute
	{
		protected ArrayList m_list;

		public AttributeList() : base( "", "" )
		{
			m_list = new ArrayList();
		}

		/// <summary>
		/// 深拷贝：名称、值、引号和每个属性都复制
		/// </summary>
		public override object Clone()
		{
			AttributeList list = new AttributeList();
			list.Name = Name;
			list.Value = Value;
			list.Delim = Delim;
			for( int i = 0; i < m_list.Count; i++ )
				list.Add( (Attribute)this[i].Clone() );
			return list;
		}

		public void Add( Attribute a )
		{
			m_list.Add( a );
		}

		public void Clear()
		{
			m_list.Clear();
		}

		public bool IsEmpty()
		{
			return m_list.Count <= 0;
		}

		/// <summary>
		/// 有同名属性则改其值，否则新增
		/// </summary>
		public void Set( string name, string value )
		{
			if( name == null )
				return;
			if( value == null )
				value = "";
			Attribute a = this[name];
			if( a == null )
				Add( new Attribute( name, value ) );
			else
				a.Value = value;
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		public ArrayList List
		{
			get
			{
				// Returns the live internal list, not a copy, so adding or removing through it
				// changes this object.
				return m_list;
			}
		}

		/// <summary>
		/// 超出末尾时返回 null
		/// </summary>
		public Attribute this[int index]
		{
			get
			{
				if( index >= 0 && index < m_list.Count )
					return (Attribute)m_list[index];
				return null;
			}
		}

		/// <summary>
		/// 按名称查找，不区分大小写；没有时返回 null
		/// </summary>
		public Attribute this[string name]
		{
			get
			{
				foreach( Attribute a in m_list )
				{
					// The first match wins. Add does not reject duplicate names, so a later entry
					// with the same name is never returned here or changed by Set.
					if( string.Equals( a.Name, name, StringComparison.OrdinalIgnoreCase ) )
						return a;
				}
				return null;
			}
		}
	}
}
