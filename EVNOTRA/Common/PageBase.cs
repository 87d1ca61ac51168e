/*
 * Base page that checks the current user during initialization. After the base OnInit, a UserId of
 * 0 writes a re-login message and ends the response. Any other id continues to setTextBox, which
 * adds client-side attributes to text boxes before the page's own Load handling.
 */
namespace EVNOTRA.Common
{
    public class PageBase:System.Web.UI.Page
    {
        public User.UserCookieStruct CurrentUser;
        public PageBase():base()
        {
        }
        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            // Response.End stops the page here, so setTextBox only runs for a nonzero user id.
            if (CurrentUser.UserId==0)
            {
                Response.Write("请重新登陆");
                Response.End();
            }
            setTextBox();
        }
        public void setTextBox()
        {
            try
            {
                // Only direct children of the page's second top-level control are visited. The
                // exact type-name string match skips TextBox subclasses. Any exception, such as a
                // page with fewer than two top-level controls, is swallowed by the empty catch.
                foreach (System.Web.UI.Control control in this.Page.Controls[1].Controls)
                {
                    //定义TextBox允许输入指定的数据类型和日历控件选择数据格式
                    if (control.GetType().ToString() == "System.Web.UI.WebControls.TextBox")
                    {
                        //关闭输入表单元素的自动完成功能
                        ((System.Web.UI.WebControls.TextBox)control).Attributes["autocomplete"] = "off";
                        //输入表单元素获得焦点的时候，选中里面的内容
                        ((System.Web.UI.WebControls.TextBox)control).Attributes["onfocus"] = "this.select()";
                        //只允许输入数字
                        if (((System.Web.UI.WebControls.TextBox)control).ID == "orderid")
                            ((System.Web.UI.WebControls.TextBox)control).Attributes["onKeypress"] = "var k = window.event.keyCode; if(k < 48 || k > 57){ alert(\"你输入的不是数字!\"); window.event.keyCode = 0; } ";
                    }
                }
            }
            catch
            {
            }
        }
    }
}
