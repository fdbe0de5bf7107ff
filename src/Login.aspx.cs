using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.Services;

namespace BrowserClientWeb
{
	/// <summary>
	/// Summary description for Login.
	/// </summary>
	public class LoginPage : PageBase
	{
		public LoginPage()
		{
		}

		#region Controls
		protected System.Web.UI.WebControls.TextBox txtUsername;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected LinkButton btnLogin;
		protected System.Web.UI.WebControls.Label lblLoginErr;
		#endregion 

		/// <summary>
		/// This runs on the login postback too, before OnClickLogin, so any old cookie is dropped
		/// and only a successful login issues a new one.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Erase the forms authentication to make sure that the user has been logged out
			FormsAuthentication.SignOut();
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
			this.btnLogin.Click += new System.EventHandler(this.OnClickLogin);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		void OnClickLogin(object sender, EventArgs e)
		{
			string sUsername;			// username
			string sPassword;			// plaintext password
			string sOriginalURL;		// original URL, if try to access secure resource
			bool bSuccessfulLogin;		// was it a successful login 

			// Get the username and password typed in by user
			sUsername = txtUsername.Text;
			sPassword = txtPassword.Text;
			// Save this so if we are coming from a forms authentication redirect, we can 
			// use that redirect option
			sOriginalURL = FormsAuthentication.GetRedirectUrl(sUsername, false);

			bSuccessfulLogin = false;

			// Session_Start or Application_AuthenticateRequest put this object in the cache.
			BCUsers usBCUsers = (BCUsers) Context.Cache["BCUsers"];

			// See if the user is valid
			bSuccessfulLogin = usBCUsers.ValidateUser(sUsername, sPassword, sOriginalURL);

			if (bSuccessfulLogin == true)
			{
				// Success - set the forms authentication cookie and then redirect
				FormsAuthentication.RedirectFromLoginPage(sUsername, false);
				
			}
			else
			{
				// No successful login
				lblLoginErr.Text = "Invalid user name or password";
				// The same message is shown for an unknown user and for a wrong password.
				lblLoginErr.Visible = true;
			}
		}
	}
}
