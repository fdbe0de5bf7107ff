<%@ Application Inherits="BrowserClientWeb.Global" %>
