<%@ Page Title="Měření" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Measure" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Měření</h2>
    <asp:Chart ID="Chart1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Archivovat" OnClick="Button1_Click" />
</asp:Content>
