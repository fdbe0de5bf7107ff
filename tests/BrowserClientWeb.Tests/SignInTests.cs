/*
 * Checks sign-in, both through the running site and through BCUsers on fresh application folders.
 * Covered are the built-in BrowserClient name, whose password is its own name, and the redirect to
 * the page first asked for. Users files that are present, empty or unreadable, or that are
 * rewritten later, change which names are accepted. No user is ever added to this class's site.
 */
using System.IO;
using System.Net;
using Xunit;

namespace BrowserClientWeb.Tests
{
	/// <summary>
	/// Signing in. This site never gets a user, so the built-in name stays valid.
	/// </summary>
	public class SignInTests : IClassFixture<Site>
	{
		private readonly Site m_site;

		public SignInTests(Site site)
		{
			m_site = site;
		}

		[Fact]
		public void BuiltInNameSignsInAndWrongPasswordIsRefused()
		{
			Client client = new Client(m_site);
			// A refused sign-in brings no Location header, so SignIn returns null and the page
			// shows the error.
			Assert.Null(client.SignIn("BrowserClient", "wrong"));
			Assert.Contains("Invalid user name or password", client.Page);

			Assert.Equal("/Default.aspx", client.SignIn("BrowserClient", "BrowserClient"));
			Assert.Equal(HttpStatusCode.OK, client.Get("/Default.aspx").StatusCode);
			Assert.Contains("Welcome, <b>BrowserClient</b>", client.Page);

			// The sign-in outlives a restart of the site
			File.SetLastWriteTime(m_site.SiteDir + "Web.config", System.DateTime.Now);
			// The two-second pause gives the touched Web.config time to restart the application
			// before the sign-in cookie is tried again.
			System.Threading.Thread.Sleep(2000);
			Assert.Equal(HttpStatusCode.OK, client.Get("/Default.aspx").StatusCode);
		}

		[Fact]
		public void SignInGoesToThePageAsked()
		{
			Client client = new Client(m_site);
			// A protected page redirects to the login page with itself as ReturnUrl, its slash
			// encoded as %2f.
			Assert.Equal("/Login.aspx?ReturnUrl=%2fChangePassword.aspx", client.Get("/ChangePassword.aspx").Headers.Location.OriginalString);
			Assert.Equal("/ChangePassword.aspx", client.SignIn("BrowserClient", "BrowserClient", "/ChangePassword.aspx"));
		}

		[Fact]
		public void BuiltInNameOnlyWhileNoUsersExist()
		{
			string sApp = Site.NewAppDir();
			// The third argument is the page signed in for; the built-in name passes even for an
			// admin page while the file has no users.
			Assert.True(new BCUsers(sApp).ValidateUser("BrowserClient", "BrowserClient", "/admin/EditUser.aspx"));
			new BCUsers(sApp).SetUser("ann", "annpw", 1);
			Assert.False(new BCUsers(sApp).ValidateUser("BrowserClient", "BrowserClient", ""));

			// A users file that can't be read is no empty list, and is not written over
			string sBrokenApp = Site.NewAppDir();
			string sBroken = sBrokenApp + "Config/Users.xml";
			File.WriteAllText(sBroken, "<users><user name=\"ann\"><password>x</password><role>admin</role></user></users>");
			BCUsers broken = new BCUsers(sBrokenApp);
			Assert.False(broken.ValidateUser("BrowserClient", "BrowserClient", ""));
			Assert.False(broken.SetUser("bob", "pw", 1));
			Assert.Contains("ann", File.ReadAllText(sBroken));
			// Once the file is mended, it is read again
			File.WriteAllText(sBroken, "<users />");
			// The same BCUsers object accepts the name after the rewrite, so it does not keep the
			// result of its first read.
			Assert.True(broken.ValidateUser("BrowserClient", "BrowserClient", ""));
		}

		[Fact]
		public void StoredHashAndRoleAreChecked()
		{
			string sApp = Site.NewAppDir();
			new BCUsers(sApp).SetUser("ann", "annpw", 1);
			new BCUsers(sApp).SetUser("root", "rootpw", 2);
			BCUsers users = new BCUsers(sApp);
			Assert.True(users.ValidateUser("ann", "annpw", "/Default.aspx"));
			Assert.False(users.ValidateUser("ann", "other", "/Default.aspx"));
			Assert.False(users.ValidateUser("nobody", "annpw", "/Default.aspx"));
			// ann (role 1) is refused for an admin page despite the right password, while root
			// (role 2) is accepted.
			Assert.False(users.ValidateUser("ann", "annpw", "/admin/EditUser.aspx"));
			Assert.True(users.ValidateUser("root", "rootpw", "/admin/EditUser.aspx"));
		}
	}
}
