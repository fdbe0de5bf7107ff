namespace BrowserClientWeb
{
	using System;
	using System.Web.UI;

	/// <summary>
	/// Base page that records the site root URL when constructed, so other code can compare it with
	/// the current page.
	/// </summary>
	public class PageBase : System.Web.UI.Page
	{
		private static string pageUrlBase;
		private static string urlSuffix;
		
		// ------------------------------------------------------
		public PageBase()
		{
			// Grab a url path from the browser, assuming http, and construct a url for code to build detection
			// of which page is current
			try
			{
				// Any failure reading the request is swallowed and the earlier values stay. The
				// fields are static, so every page shares the last value set.
				urlSuffix = Context.Request.Url.Host + Context.Request.ApplicationPath;
				pageUrlBase = @"http://" + urlSuffix + @"/";
			}
			catch
			{
			}
		}
		
		// ------------------------------------------------------
		public static string UrlBase
		{
			// Null until a PageBase instance has been constructed without error.
			get
			{
				return pageUrlBase;
			}
		}

		//-----------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		//-----------------------------------------------------
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		//-----------------------------------------------------
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		
	} // class PageBase

} // namespace BrowserClientWeb
