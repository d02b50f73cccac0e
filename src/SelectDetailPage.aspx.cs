/*
 * Declares the controls of the page that lists existing detail pages: a grid with key, name,
 * display formula name, display order and class name columns, and a navigation bar. Page_Load does
 * nothing.
 */
namespace Welririx.Core.DetailPageSetup
{
  using System;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Controls;

  public class SelectDetailPage : Welririx.UI.Web.Controls.Page
  {
    #region Web Form Designer generated code
    /// <summary>
    /// The field name matches the control id from which SelectDetailPageApplet reads the grid
    /// state.
    /// </summary>
    protected Welririx.UI.Web.Controls.Grid SelectDetailPageGrid;
    protected Welririx.UI.Web.Controls.GridColumn gcKey;
    protected Welririx.UI.Web.Controls.GridColumn dispName;
    protected Welririx.UI.Web.Controls.GridColumn dcDisplayFormulaName;
    protected Welririx.UI.Web.Controls.GridColumn gcDisplayOrder;
    protected Welririx.UI.Web.Controls.GridColumn gcClassName;
    protected Welririx.UI.Web.Controls.NavigationBar PageNavBar;
    #endregion

    protected void Page_Load(object sender, System.EventArgs e)
    {

    }
  }
}
