<%@ Page Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.ChangePassword" %>
<%@ Register TagPrefix="BC" TagName="SiteHeader" Src="~/Controls/User/SiteHeader.ascx" %>
<%@ Register TagPrefix="BC" TagName="Navigator" Src="~/Controls/User/Navigator.ascx" %>
<%@ Register TagPrefix="BC" TagName="SiteFooter" Src="~/Controls/User/SiteFooter.ascx" %>
<html>
<head><title>Browser Client - Change password</title></head>
<body>
	<form id="FormMain" runat="server">
		<BC:SiteHeader id="SiteHeader" runat="server" />
		<BC:Navigator id="Navigator" runat="server" />
		<table>
			<tr><td>Old password:</td><td><asp:TextBox id="txtOldPassword" TextMode="Password" runat="server" />
				<asp:RequiredFieldValidator id="valOldPasswordReq" ControlToValidate="txtOldPassword" ErrorMessage="The old password is required" Text="*" runat="server" />
				<asp:CustomValidator id="valOldPasswordValid" ControlToValidate="txtOldPassword" ErrorMessage="The old password is not correct" Text="*" runat="server" /></td></tr>
			<tr><td>New password:</td><td><asp:TextBox id="txtNewPassword" TextMode="Password" runat="server" />
				<asp:RequiredFieldValidator id="valNewPasswordReq" ControlToValidate="txtNewPassword" ErrorMessage="The new password is required" Text="*" runat="server" /></td></tr>
			<tr><td>Confirm password:</td><td><asp:TextBox id="txtConfirmPassword" TextMode="Password" runat="server" />
				<asp:RequiredFieldValidator id="valConfirmPassword" ControlToValidate="txtConfirmPassword" ErrorMessage="Confirm the new password" Text="*" runat="server" />
				<asp:CustomValidator id="valNewPasswordsSame" ControlToValidate="txtConfirmPassword" ErrorMessage="The new and confirmed passwords do not match" Text="*" runat="server" /></td></tr>
		</table>
		<asp:ValidationSummary id="valSum" runat="server" />
		<asp:Button id="pbSubmit" Text="Change password" runat="server" />
		<asp:Label id="lblStatus" runat="server" />
		<BC:SiteFooter id="SiteFooter" runat="server" />
	</form>
</body>
</html>
