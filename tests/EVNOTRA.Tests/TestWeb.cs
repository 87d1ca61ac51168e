using System;
using System.IO;
using System.Web;

namespace EVNOTRA.Tests
{
	/// <summary>Runs code inside a web request, the way ASP.NET sets HttpContext.Current for a page.</summary>
	public static class TestWeb
	{
		public static HttpContext Request(string url = "http://localhost/default.aspx", HttpCookie cookie = null)
		{
			HttpRequest request = new HttpRequest("default.aspx", url, new Uri(url).Query.TrimStart('?'));
			if (cookie != null) request.Cookies.Add(cookie);
			HttpContext context = new HttpContext(request, new HttpResponse(new StringWriter()));
			HttpContext.Current = context;
			return context;
		}
	}
}
