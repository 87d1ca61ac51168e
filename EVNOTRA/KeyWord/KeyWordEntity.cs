using System;

namespace EVNOTRA.KeyWord 
{
	/// <summary>
	/// 关键词汇实体类
	/// 封装了关键词汇实体
	/// </summary>
	public class KeyWordEntity : ICloneable
	{
		#region 属性

		/// <summary>
		/// Id is not set by any constructor and stays 0 until assigned.
		/// </summary>
		private int m_Id;
		
		/// <summary>
		/// 关键词id
		/// </summary>
		public int Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}

		/// <summary>
		/// 关键词
		/// </summary>
		public string TokenWord
		{
			// Defaults to an empty string, not null.
			get
			{
				return m_TokenWord;
			}
			set
			{
				m_TokenWord = value;
			}
		}


		/// <summary>
		/// 近义词
		/// </summary>
		public string OtherTokenWord
		{
			get
			{
				return m_OtherTokenWord;
			}
			set
			{
				m_OtherTokenWord = value;
			}
		}

		/// <summary>
		/// 权重
		/// </summary>
		public int Boost
		{
			// Boost is the search weight and defaults to 0.
			get
			{
				return m_Boost;
			}
			set
			{
				m_Boost = value;
			}
		}

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public KeyWordEntity()
			: this("", "", 0)
		{
		}

		#endregion

		#region	字段

		private string	m_TokenWord		=	"";
		private string	m_OtherTokenWord	=	"";
		private int		m_Boost		=	0;
		
		#endregion
		
		#region ICloneable 成员
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="_TokenWord">关键词</param>
		/// <param name="_OtherTokenWord">近义词</param>
		/// <param name="_Boost">权重</param>
		public KeyWordEntity(string _TokenWord, string _OtherTokenWord, int _Boost)
		{
			m_TokenWord	=	_TokenWord;
			m_OtherTokenWord	=	_OtherTokenWord;
			m_Boost		=	_Boost;
		}
		/// <summary>
		/// 重写CLONE方法实现 对象克隆功能
		/// </summary>
		/// <returns>克隆的对象</returns>
		public virtual object Clone()
		{
			// The clone copies the word, synonym and boost but not Id, so a clone's Id is 0.
			return new KeyWordEntity(m_TokenWord, m_OtherTokenWord, m_Boost);
		}

		#endregion
	}
}
