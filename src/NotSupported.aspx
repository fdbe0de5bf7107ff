<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.NotSupportedPage" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client - Not supported</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<p>Your browser or operating system is not supported. The browser client needs Internet Explorer 6 or later with ActiveX controls on Windows XP or Windows 2000.</p>
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
