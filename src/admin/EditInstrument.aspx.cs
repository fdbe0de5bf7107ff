/*
 * Edits an existing instrument held in the cached "BCInstruments" list. When a postback carries a
 * selection from the SelectInstrument control, PreRender copies that instrument's name, address
 * and two ports into the text boxes and shows the edit panel. Once the validators pass, the Update
 * button sends the box values back through SetInstrument and asks the selector to refresh its
 * list.
 */
namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI.HtmlControls;
	using System.Web.UI.WebControls;
	using BrowserClientWeb.Controls.User;

	public class EditInstrument : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Panel pnlConfirm;
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.Button cmdUpdate;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.TextBox txtLivePort;
		protected System.Web.UI.WebControls.TextBox txtPort;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected System.Web.UI.WebControls.RequiredFieldValidator valAddressReq;
		protected System.Web.UI.WebControls.RequiredFieldValidator valPortReq;
		protected System.Web.UI.WebControls.RequiredFieldValidator valLivePortReq;
		protected System.Web.UI.WebControls.RangeValidator valPortRange;
		protected System.Web.UI.WebControls.RangeValidator valLivePortRange;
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
				// PreRender runs after click handlers, so on an Update postback this block reruns
				// and reloads the boxes from the stored record once the change is saved.
				pnlConfirm.Visible = false;
				int iSelected = SelectInstrument.SelectedItem;
				if (iSelected != -1)
				{
					BCInstruments BCInstruments = (BCInstruments)Context.Cache["BCInstruments"];
					BCInstrumentInfo BCInstrumentInfo;
					BCInstrumentInfo = BCInstruments.GetInstrument (iSelected);
					if (BCInstrumentInfo != null)
					{
						txtName.Text = BCInstrumentInfo.Name;
						txtAddress.Text = BCInstrumentInfo.Address;
						// Ports are ints on the record and are turned back into text for the
						// boxes; cmdUpdate_Click parses them again.
						txtPort.Text = BCInstrumentInfo.Port.ToString();
						txtLivePort.Text = BCInstrumentInfo.LivePort.ToString();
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
		// Set the instrument details
		private void cmdUpdate_Click(object sender, System.EventArgs e)
		{
			bool bSet;
			if (!Page.IsValid)
				return;
			string sName = txtName.Text;
			string sAddress = txtAddress.Text;
			// This is reached only after validation, so the required and range validators are what
			// keep these parses from seeing empty or non-numeric text.
			int iPort = Int32.Parse (txtPort.Text);
			int iLivePort = Int32.Parse (txtLivePort.Text);
			BCInstruments bcInstruments = (BCInstruments)Context.Cache["BCInstruments"];
			bSet = bcInstruments.SetInstrument (sName, sAddress, iPort, iLivePort);
			if (bSet)
			{
				// Refresh lets the selector show the updated details, and the status label is
				// cleared so an earlier failure message does not remain.
				SelectInstrument.Refresh();
				lblStatus.Text = "";
			} // if
			else
			{
				lblStatus.Text = "Unable to edit instrument " + HttpUtility.HtmlEncode(sName);
			} // else
		} // cmdUpdate_Click()
	} // class EditInstrument
}
