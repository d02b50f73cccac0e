/*
 * Lets the user pick an existing detail page for a moniker in a modal window. InitView saves the
 * moniker and registers a "<moniker>Collection" component under the id "DetailPage". InitialLoad
 * loads that collection, filtered to rows whose class name is not "null". OnSelect and
 * OnGridSelect both close the window through SelectRowAndCloseWindow. It returns the first
 * selected row's class name, split at its last dot, together with the selected key.
 */
namespace Welririx.Core.DetailPageSetup
{
  using System;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Events;
  using Welririx.UI.Web.Controls;
  using Welririx.Core.Business;
  using Welririx.Core.Data;

  public class SelectDetailPageApplet : ChildVisualApplet
  {
    private string Moniker
    {
      get { return this.GetStateValue<string>("Moniker"); }
      set { this.SaveStateValue("Moniker", value); }
    }

    private string MonikerCollection
    {
      get { return this.GetStateValue<string>("MonikerCollection"); }
      set { this.SaveStateValue("MonikerCollection", value); }
    }

    protected override string PageUrl
    {
      get { return this.PagePath + "/SelectDetailPage.aspx"; }
    }

    protected override Result SetDefaultValues()
    {
      return base.SetDefaultValues();
    }

    #region InitView
    /// <summary>
    /// Method called to initialize the applet.
    /// </summary>
    public override Result InitView(object moniker)
    {
      // A null moniker throws here.
      this.Moniker = moniker.ToString();
      this.MonikerCollection = moniker.ToString() + "Collection";
      // Registering under "DetailPage" lets InitialLoad fetch the collection by that id.
      this.CompList.Add(this.MonikerCollection, "DetailPage");

      return OpenModalWindow(this.PageUrl, 700, 361, base.LoadLocalString("Title"));
    }
    #endregion

    #region InitialLoad
    protected override Result InitialLoad()
    {
      Result resInitialLoad = base.InitialLoad();

      Welririx.Core.Business.IComponentCollection collection = this.CompList.GetByID("DetailPage") as Welririx.Core.Business.IComponentCollection;

      string moniker = this.Moniker;
      // Schema is the moniker without its last segment and without its "Welririx." prefix,
      // e.g. "Welririx.S.T" gives "S".
      string agencySchema = moniker.Substring(0, moniker.LastIndexOf(".")).Substring(9);
      // The base object is the last segment, e.g. "Welririx.S.T" gives "T".
      string baseObject = moniker.Substring(moniker.LastIndexOf(".") + 1);

      DBOperativeCollection opCollection = new DBOperativeCollection();
      // The filter keeps rows in schema S whose "T.ClassName" is not equal to "null".
      opCollection.Add(new IDOperativeByCommonID(agencySchema, baseObject + ".ClassName", ComparisonOperator.NotEqual, "null"));

      // Only the collection load result is returned; the result of the base InitialLoad is
      // overwritten.
      resInitialLoad = collection.Load(opCollection);

      return resInitialLoad;
    }
    #endregion

    #region OnGridSelect
    public Result OnGridSelect()
    {
      return SelectRowAndCloseWindow();
    }
    #endregion

    #region OnSelect
    /// <summary>
    /// This method called when user clicks on Select Page button
    /// </summary>
    public Result OnSelect()
    {
      return SelectRowAndCloseWindow();
    }

    private Result SelectRowAndCloseWindow()
    {
      // With no selected row, the window closes with {"", "", 1}, which OnDetailPage_Closed
      // ignores.
      object[] values = new object[] { string.Empty, string.Empty, 1 };

      // Get Grid object from Grid State object
      GridState gridState = (GridState)this.GetControlValue("SelectDetailPageGrid");
      if(gridState.SelectedRows.Count > 0) {
        string className = gridState.SelectedRows[0].Cells["ClassName"].Value.ToString();
        if (className.Length>0)
        {
          // "A.B.C" splits into "A.B" and "C". A class name with no dot makes LastIndexOf return
          // -1, and Substring throws.
          values[0] = className.Substring(0, className.LastIndexOf("."));
          values[1] = className.Substring(className.LastIndexOf(".") + 1);
        }
        // The selected key replaces the default 1 only when a row is selected.
        values[2] = gridState.SelectedKey;
      }
      return this.CloseModalView(values);
    }
    #endregion

    #region Cleanup state settings.
    /// <summary>
    /// The base cleanup runs first, then both keys set in InitView are cleared.
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();
      this.ClearStateValue("Moniker");
      this.ClearStateValue("MonikerCollection");
    }
    #endregion
  }
}
