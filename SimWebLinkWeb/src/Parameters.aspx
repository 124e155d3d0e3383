<%@ Page Title="Parametry" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Parameters" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Parametry schématu</h2>
    <asp:PlaceHolder ID="ph1" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Spustit měření" OnClick="Button1_Click" />
    <asp:Button ID="Button2" runat="server" Text="Zastavit měření" OnClick="Button2_Click" />
</asp:Content>
