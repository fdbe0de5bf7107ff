<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.admin.EditUser" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="BC" TagName="SelectUser" Src="~/Controls/User/SelectUser.ascx" %>
<html>
<head><title>Browser Client - Edit user</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<BC:SelectUser id="SelectUser" runat="server" />
		<asp:Panel id="pnlConfirm" Visible="false" runat="server">
			<table>
				<tr><td>User name:</td><td><asp:TextBox id="txtUserName" ReadOnly="true" runat="server" /></td></tr>
				<tr><td>New password:</td><td><asp:TextBox id="txtPassword" TextMode="Password" runat="server" /></td></tr>
				<tr><td>Role:</td><td><asp:DropDownList id="cbRole" runat="server">
					<asp:ListItem Value="1">user</asp:ListItem>
					<asp:ListItem Value="2">administrator</asp:ListItem>
				</asp:DropDownList></td></tr>
			</table>
			<asp:ValidationSummary id="valSum" runat="server" />
			<asp:Button id="cmdUpdate" Text="Update" runat="server" />
		</asp:Panel>
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
