/*
 * Drives the detail page setup and select applets through an in-memory AppletHost and checks what
 * each option leads to. Each test gets a fresh host that stores a page with a class name and one
 * whose class name is the text "null". Open passes a page and a link moniker to the applet's
 * two-argument InitView, and OpenAndNext also picks an option and presses Next. The host records
 * applets it cannot find as Requests, so tests check their names and arguments and play their
 * answers by calling Closed.
 */
namespace Welririx.Core.DetailPageSetup.Tests
{
  using System;
  using System.Linq;
  using Welririx.Core.Business;
  using Welririx.UI.Web;
  using Welririx.UI.Web.Controls;
  using Xunit;

  public class AppletTests
  {
    private const string Options = "PageSetupOptionRadioButtonArray";
    private readonly AppletHost host = new AppletHost();

    public AppletTests()
    {
      this.host.Records.Add(Page(1, "Agency.Pages.ClientPage"));
      this.host.Records.Add(Page(2, "null"));
    }

    [Fact]
    public void OpenShowsTheDialogWithTheExistingPageSelected()
    {
      DetailPageSetupApplet setup = this.Open(this.host.Records[0]);
      // The window is PagePath "~" joined with the view's name, and a stored page that has a class
      // name gets option 2 preselected.
      Assert.Equal(new object[] { "~/DetailPageSetup.aspx", 320, 236, "Detail Page Setup" }, setup.Window);
      Assert.Equal("2", setup.GetControlValue(Options));
    }

    [Fact]
    public void OpenOnWhatIsNotAComponentFailsWithAnErrorBox()
    {
      // A string in place of a component reaches InitView, which is expected to put the failed
      // cast in an error box and return a fatal result with code 1001.
      Result res = this.host.Open(typeof(DetailPageSetupApplet).FullName, new AppletDelegate(), "page", "link");
      Assert.Equal(ResultSeverity.Fatal, res.Severity);
      Assert.Equal(1001L, res.Code);
      Assert.Equal("The detail page setup could not be loaded.", res.Message);
      Assert.IsType<InvalidCastException>(Assert.Single(this.host.Errors));
    }

    [Fact]
    public void CreateNewAsksForTheWizardAndClosesWithItsPage()
    {
      DetailPageSetupApplet setup = this.Open(Page(3, string.Empty));
      Assert.Equal("1", setup.GetControlValue(Options));
      setup.OnNext();
      Request wizard = Assert.Single(this.host.Requests);
      Assert.Equal("Welririx.Core.AgencyUtils.CreateDetailPageWizard", wizard.Name);
      // The link moniker and the opener's moniker given in Open come back among the wizard's
      // arguments.
      Assert.Equal(new object[] { "Create Detail Page", "Welririx.Agency.Policy", "Welririx.Agency.Client", ".Agency/" }, wizard.Arguments);
      wizard.Closed("Agency.Pages", "NewPage");
      // The answer's namespace and class name are joined with a dot, and the applet's state is
      // expected to be cleared on closing.
      Assert.Equal(new object[] { "Agency.Pages.NewPage", 1 }, setup.ClosedWith);
      Assert.Empty(setup.State);
    }

    [Fact]
    public void EditAsksForThePageEditor()
    {
      this.OpenAndNext(this.host.Records[0], "2");
      Request editor = Assert.Single(this.host.Requests);
      Assert.Equal("Welririx.Content.Editor.PageEditorApplet", editor.Name);
      Assert.Equal(new object[] { false, "Agency.Pages.ClientPage", "Edit Detail Page", "Page 1" }, editor.Arguments);
    }

    [Theory]
    [InlineData("2")]
    [InlineData("4")]
    public void EditOrDeleteWithoutAClassNameShowsAMessage(string option)
    {
      DetailPageSetupApplet setup = this.OpenAndNext(Page(3, string.Empty), option);
      Assert.Equal("No detail page is defined for this record type.", Assert.Single(this.host.Messages));
      Assert.Empty(this.host.Requests);
      Assert.Null(setup.ClosedWith);
    }

    [Fact]
    public void UseExistingListsTheStoredPagesAndClosesWithTheChosenOne()
    {
      DetailPageSetupApplet setup = this.OpenAndNext(Page(3, string.Empty), "3");
      SelectDetailPageApplet select = (SelectDetailPageApplet)this.host.Applets.Last();
      Assert.Equal(new object[] { "~/SelectDetailPage.aspx", 700, 361, "Select Detail Page" }, select.Window);
      // Only the record with a real class name is listed, not the one holding "null" or the
      // unsaved page 3, and Assert.Same shows that the collection holds the stored objects
      // themselves.
      Component row = Assert.Single(((ComponentCollection)select.CompList.GetByID("DetailPage")).Items);
      Assert.Same(this.host.Records[0], row);
      select.SetControlValue("SelectDetailPageGrid", new GridState(row));
      select.OnGridSelect();
      // The chosen class name is split into "Agency.Pages" and "ClientPage", and the setup,
      // reached through its handler, joins the parts again.
      Assert.Equal(new object[] { "Agency.Pages", "ClientPage", 1 }, select.ClosedWith);
      Assert.Equal(new object[] { "Agency.Pages.ClientPage", 1 }, setup.ClosedWith);
      Assert.Empty(select.State);
    }

    [Fact]
    public void UseExistingWithNoRowChosenKeepsTheSetupOpen()
    {
      DetailPageSetupApplet setup = this.OpenAndNext(Page(3, string.Empty), "3");
      SelectDetailPageApplet select = (SelectDetailPageApplet)this.host.Applets.Last();
      select.SetControlValue("SelectDetailPageGrid", new GridState());
      select.OnSelect();
      // With no row chosen the select applet still closes, with empty strings, but the setup stays
      // open.
      Assert.Equal(new object[] { string.Empty, string.Empty, 1 }, select.ClosedWith);
      Assert.Null(setup.ClosedWith);
    }

    [Fact]
    public void DeleteMarksOnlyAPageThatNoRecordUses()
    {
      // No stored record uses page 5's class, so it is marked for delete, while record 1's class
      // is in use, so it comes back in the first slot with the other two empty.
      Assert.Equal(new object[] { string.Empty, "delete", "Agency.Pages.Old" }, this.OpenAndNext(Page(5, "Agency.Pages.Old"), "4").ClosedWith);
      Assert.Equal(new object[] { "Agency.Pages.ClientPage", string.Empty, string.Empty }, this.OpenAndNext(this.host.Records[0], "4").ClosedWith);
    }

    private static Component Page(int key, string className)
    {
      return new Component("Welririx.Agency.DetailPage", key) { { "ClassName", className }, { "Description", "Page " + key } };
    }

    private DetailPageSetupApplet Open(object detailPage)
    {
      this.host.Open(typeof(DetailPageSetupApplet).FullName, new AppletDelegate { Moniker = "Welririx.Agency.Client" }, detailPage, "Welririx.Agency.Policy");
      // Host.Open appends each applet it creates, so the last one is the dialog just opened.
      return (DetailPageSetupApplet)this.host.Applets.Last();
    }

    private DetailPageSetupApplet OpenAndNext(object detailPage, string option)
    {
      DetailPageSetupApplet setup = this.Open(detailPage);
      setup.SetControlValue(Options, option);
      setup.OnNext();
      return setup;
    }
  }
}
