/*
 * Runs a modal dialog for setting up the detail page of a component. InitView reads the
 * component's class name, description, moniker and primary key, saves them in applet state and
 * opens the dialog. InitialLoad then preselects a radio button from the saved option. OnNext reads
 * the option the user chose and hands off to a create, edit, select or delete routine, which
 * either calls a child applet or closes the dialog with result values. OnDetailPage_Closed takes
 * values back from child applets and closes this dialog. CleanUpStateSettings removes the state
 * keys that InitView set.
 */
namespace Welririx.Core.DetailPageSetup
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Resources;
  using System.Web;
  using System.Web.SessionState;

  using Welririx.UI.Web;
  using Welririx.UI.Web.Events;
  using Welririx.UI.Web.Controls;

  using Welririx.Core.Business;
  using Welririx.Core.Data;

  [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "Disable because of auto-generated code.")]
  public class DetailPageSetupApplet : ChildVisualApplet
  {
    /// <summary>
    /// InitialLoad uses this id as it is to set the radio selection, and OnNext uses its decorated
    /// form to read the selection back.
    /// </summary>
    private const string PageSetupOptionRadioButtonArrayId = "PageSetupOptionRadioButtonArray";

    /// <summary>
    /// The numbers are the radio button values as strings. InitialLoad writes the int as text and
    /// OnNext parses it back, so they must match the radio array's values.
    /// </summary>
    private enum PageSetupOption
    {
      CreateNew = 1,
      EditExisting = 2,
      UseExisting = 3,
      Delete = 4
    }

    #region Private members
    /// <summary>
    /// Each of these properties lives in applet state under a string key, and CleanUpStateSettings
    /// clears it by that same key.
    /// </summary>
    private string LinkToMoniker
    {
      get { return this.GetStateValue<string>("LinkToMoniker"); }
      set { this.SaveStateValue("LinkToMoniker", value); }
    }

    private string ClassName
    {
      get { return this.GetStateValue<string>("ClassName"); }
      set { this.SaveStateValue("ClassName", value); }
    }

    private string Description
    {
      get { return this.GetStateValue<string>("Description"); }
      set { this.SaveStateValue("Description", value); }
    }

    private string Moniker
    {
      get { return this.GetStateValue<string>("Moniker"); }
      set { this.SaveStateValue("Moniker", value); }
    }

    /// <summary>
    /// This value is stored under "PageSetupOption", not under the property name.
    /// </summary>
    private PageSetupOption PageSelection
    {
      get { return this.GetStateValue<PageSetupOption>("PageSetupOption"); }
      set { this.SaveStateValue("PageSetupOption", value); }
    }

    private object DetailPrimaryKey
    {
      get { return this.GetStateValue<object>("DetailPrimaryKey"); }
      set { this.SaveStateValue("DetailPrimaryKey", value); }
    }

    protected override string PageUrl
    {
      get { return this.PagePath + "/DetailPageSetup.aspx"; }
    }
    #endregion

    #region InitView
    /// <summary>
    /// Any failure is caught, returned as a Fatal Result with code 1001 and shown in an error box.
    /// Examples are detailPage not being an IComponent (an invalid cast) or a property returning
    /// null (ToString on null).
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031", Justification = "Base method expects any particular exception.")]
    public Result InitView(object detailPage, string linkToMoniker)
    {
      Result resInitView = Result.Success;
      try
      {
        Welririx.Core.Business.IComponent comp = (Welririx.Core.Business.IComponent)detailPage;
        string className = comp.GetProperty("ClassName").ToString();
        string description = comp.GetProperty("Description").ToString();

        // A non-empty class name means a page is already defined, so the dialog opens with Edit
        // preselected; an empty one leaves Create.
        PageSetupOption option = PageSetupOption.CreateNew;
        if (className.Length > 0)
        {
          option = PageSetupOption.EditExisting;
        }

        this.LinkToMoniker = linkToMoniker;
        this.Moniker = comp.MonikerName;
        this.PageSelection = option;
        this.ClassName = className;
        this.Description = description;
        this.DetailPrimaryKey = comp.PrimaryKey;

        // The Result of opening the 320 by 236 window becomes InitView's result.
        resInitView = this.OpenModalWindow(this.PageUrl, 320, 236, base.LoadLocalString("Title"));
      }
      catch (Exception exInitView)
      {
        resInitView = new Result(this, 1001L, ResultSeverity.Fatal, base.LoadLocalString("LoadError"), exInitView);
        base.OpenErrorBox(exInitView);
      }
      return resInitView;
    }
    #endregion

    #region Initial Load
    protected override Result InitialLoad()
    {
      // For EditExisting, "2" is written. The base InitialLoad runs only if setting the control
      // succeeded.
      Result res = this.SetControlValue(PageSetupOptionRadioButtonArrayId, ((int)this.PageSelection).ToString());

      if (res.IsSuccess)
      {
        res = base.InitialLoad();
      }

      return res;
    }
    #endregion

    #region OnNext
    [SuppressMessageAttribute("Microsoft.Design", "CA1031", Justification = "I needed a catch-all exception handler.")]
    public Result OnNext()
    {
      Result res = Result.Success;
      
      this.GetPath();

      // A value of "3" gives UseExisting. A non-numeric value throws FormatException. A number
      // outside 1 to 4 matches no case, so Success is returned with nothing done.
      PageSetupOption selectedOption = (PageSetupOption)int.Parse((string)this.GetControlValue(this.GetDecoratedName(PageSetupOptionRadioButtonArrayId)));

      switch (selectedOption)
      {
        case PageSetupOption.CreateNew:
          res = this.CreateNewPage();
          break;
        case PageSetupOption.EditExisting:
          res = this.EditExistingPage();
          break;
        case PageSetupOption.UseExisting:
          res = this.UseExistingPage();
          break;
        case PageSetupOption.Delete:
          res = this.DeletePage();
          break;
      }

      return res;
    }
    #endregion

    #region Create New Page
    private Result CreateNewPage()
    {
      string path = this.GetPath();
      
      // The wizard reports back through OnDetailPage_Closed. It receives the localized title, the
      // link moniker, the parent's moniker and the folder path from GetPath.
      return CallChildApplet("Welririx.Core.AgencyUtils.CreateDetailPageWizard", new EventDelegate(this.OnDetailPage_Closed),
          base.LoadLocalString("CreatePage"),
          this.LinkToMoniker,
          this.ParentDelegate.Moniker,
          path
        );
    }
    #endregion

    #region Edit Existing Page
    private Result EditExistingPage()
    {
      Result resEdit = Result.Success;

      // No callback is passed to the editor. An undefined page only gets a message box.
      if (this.ClassName.Length > 0)
      {
        resEdit = base.CallChildApplet("Welririx.Content.Editor.PageEditorApplet", null, false, this.ClassName, base.LoadLocalString("EditPage"), this.Description);
      }
      else
      {
        resEdit = base.OpenMessageBox(base.LoadLocalString("DetailPageNotDefined"));
      }
      return resEdit;
    }
    #endregion

    #region Use Existing Page
    private Result UseExistingPage()
    {
      // SelectDetailPageApplet gets this moniker, and its close values come back to
      // OnDetailPage_Closed.
      return base.CallChildApplet("Welririx.Core.DetailPageSetup.SelectDetailPageApplet", 
        new EventDelegate(OnDetailPage_Closed),
        this.Moniker);
    }
    #endregion

    #region Delete
    [SuppressMessageAttribute("Microsoft.Design", "CA1031", Justification = "I needed a catch-all exception handler.")]
    private Result DeletePage()
    {
      Result res = Result.Success;

      try
      {
        if (this.ClassName.Length > 0)
        {
          // There are two result layouts. A page not in use closes with {"", "delete", ClassName};
          // a page still in use closes with {ClassName, "", ""}.
          object[] values = new object[] { string.Empty, string.Empty, string.Empty };
          if (!IsPageInUse(DetailPrimaryKey))
          {
            values[1] = "delete";
            values[2] = this.ClassName;
          }
          else
          {
            values[0] = this.ClassName;
          }

          res = this.CloseModalView(values);
        }
        else
        {
          res = base.OpenMessageBox(base.LoadLocalString("DetailPageNotDefined"));
        }
      }
      catch (Exception ex)
      {
        // Failures become an Error Result with code -1. Unlike InitView, no error box is shown.
        res = new Result(-1L, ResultSeverity.Error, ex);
      }

      return res;
    }
    #endregion

    #region On Detail Page Closed
    /// <summary>
    /// SelectDetailPageApplet sends {prefix, last segment, key}. The first two are joined with a
    /// dot, e.g. "A.B" and "C" give "A.B.C". If either is empty, for instance when no row was
    /// selected, the dialog stays open and Success is returned.
    /// </summary>
    public Result OnDetailPage_Closed(params object[] values)
    {
      // The second close value is always 1. The first is filled in only when a name was returned.
      object[] closeValues = new object[] { string.Empty, 1 };

      if (values.Length > 0 && values[0].ToString().Length > 0 && values[1].ToString().Length > 0)
      {
        closeValues[0] = values[0].ToString() + "." + values[1].ToString();
        this.CloseModalView(closeValues);
      }

      return Result.Success;
    }
    #endregion

    #region GetPath
    /// <summary>
    /// Builds a folder-like path from the moniker, e.g. "Welririx.X.Y" gives ".X/".
    /// </summary>
    private string GetPath()
    {
      string path = this.Moniker;
      
      if (path.ToLower().StartsWith("welririx.", StringComparison.OrdinalIgnoreCase))
      {
        // Removes the eight characters of "Welririx", leaving the dot after the prefix in place.
        path = path.Substring(8);
      }
      
      // "Welririx.Y" gives "" here and then "/". A moniker with no dot makes LastIndexOf return
      // -1, and Substring throws.
      path = path.Substring(0, path.LastIndexOf("."));

      // A slash is appended only if it is missing, so the result always ends in "/".
      if (!path.EndsWith("/", StringComparison.Ordinal))
      {
        path = path + "/";
      }

      return path;
    }
    #endregion

    #region IsPageInUse
    private bool IsPageInUse(object primaryKey)
    {
      Result resLoadCollection = Result.Success;
      bool pageInUse = false;

      // The component name is the moniker plus "Collection", loaded by the detail primary key. If
      // the component is not a collection, the as cast yields null and the next line throws;
      // DeletePage catches that.
      Welririx.Core.Business.IComponentCollection collection = base.NewComponent(this.Moniker + "Collection",base.CurrentUser) as Welririx.Core.Business.IComponentCollection;
      collection.PrimaryKey = primaryKey;

      resLoadCollection = collection.Load();
      
      // The page counts as in use only when the load succeeds and finds rows. A failed load counts
      // as not in use.
      if (resLoadCollection.IsSuccess && !resLoadCollection.IsNoDataFound)
      {
        pageInUse = true;
      }

      return pageInUse;
    }
    #endregion

    #region CleanUpStateSettings
    /// <summary>
    /// The base cleanup runs first, then every key that InitView saved is cleared.
    /// </summary>
    protected override void CleanUpStateSettings()
    {
      base.CleanUpStateSettings();

      this.ClearStateValue("Moniker");
      this.ClearStateValue("PageSetupOption");
      this.ClearStateValue("ClassName");
      this.ClearStateValue("Description");
      this.ClearStateValue("DetailPrimaryKey");
      this.ClearStateValue("LinkToMoniker");
    }
    #endregion
  }
}
