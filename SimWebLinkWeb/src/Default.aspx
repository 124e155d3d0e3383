<%@ Page Title="Klienti" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb._Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Připojení klienti</h2>
    <p>Počet připojených klientů: <%= GetClientCount() %></p>
    <%= GetClients() %>
    <asp:PlaceHolder ID="ph1" runat="server" />
</asp:Content>
