namespace BrowserClientWeb.Controls.User
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Web.Security;
	using BrowserClientWeb;

	/// <summary>
	///		Summary description for Navigator.
	/// </summary>
	public abstract class Navigator : ControlBase
	{
		protected System.Web.UI.WebControls.Panel pnlUser;
		protected System.Web.UI.WebControls.Panel pnlAdmin;

		/// <summary>
		/// Both panels are reset on every load, so visibility never carries over from an earlier
		/// request.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			pnlAdmin.Visible = false;
			pnlUser.Visible = true;
			if (this.Context.User.Identity.IsAuthenticated)
			{
				string sUser = this.Context.User.Identity.Name;
				if (BCUsers.IsDefaultUserLoggedOn(sUser))
				{
					// The predefined users get no user panel, although they may still get the
					// admin panel below.
					pnlUser.Visible = false;
				}

				// The role check is separate from the default-user check, so a predefined
				// administrator still sees the admin panel.
				if (this.Context.User.IsInRole(BCUserInfo.ROLE_ADMINISTRATOR))
				{
					pnlAdmin.Visible = true;
				}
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
		}
		#endregion
	}
}
