<%@ Page Language="C#" Inherits="Welririx.Core.DetailPageSetup.DetailPageSetup" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
  <form id="DetailPageSetupForm" runat="server">
    <w:RadioButtonArray id="PageSetupOptionRadioButtonArray" runat="server">
      <asp:ListItem Value="1">Create a new page</asp:ListItem>
      <asp:ListItem Value="2">Edit the existing page</asp:ListItem>
      <asp:ListItem Value="3">Use an existing page</asp:ListItem>
      <asp:ListItem Value="4">Delete the page</asp:ListItem>
    </w:RadioButtonArray>
    <w:NavigationBar id="DetailPageSetupNavigationBar" runat="server">
      <w:Button id="btnNext" runat="server" Text="Next" />
      <w:Button id="btnClose" runat="server" Text="Close" />
    </w:NavigationBar>
  </form>
</body>
</html>
