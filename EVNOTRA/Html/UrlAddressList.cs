/*
 * Collects UrlAddressEntity items in an ArrayList; it inherits from UrlAddressEntity with empty
 * base and link, so its own inherited Url_AbS returns an empty string.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using EVNOTRA.Dictionary;
using EVNOTRA.Common;
using System.Web;

namespace EVNOTRA.Html
{
    /// <summary>
    /// URL列表
    /// </summary>
    public class UrlAddressList : UrlAddressEntity
    {
        #region 构造函数
        protected ArrayList m_list = null;
        public UrlAddressList()
            : base("", "")
        {
            m_list = new ArrayList();
        }
   
        #endregion

        #region 抽象函数

        public void Add(UrlAddressEntity a)
        {
            m_list.Add(a);
        }

        public void Clear()
        { 
            m_list.Clear();
        }

        public bool IsEmpty()
        {
            return m_list.Count <= 0;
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
                // The same ArrayList is returned, not a copy, so changes through it show up in
                // Count and IsEmpty.
                return m_list;
            }
        }
  

 

        
        #endregion
    }
         
    
}
