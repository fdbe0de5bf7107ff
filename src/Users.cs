using System;
using System.Collections;
using System.Security.Cryptography;
using System.Security;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Diagnostics;

namespace BrowserClientWeb
{
	/// <summary>
	/// Summary description for BCUserInfo.
	/// </summary>
	public class BCUserInfo
	{
		// Authentiction roles
		public const string ROLE_USER = "user";
		/// <summary>
		/// These strings become the principal's role names. Role 2 maps to administrator; any other
		/// value maps to user.
		/// </summary>
		public const string ROLE_ADMINISTRATOR = "administrator";

		private string m_sName;
		/// <summary>
		/// ValidateUser compares this with the SHA1 hash text of the typed password, and SetUser
		/// stores that hash here. ReadUsers copies the file's text unchanged.
		/// </summary>
		private string m_sPassword;
		/// <summary>
		/// 2 means administrator. RoleText sets 1 for anything else, and the default 0 is what
		/// SetUser treats as leaving the role unchanged.
		/// </summary>
		private int m_iRole;

		public BCUserInfo()
		{
			m_sName = "";
			m_sPassword = "";
			m_iRole = 0;
		}

		public BCUserInfo(BCUserInfo oldUserInfo)
		{
			m_sName = oldUserInfo.m_sName;
			m_sPassword = oldUserInfo.m_sPassword;
			m_iRole = oldUserInfo.m_iRole;
		}

		/// <summary>
		/// Name Property
		/// </summary>
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		/// <summary>
		/// Password Property
		/// </summary>
		public string Password
		{
			get { return m_sPassword; }
			set { m_sPassword = value; }
		}

		/// <summary>
		/// Role Property as an integer
		/// </summary>
		public int Role
		{
			get
			{
				return m_iRole;
			}
			set
			{
				m_iRole = value;
			}
		}

		/// <summary>
		/// Role Property as a string responding to ROLE_USER and ROLE_ADMINISTRATOR constants
		/// </summary>
		public string RoleText
		{
			get 
			{ 
				if (m_iRole == 2)
					return ROLE_ADMINISTRATOR;
				else
					return ROLE_USER;
			}
			set 
			{
				// Matched case-insensitively; any other text, including "user", gives 1.
				if (value.ToLower() == ROLE_ADMINISTRATOR)
					m_iRole=2;
				else
					m_iRole=1;
			}
		}

		/// <summary>
		/// Returns the AuthorizationRoles as an array of strings
		/// </summary>
		public string[] Roles
		{
			get
			{
                    ArrayList roles = new ArrayList();
                    // An administrator gets both role names, so checks for "user" also pass for
                    // administrators.
                    if (m_iRole == 2)
                    {
                        roles.Add(ROLE_ADMINISTRATOR);
                        roles.Add(ROLE_USER);
                    }
                    else
                    {
                        roles.Add(ROLE_USER);
                    }
                    return (string[])roles.ToArray(typeof(string));
                
            }
		}

	}

	/// <summary>
	/// Summary description for BCUsers.
	/// </summary>
	public class BCUsers
	{
		/// <summary>
		/// While no users are defined, ValidateUser accepts this name as its own password, and
		/// GetUserRoles always gives it both roles.
		/// </summary>
		private const string DEFAULT_USERNAME="BrowserClient";		// This user name is used when no users are defined.
		private string[] DEFAULT_USER_ROLES = new string[]{BCUserInfo.ROLE_ADMINISTRATOR, BCUserInfo.ROLE_USER};

		// The XML elements names
		private const string XML_USERS ="users";
		private const string XML_USER ="user";
		private const string XML_PASSWORD="password";
		private const string XML_ROLE="role";
		private const string XML_NAME="name";

		private const string XML_USER_FILENAME ="Config\\Users.xml";
		private const string XML_CR = "\n";

		private string m_sAppPath;		// the path this application is running in
		private ArrayList m_arrUsers;	// array of BCUserInfo's
		private bool m_bUsersLoaded;	// flag to indicate if the users are loaded

		public BCUsers(string sPhysicalApplicationPath)
		{
			// Store the application path
			m_sAppPath = sPhysicalApplicationPath;
			// load the array
			m_arrUsers = new ArrayList();
			m_bUsersLoaded = false;
		}

