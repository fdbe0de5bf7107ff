<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.admin.AddUser" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client - Add user</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<table>
			<tr><td>User name:</td><td><asp:TextBox id="txtUserName" runat="server" />
				<asp:RequiredFieldValidator id="valNameReq" ControlToValidate="txtUserName" ErrorMessage="The user name is required" Text="*" runat="server" />
				<asp:CustomValidator id="valNameCus" ControlToValidate="txtUserName" ErrorMessage="The user name already exists" Text="*" runat="server" /></td></tr>
			<tr><td>Password:</td><td><asp:TextBox id="txtPassword" TextMode="Password" runat="server" />
				<asp:RequiredFieldValidator id="valPasswordReq" ControlToValidate="txtPassword" ErrorMessage="The password is required" Text="*" runat="server" /></td></tr>
			<tr><td>Role:</td><td><asp:DropDownList id="cbRole" runat="server">
				<asp:ListItem Value="1">user</asp:ListItem>
				<asp:ListItem Value="2">administrator</asp:ListItem>
			</asp:DropDownList></td></tr>
		</table>
		<asp:ValidationSummary id="valSum" runat="server" />
		<asp:Button id="pbSubmit" Text="Add user" runat="server" />
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
