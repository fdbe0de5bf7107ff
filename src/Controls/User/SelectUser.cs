/*
 * Lists the cached users in a grid and keeps the selected row in ViewState across postbacks, the
 * same way as the instrument selector. It also handles link commands in the rows. The Instruments
 * command stores the row's user name in the session and redirects to SelectUserInstrument.aspx.
 * Default and unknown commands do nothing. The host page can hide or show the instruments column.
 */
namespace BrowserClientWeb.Controls.User
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Summary description for SelectUser.
	/// </summary>
	public class SelectUser : ControlBase
	{
		private const int COLUMN_USER = 1;
		private const int COLUMN_INSTRUMENTS = 3;

		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
        protected System.Web.UI.WebControls.DataGrid gridUsers;

        private   int    m_iSelected;

		protected ArrayList  m_arrNodes;
		protected string m_sUser;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				Refresh();
				// Index -1 and an empty name mean no user is selected; postbacks read both keys
				// back below.
				m_iSelected = -1;
				ViewState["SelectedIndex"] = m_iSelected;
				ViewState["SelectedUser"] = "";
			}
			else
			{
				m_iSelected = (int) ViewState["SelectedIndex"];
				m_sUser = (string) ViewState["SelectedUser"];
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{   
			gridUsers.ItemCommand += new DataGridCommandEventHandler(ItemClicked);
			gridUsers.SelectedIndexChanged += new System.EventHandler(this.gridUsers_SelectedIndexChanged);
			base.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void gridUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_iSelected = -1;
			m_iSelected = gridUsers.SelectedIndex;
			ViewState["SelectedIndex"] = m_iSelected;
            DataGrid dg = (DataGrid) sender;
            // COLUMN_USER is zero-based, so SelectedIndex 2 reads the name from Items[2].Cells[1].
            m_sUser  = dg.Items[m_iSelected].Cells[COLUMN_USER].Text;
			ViewState["SelectedUser"] = m_sUser;

		}

		/// <summary>
		/// Called when a command item within the grid was clicked.
		/// </summary>
		private void ItemClicked(object source, DataGridCommandEventArgs e)
		{
			// The cast expects every command raised in this grid to come from a LinkButton.
			LinkButton lbSource = (LinkButton) e.CommandSource;
			string sCommand = lbSource.CommandName;

			switch (sCommand)
			{
				case "Instruments":
					m_sUser = e.Item.Cells[COLUMN_USER].Text;
					ViewState["SelectedUser"] = m_sUser;

					// The chosen name is passed to the next page through this administrator's
					// session.
					this.Context.Session["BCSelectedUserName"] = m_sUser;

					// Redirect(string) ends the response here, so the break below is not reached.
					Response.Redirect("SelectUserInstrument.aspx");
					break;

				case "Default":
					break;

				default:
					break;
			}
		}

		public int SelectedItem
		{
			get {return m_iSelected;}
		}

		public string SelectedUser
		{
			get {return m_sUser;}
		}

		public bool Refresh()
		{
			BCUsers bcUsers = (BCUsers) this.Context.Cache["BCUsers"];
			// The grid binds whatever list the cached BCUsers object returns.
			gridUsers.DataSource = bcUsers.GetUserList();
			gridUsers.DataBind();
            return true;
		}

		/// <summary>
		/// Set visibility of the instrument column.
		/// </summary>
		/// <param name="bShowInstruments">Set to true to show the column.</param>
		public void ShowInstrumentColumn(bool bShowInstruments)
		{
			// Index 3 is the fourth grid column, counted from zero.
			gridUsers.Columns[COLUMN_INSTRUMENTS].Visible = bShowInstruments;
		}

	}
}
