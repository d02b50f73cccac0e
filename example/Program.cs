/*
 * Runs the detail page setup dialog against an in-memory host and prints what happens for each of
 * its four options. Main stores three detail page records and builds one unsaved page, then calls
 * OpenAndNext for each case. OpenAndNext opens the setup applet, sets the option, presses Next and
 * prints only the requests and message boxes that step added. A request stands for an applet that
 * no loaded assembly holds. The example answers the wizard's request by calling its Closed
 * handler, and answers option 3 by choosing a row in the select applet that opens.
 */
namespace Welririx.Example
{
  using System;
  using System.Linq;
  using Welririx.Core.Business;
  using Welririx.Core.DetailPageSetup;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Controls;

  /// <summary>
  /// Does the host's part: stores detail page records, opens the setup dialog, picks each option and
  /// answers what the dialogs ask of the host.
  /// </summary>
  public static class Program
  {
    private const string Moniker = "Welririx.Agency.DetailPage";
    private static readonly AppletHost Host = new AppletHost();

    public static void Main()
    {
      Host.Records.Add(new Component(Moniker, 1) { { "ClassName", "Agency.Pages.ClientPage" }, { "Description", "Client" } });
      Host.Records.Add(new Component(Moniker, 2) { { "ClassName", "Agency.Pages.PolicyPage" }, { "Description", "Policy" } });
      // Record 3 holds the text "null" rather than an empty class name; the tests expect a record
      // like this to be left out of the select list.
      Host.Records.Add(new Component(Moniker, 3) { { "ClassName", "null" }, { "Description", "Unset" } });
      // The new page is never added to Records, and its empty class name makes the dialog
      // preselect option 1.
      Component newPage = new Component(Moniker, 4) { { "ClassName", string.Empty }, { "Description", "Claim" } };

      DetailPageSetupApplet setup = OpenAndNext(newPage, "1");
      Request wizard = Host.Requests.Last();
      Console.WriteLine("  the wizard closes with Agency.Pages, ClaimPage");
      // Calling the recorded handler plays the wizard's answer, and the setup is expected to close
      // with the two parts joined as "Agency.Pages.ClaimPage".
      wizard.Closed("Agency.Pages", "ClaimPage");
      Closed(setup);

      OpenAndNext(Host.Records[0], "2");
      OpenAndNext(newPage, "2");

      setup = OpenAndNext(newPage, "3");
      VisualApplet select = Host.Applets.Last();
      Console.WriteLine("  select window: " + string.Join(", ", select.Window));
      Component[] rows = ((ComponentCollection)select.CompList.GetByID("DetailPage")).Items.ToArray();
      Console.WriteLine("  rows listed: " + string.Join("; ", rows.Select(row => row.PrimaryKey + " " + row["ClassName"])));
      Console.WriteLine("  the user selects row " + rows[1].PrimaryKey);
      // The select applet takes the chosen row from this grid value, so the value is set before
      // OnSelect.
      select.SetControlValue("SelectDetailPageGrid", new GridState(rows[1]));
      ((SelectDetailPageApplet)select).OnSelect();
      Closed(select);
      Closed(setup);

      // The class name of a stored record is expected to come back unmarked, while page 5, whose
      // class no stored record uses, is marked for delete.
      Closed(OpenAndNext(Host.Records[0], "4"));
      Closed(OpenAndNext(new Component(Moniker, 5) { { "ClassName", "Agency.Pages.OldPage" }, { "Description", "Old" } }, "4"));
    }

    private static DetailPageSetupApplet OpenAndNext(Component detailPage, string option)
    {
      Console.WriteLine("Detail page {0} ({1}):", detailPage.PrimaryKey, detailPage["ClassName"]);
      Host.Open(typeof(DetailPageSetupApplet).FullName, new AppletDelegate { Moniker = "Welririx.Agency.Client" }, detailPage, "Welririx.Agency.Policy");
      DetailPageSetupApplet setup = (DetailPageSetupApplet)Host.Applets.Last();
      Console.WriteLine("  window: " + string.Join(", ", setup.Window));
      Console.WriteLine("  option {0} preselected; Next on option {1}", setup.GetControlValue("PageSetupOptionRadioButtonArray"), option);
      // The counts are taken before Next, so the loops below print only what this step added.
      int requests = Host.Requests.Count;
      int messages = Host.Messages.Count;
      setup.SetControlValue("PageSetupOptionRadioButtonArray", option);
      setup.OnNext();
      foreach (Request request in Host.Requests.Skip(requests))
      {
        Console.WriteLine("  asks the host for {0} with {1}", request.Name, string.Join(", ", request.Arguments));
      }
      foreach (string message in Host.Messages.Skip(messages))
      {
        Console.WriteLine("  message box: " + message);
      }
      return setup;
    }

    private static void Closed(VisualApplet applet)
    {
      Console.WriteLine("  {0} closed with [{1}]", applet.GetType().Name, string.Join(", ", applet.ClosedWith));
    }
  }
}
