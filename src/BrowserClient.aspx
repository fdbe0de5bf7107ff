<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.BrowserClient" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<asp:Label id="lblMessage" ForeColor="Red" Visible="false" runat="server" />
		<object id="objBrowserClient" codebase="<asp:Literal id="codebaseValue" runat="server" />" width="100%" height="600"></object>
		<script type="text/javascript">
			// Hand the signed-in user's instrument list to the browser client
			objBrowserClient.Instruments = '<asp:Literal id="InstrList" runat="server" />';
		</script>
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