		private bool WriteUsers()
		{
			// Write the users file with new information
			string sFilename = m_sAppPath + XML_USER_FILENAME;

			try
			{
				// Built in memory first, so a failure leaves the existing users file untouched.
				MemoryStream msUsers = new MemoryStream();
				XmlTextWriter xWriter = new XmlTextWriter(msUsers, System.Text.Encoding.UTF8);		// stream to write to
				xWriter.WriteStartDocument(true);
				xWriter.WriteWhitespace(XML_CR);

				xWriter.WriteStartElement(XML_USERS);		// <users>
				xWriter.WriteWhitespace(XML_CR);
				BCUserInfo ui;

				// For each User in m_arrUsers
				// Create an xml-line

				IEnumerator enumerator = m_arrUsers.GetEnumerator();
				while(enumerator.MoveNext())
				{
					ui = (BCUserInfo)enumerator.Current;

					xWriter.WriteStartElement(XML_USER);
					// The name is written as an attribute because ReadUsers takes the user's first
					// attribute as the name.
					xWriter.WriteAttributeString(XML_NAME, ui.Name);
					xWriter.WriteWhitespace(XML_CR);

					xWriter.WriteElementString(XML_PASSWORD, ui.Password);
					xWriter.WriteWhitespace(XML_CR);

					xWriter.WriteElementString(XML_ROLE, ui.Role.ToString());
					xWriter.WriteWhitespace(XML_CR);

					xWriter.WriteEndElement();		// end <user>
					xWriter.WriteWhitespace(XML_CR);
				}
							

				xWriter.WriteEndElement();		// end </users>
				xWriter.WriteWhitespace(XML_CR);

				// end of file
				xWriter.WriteEndDocument();

				xWriter.Close();
				File.WriteAllBytes(sFilename, msUsers.ToArray());
			}
			catch
			{
				return false;
			}

			return true;
		}

		private bool ReadUsers()
		{
			// Clear the users
			m_arrUsers.Clear();
			// Set before reading. It is reset on XML or other errors so the next call reads again,
			// but it stays set when the file is missing.
			m_bUsersLoaded = true;

			// Read the users file
			BCUserInfo ui;
			string sFilename = m_sAppPath + XML_USER_FILENAME;

			// save the last element encountered
			string sLastElement="";
			XmlTextReader reader = null;

			try
			{
				// Create a new xml reader
				reader = new XmlTextReader(sFilename);
				reader.XmlResolver = null;
				// Whitespace nodes are skipped, so Text nodes are only element content.
				reader.WhitespaceHandling = WhitespaceHandling.None;		// Remove the Whitespace

				// Open the file and process each element of the file
				ui = new BCUserInfo(); 
				sLastElement = "";

				while(reader.Read())
				{  
					switch (reader.NodeType)
					{
						case XmlNodeType.Element: // the element <user name="x">
							// Lowercased so element names match case-insensitively.
							sLastElement = reader.Name.ToLower();
							
							if (sLastElement == XML_USER)
							{
								Trace.WriteLine("ReadUsers found user" + reader.Value);
								// Save the name
								if (reader.HasAttributes == true)
								{
									// The first attribute is taken as the name, whatever that
									// attribute is called.
									ui.Name = reader.GetAttribute(0);
								}
							}
							break;

						case XmlNodeType.Text:

							// The password value is masked in the trace output.
							Trace.WriteLine("Text found Last Element:"+sLastElement + " Value:" + (sLastElement == XML_PASSWORD ? "***" : reader.Value));

							switch(sLastElement)
							{
								case XML_PASSWORD:
									ui.Password = reader.Value;
									break;
								case XML_ROLE:
									// A non-numeric role throws, and the general handler fails the
									// read; users added before it stay in the list until the next
									// read clears it.
									ui.Role = Int32.Parse(reader.Value);
									break;
							}
							break;

						// A user is added only at </user>. A self-closing <user/> raises no
						// EndElement, so it is not added and its name carries into the next user.
						case XmlNodeType.EndElement: // at the end of the </user> element; add Users to array
							if (reader.Name.ToLower() == XML_USER)
							{
								// When the end element is reached; save user
								m_arrUsers.Add(ui);
								ui= new BCUserInfo();
							}
							break;

						case XmlNodeType.Attribute:
							break;						
					} // switch  
				} // while   
			}
			catch (XmlException)
			{
				m_bUsersLoaded = false;
				return false;
			}
			catch (FileNotFoundException)
			{
				// Non existant file return true with no users defined
				return true;
			}
			catch (Exception)
			{
				m_bUsersLoaded = false;
				return false;
			}
			finally
			{
				// Close the xml reader
				if (reader != null)
					reader.Close();
			}

			return true;
		}

		public int numUsers()
		{
			if (!m_bUsersLoaded)
				ReadUsers();

			return(m_arrUsers.Count);
		}

		public ArrayList GetUserList()
		{
			if (!m_bUsersLoaded)
				ReadUsers();

			return(m_arrUsers);
		}

		public BCUserInfo GetUser(int iIndex)
		{
			if (!m_bUsersLoaded)
				ReadUsers();

			// An index at or past the count returns null.
			if (iIndex >= numUsers())
				return (null);
			else
				return ((BCUserInfo) m_arrUsers[iIndex]);
		}

