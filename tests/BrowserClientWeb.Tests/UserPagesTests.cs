/*
 * Checks what an ordinary signed-in user sees on a shared running site: the header greeting and
 * sign-out, and admin menu links shown by role. It also covers the browser check on the start and
 * client pages, the instruments handed to the client page, and changing the password. The last two
 * tests use BCUsers on fresh folders to show that empty SetUser values keep the stored ones and
 * how roles become role names.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace BrowserClientWeb.Tests
{
	/// <summary>
	/// The header, the menu, the start page, the not supported page, the client page, changing the password.
	/// </summary>
	public class UserPagesTests : IClassFixture<Site>
	{
		private readonly Site m_site;

		public UserPagesTests(Site site)
		{
			m_site = site;
			// Roles 2 and 1 give administrator and user, as GetUserRolesFollowsTheRole checks.
			m_site.AddUser("ada", "adapw", 2);
			m_site.AddUser("hank", "hankpw", 1);
		}

		[Fact]
		public void HeaderGreetsAndSignOutClearsTheLogin()
		{
			Client client = m_site.SignedIn("hank", "hankpw");
			client.Get("/Default.aspx");
			Assert.Contains("Welcome, <b>hank</b>", client.Page);

			// Sign-out is a postback targeted at the header control's link; it redirects to the
			// login page.
			HttpResponseMessage response = client.PostBack("/Default.aspx", "SiteHeader$lnkSignOut");
			Assert.EndsWith("/Login.aspx", response.Headers.Location.OriginalString);
			// After sign-out the start page redirects again (302), and the login page greets a
			// guest.
			Assert.Equal(HttpStatusCode.Found, client.Get("/Default.aspx").StatusCode);
			client.Get("/Login.aspx");
			Assert.Contains("Welcome, Guest User.", client.Page);
		}

		[Fact]
		public void MenuShowsAdminLinksToAdministratorsOnly()
		{
			string[] adminPages = { "admin/adduser.aspx", "admin/EditUser.aspx", "admin/DeleteUser.aspx",
				"admin/AddInstrument.aspx", "admin/EditInstrument.aspx", "admin/DeleteInstrument.aspx" };
			Client admin = m_site.SignedIn("ada", "adapw");
			admin.Get("/Default.aspx");
			foreach (string sPage in adminPages)
				Assert.Contains(sPage + "\"", admin.Page);

			Client user = m_site.SignedIn("hank", "hankpw");
			user.Get("/Default.aspx");
			Assert.Contains("ChangePassword.aspx\"", user.Page);
			Assert.DoesNotContain("admin/", user.Page);
			// An admin page asks for an administrator
			Assert.StartsWith("/Login.aspx", user.Get("/admin/adduser.aspx").Headers.Location.OriginalString);
			Assert.Null(user.SignIn("hank", "hankpw", "/admin/adduser.aspx"));
			Assert.Contains("Invalid user name or password", user.Page);
		}

		[Fact]
		public void StartPageKeepsASupportedBrowserOnly()
		{
			Client ie = m_site.SignedIn("hank", "hankpw");
			Assert.Equal(HttpStatusCode.OK, ie.Get("/Default.aspx").StatusCode);
			Assert.Contains("href=\"BrowserClient.aspx\"", ie.Page);

			// Client defaults to an IE6 agent; this Chrome agent is redirected to NotSupported
			// from both the start and client pages.
			Client other = new Client(m_site, "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 Chrome/120.0 Safari/537.36");
			other.SignIn("hank", "hankpw");
			Assert.Equal("/NotSupported.aspx", other.Get("/Default.aspx").Headers.Location.OriginalString);
			Assert.Equal("/NotSupported.aspx", other.Get("/BrowserClient.aspx").Headers.Location.OriginalString);
		}

		[Fact]
		public void NotSupportedPageSaysSo()
		{
			Client client = m_site.SignedIn("hank", "hankpw");
			client.Get("/NotSupported.aspx");
			Assert.Contains("browser or operating system is not supported", client.Page);
		}

		[Fact]
		public void ClientPageHandsOverTheUserInstruments()
		{
			// The apostrophe tests escaping: the page embeds the user's XML in a single-quoted
			// script string, where it must appear as \'.
			new BCInstruments(m_site.SiteDir).SetInstrument("O'Brien scope", "scope.local", 5000, 5001);
			new BCInstruments(m_site.SiteDir).SetInstrument("Meter", "meter.local", 6000, 6001);
			m_site.AddUser("ivy", "ivypw", 1);
			// Only the O'Brien scope is assigned, so Meter must not reach ivy's page.
			new BCUserInstruments(m_site.SiteDir, "ivy").SelectInstrument("O'Brien scope", true);

			Client client = m_site.SignedIn("ivy", "ivypw");
			client.Get("/BrowserClient.aspx");
			Assert.Contains("codebase=\"BrowserClient.cab\"", client.Page);
			Assert.Contains("'<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?><instruments><instrument><name>O\\'Brien scope</name>"
				+ "<connection>scope.local</connection><port>5000</port><liveport>5001</liveport></instrument></instruments>';", client.Page);
			Assert.DoesNotContain("Meter", client.Page);
			Assert.DoesNotContain("Unable to open instrument XML file", client.Page);

			// noel is never given instruments, so the client page shows the file error.
			m_site.AddUser("noel", "noelpw", 1);
			Client none = m_site.SignedIn("noel", "noelpw");
			none.Get("/BrowserClient.aspx");
			Assert.Contains("Unable to open instrument XML file", none.Page);
		}

		[Fact]
		public void ChangePasswordChecksOldAndConfirmation()
		{
			m_site.AddUser("pat", "oldpw", 1);
			Client client = m_site.SignedIn("pat", "oldpw");
			client.Get("/ChangePassword.aspx");
			// The order runs from a wrong old password, to a mismatched confirmation, to success;
			// each post reuses the hidden fields of the page the previous one returned.
			client.PostBack("/ChangePassword.aspx", "", "txtOldPassword", "wrong", "txtNewPassword", "newpw", "txtConfirmPassword", "newpw", "pbSubmit", "Change password");
			Assert.Contains("The old password is not correct", client.Page);
			client.PostBack("/ChangePassword.aspx", "", "txtOldPassword", "oldpw", "txtNewPassword", "newpw", "txtConfirmPassword", "other", "pbSubmit", "Change password");
			Assert.Contains("The new and confirmed passwords do not match", client.Page);
			client.PostBack("/ChangePassword.aspx", "", "txtOldPassword", "oldpw", "txtNewPassword", "newpw", "txtConfirmPassword", "newpw", "pbSubmit", "Change password");
			Assert.Equal("User pat password was changed successfully.", client.Label("lblStatus"));

			// Fresh browsers confirm the new password works and the old one no longer does.
			Assert.Equal("/Default.aspx", new Client(m_site).SignIn("pat", "newpw"));
			Assert.Null(new Client(m_site).SignIn("pat", "oldpw"));
		}

		[Fact]
		public void SetUserKeepsWhatIsLeftEmpty()
		{
			string sApp = Site.NewAppDir();
			new BCUsers(sApp).SetUser("ann", "annpw", 2);
			// An empty password and role 0 keep the stored password and administrator role, seen
			// by signing in for an admin page; ann stays one user.
			new BCUsers(sApp).SetUser("ann", "", 0);
			BCUsers users = new BCUsers(sApp);
			Assert.True(users.ValidateUser("ann", "annpw", "/admin/adduser.aspx"));
			Assert.Equal(1, users.numUsers());
		}

		[Fact]
		public void GetUserRolesFollowsTheRole()
		{
			string sApp = Site.NewAppDir();
			new BCUsers(sApp).SetUser("root", "pw", 2);
			new BCUsers(sApp).SetUser("ann", "pw", 1);
			BCUsers users = new BCUsers(sApp);
			Assert.Equal(new[] { "administrator", "user" }, users.GetUserRoles("root"));
			Assert.Equal(new[] { "user" }, users.GetUserRoles("ann"));
			// BrowserClient gets both roles even though users exist, while an unknown name gives
			// null.
			Assert.Equal(new[] { "administrator", "user" }, users.GetUserRoles("BrowserClient"));
			Assert.Null(users.GetUserRoles("nobody"));
		}
	}
}
