/*
 * Adds an instrument to the list shared through the application cache under "BCInstruments". On
 * submit, the page validators run first, including a server-side check that rejects a name already
 * found in that list. Only when every validator passes does the click handler parse the port
 * fields and call SetInstrument. The status label then reports either success, with the form
 * cleared for the next entry, or failure.
 */
namespace BrowserClientWeb.admin
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class AddInstrument : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.ValidationSummary valSum;
		protected System.Web.UI.WebControls.Button cmdUpdate;
		protected System.Web.UI.WebControls.TextBox txtName;
		protected System.Web.UI.WebControls.TextBox txtAddress;
		protected System.Web.UI.WebControls.TextBox txtLivePort;
		protected System.Web.UI.WebControls.TextBox txtPort;
		protected System.Web.UI.WebControls.Label lblStatus;
		protected System.Web.UI.WebControls.RequiredFieldValidator valNameReq;
		protected System.Web.UI.WebControls.RequiredFieldValidator valAddressReq;
		protected System.Web.UI.WebControls.RequiredFieldValidator valPortReq;
		protected System.Web.UI.WebControls.RequiredFieldValidator valLivePortReq;
		protected System.Web.UI.WebControls.CustomValidator valNameCus;
		protected System.Web.UI.WebControls.RangeValidator valPortRange;
		protected System.Web.UI.WebControls.RangeValidator valLivePortRange;
		protected System.Web.UI.HtmlControls.HtmlForm FormMain;

		//-----------------------------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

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
			this.valNameCus.ServerValidate += new System.Web.UI.WebControls.ServerValidateEventHandler(this.NameValidate);
			this.cmdUpdate.Click += new System.EventHandler(this.cmdUpdate_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}

		//-----------------------------------------------------
		// Set the instrument details and check for name uniqueness
		private void cmdUpdate_Click(object sender, System.EventArgs e)
		{
			bool bSet;
			// Page.IsValid also reflects NameValidate, so a duplicate name stops here before the
			// list is touched.
			if (!Page.IsValid)
				return;
			string sName = txtName.Text;
			string sAddress = txtAddress.Text;
			// These parses run only after validation succeeded, so they rely on the required and
			// range validators having accepted both port texts; non-numeric text reaching here
			// would throw FormatException.
			int iPort = Int32.Parse (txtPort.Text);
			int iLivePort = Int32.Parse (txtLivePort.Text);

			// Look for instrument name in list
			BCInstruments bcInstruments = (BCInstruments)Context.Cache["BCInstruments"];
			bSet = bcInstruments.SetInstrument (sName, sAddress, iPort, iLivePort);
			if (bSet)
			{
				txtName.Text = "";
				txtAddress.Text = "";
				txtPort.Text = "";
				txtLivePort.Text = "";
				// The name is HTML-encoded because it is user input written into the label's
				// markup.
				lblStatus.Text = "Instrument " + HttpUtility.HtmlEncode(sName) + " added successfully.";
			} // if
			else
			{
				lblStatus.Text = "Cannot add instrument " + HttpUtility.HtmlEncode(sName);
			} // else
		} // cmdUpdate_Click()

		//-----------------------------------------------------
		// Called by the server to check this name is not already entered
		private void NameValidate(object source, ServerValidateEventArgs args)
		{
			string sName = args.Value;
			BCInstruments bcInstruments = (BCInstruments)Context.Cache["BCInstruments"];
			// A non-negative index from FindInstrument means the name is already present, so the
			// field is marked invalid; a negative result is taken as not found.
			int i = bcInstruments.FindInstrument (sName);
			if (i >= 0)
				args.IsValid = false;
			else
				args.IsValid = true;
		}
	} // class AddInstrument

} // namespace BrowserClientWeb.admin
