/*
 * Lets the signed-in user replace their password. On postback the page's server validators run
 * first: one requires the new and confirm boxes to hold the same text, and the other checks the
 * old password against the BCUsers store cached under "BCUsers". Only if every validator passes
 * does the submit handler find the user by identity name and call SetUser. SetUser hashes the new
 * password, keeps the current role and rewrites the users file. The outcome is shown in lblStatus.
 */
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
	/// Summary description for ChangePassword.
	/// </summary>
	public class ChangePassword : PageBase
	{
		public ChangePassword()
		{
		}

		#region Controls

		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Button pbSubmit;
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.TextBox txtNewPassword;
		protected System.Web.UI.WebControls.TextBox txtOldPassword;
		protected System.Web.UI.WebControls.TextBox txtConfirmPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator valOldPasswordReq, valNewPasswordReq, valConfirmPassword;
		protected System.Web.UI.WebControls.CustomValidator valNewPasswordsSame;
		protected System.Web.UI.WebControls.CustomValidator valOldPasswordValid;
        protected System.Web.UI.WebControls.Label lblStatus;

		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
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
			this.valOldPasswordValid.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.OldPasswordValid);
			this.valNewPasswordsSame.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.NewAndConfirmPasswordsMatch);
			this.pbSubmit.Click += new System.EventHandler(this.pbSubmit_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}

		private void pbSubmit_Click(object sender, System.EventArgs e)
		{
			// A button click validates the page before this handler runs, so a failed match or
			// wrong old password stops here and the ValidationSummary shows why.
			if (!Page.IsValid)
				return;

			string sUsername = Context.User.Identity.Name;
			string sNewPassword = txtNewPassword.Text;

			int iUserIndex = -1;
			bool bResult = false;
			
			BCUsers usBCUsers = (BCUsers) Context.Cache["BCUsers"];

			iUserIndex = usBCUsers.FindUser(sUsername);
			// A name missing from the user list, such as the built-in account used while no users
			// exist, gives -1, so nothing changes and lblStatus keeps its text.
			if (iUserIndex >= 0)
			{
				BCUserInfo ui = usBCUsers.GetUser(iUserIndex);

				// Passing ui.Role keeps the role as it is. SetUser puts back the old entry in
				// memory if the file write fails.
				bResult = usBCUsers.SetUser(ui.Name, sNewPassword, ui.Role);
				if (bResult)
				{
					txtOldPassword.Text = "";
					txtNewPassword.Text = "";
					txtConfirmPassword.Text = "";
					lblStatus.Text = "User " + sUsername + " password was changed successfully.";
				}
				else
					lblStatus.Text = "Cannot modify password for user " + sUsername;
				
			}
		}

		private void NewAndConfirmPasswordsMatch(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
		{
			string sNewPassword = txtNewPassword.Text;
			string sConfirmPassword = txtConfirmPassword.Text;

			if (sNewPassword == sConfirmPassword)
				args.IsValid = true;
			else
				args.IsValid = false;
		}

		private void OldPasswordValid(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
		{
			string sUsername = Context.User.Identity.Name;
			string sOldPassword = txtOldPassword.Text;
			
			BCUsers usBCUsers = (BCUsers) Context.Cache["BCUsers"];
			
			// With an empty page string the admin-role check inside ValidateUser never applies.
			// Only the SHA1 hash of the typed password is compared with the stored one.
			bool bResult = usBCUsers.ValidateUser(sUsername, sOldPassword, "");

			if (bResult)
				args.IsValid = true;
			else
				args.IsValid = false;
		}
	}
}
