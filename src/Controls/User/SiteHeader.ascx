<%@ Control Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.Controls.User.SiteHeader" %>
<div>
	<asp:HyperLink id="UserLink" NavigateUrl="~/Default.aspx" runat="server"><asp:Label id="lblTitle" Text="Browser Client" runat="server" /></asp:HyperLink>
	<asp:Label id="Greeting" runat="server" />
	<asp:LinkButton id="lnkSignOut" Text="Sign out" CausesValidation="false" runat="server" />
</div>
<hr />
