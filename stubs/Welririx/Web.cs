// Stand-in of the product's web application framework: the host that opens applets by name and
// keeps what they ask of it, the applets' base classes and the page controls.
namespace Welririx.UI.Web.Events
{
  using Welririx.Core;

  public delegate Result EventDelegate(params object[] values);
}

namespace Welririx.UI.Web
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Resources;
  using Welririx.Core;
  using Welririx.Core.Business;
  using Welririx.UI.Web.Events;

  /// <summary>
  /// An applet's opener: the moniker it works on and its handler for the applet's closing.
  /// </summary>
  public class AppletDelegate
  {
    public string Moniker { get; set; }
    public EventDelegate Closed { get; set; }
  }

  /// <summary>
  /// An applet that no loaded assembly holds, left for the host's side to answer.
  /// </summary>
  public class Request
  {
    public string Name { get; set; }
    public EventDelegate Closed { get; set; }
    public object[] Arguments { get; set; }
  }

  public class AppletHost
  {
    public AppletHost()
    {
      this.Records = new List<Component>();
      this.Applets = new List<VisualApplet>();
      this.Requests = new List<Request>();
      this.Messages = new List<string>();
      this.Errors = new List<Exception>();
    }

    public List<Component> Records { get; private set; }
    public List<VisualApplet> Applets { get; private set; }
    public List<Request> Requests { get; private set; }
    public List<string> Messages { get; private set; }
    public List<Exception> Errors { get; private set; }

    public Result Open(string name, AppletDelegate opener, params object[] arguments)
    {
      Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(name)).FirstOrDefault(found => found != null);
      if (type == null)
      {
        this.Requests.Add(new Request { Name = name, Closed = opener.Closed, Arguments = arguments });
        return Result.Success;
      }
      VisualApplet applet = (VisualApplet)Activator.CreateInstance(type);
      applet.Host = this;
      applet.ParentDelegate = opener;
      this.Applets.Add(applet);
      return (Result)type.GetMethods().Single(method => method.Name == "InitView" && method.GetParameters().Length == arguments.Length).Invoke(applet, arguments);
    }

    public object NewComponent(string moniker)
    {
      if (moniker.EndsWith("Collection", StringComparison.Ordinal))
      {
        return new ComponentCollection(moniker.Substring(0, moniker.Length - "Collection".Length), this.Records);
      }
      return new Component(moniker, null);
    }
  }

  public class ComponentList
  {
    private readonly VisualApplet applet;
    private readonly Dictionary<string, object> components = new Dictionary<string, object>();

    internal ComponentList(VisualApplet applet)
    {
      this.applet = applet;
    }

    public void Add(string moniker, string id)
    {
      this.components[id] = this.applet.Host.NewComponent(moniker);
    }

    public object GetByID(string id)
    {
      return this.components[id];
    }
  }

  public abstract class VisualApplet
  {
    private readonly Dictionary<string, object> controlValues = new Dictionary<string, object>();

    protected VisualApplet()
    {
      this.State = new Dictionary<string, object>();
      this.CompList = new ComponentList(this);
    }

    public AppletHost Host { get; internal set; }
    public AppletDelegate ParentDelegate { get; internal set; }
    public Dictionary<string, object> State { get; private set; }
    public ComponentList CompList { get; private set; }

    /// <summary>
    /// The modal window the applet opened: url, width, height and title.
    /// </summary>
    public object[] Window { get; private set; }

    public object[] ClosedWith { get; private set; }

    protected abstract string PageUrl { get; }

    /// <summary>
    /// The application folder that the views are served from.
    /// </summary>
    protected string PagePath
    {
      get { return "~"; }
    }

    /// <summary>
    /// No sign-in in the stand-in.
    /// </summary>
    protected object CurrentUser
    {
      get { return null; }
    }

    public virtual Result InitView(object value)
    {
      return Result.Success;
    }

    public object GetControlValue(string name)
    {
      object value;
      this.controlValues.TryGetValue(name, out value);
      return value;
    }

    public Result SetControlValue(string id, object value)
    {
      this.controlValues[id] = value;
      return Result.Success;
    }

    protected string GetDecoratedName(string id)
    {
      return id;
    }

    protected virtual Result SetDefaultValues()
    {
      return Result.Success;
    }

    protected virtual Result InitialLoad()
    {
      return Result.Success;
    }

    protected virtual void CleanUpStateSettings()
    {
    }

    protected T GetStateValue<T>(string key)
    {
      object value;
      return this.State.TryGetValue(key, out value) ? (T)value : default(T);
    }

    protected void SaveStateValue(string key, object value)
    {
      this.State[key] = value;
    }

    protected void ClearStateValue(string key)
    {
      this.State.Remove(key);
    }

    protected Result OpenModalWindow(string url, int width, int height, string title)
    {
      this.Window = new object[] { url, width, height, title };
      Result res = this.SetDefaultValues();
      return res.IsSuccess ? this.InitialLoad() : res;
    }

    protected Result CloseModalView(object[] values)
    {
      Result res = this.ParentDelegate.Closed == null ? Result.Success : this.ParentDelegate.Closed(values);
      this.ClosedWith = values;
      this.CleanUpStateSettings();
      return res;
    }

    protected string LoadLocalString(string name)
    {
      return new ResourceManager(this.GetType()).GetString(name);
    }

    protected Result OpenMessageBox(string message)
    {
      this.Host.Messages.Add(message);
      return Result.Success;
    }

    protected void OpenErrorBox(Exception exception)
    {
      this.Host.Errors.Add(exception);
    }

    protected Result CallChildApplet(string name, EventDelegate closed, params object[] arguments)
    {
      return this.Host.Open(name, new AppletDelegate { Closed = closed }, arguments);
    }

    protected object NewComponent(string moniker, object user)
    {
      return this.Host.NewComponent(moniker);
    }
  }

  public abstract class ChildVisualApplet : VisualApplet
  {
  }
}

namespace Welririx.UI.Web.Controls
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Web.UI.WebControls;
  using Welririx.Core.Business;

  public class Page : System.Web.UI.Page
  {
  }

  public class Grid : Panel
  {
  }

  public class GridColumn : Label
  {
  }

  public class NavigationBar : Panel
  {
  }

  public class Button : System.Web.UI.WebControls.Button
  {
  }

  public class RadioButtonArray : RadioButtonList
  {
  }

  /// <summary>
  /// The rows a user selected in a grid, built from the records that it lists.
  /// </summary>
  public class GridState
  {
    public GridState(params Component[] selected)
    {
      this.SelectedRows = selected.Select(record => new GridRow(record)).ToList();
      this.SelectedKey = selected.Select(record => record.PrimaryKey).FirstOrDefault();
    }

    public List<GridRow> SelectedRows { get; private set; }
    public object SelectedKey { get; private set; }
  }

  public class GridRow
  {
    public GridRow(Component record)
    {
      this.Cells = record.ToDictionary(cell => cell.Key);
    }

    /// <summary>
    /// Each cell by its column's name: the name and the value.
    /// </summary>
    public Dictionary<string, KeyValuePair<string, object>> Cells { get; private set; }
  }
}
