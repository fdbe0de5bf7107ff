/*
 * Shows the cached instrument list in a grid and remembers the chosen row across postbacks. The
 * first load binds the grid and stores index -1 and an empty name in ViewState. Later loads read
 * both back. A selection change overwrites them with the grid's index and the text of the row's
 * name cell.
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
	///		Summary description for SelectInstrument.
	/// </summary>
	public class SelectInstrument : ControlBase
	{
		private const int COLUMN_NAME = 2;

		protected System.Web.UI.HtmlControls.HtmlForm FormMain;
		protected System.Web.UI.WebControls.DataGrid gridInstruments;
		private   int m_iSelected;
		protected string m_sInstrument;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				Refresh();
				// -1 marks that no instrument has been chosen yet.
				m_iSelected = -1;
				ViewState["SelectedIndex"] = m_iSelected;
				ViewState["SelectedInstrument"] = "";
			}
			else
			{
				// Both casts expect the keys written on the first load; reading them back lets the
				// properties report the selection on every postback.
				m_iSelected = (int) ViewState["SelectedIndex"];
				m_sInstrument = (string) ViewState["SelectedInstrument"];
			}
		}

        protected System.Web.UI.WebControls.DataGrid gridUsers;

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
			this.gridInstruments.SelectedIndexChanged += new System.EventHandler(this.gridInstruments_SelectedIndexChanged);
			base.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void gridInstruments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_iSelected = -1;
			m_iSelected = gridInstruments.SelectedIndex;
			ViewState["SelectedIndex"] = m_iSelected;
            DataGrid dg = (DataGrid) sender;
            // COLUMN_NAME is zero-based, so the name comes from the third cell; for example,
            // SelectedIndex 4 reads Items[4].Cells[2].
            m_sInstrument = dg.Items[m_iSelected].Cells[COLUMN_NAME].Text;
			ViewState["SelectedInstrument"] = m_sInstrument;
		}

		public int SelectedItem
		{
			get {return m_iSelected;}
		}
	
		public string SelectedInstrument
		{
			get {return m_sInstrument;}
		}

		public bool Refresh()
		{
			BCInstruments bcInstruments = (BCInstruments) this.Context.Cache["BCInstruments"];
			
			ArrayList arrInstruments = bcInstruments.GetInstrumentList();
			// With a null list the grid keeps whatever DataSource it already had, but DataBind
			// still runs.
			if (arrInstruments != null)
			{
				gridInstruments.DataSource = arrInstruments;
			}
    		gridInstruments.DataBind();

            return true;
		}


	}
}
