/*
 * End-to-end tests that run the console in its own dotnet process and check its exit code, its
 * standard output and the files it writes. Prepare builds a site folder holding the client
 * assembly under _layouts, a workspace file and a ppcd.config whose rules rewrite the workspace
 * items. Run starts the console with the temp folder as its working folder and waits for it to
 * exit. xUnit creates a new instance for each test, so each test gets its own temp folder through
 * the instance field.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;
using Xunit;

namespace ppscd.Tests
{
    /// <summary>
    /// Runs the console as a user does: its own process in a folder with a ppcd.config, deploying to a
    /// site folder that hands out the PerformancePoint assembly under _layouts
    /// </summary>
    public class ConsoleTests
    {
        /// <summary>
        /// Test values that the config rules rewrite. Orders is SQLServer, so both the ServerName
        /// and the DatabaseName rules apply to it. Cube is AnalysisServices, so only ServerName
        /// changes. The DeploymentPath 'Dashboards/Sales Test' becomes 'Dashboards/Sales'.
        /// </summary>
        private const string Workspace = @"<Workspace>
  <DataSource Name='Orders' ListUrl='/sites/old/Data Connections' SourceName='SQLServer' ServerName='sql-test' DatabaseName='OrdersTest' />
  <DataSource Name='Cube' ListUrl='/sites/old/Data Connections' SourceName='AnalysisServices' ServerName='olap-test' DatabaseName='CubeTest' />
  <ReportView Name='Portal' ListUrl='/sites/old/Lists/PerformancePoint Content' TypeName='WebPages' URL='http://intranet-test/'><Dependency Name='Orders' /></ReportView>
  <Dashboard Name='Sales' ListUrl='/sites/old/Lists/PerformancePoint Content' DeploymentPath='Dashboards/Sales Test'><Page Name='One' /><Page Name='Two' /></Dashboard>
</Workspace>";

        private readonly string folder = Directory.CreateTempSubdirectory("ppscd").FullName;

        private string Site { get { return Path.Combine(this.folder, "site"); } }

        private string Content { get { return Path.Combine(this.Site, "Lists", "PerformancePoint Content"); } }

        [Fact]
        public void MissingConfigEndsInError()
        {
            // Prepare is not called, so the working folder has no ppcd.config.
            var (exitCode, output) = this.Run();
            Assert.Contains("ERROR: Can't find ppcd.config", output);
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void DeployRewritesImportsAndDeploysDashboard()
        {
            // The Location rule maps /sites/old onto the site folder, so every list lands inside
            // it.
            this.Prepare(this.Site, "false");
            var (exitCode, output) = this.Run();
            // The output is passed as the failure message, so the console's own text shows when
            // the test fails.
            Assert.True(exitCode == 0, output);
            Assert.Contains("Downloading assembly Microsoft.PerformancePoint.Scorecards.Client", output);
            var orders = XElement.Load(Path.Combine(this.Site, "Data Connections", "Orders.xml"));
            // 'sql-test' becomes 'sql-prod' by the ServerName rule, and 'OrdersTest' becomes
            // 'OrdersLive' by the DatabaseName rule under SQLServer.
            Assert.Equal("sql-prod", (string)orders.Attribute("ServerName"));
            Assert.Equal("OrdersLive", (string)orders.Attribute("DatabaseName"));
            // Cube is AnalysisServices, so the DatabaseName rule under SQLServer leaves 'CubeTest'
            // as it is.
            Assert.Equal("CubeTest", (string)XElement.Load(Path.Combine(this.Site, "Data Connections", "Cube.xml")).Attribute("DatabaseName"));
            Assert.Equal("http://intranet/", (string)XElement.Load(Path.Combine(this.Content, "Portal.xml")).Attribute("URL"));
            // The page is read from 'Dashboards/Sales', the path after the DeploymentPath rule,
            // not from 'Sales Test'.
            var page = File.ReadAllText(Path.Combine(this.Site, "Dashboards", "Sales", "One.aspx"));
            Assert.Contains(DashboardDeployer.V4MasterPagePath, page);
            // The first page links to the second page.
            Assert.Contains("Two.aspx", page);
            Assert.True(File.Exists(Path.Combine(this.Site, "Dashboards", "Sales", "Two.aspx")));
        }

        [Fact]
        public void RemoveOldItemsKeepsWelcomePage()
        {
            // 'true' makes the console remove content-list items that the workspace does not hold.
            this.Prepare(this.Site, "true");
            var welcomePage = Path.Combine(this.Site, "WelcomePage.txt");
            // The page named here must survive the removal, and the file must keep the same text.
            File.WriteAllText(welcomePage, "Lists/PerformancePoint Content/Home.aspx");
            File.WriteAllText(Path.Combine(this.Content, "Home.aspx"), "");
            // This item has a PerformancePoint content type that the workspace lacks, so it counts
            // as old.
            File.WriteAllText(Path.Combine(this.Content, "Old.xml"), "<ReportView Name='Old' ContentType='PerformancePoint ReportView' />");
            var (exitCode, output) = this.Run();
            Assert.True(exitCode == 0, output);
            Assert.False(File.Exists(Path.Combine(this.Content, "Old.xml")));
            Assert.True(File.Exists(Path.Combine(this.Content, "Home.aspx")));
            Assert.Equal("Lists/PerformancePoint Content/Home.aspx", File.ReadAllText(welcomePage));
        }

        [Fact]
        public void ListOutsideSiteEndsInError()
        {
            // The Location rule points outside SiteCollectionPath, so the console rejects the list
            // and exits with 1.
            this.Prepare(Path.Combine(this.folder, "elsewhere"), "false");
            var (exitCode, output) = this.Run();
            Assert.Contains("ERROR: The list " + Path.Combine(this.folder, "elsewhere"), output);
            Assert.Equal(1, exitCode);
        }

        /// <summary>
        /// locationWith is the value that /sites/old becomes. removeOldItems is written to
        /// RemoveOldPerformancePointItems.
        /// </summary>
        private void Prepare(string locationWith, string removeOldItems)
        {
            // This is where the console downloads the client assembly from. The test's own copy is
            // placed here with a .deploy suffix.
            var layouts = Directory.CreateDirectory(Path.Combine(this.Site, "_layouts", "ppsma", "1033", "DesignerInstall")).FullName;
            File.Copy(typeof(ScorecardModel).Assembly.Location, Path.Combine(layouts, "Microsoft.PerformancePoint.Scorecards.Client.dll.deploy"));
            Directory.CreateDirectory(Path.Combine(this.Site, "Pages"));
            Directory.CreateDirectory(this.Content);
            File.WriteAllText(Path.Combine(this.folder, "ws.ddwx"), Workspace);
            File.WriteAllText(Path.Combine(this.folder, "ppcd.config"), $@"<PerformancePoint WorkspaceFile='ws.ddwx' RemoveOldPerformancePointItems='{removeOldItems}' DestinationServer='file:///' SiteCollectionPath='{this.Site}'>
  <Location Replace='/sites/old' With='{locationWith}' />
  <DataSources><ServerName Replace='test' With='prod' /><SQLServer><DatabaseName Replace='Test' With='Live' /></SQLServer></DataSources>
  <Reports><WebPages><URL Replace='intranet-test' With='intranet' /></WebPages></Reports>
  <Dashboards><DeploymentPath Replace='Sales Test' With='Sales' /></Dashboards>
</PerformancePoint>");
        }

        private (int, string) Run()
        {
            // Standard input is redirected and then closed at once, so any read the console makes
            // gets end of input instead of waiting.
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = this.folder, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ppscdconsole.dll"));
            using (var process = Process.Start(start))
            {
                process.StandardInput.Close();
                // All output is read before WaitForExit. Waiting first could block for good once
                // the output pipe fills.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }
    }
}
