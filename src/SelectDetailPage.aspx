<%@ Page Language="C#" Inherits="Welririx.Core.DetailPageSetup.SelectDetailPage" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx" %>
<html>
<body>
  <w:Grid id="SelectDetailPageGrid" runat="server">
    <w:GridColumn id="gcKey" runat="server" Text="Key" />
    <w:GridColumn id="dispName" runat="server" Text="Name" />
    <w:GridColumn id="dcDisplayFormulaName" runat="server" Text="Display Formula" />
    <w:GridColumn id="gcDisplayOrder" runat="server" Text="Display Order" />
    <w:GridColumn id="gcClassName" runat="server" Text="Class Name" />
  </w:Grid>
  <w:NavigationBar id="PageNavBar" runat="server" />
</body>
</html>
