/*
 * Deletes an instrument from the cached "BCInstruments" list over two postbacks. Picking an
 * instrument in the SelectInstrument control posts back, and PreRender shows a confirmation panel
 * naming it and saves that name in view state. The Yes button then deletes by the saved name,
 * while No just reloads the page. Both a successful delete and No redirect to the page's own path,
 * which gives a fresh non-postback request.
 */
namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BrowserClientWeb.Controls.User;

	public class DeleteInstrument : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel pnlConfirm;
		protected System.Web.UI.WebControls.Label lblConfirm;
		protected System.Web.UI.WebControls.Button cmdYes;
		protected System.Web.UI.WebControls.Button cmdNo;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected BrowserClientWeb.Controls.User.SelectInstrument SelectInstrument;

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
				// The panel is hidden at the start of every postback and shown again only when a
				// valid selection is found, so a postback with no selection shows no confirmation.
				pnlConfirm.Visible = false;
				int iSelected = SelectInstrument.SelectedItem;
				if (iSelected != -1)
				{
					BCInstruments BCInstruments = (BCInstruments)Context.Cache["BCInstruments"];
					BCInstrumentInfo BCInstrumentInfo;
					BCInstrumentInfo = BCInstruments.GetInstrument (iSelected);
					if (BCInstrumentInfo != null)
					{
						lblConfirm.Text = "Are you sure you would like to delete instrument "
							                   + HttpUtility.HtmlEncode(BCInstrumentInfo.Name) + "?";
						pnlConfirm.Visible = true;
						// The Yes click arrives on a later postback, so the name has to survive in
						// view state; cmdYes_Click reads it back under the same key.
						ViewState.Add ("SelectedInstrument", BCInstrumentInfo.Name);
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
		// Delete the selected instrument
		private void cmdYes_Click(object sender, System.EventArgs e)
		{
			string sName = (string)ViewState["SelectedInstrument"];
			bool bDeleted = false;
			lblStatus.Text = "";
			BCInstruments bcInstruments = (BCInstruments)Context.Cache["BCInstruments"];
			bDeleted = bcInstruments.DeleteInstrument(sName);
			if (bDeleted)
			{
				// Redirecting ends this response and makes the browser request the page anew, so
				// the list renders without the old selection or confirmation panel.
				Response.Redirect(Request.Path);
			} // if
			else
			{
				lblStatus.Text = "Unable to delete instrument " + HttpUtility.HtmlEncode(sName);
			} // else
		} // cmdYes_Click()

		//-----------------------------------------------------
		// Not deleting the selected instrument
		private void cmdNo_Click(object sender, System.EventArgs e)
		{
			// redirect to ourselves to clear the screen
			Response.Redirect(Request.Path);
		} // cmdNo_Click()
	} // class DeleteInstrument
}
