<%@ Page Title="Změna hesla" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Account.ChangePassword" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Změna hesla</h2>
    <%-- Mono ignores SuccessPageUrl: its success view's Continue button leads to ContinueDestinationPageUrl --%>
    <asp:ChangePassword ID="ChangeUserPassword" runat="server" EnableViewState="false" SuccessPageUrl="ChangePasswordSuccess.aspx"
        ContinueDestinationPageUrl="~/Account/ChangePasswordSuccess.aspx" SuccessTitleText="" SuccessText="Heslo bylo změněno." ContinueButtonText="Pokračovat"
        ChangePasswordTitleText="" PasswordLabelText="Současné heslo:" NewPasswordLabelText="Nové heslo:"
        ConfirmNewPasswordLabelText="Nové heslo znovu:" ChangePasswordButtonText="Změnit heslo" CancelButtonText="Zrušit"
        ChangePasswordFailureText="Změna hesla se nezdařila." />
</asp:Content>
