<%@ Control Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.Controls.User.Navigator" %>
<asp:Panel id="pnlUser" runat="server">
	<a href="<%= PathPrefix %>Default.aspx">Start</a> |
	<a href="<%= PathPrefix %>BrowserClient.aspx">Browser client</a> |
	<a href="<%= PathPrefix %>ChangePassword.aspx">Change password</a>
</asp:Panel>
<asp:Panel id="pnlAdmin" runat="server">
	<a href="<%= PathPrefix %>admin/adduser.aspx">Add user</a> |
	<a href="<%= PathPrefix %>admin/EditUser.aspx">Edit user</a> |
	<a href="<%= PathPrefix %>admin/DeleteUser.aspx">Delete user</a> |
	<a href="<%= PathPrefix %>admin/AddInstrument.aspx">Add instrument</a> |
	<a href="<%= PathPrefix %>admin/EditInstrument.aspx">Edit instrument</a> |
	<a href="<%= PathPrefix %>admin/DeleteInstrument.aspx">Delete instrument</a>
</asp:Panel>
