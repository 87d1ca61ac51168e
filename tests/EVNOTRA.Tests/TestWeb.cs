using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;

// Mono's configuration loads its sections without a lock, so the tests of this assembly run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}

namespace EVNOTRA.Tests
{
	/// <summary>Runs code inside a web request, the way ASP.NET sets HttpContext.Current for a page.</summary>
	public static class TestWeb
	{
		/// <summary>
		/// System.Web installs its own configuration system when it starts, and outside a web host that one finds no
		/// settings; the test's App.config stays the source of ConfigurationSettings.AppSettings.
		/// </summary>
		[ModuleInitializer]
		internal static void KeepAppConfig()
		{
			FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
			object appConfig = field.GetValue(null);
			RuntimeHelpers.RunClassConstructor(typeof(HttpRuntime).TypeHandle);
			field.SetValue(null, appConfig);
		}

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
