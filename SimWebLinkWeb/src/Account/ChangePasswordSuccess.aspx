<%@ Page Title="Změna hesla" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Account.ChangePasswordSuccess" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Změna hesla</h2>
    <p>Heslo bylo změněno.</p>
</asp:Content>
