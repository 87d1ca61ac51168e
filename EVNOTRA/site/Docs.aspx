<%@ Page Language="C#" Inherits="EVNOTRA.Common.PageBase" %>
<%@ Import Namespace="System.Text" %>
<%@ Import Namespace="EVNOTRA.Doc" %>
<script runat="server">
	// The article list, a page at a time (?page=N&size=N&classid=N); PageBase turns away a request without the "User" cookie.
	protected void Page_Load(object sender, EventArgs e)
	{
		int page = Request["page"] == null ? 1 : int.Parse(Request["page"]);
		int size = Request["size"] == null ? 10 : int.Parse(Request["size"]);
		string where = Request["classid"] == null ? "" : "classid=" + int.Parse(Request["classid"]);
		int total = DocModule.GetRecordNumByCondition(where);
		StringBuilder sb = new StringBuilder("<ul>");
		foreach (DocEntity d in DocModule.GetEntitys("*", size, page, "id", 1, where))
			sb.Append("<li>" + Server.HtmlEncode(d.title) + "</li>");
		sb.Append("</ul>");
		sb.Append(EVNOTRA.Common.PageCtrl.CreatePageCtrl((total + size - 1) / size, page));
		list.Text = sb.ToString();
	}
</script>
<html>
<head><title>Articles</title></head>
<body>
<asp:Literal id="list" runat="server" />
</body>
</html>
