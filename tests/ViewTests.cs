/*
 * Renders both .aspx views in a real ASP.NET runtime and checks that their controls come out with
 * the expected ids. The test copies the views and the src/bin assemblies into a new temporary
 * application folder. It adds its own assembly there so that the hosted application domain can
 * load Renderer, and then creates Renderer through ApplicationHost.
 */
namespace Welririx.Core.DetailPageSetup.Tests
{
  using System;
  using System.IO;
  using System.Web;
  using System.Web.Hosting;
  using Xunit;

  public class ViewTests
  {
    [Fact]
    public void BothViewsRenderWithTheirControls()
    {
      string src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src");
      string app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(app, "bin"));
      foreach (string view in Directory.GetFiles(src, "*.aspx"))
      {
        File.Copy(view, Path.Combine(app, Path.GetFileName(view)));
      }
      foreach (string dll in Directory.GetFiles(Path.Combine(src, "bin"), "*.dll"))
      {
        File.Copy(dll, Path.Combine(app, "bin", Path.GetFileName(dll)));
      }
      File.Copy(typeof(Renderer).Assembly.Location, Path.Combine(app, "bin", "Tests.dll"));
      // Renderer derives from MarshalByRefObject, so the call returns a proxy and Render runs
      // inside the hosted application's domain.
      Renderer renderer = (Renderer)ApplicationHost.CreateApplicationHost(typeof(Renderer), "/", app);

      string setup = renderer.Render("DetailPageSetup.aspx");
      string select = renderer.Render("SelectDetailPage.aspx");
      // RadioButtonList renders each item's id as the list's id plus its index, so "_3" and the
      // value "4" show that a fourth option is rendered.
      foreach (string id in new[] { "DetailPageSetupForm", "DetailPageSetupNavigationBar", "PageSetupOptionRadioButtonArray_3", "btnNext", "btnClose" })
      {
        Assert.Contains("id=\"" + id + "\"", setup);
      }
      Assert.Contains("value=\"4\"", setup);
      foreach (string id in new[] { "SelectDetailPageGrid", "gcKey", "dispName", "dcDisplayFormulaName", "gcDisplayOrder", "gcClassName", "PageNavBar" })
      {
        Assert.Contains("id=\"" + id + "\"", select);
      }
    }

    public class Renderer : MarshalByRefObject
    {
      public string Render(string page)
      {
        StringWriter writer = new StringWriter();
        HttpRuntime.ProcessRequest(new SimpleWorkerRequest(page, string.Empty, writer));
        return writer.ToString();
      }
    }
  }
}
