<%@ Control Language="C#" AutoEventWireup="false" Inherits="BrowserClientWeb.Controls.User.SiteFooter" %>
<hr />
<div>Browser Client Web</div>
