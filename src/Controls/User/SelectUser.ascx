<%@ Control Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.Controls.User.SelectUser" %>
<asp:DataGrid id="gridUsers" AutoGenerateColumns="false" runat="server">
	<SelectedItemStyle Font-Bold="true" />
	<Columns>
		<asp:ButtonColumn CommandName="Select" Text="Select" />
		<asp:BoundColumn DataField="Name" HeaderText="User" />
		<asp:BoundColumn DataField="RoleText" HeaderText="Role" />
		<asp:ButtonColumn CommandName="Instruments" Text="Instruments" />
	</Columns>
</asp:DataGrid>
