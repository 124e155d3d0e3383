<%@ Page Title="Graf" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Graph" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Archivované měření</h2>
    <asp:Chart ID="Chart1" runat="server" />
</asp:Content>
