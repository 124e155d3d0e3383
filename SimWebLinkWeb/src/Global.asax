<%@ Application Language="C#" Inherits="SimWebLinkWeb.Global" %>
