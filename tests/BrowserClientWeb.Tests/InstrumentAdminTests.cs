/*
 * Drives the instrument admin pages of a running copy of the site through Client, then checks both
 * the returned page and the Config XML files. It also tests BCInstruments directly on fresh
 * application folders. All tests in the class share one Site, so each test uses instrument and
 * user names the others leave alone. Assign gives a plain user a file of their own, which the edit
 * and delete pages must then keep in step with the shared list.
 */
using System.IO;
using System.Net;
using Xunit;

namespace BrowserClientWeb.Tests
{
	/// <summary>
	/// Adding, editing and deleting instruments.
	/// </summary>
	public class InstrumentAdminTests : IClassFixture<Site>
	{
		private readonly Site m_site;

		public InstrumentAdminTests(Site site)
		{
			m_site = site;
			// xUnit builds a new instance for each test, so this runs before every test against
			// the shared site and gives the tests an administrator (role 2) to sign in as.
			m_site.AddUser("admin", "adminpw", 2);
		}

		/// <summary>
		/// Gives the user only this instrument, through the project's own class.
		/// </summary>
		private void Assign(string sUser, string sInstrument)
		{
			m_site.AddUser(sUser, "pw", 1);
			// The user's own Instruments-<user>.xml now holds this instrument, which the edit and
			// delete tests expect the admin pages to rewrite.
			new BCUserInstruments(m_site.SiteDir, sUser).SelectInstrument(sInstrument, true);
		}

		[Fact]
		public void AddInstrumentChecksItsFields()
		{
			Client admin = m_site.SignedIn("admin", "adminpw");
			// The GET loads the page so PostBack can copy its hidden state fields into the form it
			// sends.
			admin.Get("/admin/AddInstrument.aspx");
			admin.PostBack("/admin/AddInstrument.aspx", "", "txtName", "Analyzer", "txtAddress", "an.local", "txtPort", "4000", "txtLivePort", "4001", "cmdUpdate", "Add instrument");
			Assert.Equal("Instrument Analyzer added successfully.", admin.Label("lblStatus"));
			Assert.Contains("<name>Analyzer</name>\n<connection>an.local</connection>\n<port>4000</port>\n<liveport>4001</liveport>",
				File.ReadAllText(m_site.ConfigFile("Instruments.xml")));

			// All four errors must be listed together, in this order: the duplicate name, the
			// empty address, port 70000 and live port 0, both outside 1 to 65535.
			admin.PostBack("/admin/AddInstrument.aspx", "", "txtName", "Analyzer", "txtAddress", "", "txtPort", "70000", "txtLivePort", "0", "cmdUpdate", "Add instrument");
			Assert.Contains("<li>The instrument name already exists</li><li>The address is required</li>"
				+ "<li>The port must be a number from 1 to 65535</li><li>The live port must be a number from 1 to 65535</li>", admin.Page);
			string sXml = File.ReadAllText(m_site.ConfigFile("Instruments.xml"));
			// The first and last positions are equal only if the name appears once, so the refused
			// post added no second Analyzer.
			Assert.Equal(sXml.IndexOf("<name>Analyzer</name>"), sXml.LastIndexOf("<name>Analyzer</name>"));
		}

		[Fact]
		public void EditInstrumentRewritesTheUserFiles()
		{
			new BCInstruments(m_site.SiteDir).SetInstrument("Counter", "old.local", 3000, 3001);
			Assign("cora", "Counter");
			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/EditInstrument.aspx");
			// RowLink gives the postback target of the Select link in Counter's grid row; posting
			// it with no fields selects that row and fills the form.
			admin.PostBack("/admin/EditInstrument.aspx", admin.RowLink("Counter", "Select"));
			Assert.Contains("value=\"old.local\"", admin.Page);
			Assert.Contains("value=\"3001\"", admin.Page);
			// No name field is posted, so the row selected before decides which instrument
			// changes.
			admin.PostBack("/admin/EditInstrument.aspx", "", "txtAddress", "new.local", "txtPort", "3100", "txtLivePort", "3001", "cmdUpdate", "Update");
			Assert.Contains("<td>new.local</td><td>Counter</td><td>3100</td>", admin.Page);

			string sExpected = "<name>Counter</name>\n<connection>new.local</connection>\n<port>3100</port>\n<liveport>3001</liveport>";
			Assert.Contains(sExpected, File.ReadAllText(m_site.ConfigFile("Instruments.xml")));
			// The assigned user's file must carry the same new values as the shared list.
			Assert.Contains(sExpected, File.ReadAllText(m_site.ConfigFile("Instruments-cora.xml")));
		}

