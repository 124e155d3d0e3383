<%@ Page Title="O aplikaci" Language="C#" MasterPageFile="~/SiteMaster.Master" AutoEventWireup="true" Inherits="SimWebLinkWeb.About" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>O aplikaci</h2>
    <p>SimWebLink propojuje měřicí klienty Simulink s webem: nastavení parametrů, spuštění a zastavení měření, grafy a archiv naměřených dat.</p>
</asp:Content>
