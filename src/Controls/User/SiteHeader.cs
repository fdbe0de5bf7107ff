namespace BrowserClientWeb.Controls.User
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;


	/// <summary>
	///		Summary description for SiteHeader.
	/// </summary>
	public abstract class SiteHeader : ControlBase
	{
		/// <summary>
		/// Header that greets the signed-in user by name, or a guest, and shows a sign-out link
		/// only when a user is signed in.
		/// </summary>
		protected System.Web.UI.WebControls.Label Greeting;
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.HyperLink UserLink;
		protected System.Web.UI.WebControls.LinkButton lnkSignOut;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Greeting.Text = "Welcome, ";
			if (this.Context.User.Identity.IsAuthenticated)
			{
				// The identity name is HTML-encoded, because it is inserted next to raw bold tags
				// in the label.
				Greeting.Text += "<b>" + HttpUtility.HtmlEncode(this.Context.User.Identity.Name) + "</b>";
				lnkSignOut.Visible = true;
			}
			else
			{
				Greeting.Text += "Guest User.";
				lnkSignOut.Visible = false;
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
			this.lnkSignOut.Click += new System.EventHandler(this.SignOut_Click);
		}
		#endregion

		private void SignOut_Click(object sender, System.EventArgs e)
		{
			// Clears the forms authentication ticket, then sends the browser back to the login
			// page under the site base URL.
			FormsAuthentication.SignOut();

			Response.Redirect(PageBase.UrlBase + "/Login.aspx");
		}
	}
}
