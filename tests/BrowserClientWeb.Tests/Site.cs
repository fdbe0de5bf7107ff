using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace BrowserClientWeb.Tests
{
	/// <summary>
	/// A copy of the built site, with an empty Config folder, served by start.sh on a free loopback port.
	/// </summary>
	public class Site : IDisposable
	{
		public readonly string SiteDir;
		public readonly string BaseUrl;
		private readonly Process m_process;

		public Site()
		{
			string sRoot = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(sRoot, "start.sh")))
				sRoot = Path.GetDirectoryName(sRoot);
			SiteDir = Path.Combine(Path.GetTempPath(), "bcsite-" + Guid.NewGuid().ToString("N")) + "/";
			Copy(Path.Combine(sRoot, "src"), SiteDir);

			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int iPort = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			BaseUrl = "http://127.0.0.1:" + iPort;

			ProcessStartInfo psi = new ProcessStartInfo("bash", "\"" + Path.Combine(sRoot, "start.sh") + "\"");
			psi.UseShellExecute = false;
			psi.EnvironmentVariables["BC_SITE"] = SiteDir;
			psi.EnvironmentVariables["BC_PORT"] = iPort.ToString();
			m_process = Process.Start(psi);

			// The first request compiles the pages
			for (int i = 0; i < 120; i++)
			{
				try
				{
					if (new Client(this).Get("/Login.aspx").StatusCode == HttpStatusCode.OK)
						return;
				}
				catch (Exception) { }
				Thread.Sleep(1000);
			}
			throw new Exception("The site did not start on " + BaseUrl);
		}

		private static void Copy(string sFrom, string sTo)
		{
			Directory.CreateDirectory(sTo);
			foreach (string sFile in Directory.GetFiles(sFrom))
				if (!(sFrom.EndsWith("Config") && sFile.EndsWith(".xml")))
					File.Copy(sFile, Path.Combine(sTo, Path.GetFileName(sFile)));
			foreach (string sDir in Directory.GetDirectories(sFrom))
				if (Path.GetFileName(sDir) != "obj")
					Copy(sDir, Path.Combine(sTo, Path.GetFileName(sDir)));
		}

		/// <summary>
		/// An empty application folder, with its Config folder, for the classes that keep the data.
		/// </summary>
		public static string NewAppDir()
		{
			string sDir = Path.Combine(Path.GetTempPath(), "bcapp-" + Guid.NewGuid().ToString("N")) + "/";
			Directory.CreateDirectory(sDir + "Config");
			return sDir;
		}

		public string ConfigFile(string sName)
		{
			return Path.Combine(SiteDir, "Config", sName);
		}

		/// <summary>
		/// Adds a user through the project's own BCUsers, as the admin pages do.
		/// </summary>
		public void AddUser(string sName, string sPassword, int iRole)
		{
			new BCUsers(SiteDir).SetUser(sName, sPassword, iRole);
		}

		/// <summary>
		/// A new browser signed in as this user; its new session reads the data written before it.
		/// </summary>
		public Client SignedIn(string sName, string sPassword)
		{
			Client client = new Client(this);
			client.SignIn(sName, sPassword);
			return client;
		}

		public void Dispose()
		{
			// start.sh ends nginx and the FastCGI server when it is told to stop
			Process.Start("kill", "-TERM " + m_process.Id).WaitForExit();
			m_process.WaitForExit(20000);
			Directory.Delete(SiteDir, true);
		}
	}

	/// <summary>
	/// One browser: its cookies, its agent, and the form fields of the last page it was given.
	/// </summary>
	public class Client
	{
		public const string IE6 = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";

		private readonly Site m_site;
		private readonly HttpClient m_http;
		public string Page = "";

		public Client(Site site, string sAgent = IE6)
		{
			m_site = site;
			HttpClientHandler handler = new HttpClientHandler();
			handler.AllowAutoRedirect = false;
			handler.CookieContainer = new CookieContainer();
			m_http = new HttpClient(handler);
			m_http.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", sAgent);
		}

		private HttpResponseMessage Send(HttpRequestMessage request)
		{
			HttpResponseMessage response = m_http.SendAsync(request).Result;
			Page = response.Content.ReadAsStringAsync().Result;
			return response;
		}

		public HttpResponseMessage Get(string sPath)
		{
			return Send(new HttpRequestMessage(HttpMethod.Get, m_site.BaseUrl + sPath));
		}

		/// <summary>
		/// Posts the last page back as a browser does: its hidden fields, the event target and the given fields.
		/// </summary>
		public HttpResponseMessage PostBack(string sPath, string sTarget, params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Page, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
			form["__EVENTTARGET"] = sTarget;
			form["__EVENTARGUMENT"] = "";
			for (int i = 0; i < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, m_site.BaseUrl + sPath);
			request.Content = new FormUrlEncodedContent(form);
			return Send(request);
		}

		/// <summary>
		/// Signs in from the login page; returns where the site sends the browser, or null when it stays.
		/// </summary>
		public string SignIn(string sName, string sPassword, string sReturnUrl = null)
		{
			string sPath = "/Login.aspx" + (sReturnUrl == null ? "" : "?ReturnUrl=" + HttpUtility.UrlEncode(sReturnUrl));
			Get(sPath);
			HttpResponseMessage response = PostBack(sPath, "btnLogin", "txtUsername", sName, "txtPassword", sPassword);
			return response.Headers.Location == null ? null : response.Headers.Location.OriginalString;
		}

		/// <summary>
		/// The grid row that has a cell with this text.
		/// </summary>
		public string Row(string sCellText)
		{
			foreach (Match m in Regex.Matches(Page, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline))
				if (m.Value.Contains("<td>" + sCellText + "</td>"))
					return m.Value;
			return "";
		}

		/// <summary>
		/// The postback target of the link with this text in the row that has a cell with the given text.
		/// </summary>
		public string RowLink(string sCellText, string sLinkText)
		{
			return Regex.Match(Row(sCellText), "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\">" + sLinkText + "<").Groups[1].Value;
		}

		/// <summary>
		/// The text of the span with this id.
		/// </summary>
		public string Label(string sId)
		{
			return Regex.Match(Page, "<span id=\"" + sId + "\"[^>]*>([^<]*)<").Groups[1].Value;
		}
	}
}
