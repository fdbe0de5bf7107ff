namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;

	#region Description
	//***************************************************
	//
	//	This page is shown when a user with relevant permissions wants
	//	to set the instruments that are available to the selected user.
	//
	//	The calling page sets a user name in the session before redirecting
	//	to this page.
	//
	//	The user instrument list is loaded, and is set after the user is asked to
	// save the set.
	//
	//***************************************************
	#endregion Description
	public class SelectUserInstrument : System.Web.UI.Page
	{
		#region Declarations
		/// <summary>
		/// Grid column order: column 0 holds the checkbox and column 1 holds the instrument name as
		/// cell text. These must match the grid markup.
		/// </summary>
		private const int COLUMN_SELECTED = 0;
		private const int COLUMN_NAME = 1;
		/// <summary>
		/// This is the checkbox's position among the first cell's child controls, and it depends on
		/// the template markup.
		/// </summary>
		private const int CONTROL_CHECKBOX = 1;
		//***************************************************
		// Constructor for instance
		public SelectUserInstrument()
		{
		} // SelectUserInstrument()
		#endregion Declarations

		#region Methods

		#region Event Methods

		//-----------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			string sUserName = (string)Context.Session["BCSelectedUserName"];
			// The name is read on every request, postbacks included, so the save handler has a
			// user instruments object to work with.
			if (!String.IsNullOrEmpty(sUserName))
			{
				// Rebuilt on each request from the application's physical path and the selected
				// user name.
				m_userInstruments = new BCUserInstruments (
					 Context.Request.PhysicalApplicationPath, sUserName);

				// Bind only on the first request. Rebinding on postback would reset the checkboxes
				// before Save reads them.
				if(!this.IsPostBack)
				{
					lblTitle.Text = "Select Instruments For User " + HttpUtility.HtmlEncode(sUserName);
					gridInstruments.DataSource = m_userInstruments.GetInstrumentList();
					gridInstruments.DataBind();

				} // if
			} // if
		} // Page_Load()

		//-----------------------------------------------------
		private void Page_PreRender(object sender, System.EventArgs e)
		{
		} // Page_PreRender()

		//------------------------------------
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		} // OnInit()
		
		//------------------------------------
		/// <summary>
		///		Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.PreRender += new System.EventHandler(this.Page_PreRender);
		} // InitializeComponent()

		//---------------------------------
		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			if (!Page.IsValid)
				return;

			// Update selected instruments and redirect to user page
			// Loop through instrument grid
			int iLimit = gridInstruments.Items.Count;
			DataGridItem item;
			bool bSelected;
			string sInstrument;
			for (int i = 0; i < iLimit; i++)
			{
				item = gridInstruments.Items[i];
				sInstrument = item.Cells[COLUMN_NAME].Text;
				CheckBox box = (CheckBox)(item.Cells[COLUMN_SELECTED].Controls[CONTROL_CHECKBOX]);
				bSelected = box.Checked;
				// Stops at the first failure. Rows earlier in the grid keep the setting already
				// applied.
				if (!m_userInstruments.SelectInstrument(sInstrument, bSelected))
				{
					lblStatus.Text = "Unable to assign or deassign instruments for this user";
					return;
				}
			} // for

			// Go back to edit page
			Response.Redirect ("EditUser.aspx");
		} // cmdSave_Click()

		#endregion Event Methods

		#endregion Methods

		#region DesignerGenerated
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.DataGrid gridInstruments;
		protected System.Web.UI.WebControls.Button cmdSave;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Label lblTitle;
		protected System.Web.UI.WebControls.Label lblStatus;
		#endregion DesignerGenerated

		#region Declarations
		protected BCUserInstruments m_userInstruments;
		#endregion Declarations
	}
}
