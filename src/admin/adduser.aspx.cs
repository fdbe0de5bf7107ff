namespace BrowserClientWeb.admin
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// Page for adding a user account with a role; the user name must not already exist in the
	/// cached user list.
	/// </summary>
	public class AddUser : PageBase
	{
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Button pbSubmit;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.DropDownList cbRole;
		protected System.Web.UI.WebControls.RequiredFieldValidator valNameReq;
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.RequiredFieldValidator valPasswordReq;
		protected System.Web.UI.WebControls.CustomValidator valNameCus;
		protected System.Web.UI.WebControls.Label lblStatus;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.valNameCus.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.UserNameValidate);
			this.pbSubmit.Click += new System.EventHandler(this.pbSubmit_Click);
			base.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Check whether user name already exist. 
		/// </summary>
		private void UserNameValidate(object source, ServerValidateEventArgs args)
		{
			string sName = args.Value;
			int iIndex;

			// The user list is read from the application cache under "BCUsers", so it is shared by
			// all requests rather than held per session.
			BCUsers bcUsers = (BCUsers) this.Context.Cache["BCUsers"];
			iIndex = bcUsers.FindUser(sName);
			// A non-negative index means the name is already taken, which fails validation and
			// blocks the submit handler.
			if (iIndex >= 0)
			{
				args.IsValid = false;
				return;  // user exist
			}
			args.IsValid = true;
		}


		/// <summary>
		/// Called when the user clicks the click button.
		/// </summary>
		private void pbSubmit_Click(object sender, System.EventArgs e)
		{
			// Stops here if any validator failed, including the duplicate-name check, so SetUser
			// is never reached with an existing name.
			if (!Page.IsValid) return;

			string sUserName = txtUserName.Text;
			string sPassword = txtPassword.Text;
			// The role is the numeric value of the selected drop-down item; a non-numeric value
			// would make int.Parse throw.
			int nRole	     = int.Parse(cbRole.SelectedItem.Value);


			//
			// Cannot add pre-defined user - these are only in memory
			//
			if (BCUsers.IsDefaultUserLoggedOn(sUserName))
			{
				// The name is HTML-encoded before being echoed into the label, because the label
				// text is rendered as markup.
				lblStatus.Text = "Cannot add predefined user " + HttpUtility.HtmlEncode(sUserName);
				return;
			}

			bool bStatus;
			BCUsers bcUsers = (BCUsers) this.Context.Cache["BCUsers"];
			bStatus = bcUsers.SetUser(sUserName, sPassword, nRole);

            // if things went well, clear data, update status message
			if (bStatus)
			{
				// The fields are cleared only on success, so a failed add leaves the entered
				// values in place for correction.
				txtUserName.Text = "";
				txtPassword.Text = "";

				lblStatus.Text = "User " + HttpUtility.HtmlEncode(sUserName) + " added successfully.";
				
			}
			else
			{
				lblStatus.Text = "Cannot add user " + HttpUtility.HtmlEncode(sUserName);		
			}
		}

	}
}
