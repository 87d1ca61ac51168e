/*
 * Role record whose id, parentid, title and content live in private fields. Four read-only
 * properties ask EVNOTRA.Right.Module for this role's rights, passing the table name SYSTB_ROLE,
 * the current id, and true for allowed or false for forbidden rights, as ids or as titles.
 */
namespace EVNOTRA.Role
{
    /// <summary>
    ///Entity 的摘要说明
    /// </summary>
    /// 
    public class Entity
    { 

     #region 变量申明

	    private int m_id;
        private int m_parentid;
        private string m_title;
        private string m_content;

     #endregion

     #region 各个字段

	    public int id
	    {
		    get { return m_id;}
		    set { m_id = value; }
	    }
	    public int parentid
	    {
		    get { return m_parentid;}
		    set { m_parentid = value; }
	    }
	    public string title
	    {
		    get { return m_title;}
		    set { m_title = value; }
	    }
	    public string content
	    {
		    get { return m_content;}
		    set { m_content = value; }
	    }
        public string AllowRightsIDS
        {
            // Computed on each read rather than stored, so id must be set first, and repeated
            // reads call the module again.
            get { return EVNOTRA.Right.Module.GetRightsIds("SYSTB_ROLE", id, true); }
        }
        public string AllowRights
        {
            get { return EVNOTRA.Right.Module.GetRightsTitles("SYSTB_ROLE", id, true); }
        }
        public string ForbiddenRightsIDS
        {
            get { return EVNOTRA.Right.Module.GetRightsIds("SYSTB_ROLE", id, false); }
        }
        public string ForbiddenRights
        {
            get { return EVNOTRA.Right.Module.GetRightsTitles("SYSTB_ROLE", id, false); }
        }

     #endregion

}
}