		[Fact]
		public void DeleteInstrumentAfterConfirming()
		{
			new BCInstruments(m_site.SiteDir).SetInstrument("Sensor", "sensor.local", 2000, 2001);
			Assign("dan", "Sensor");
			Client admin = m_site.SignedIn("admin", "adminpw");
			admin.Get("/admin/DeleteInstrument.aspx");
			admin.PostBack("/admin/DeleteInstrument.aspx", admin.RowLink("Sensor", "Select"));
			Assert.Equal("Are you sure you would like to delete instrument Sensor?", admin.Label("lblConfirm"));
			// Both answers redirect (302 Found); after No, FindInstrument still gives an index of
			// 0 or more.
			Assert.Equal(HttpStatusCode.Found, admin.PostBack("/admin/DeleteInstrument.aspx", "", "cmdNo", "No").StatusCode);
			Assert.True(new BCInstruments(m_site.SiteDir).FindInstrument("Sensor") >= 0);

			admin.Get("/admin/DeleteInstrument.aspx");
			// The No answer left the page, so the row is loaded and selected again before
			// confirming.
			admin.PostBack("/admin/DeleteInstrument.aspx", admin.RowLink("Sensor", "Select"));
			Assert.Equal(HttpStatusCode.Found, admin.PostBack("/admin/DeleteInstrument.aspx", "", "cmdYes", "Yes").StatusCode);
			Assert.DoesNotContain("Sensor", File.ReadAllText(m_site.ConfigFile("Instruments.xml")));
			Assert.DoesNotContain("Sensor", File.ReadAllText(m_site.ConfigFile("Instruments-dan.xml")));
		}

		[Fact]
		public void ReadInstrumentsSkipsAnEntryWithAMissingField()
		{
			string sApp = Site.NewAppDir();
			File.WriteAllText(sApp + "Config/Instruments.xml", "<instruments>"
				+ "<instrument><name>NoPort</name><connection>a</connection><liveport>2</liveport></instrument>"
				+ "<instrument><name>Whole</name><connection>b</connection><port>3</port><liveport>4</liveport></instrument>"
				+ "<instrument><name>BadPort</name><connection>c</connection><port>x</port><liveport>4</liveport></instrument></instruments>");
			BCInstruments instruments = new BCInstruments(sApp);
			// NoPort has no port and BadPort's port is not a number, so of three entries only
			// Whole is kept, at index 0.
			Assert.Equal(1, instruments.numInstruments());
			Assert.Equal("Whole", instruments.GetInstrument(0).Name);
			Assert.Equal(3, instruments.GetInstrument(0).Port);
		}

		[Fact]
		public void SetInstrumentKeepsValuesLeftEmpty()
		{
			string sApp = Site.NewAppDir();
			new BCInstruments(sApp).SetInstrument("Scope", "scope.local", 5000, 5001);
			// An empty address and a port of 0 count as not given: 5000 and scope.local survive
			// while the live port becomes 5002.
			new BCInstruments(sApp).SetInstrument("Scope", "", 0, 5002);
			BCInstrumentInfo info = new BCInstruments(sApp).GetInstrument(0);
			Assert.Equal("scope.local", info.Address);
			Assert.Equal(5000, info.Port);
			Assert.Equal(5002, info.LivePort);
		}
	}
}
