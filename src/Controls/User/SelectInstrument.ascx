<%@ Control Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.Controls.User.SelectInstrument" %>
<asp:DataGrid id="gridInstruments" AutoGenerateColumns="false" runat="server">
	<SelectedItemStyle Font-Bold="true" />
	<Columns>
		<asp:ButtonColumn CommandName="Select" Text="Select" />
		<asp:BoundColumn DataField="Address" HeaderText="Address" />
		<asp:BoundColumn DataField="Name" HeaderText="Instrument" />
		<asp:BoundColumn DataField="Port" HeaderText="Port" />
		<asp:BoundColumn DataField="LivePort" HeaderText="Live port" />
	</Columns>
</asp:DataGrid>
