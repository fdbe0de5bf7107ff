<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.admin.EditInstrument" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="BC" TagName="SelectInstrument" Src="~/Controls/User/SelectInstrument.ascx" %>
<html>
<head><title>Browser Client - Edit instrument</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<BC:SelectInstrument id="SelectInstrument" runat="server" />
		<asp:Panel id="pnlConfirm" Visible="false" runat="server">
			<table>
				<tr><td>Name:</td><td><asp:TextBox id="txtName" ReadOnly="true" runat="server" /></td></tr>
				<tr><td>Address:</td><td><asp:TextBox id="txtAddress" runat="server" />
					<asp:RequiredFieldValidator id="valAddressReq" ControlToValidate="txtAddress" ErrorMessage="The address is required" Text="*" runat="server" /></td></tr>
				<tr><td>Port:</td><td><asp:TextBox id="txtPort" runat="server" />
					<asp:RequiredFieldValidator id="valPortReq" ControlToValidate="txtPort" ErrorMessage="The port is required" Text="*" runat="server" />
					<asp:RangeValidator id="valPortRange" ControlToValidate="txtPort" Type="Integer" MinimumValue="1" MaximumValue="65535" ErrorMessage="The port must be a number from 1 to 65535" Text="*" runat="server" /></td></tr>
				<tr><td>Live port:</td><td><asp:TextBox id="txtLivePort" runat="server" />
					<asp:RequiredFieldValidator id="valLivePortReq" ControlToValidate="txtLivePort" ErrorMessage="The live port is required" Text="*" runat="server" />
					<asp:RangeValidator id="valLivePortRange" ControlToValidate="txtLivePort" Type="Integer" MinimumValue="1" MaximumValue="65535" ErrorMessage="The live port must be a number from 1 to 65535" Text="*" runat="server" /></td></tr>
			</table>
			<asp:ValidationSummary id="valSum" runat="server" />
			<asp:Button id="cmdUpdate" Text="Update" runat="server" />
		</asp:Panel>
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
