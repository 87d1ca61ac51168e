/*
 * Holds one URL region of a site: its title, CSS path, description, URL regex expressions and
 * record bookkeeping fields. It also exposes the region's tag-reference and tag-replace rules,
 * which the module classes fetch by this region's Id each time the property is read.
 */
using System;
using System.Data.SqlClient;

using EVNOTRA.Common;
using EVNOTRA.DataAccess;
using EVNOTRA.Dictionary;

namespace EVNOTRA.Html
{
	public class UrlRegionEntity
	{
        private int m_Id;
        private int m_SiteId;
        private string m_Title;
        private string m_CssStylePath;
        private string m_Desc;
        private string m_UrlRegexExpressions;
        private DateTime m_Record_Createtime;
        private DateTime m_Record_Updatetime;
        private int m_Record_Userid;
        private int m_Record_Status;
        private int m_Record_Deleted;

        /// <summary>
        /// Id must be set before either rule property is read, since both look up their rules by
        /// it.
        /// </summary>
        public int Id
        {
        	get{return m_Id;}
        	set{m_Id=value;}    
        }
        public int SiteId
        {
        	get{return m_SiteId;}
        	set{m_SiteId=value;}    
        }
        public string Title
        {
        	get{return m_Title;}
        	set{m_Title=value;}    
        }
        public string CssStylePath
        {
        	get{return m_CssStylePath;}
        	set{m_CssStylePath=value;}    
        }
        public string Desc
        {
        	get{return m_Desc;}
        	set{m_Desc=value;}    
        }
        public string UrlRegexExpressions
        {
        	get{return m_UrlRegexExpressions;}
        	set{m_UrlRegexExpressions=value;}    
        }
        public DateTime Record_Createtime
        {
        	get{return m_Record_Createtime;}
        	set{m_Record_Createtime=value;}    
        }
        public DateTime Record_Updatetime
        {
        	get{return m_Record_Updatetime;}
        	set{m_Record_Updatetime=value;}    
        }
        public int Record_Userid
        {
        	get{return m_Record_Userid;}
        	set{m_Record_Userid=value;}    
        }
        public int Record_Status
        {
        	get{return m_Record_Status;}
        	set{m_Record_Status=value;}    
        }
        public int Record_Deleted
        {
        	get{return m_Record_Deleted;}
        	set{m_Record_Deleted=value;}    
        }
        /// <summary>
        /// 当前对象的所有HtmlTagReferrenseEntity
        /// </summary>
        public HtmlTagReferrenseEntity[] AllHtmlTagReferrenseEntity
        {
            get
            {
                // Nothing is stored on the object. Every read calls HtmlTagReferrenseModule again
                // with the current Id, so reading it inside a loop repeats the lookup each time.
                return HtmlTagReferrenseModule.GetAllEntitysByUrlRegionId(this.Id);
            }
        }
        /// <summary>
        /// 当前对象的所有HtmlTagReplaceEntity
        /// </summary>
        public HtmlTagReplaceEntity[] AllHtmlTagReplaceEntity
        {
            get
            {
                // Works the same way as AllHtmlTagReferrenseEntity, through HtmlTagReplaceModule:
                // a fresh call with this.Id on every read.
                return HtmlTagReplaceModule.GetAllEntitysByUrlRegionId(this.Id);
            }
        }

	}
}
