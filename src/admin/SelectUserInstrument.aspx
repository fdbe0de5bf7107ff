<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.admin.SelectUserInstrument" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client - Select instruments</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<h3><asp:Label id="lblTitle" runat="server" /></h3>
		<asp:DataGrid id="gridInstruments" AutoGenerateColumns="false" runat="server">
			<Columns>
				<asp:TemplateColumn HeaderText="Assigned">
					<ItemTemplate>
						<asp:CheckBox id="chkSelected" Checked='<%# (bool) DataBinder.Eval(Container.DataItem, "Selected") %>' runat="server" />
					</ItemTemplate>
				</asp:TemplateColumn>
				<asp:BoundColumn DataField="Name" HeaderText="Instrument" />
			</Columns>
		</asp:DataGrid>
		<asp:ValidationSummary id="valSum" runat="server" />
		<asp:Button id="cmdSave" Text="Save" runat="server" />
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
