<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.admin.DeleteInstrument" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<%@ Register TagPrefix="BC" TagName="SelectInstrument" Src="~/Controls/User/SelectInstrument.ascx" %>
<html>
<head><title>Browser Client - Delete instrument</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<BC:SelectInstrument id="SelectInstrument" runat="server" />
		<asp:Panel id="pnlConfirm" Visible="false" runat="server">
			<asp:Label id="lblConfirm" runat="server" />
			<asp:Button id="cmdYes" Text="Yes" runat="server" />
			<asp:Button id="cmdNo" Text="No" runat="server" />
		</asp:Panel>
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