		public int FindUser(string sUsername)
		{
			BCUserInfo ui;
			int iIndex=-1;
			
			if (!m_bUsersLoaded)
				ReadUsers();

			IEnumerator enumerator = m_arrUsers.GetEnumerator();

			while (enumerator.MoveNext())
			{
				ui = (BCUserInfo) enumerator.Current;
				iIndex++;
			
				// Exact, case-sensitive match.
				if (ui.Name == sUsername)
					return (iIndex);
			}

			return(-1);
		}

		public string[] GetUserRoles(string sUsername)
		{
			if (!m_bUsersLoaded)
				ReadUsers();
			
			// Checked before the list, so this name gets both roles even when users are defined.
			if (sUsername == DEFAULT_USERNAME)
				return DEFAULT_USER_ROLES;

			BCUserInfo ui;
			int iIndex = FindUser(sUsername);
			if (iIndex >= 0)
			{
				ui = (BCUserInfo) m_arrUsers[iIndex];
				return ui.Roles;
			}
			else
				return null;

		}


		public bool ValidateUser(string sUsername, string sPassword, string sPage)
		{
			// If the users file cannot be read, every login is refused.
			if (!m_bUsersLoaded && !ReadUsers())
				return false;

			// When no users are defined; use default user/password to authenticate.
			if (numUsers() == 0 && sUsername == DEFAULT_USERNAME && sPassword == DEFAULT_USERNAME)
				return true;

			string sPasswordHash;
			BCUserInfo ui;
			// Check to see if we have this user
			int iIndex = FindUser(sUsername);
			if (iIndex >= 0)
			{
				ui = (BCUserInfo) m_arrUsers[iIndex];
				// Create a hash of the txtPassword.Text and compare to the xml file
				// This is to prevent plain text passwords from being read anywhere
				sPasswordHash = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sPassword, "SHA1");

				// HashPasswordForStoringInConfigFile returns uppercase hex, so the stored text
				// must match it exactly, case included.
				if (sPasswordHash == ui.Password)
				{
					// "admin" anywhere in the page (case-sensitive) requires role 2; an empty page
					// skips this check.
					if (sPage.IndexOf("admin") != -1)
					{
						if (ui.Role == 2)
							return true;
						else
							return false;
					}
					else
						return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}

		}

		/// <summary>
		/// For an existing user, an empty password keeps the stored hash and a role of 0 keeps the
		/// role. A new user is stored with the given role, even 0.
		/// </summary>
		public bool SetUser(string sUsername, string sPassword, int iRole)
		{
			if (!m_bUsersLoaded && !ReadUsers())
				return false;

			BCUserInfo ui;
			int iIndex = FindUser(sUsername);
			if (iIndex >=0)
			{
				// backup old
				ui = (BCUserInfo) m_arrUsers[iIndex];
				BCUserInfo oldUser = new BCUserInfo(ui);
				// update with new values
				if (sPassword.Length>0) 
					ui.Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sPassword, "SHA1");
				if (iRole != 0) 
					ui.Role = iRole;

				if (WriteUsers())
					return true;
				else
				{
					// Restores the copy taken before the change.
					m_arrUsers[iIndex] = oldUser;
					return false;
				}

			}
			else
			{
				ui = new BCUserInfo();
				ui.Name = sUsername;
				ui.Password = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sPassword, "SHA1");
				ui.Role = iRole;

				int iLocation;
				iLocation = m_arrUsers.Add(ui);
				
				if (WriteUsers())
					return true;
				else
				{
					m_arrUsers.RemoveAt(iLocation);
					return false;
				}
			}
		}

		public bool DeleteUser(string sUserName)
		{
			if (!m_bUsersLoaded && !ReadUsers())
				return false;

			int iLocation = FindUser(sUserName);
			if (iLocation >= 0)
			{
				BCUserInfo ui = (BCUserInfo) m_arrUsers[iLocation];
				m_arrUsers.RemoveAt(iLocation);

                // The user's instrument file is deleted only after the users file is saved;
                // FileInfo.Delete does nothing if the file does not exist.
                if (WriteUsers())
                {
                    // Remove the user's instrument file
                    string sFilename = BCUserInstruments.GetInstrumentFilename(m_sAppPath, sUserName);
                    FileInfo fileInfo = new FileInfo(sFilename);
                    fileInfo.Delete();
                    return true;
                }
				else
				{
					// On failure the user is put back at the end of the list, not at its former
					// position.
					m_arrUsers.Add(ui);
					return false;
				}
			}
			else
				return false;
		}

        /// <summary>
        /// Compares only the name; it does not check whether any users are defined.
        /// </summary>
        public static bool IsDefaultUserLoggedOn(string sUsername)
        {
            if (sUsername == DEFAULT_USERNAME)
                return true;
            else
                return false;
        }
	}
}
