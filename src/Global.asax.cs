using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Security.Principal;

namespace BrowserClientWeb
{
	/// <summary>
	/// Summary description for Global.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Global()
		{
			InitializeComponent();
		}	

		protected void Application_Start(Object sender, EventArgs e)
		{
		}
 
		/// <summary>
		/// Each new session builds fresh BCUsers and BCInstruments and stores them in the
		/// application-wide cache, replacing the objects an earlier session put there. Both read
		/// their files lazily on first use.
		/// </summary>
		protected void Session_Start(Object sender, EventArgs e)
		{
			string sPhysicalPath = Context.Request.PhysicalApplicationPath;

			// Load the users from the XML file
			BCUsers usBCUsers = new BCUsers(sPhysicalPath);
			Context.Cache["BCUsers"] = usBCUsers;

			// Load the instruments from the XML file
			BCInstruments isBCInstruments = new BCInstruments(sPhysicalPath);
			Context.Cache["BCInstruments"] = isBCInstruments;
		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{

		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
			// Only authenticated requests get roles; anonymous requests keep the principal they
			// already have.
			if(Request.IsAuthenticated == true)
			{
				BCUsers usBCUsers;
				string[] sRoles;

				// See if the user is valid
				usBCUsers = (BCUsers) Context.Cache["BCUsers"];
				// After a restart this request comes before any Session_Start
				if (usBCUsers == null)
				{
					usBCUsers = new BCUsers(Context.Request.PhysicalApplicationPath);
					Context.Cache["BCUsers"] = usBCUsers;
				}
				// GetUserRoles returns null for a name that is not in the list, which leaves the
				// principal in no role.
				sRoles = usBCUsers.GetUserRoles(Context.User.Identity.Name);

				// Authenticate the user to these roles
				Context.User = new System.Security.Principal.GenericPrincipal(Context.User.Identity, sRoles);
			}
		}
 
		protected void Application_Error(Object sender, EventArgs e)
		{

		}

		protected void Session_End(Object sender, EventArgs e)
		{

		}

		protected void Application_End(Object sender, EventArgs e)
		{

		}
			
		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.AuthenticateRequest += new System.EventHandler(this.Application_AuthenticateRequest);
		}
		#endregion
	}
}
