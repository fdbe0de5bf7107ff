<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.DefaultPage" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<p>Your browser and system are supported. The browser client will be installed when you continue.</p>
		<asp:HyperLink id="lnkContinue" NavigateUrl="BrowserClient.aspx" Text="Continue" runat="server" /> |
		<asp:HyperLink id="lnkCancel" NavigateUrl="Login.aspx" Text="Cancel" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
