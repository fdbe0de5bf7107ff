using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace BrowserClientWeb
{
	/// <summary>
	/// Summary description for Default.
	/// </summary>
	public class DefaultPage : PageBase
	{
		public DefaultPage()
		{
		}

		#region Controls
		protected System.Web.UI.WebControls.LinkButton btnContinue;
		protected System.Web.UI.WebControls.HyperLink lnkContinue;
		protected System.Web.UI.WebControls.HyperLink lnkCancel;
		protected System.Web.UI.WebControls.LinkButton btnCancel;
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Check to make sure the browser mode that is entered is supported
			System.Web.HttpBrowserCapabilities bc = Request.Browser;
			// Only major version 6 or later on WinXP or Win2000 with ActiveX controls enabled gets
			// through; every other browser is redirected to NotSupported.aspx.
			if (bc.MajorVersion < 6
				|| ((bc.Platform != "WinXP" && bc.Platform != "Win2000")
				|| bc.ActiveXControls == false))
				Response.Redirect("NotSupported.aspx");
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
