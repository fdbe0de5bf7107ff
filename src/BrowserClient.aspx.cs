namespace BrowserClientWeb
{
	using System;
	using System.Text;
    using System.IO;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Summary description for BrowserClient.
	/// </summary>
	public class BrowserClient : PageBase
	{
        /// <summary>
        /// Starting capacity of the instrument text builder; the builder grows beyond it as needed.
        /// </summary>
        private const int cBufSize = 1000;

		protected System.Web.UI.WebControls.Label lblMessage;
		protected System.Web.UI.WebControls.Literal InstrList;
        protected System.Web.UI.WebControls.Literal codebaseValue;

		/// <summary>
		/// Reads the list of accessible instruments from the user specific instrument definition file.
		/// If the file can't be accessed a read error message is set.  It's the web administrators 
		/// fault if this is the case (probably we made error when the accounts were set up).
		/// </summary>
		/// <returns>true if file is successfully opened and accessed.</returns>
		private bool ReadInstruments(out string sXMLInstruments)
		{
			sXMLInstruments = "";
            try
			{
				// The file path is derived from the application's physical path and the signed-in
				// user's name, so each user reads only their own instrument file.
				string sFilename = BCUserInstruments.GetInstrumentFilename(Context.Request.PhysicalApplicationPath,
                    Context.User.Identity.Name);
				using (StreamReader sr = new StreamReader(sFilename))
				{
					String sReadLine;
					StringBuilder sbInstruments = new StringBuilder(cBufSize);
					
					while ((sReadLine = sr.ReadLine()) != null)
					{
						sReadLine = sReadLine.Trim();
						
						// Must escape 's in the readline because it's interprested as the end of a javascript string.      
						for (int i=0; i <= sReadLine.Length && i > -1;)
						{
							i = sReadLine.IndexOf('\'', i, sReadLine.Length - i);
							if (i == -1) break;
							sReadLine = sReadLine.Insert(i, "\\");
							i += 2;
						}

						// Lines are joined with no separator, after trimming, so the output is a
						// single line.
						sbInstruments.Append(sReadLine);
					}
					
					sXMLInstruments = sbInstruments.ToString();
				}
                return true;
			}
            catch (Exception)
            {
                lblMessage.Text = "Unable to open instrument XML file. No instruments will be available. ";
                lblMessage.Text += "Please make sure that the web administrator has assigned instrument which you may view.";
                lblMessage.Visible = true;
                return false;
            }
		}

        private void Page_Load(object sender, System.EventArgs e)
        {
            string sInstruments;
			bool bRetVal = ReadInstruments(out sInstruments);
			if (bRetVal) InstrList.Text = sInstruments;

            // redirect if browsing with unsupported browser types or on unsupported OSs
			HttpBrowserCapabilities bc = Request.Browser;
			// Only these two platform strings reported by the browser capabilities are accepted;
			// every other platform is redirected.
			if ( bc.Platform == "WinXP" || bc.Platform == "Win2000")
			{
				codebaseValue.Text = "BrowserClient.cab";
			}
			else
			{
				// The redirect ends the response, so the instrument list read above is never sent
				// to unsupported platforms.
				Response.Redirect("NotSupported.aspx");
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
