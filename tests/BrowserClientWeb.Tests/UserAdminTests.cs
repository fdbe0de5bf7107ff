/*
 * Drives the user admin pages of a shared running site through Client. It checks the page text,
 * sign-ins with the changed accounts and the Config files, then tests BCUsers and
 * BCUserInstruments directly on fresh application folders. Users and their instrument files meet
 * here: deleting a user removes Instruments-<name>.xml, assigning instruments writes it, and
 * reading matches it by name against the shared list. Each test uses its own user names on the
 * shared site. The two private helpers read checkbox names from the grid and selected names from a
 * BCUserInstruments.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using Xunit;

namespace BrowserClientWeb.Tests
{
	/// <summary>
	/// Adding, editing and deleting users, and assigning instruments to them.
	/// </summary>
	public class UserAdminTests : IClassFixture<Site>
	{
		private readonly Site m_site;

		public UserAdminTests(Site site)
		{
			m_site = site;
			// Runs before every test on the shared site; setting an existing name again leaves a
			// single entry, as SetUserKeepsWhatIsLeftEmpty shows for BCUsers.
			m_site.AddUser("admin", "adminpw", 2);
		}

		[Fact]
		public void AddUserRefusesTakenAndPredefinedNames()
		{
			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/adduser.aspx");
			// cbRole 1 makes newbie a plain user; the fresh Client then shows the account signs in
			// and is sent to the start page.
			admin.PostBack("/admin/adduser.aspx", "", "txtUserName", "newbie", "txtPassword", "newpw", "cbRole", "1", "pbSubmit", "Add user");
			Assert.Equal("User newbie added successfully.", admin.Label("lblStatus"));
			Assert.Equal("/Default.aspx", new Client(m_site).SignIn("newbie", "newpw"));

			admin.PostBack("/admin/adduser.aspx", "", "txtUserName", "newbie", "txtPassword", "pw", "cbRole", "1", "pbSubmit", "Add user");
			Assert.Contains("The user name already exists", admin.Page);
			// The predefined name gets its own message in lblStatus, separate from the taken-name
			// error.
			admin.PostBack("/admin/adduser.aspx", "", "txtUserName", "BrowserClient", "txtPassword", "pw", "cbRole", "2", "pbSubmit", "Add user");
			Assert.Equal("Cannot add predefined user BrowserClient", admin.Label("lblStatus"));
		}

		[Fact]
		public void EditUserSavesPasswordAndRole()
		{
			m_site.AddUser("edith", "edithpw", 1);
			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/EditUser.aspx");
			// Selecting edith's row fills the form; the selected option shows role 1 was read
			// back.
			admin.PostBack("/admin/EditUser.aspx", admin.RowLink("edith", "Select"));
			Assert.Contains("value=\"edith\"", admin.Page);
			Assert.Contains("<option selected=\"selected\" value=\"1\">", admin.Page);
			// Only password and role are posted, so the row selected before names the user being
			// changed.
			admin.PostBack("/admin/EditUser.aspx", "", "txtPassword", "edithnew", "cbRole", "2", "cmdUpdate", "Update");
			Assert.Contains("<td>edith</td><td>administrator</td>", admin.Page);

			Client client = new Client(m_site);
			Assert.Null(client.SignIn("edith", "edithpw"));
			// The new password signs in for an admin page, which shows the role became 2.
			Assert.Equal("/admin/EditUser.aspx", client.SignIn("edith", "edithnew", "/admin/EditUser.aspx"));
			Assert.Equal(HttpStatusCode.OK, client.Get("/admin/EditUser.aspx").StatusCode);
		}

		[Fact]
		public void DeleteUserAfterConfirming()
		{
			m_site.AddUser("dora", "dorapw", 1);
			// A per-user instrument file is made by hand so the delete can be seen to remove it.
			File.WriteAllText(m_site.ConfigFile("Instruments-dora.xml"), "<instruments />");
			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/DeleteUser.aspx");
			admin.PostBack("/admin/DeleteUser.aspx", admin.RowLink("dora", "Select"));
			Assert.Equal("Are you sure you would like to delete user dora?", admin.Label("lblConfirm"));
			// Yes answers with a redirect; the name is searched in quotes so that only a stored
			// user entry for dora counts.
			Assert.Equal(HttpStatusCode.Found, admin.PostBack("/admin/DeleteUser.aspx", "", "cmdYes", "Yes").StatusCode);
			Assert.DoesNotContain("\"dora\"", File.ReadAllText(m_site.ConfigFile("Users.xml")));
			Assert.False(File.Exists(m_site.ConfigFile("Instruments-dora.xml")));

			admin.Get("/admin/DeleteUser.aspx");
			// The admin selects their own row; the delete is refused with a status message and
			// admin stays in Users.xml.
			admin.PostBack("/admin/DeleteUser.aspx", admin.RowLink("admin", "Select"));
			admin.PostBack("/admin/DeleteUser.aspx", "", "cmdYes", "Yes");
			Assert.Equal("Cannot delete the logged on user admin", admin.Label("lblStatus"));
			Assert.Contains("\"admin\"", File.ReadAllText(m_site.ConfigFile("Users.xml")));
		}

		[Fact]
		public void AssignInstrumentsFromTheUserGrid()
		{
			BCInstruments instruments = new BCInstruments(m_site.SiteDir);
			instruments.SetInstrument("Scope A", "a.local", 5000, 5001);
			instruments.SetInstrument("Scope B", "b.local", 6000, 6001);
			instruments.SetInstrument("Scope C", "c.local", 7000, 7001);
			m_site.AddUser("sam", "sampw", 1);

			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/EditUser.aspx");
			// The Instruments link in sam's row picks sam, and the selection page then titles
			// itself for sam.
			admin.PostBack("/admin/EditUser.aspx", admin.RowLink("sam", "Instruments"));
			admin.Get("/admin/SelectUserInstrument.aspx");
			Assert.Equal("Select Instruments For User sam", admin.Label("lblTitle"));
			// Another administrator picking another user meanwhile changes nothing here
			m_site.AddUser("tess", "tesspw", 1);
			// A second browser picks tess in between; the save below still applies to sam, so the
			// picked user is held per browser, not for the whole site.
			Client other = m_site.SignedIn("admin", "adminpw");
			other.Get("/admin/EditUser.aspx");
			other.PostBack("/admin/EditUser.aspx", other.RowLink("tess", "Instruments"));
			// Checkbox reads the generated field names from admin's last page, whose hidden fields
			// the next PostBack also reuses.
			string sBoxA = Checkbox(admin, "Scope A"), sBoxC = Checkbox(admin, "Scope C");
			// Only A and C are sent as on; an unchecked box is left out of the form, as a browser
			// does, and the save redirects to the user grid.
			HttpResponseMessage response = admin.PostBack("/admin/SelectUserInstrument.aspx", "", sBoxA, "on", sBoxC, "on", "cmdSave", "Save");
			Assert.Equal("/admin/EditUser.aspx", response.Headers.Location.OriginalString);
			Assert.Equal(new[] { "Scope A", "Scope C" }, Names(new BCUserInstruments(m_site.SiteDir, "sam")));
			// tess gets no file, since the other browser never saved.
			Assert.False(File.Exists(m_site.ConfigFile("Instruments-tess.xml")));
			Assert.Contains("<name>Scope C</name>\n<connection>c.local</connection>\n<port>7000</port>\n<liveport>7001</liveport>",
				File.ReadAllText(m_site.ConfigFile("Instruments-sam.xml")));

			// Reloading shows A checked; posting only C then leaves C as the sole selection.
			admin.Get("/admin/SelectUserInstrument.aspx");
			Assert.Contains("checked=\"checked\"", admin.Row("Scope A"));
			admin.PostBack("/admin/SelectUserInstrument.aspx", "", sBoxC, "on", "cmdSave", "Save");
			Assert.Equal(new[] { "Scope C" }, Names(new BCUserInstruments(m_site.SiteDir, "sam")));
		}

		[Fact]
		public void DeleteUserRemovesTheUserAndTheirFile()
		{
			string sApp = Site.NewAppDir();
			new BCUsers(sApp).SetUser("ann", "pw", 1);
			new BCUsers(sApp).SetUser("bea", "pw", 1);
			File.WriteAllText(sApp + "Config/Instruments-ann.xml", "<instruments />");
			BCUsers users = new BCUsers(sApp);
			// DeleteUser is false for an unknown name; after ann is deleted, bea moves to index 0
			// and ann's instrument file is gone.
			Assert.True(users.DeleteUser("ann"));
			Assert.False(users.DeleteUser("nobody"));
			Assert.False(File.Exists(sApp + "Config/Instruments-ann.xml"));
			Assert.Equal(-1, new BCUsers(sApp).FindUser("ann"));
			Assert.Equal(0, new BCUsers(sApp).FindUser("bea"));
		}

		[Fact]
		public void UserFileIsMatchedToTheSharedListByName()
		{
			string sApp = Site.NewAppDir();
			new BCInstruments(sApp).SetInstrument("Scope", "new.local", 5000, 5001);
			new BCInstruments(sApp).SetInstrument("Meter", "meter.local", 6000, 6001);
			// ann's file holds Scope with stale values, Gone, which the shared list lacks, and
			// lower-case meter.
			File.WriteAllText(sApp + "Config/Instruments-ann.xml", "<instruments><instrument><name>Scope</name><connection>old.local</connection>"
				+ "<port>1</port><liveport>2</liveport></instrument><instrument><name>Gone</name><connection>x</connection>"
				+ "<port>1</port><liveport>2</liveport></instrument><instrument><name>meter</name><connection>x</connection>"
				+ "<port>1</port><liveport>2</liveport></instrument></instruments>");
			BCUserInstruments uis = new BCUserInstruments(sApp, "ann");
			// Only Scope counts as selected: Gone is not in the shared list and meter differs from
			// Meter in case.
			Assert.Equal(new[] { "Scope" }, Names(uis));
			// The address comes from the shared list, not the stale value in ann's file.
			Assert.Equal("new.local", uis.GetInstrument(0).Address);
			Assert.False(uis.GetInstrument(1).Selected);

			// A user file that can't be written leaves the list as it was
			Directory.CreateDirectory(sApp + "Config/Instruments-bob.xml");
			BCUserInstruments bob = new BCUserInstruments(sApp, "bob");
			// A folder in the file's place makes the write fail, so SelectInstrument returns false
			// and Scope stays unselected.
			Assert.False(bob.SelectInstrument("Scope", true));
			Assert.False(bob.GetInstrument(0).Selected);
		}

		private static string Checkbox(Client admin, string sInstrument)
		{
			// The generated name ends in chkSelected and differs per row, so it is read from the
			// page rather than built.
			return System.Text.RegularExpressions.Regex.Match(admin.Row(sInstrument), "name=\"([^\"]*chkSelected)\"").Groups[1].Value;
		}

		private static string[] Names(BCUserInstruments uis)
		{
			// Collects selected entries in list order, which the array comparisons depend on.
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (BCUserInstrumentInfo info in uis.GetInstrumentList())
				if (info.Selected)
					names.Add(info.Name);
			return names.ToArray();
		}
	}
}
