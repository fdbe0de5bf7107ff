/*
 * Edits a user in the cached "BCUsers" list. A postback with a selection in the SelectUser control
 * fills the name box and role list from that user, leaves the password box empty and shows the
 * edit panel. The Update button sends the name, password and selected role to SetUser and, on
 * success, refreshes the selector.
 */
namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using BrowserClientWeb.Controls.User;

	public class EditUser : System.Web.UI.Page
	{
		protected BrowserClientWeb.Controls.User.SelectUser SelectUser;
		protected System.Web.UI.WebControls.Panel pnlConfirm;
		protected System.Web.UI.WebControls.TextBox txtUserName;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.DropDownList cbRole;
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.Button cmdUpdate;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		
		//-----------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		//-----------------------------------------------------
		// Called before html is generated to show a confirmation panel
		private void Page_PreRender(object sender, System.EventArgs e)
		{
			if (IsPostBack)
			{
				pnlConfirm.Visible = false;
				int iSelected = SelectUser.SelectedItem;
				if (iSelected != -1)
				{
					BCUsers BCUsers = (BCUsers)Context.Cache["BCUsers"];
					BCUserInfo BCUserInfo;
					BCUserInfo = BCUsers.GetUser (iSelected);
					if (BCUserInfo != null)
					{
						txtUserName.Text = BCUserInfo.Name;
						// The stored password is not put back into the form; whatever is typed
						// here on Update is what SetUser receives.
						txtPassword.Text = "";
						// The role is first mapped to an index on the assumption that role 1 sits
						// at index 0. The loop then moves the selection to the item whose value
						// equals the role, so role 3 selects the item with value "3" wherever it
						// sits in the list.
						cbRole.SelectedIndex = BCUserInfo.Role - 1;
						// Set default selected index
						for (int i = 0; i < cbRole.Items.Count; i++)
							if (Int32.Parse(cbRole.Items[i].Value) == BCUserInfo.Role) cbRole.SelectedIndex = i;
						pnlConfirm.Visible = true;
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
			this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.Page_PreRender);
		}

		//-----------------------------------------------------
		// Set the user details
		private void cmdUpdate_Click(object sender, System.EventArgs e)
		{
			bool bSet;
			string sName = txtUserName.Text;
			string sPassword = txtPassword.Text;
			// The role comes from the drop-down item's value, the same numbers the PreRender loop
			// matches against.
			int iRole = Int32.Parse (cbRole.SelectedItem.Value);
			if (!Page.IsValid)
				return;
			BCUsers bcUsers = (BCUsers)Context.Cache["BCUsers"];
			bSet = bcUsers.SetUser (sName, sPassword, iRole);
			if (bSet)
			{
				// Refresh
				SelectUser.Refresh();
				lblStatus.Text = "";
			} // if
			else
			{
				lblStatus.Text = "Unable to edit user " + HttpUtility.HtmlEncode(sName);
			} // else
		} // cmdUpdate_Click()

	} // class EditUser

} // namespace BrowserClientWeb.admin
