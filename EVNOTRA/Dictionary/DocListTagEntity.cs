namespace EVNOTRA.Dictionary
{
	/// <summary>
	/// DocListTagEntity 的摘要说明。
	/// </summary>
	public class DocListTagEntity
	{
		

		#region  字段 
            /// <summary> 
            /// id - 数据ID
            /// </summary> 
            private int m_id; 
            /// <summary> 
            /// classid - 此分类数据
            /// </summary> 
            private int m_classid; 
            /// <summary> 
            /// IsIncludeChildClass - 是否包括子分类
			///0  -不包含
			///1  -包含
            /// </summary> 
            private int m_IsIncludeChildClass; 
            /// <summary> 
            /// linenumber - 显示的条数
            /// </summary> 
            private int m_linenumber; 
            /// <summary> 
            /// fontwidth - 标题的长度
            /// </summary> 
            private int m_fontwidth; 
            /// <summary> 
            /// orderfield - 排序字段
            /// </summary> 
            private string m_orderfield; 
            /// <summary> 
            /// orderdir - 排序方法
			///1  点击数从高到低排序
			///2  点击数从低到高排序
			///3  点击数随机排序
            /// </summary> 
            private int m_orderdir; 
            /// <summary> 
            /// isshowclass - 显示是不显示分类
			///0表示不显示
			///1显示
            /// </summary> 
            private int m_isshowclass; 
            /// <summary> 
            /// isopennewwindow - 是不是新窗口打开
			///0不新窗口打开
			///1新窗口打开
            /// </summary> 
            private int m_isopennewwindow; 
            /// <summary> 
            /// isshowdate - 是否显示日期
            /// </summary> 
            private int m_isshowdate; 
            /// <summary> 
            /// isshowhits - 是否显示点击数
            /// </summary> 
            private int m_isshowhits; 
            /// <summary> 
            /// cssname - css名
            /// </summary> 
            private string m_cssname;
		#endregion
		#region 构造
		/// <summary>
		/// Settings for one document-list block: which class to list, how many lines, how to sort,
		/// and which extras to show.
		/// </summary>
		public DocListTagEntity()
		{
		}
		#endregion
		
		#region  属性
            /// <summary> 
            /// id - 数据ID
            /// </summary> 
            public int id
            { 
               set{ m_id = value;}
               get{return  m_id ; } 
            } 
 
            /// <summary> 
            /// classid - 此分类数据
            /// </summary> 
            public int classid
            { 
               set{ m_classid = value;}
               get{return  m_classid ; } 
            } 
 
            /// <summary> 
            /// IsIncludeChildClass - 是否包括子分类
			///0  -不包含
			///1  -包含
            /// </summary> 
            public int IsIncludeChildClass
            { 
               // Expected to be 0 or 1 according to the field comment; the setter accepts any int.
               set{ m_IsIncludeChildClass = value;}
               get{return  m_IsIncludeChildClass ; } 
            } 
 
            /// <summary> 
            /// linenumber - 显示的条数
            /// </summary> 
            public int linenumber
            { 
               set{ m_linenumber = value;}
               // Number of list entries to show; the setter does not check this value for zero or
               // a negative number.
               get{return  m_linenumber ; } 
            } 
 
            /// <summary> 
            /// fontwidth - 标题的长度
            /// </summary> 
            public int fontwidth
            { 
               set{ m_fontwidth = value;}
               // Maximum title length for each entry; nothing here truncates titles or checks the
               // value.
               get{return  m_fontwidth ; } 
            } 
 
            /// <summary> 
            /// orderfield - 排序字段
            /// </summary> 
            public string orderfield
            { 
               set{ m_orderfield = value;}
               // Column name used for ordering; no check here that it is a valid column.
               get{return  m_orderfield ; } 
            } 
 
            /// <summary> 
            /// orderdir - 排序方法
			///1  点击数从高到低排序
			///2  点击数从低到高排序
			///3  点击数随机排序
            /// </summary> 
            public int orderdir
            { 
               set{ m_orderdir = value;}
               // Expected to be 1, 2 or 3 as listed above; the setter accepts any other value too.
               get{return  m_orderdir ; } 
            } 
 
            /// <summary> 
            /// isshowclass - 显示是不显示分类
			///0表示不显示
			///1显示
            /// </summary> 
            public int isshowclass
            { 
               set{ m_isshowclass = value;}
               // Expected to be 0 or 1; the int is stored as given and not checked.
               get{return  m_isshowclass ; } 
            } 
 
            /// <summary> 
            /// isopennewwindow - 是不是新窗口打开
			///0不新窗口打开
			///1新窗口打开
            /// </summary> 
            public int isopennewwindow
            { 
               set{ m_isopennewwindow = value;}
               // Expected to be 0 or 1; the int is stored as given.
               get{return  m_isopennewwindow ; } 
            } 
 
            /// <summary> 
            /// isshowdate - 是否显示日期
            /// </summary> 
            public int isshowdate
            { 
               set{ m_isshowdate = value;}
               // Display flag stored as an int, not a bool; the setter accepts any value.
               get{return  m_isshowdate ; } 
            } 
 
            /// <summary> 
            /// isshowhits - 是否显示点击数
            /// </summary> 
            public int isshowhits
            { 
               set{ m_isshowhits = value;}
               // Display flag stored as an int, not a bool; the setter accepts any value.
               get{return  m_isshowhits ; } 
            } 
 
            /// <summary> 
            /// cssname - css名
            /// </summary> 
            public string cssname
            { 
               set{ m_cssname = value;}
               // CSS class name for the list, stored as given with no check.
               get{return  m_cssname ; } 
            } 
		#endregion	
	}
}
