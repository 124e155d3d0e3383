<%@ Page Title="Přihlášení" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Account.Login" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Přihlášení</h2>
    <p>Nemáte účet? <asp:HyperLink ID="RegisterHyperLink" runat="server" EnableViewState="false">Registrace</asp:HyperLink></p>
    <asp:Login ID="LoginUser" runat="server" EnableViewState="false" TitleText="" UserNameLabelText="Uživatelské jméno:"
        PasswordLabelText="Heslo:" RememberMeText="Zapamatovat přihlášení" LoginButtonText="Přihlásit"
        FailureText="Přihlášení se nezdařilo. Zkontrolujte jméno a heslo." />
</asp:Content>
