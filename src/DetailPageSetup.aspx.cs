/*
 * Declares the controls of the detail page setup dialog: a form, a navigation bar, Next and Close
 * buttons, and a radio button array for choosing what to do with the page. Page_Load does nothing.
 */
namespace Welririx.Core.DetailPageSetup
{
  using System;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Controls;
  using Welririx.UI.Web.Events;
  using Welririx.Core.Business;

  public class DetailPageSetup : Welririx.UI.Web.Controls.Page
  {
    #region Web Form Designer generated code

    protected System.Web.UI.HtmlControls.HtmlForm DetailPageSetupForm;
    protected Welririx.UI.Web.Controls.NavigationBar DetailPageSetupNavigationBar;
    protected Welririx.UI.Web.Controls.Button btnNext;
    protected Welririx.UI.Web.Controls.Button btnClose;
    /// <summary>
    /// The field name matches the control id that DetailPageSetupApplet uses to set and read the
    /// selected option.
    /// </summary>
    protected Welririx.UI.Web.Controls.RadioButtonArray PageSetupOptionRadioButtonArray;

    #endregion
    protected void Page_Load(object sender, System.EventArgs e)
    {

    }

  }
}
