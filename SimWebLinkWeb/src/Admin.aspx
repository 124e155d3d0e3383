<%@ Page Title="Administrace" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Admin" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Administrace</h2>
</asp:Content>
