<%@ Page Title="Registrace" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.Account.Register" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Registrace</h2>
    <asp:CreateUserWizard ID="RegisterUser" runat="server" EnableViewState="false" OnCreatedUser="RegisterUser_CreatedUser"
        UserNameLabelText="Uživatelské jméno:" PasswordLabelText="Heslo:" ConfirmPasswordLabelText="Heslo znovu:"
        EmailLabelText="E-mail:" CreateUserButtonText="Vytvořit účet" ConfirmPasswordCompareErrorMessage="Hesla se neshodují.">
        <WizardSteps>
            <asp:CreateUserWizardStep ID="RegisterUserWizardStep" runat="server" Title="Nový účet" />
            <asp:CompleteWizardStep runat="server" />
        </WizardSteps>
    </asp:CreateUserWizard>
</asp:Content>
