<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.LoginPage" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client - Sign in</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<table>
			<tr><td>User name:</td><td><asp:TextBox id="txtUsername" runat="server" /></td></tr>
			<tr><td>Password:</td><td><asp:TextBox id="txtPassword" TextMode="Password" runat="server" /></td></tr>
			<tr><td></td><td><asp:LinkButton id="btnLogin" runat="server" Text="Sign in" /></td></tr>
		</table>
		<asp:Label id="lblLoginErr" ForeColor="Red" Visible="false" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
