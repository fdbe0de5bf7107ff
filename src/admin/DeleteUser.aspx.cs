namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BrowserClientWeb.Controls.User;

	/// <summary>
	/// Two-step user delete, like instrument deletion, with one extra rule: the logged-on user
	/// cannot delete their own account.
	/// </summary>
	public class DeleteUser : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel pnlConfirm;
		protected System.Web.UI.WebControls.Label lblConfirm;
		protected System.Web.UI.WebControls.Button cmdYes;
		protected System.Web.UI.WebControls.Button cmdNo;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected BrowserClientWeb.Controls.User.SelectUser SelectUser;

		//-----------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		//-----------------------------------------------------
		// Called before html is generated to show a confirmation panel
		private void Page_PreRender(object sender, System.EventArgs e)
		{
            // Override column(s) for this control use, to not display them
            SelectUser.ShowInstrumentColumn(false);
			// The panel stays hidden unless a known user is chosen on this postback.
			if (IsPostBack)
			{
				pnlConfirm.Visible = false;
				int iSelected = SelectUser.SelectedItem;
				// -1 means no user is selected.
				if (iSelected != -1)
				{
					BCUsers BCUsers = (BCUsers)Context.Cache["BCUsers"];
					BCUserInfo BCUserInfo;
					BCUserInfo = BCUsers.GetUser (iSelected);
					if (BCUserInfo != null)
					{
						lblConfirm.Text = "Are you sure you would like to delete user "
							                   + HttpUtility.HtmlEncode(BCUserInfo.Name) + "?";
						pnlConfirm.Visible = true;
						// Keep the confirmed user's name so the Yes handler acts on that user by
						// name rather than by list index.
						ViewState.Add ("SelectedUser", BCUserInfo.Name);
					} // if
				} // if
			} // if
		} // Page_PreRender()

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
			this.cmdYes.Click += new System.EventHandler(this.cmdYes_Click);
			this.cmdNo.Click += new System.EventHandler(this.cmdNo_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.Page_PreRender);
		}

		//-----------------------------------------------------
		// Delete the selected user
		private void cmdYes_Click(object sender, System.EventArgs e)
		{
			string sName = (string)ViewState["SelectedUser"];
			bool bDeleted = false;
			lblStatus.Text = "";
			BCUsers bcUsers = (BCUsers)Context.Cache["BCUsers"];
			string sLoggedInName = Context.User.Identity.Name;
			// This is an exact, case-sensitive string comparison with the signed-in identity name.
			if (sLoggedInName == sName)
			{
				// Prevent users from deleting their own user
				lblStatus.Text = "Cannot delete the logged on user " + HttpUtility.HtmlEncode(sLoggedInName);
				return;
			} // if
			bDeleted = bcUsers.DeleteUser(sName);
			if (bDeleted)
			{
				// Redirect to a fresh GET so the panel clears and a browser refresh does not
				// repeat the delete.
				Response.Redirect(Request.Path);
			} // if
			else
			{
				lblStatus.Text = "Unable to delete user " + HttpUtility.HtmlEncode(sName);
			} // else
		} // cmdYes_Click()

		//-----------------------------------------------------
		// Not deleting the selected user
		private void cmdNo_Click(object sender, System.EventArgs e)
		{
			// redirect to ourselves to clear the screen
			Response.Redirect(Request.Path);
		} // cmdNo_Click()
	} // class DeleteUser
}
