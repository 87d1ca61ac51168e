/*
 * Holds one row of an administrative-area code table as settable properties and derives a level
 * from the parent code and a child flag from AreaModule.GetChildCodeids.
 */
using System;
namespace EVNOTRA.Dictionary
{
	/// <summary>
	/// 行政区代码表
	/// </summary>
	public class AreaEntity
	{
		/// <summary>
		/// 默认构造函数
		/// </summary>
		public AreaEntity()
		{		}

		/// <summary>
		/// 编号
		/// </summary>
		public int id
		{
			set{ m_id = value;}
			get{return m_id;}
		}
		/// <summary>
		/// 地区编号
		/// </summary>
		public int CodeID
		{
			set{ m_CodeID = value;}
			get{return m_CodeID;}
		}
		/// <summary>
		/// 父地区编号
		/// </summary>
		public int ParentCodeID
		{
			set{ m_ParentCodeID = value;}
			get{return m_ParentCodeID;}
		}
	
		/// <summary>
		/// 中文区域名称
		/// </summary>
		public string NameCn
		{
			set{ m_NameCn = value;}
			get{return m_NameCn;}
		}
		/// <summary>
		/// 英文区域名称
		/// </summary>
		public string NameEn
		{
			set{ m_NameEn = value;}
			get{return m_NameEn;}
		}
		/// <summary>
		/// 顺序
		/// </summary>
		public int orderid
		{
			set{ m_orderid = value;}
			get{return m_orderid;}
		}
		public int lvl
		{
			get
			{
				// Any nonzero ParentCodeID gives 2, so the value only separates top-level areas
				// (1) from all others; an area two levels down also reports 2.
				if (ParentCodeID == 0) return 1; else return 2;
			}
		}
		/// <summary>
		/// 是否含有子节点
		/// </summary>
		public bool HasChild
		{
			get
			{
				// GetChildCodeids is called again on every read; when the string it returns for
				// this CodeID equals that CodeID alone, e.g. "1100" for CodeID 1100, the area
				// counts as having no children.
				if (SearchCodeIDs.Trim()==CodeID.ToString().Trim())
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public string SearchCodeIDs
		{
			get
			{
				return AreaModule.GetChildCodeids(CodeID,true);
			}
		}
		#region Private Members
		int m_id;
		int m_CodeID;
		int m_ParentCodeID;
		string m_NameCn;
		string m_NameEn;
		int m_orderid;
		#endregion
	}
}
