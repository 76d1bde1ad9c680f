/*
 * Deploys a PerformancePoint workspace to SharePoint, with server names, paths and URLs rewritten
 * by the settings. Deploy opens the workspace through the importer, which fills the shared
 * ScorecardModel instance. If the settings ask for it, Deploy then clears the old PerformancePoint
 * items. Next it edits the model's data sources and reports in place, imports them, and deploys
 * each imported dashboard. The edits must come after the model is filled and before Import writes
 * the elements out, or the original values are what gets deployed.
 */
using System;
using System.Linq;
using Microsoft.PerformancePoint.Scorecards;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;
using ppscd.Configuration;

namespace ppscd
{
    /// <summary>
    /// Deploys a PerformancePoint workspace file to SharePoint as the settings in
    /// 'ppcd.config' say
    /// </summary>
    public class ContentDeployer
    {
        /// <summary>
        /// Opens the workspace, rewrites its data sources and reports, removes the old
        /// PerformancePoint items, imports the elements and deploys the dashboards
        /// </summary>
        /// <param name="workspaceFile">The workspace file</param>
        public void Deploy(string workspaceFile)
        {
            var settings = PerformancePointSettings.Current;
            var importer = new Importer();
            importer.InitializeImport(workspaceFile, settings.SiteCollectionPath);

            // The setting is a string, so only "true" in any letter case turns removal on. Null,
            // empty, "yes" or "1" all leave it off, and that also skips the home page restore at
            // the end.
            bool removeOldItems = "true".Equals(settings.RemoveOldPerformancePointItems, StringComparison.OrdinalIgnoreCase);
            if (removeOldItems)
            {
                // The current items are gathered from the importer's deploy location before the
                // import runs. They therefore reflect the lists as they stand before any new
                // elements are written.
                SharepointHandler.Current.PopulateCurrentSharepointItems(importer.GetPerformancePointItemsDeployLocation());
                SharepointHandler.Current.RemoveOldItems();
            }

            // ScorecardModel is a single shared instance, so these loops change the very elements
            // that Import reads next.
            var model = ScorecardModel.GetInstance();
            foreach (DataSource dataSource in model.DataSourcesInWorkspace)
            {
                // Each data source gets the general replacements first and then those for its
                // kind; see ReplaceDataSource.
                this.ReplaceDataSource(dataSource, settings.DataSources);
            }
            foreach (ReportView report in model.ReportViewsInWorkspace)
            {
                this.ReplaceReport(report, settings.Reports);
            }

            // Import runs only after both loops, so the written elements carry the rewritten
            // values.
            var elements = importer.Import();

            if (settings.Dashboards.AutomaticallyDeploy)
            {
                // The target web is the site collection URL rewritten by the configured site path.
                // All dashboards go to this one web.
                var webUrl = Replacement.ReplaceFirst(settings.SiteCollectionUrl, settings.Dashboards.SitePath);
                // Only the Dashboard elements in the import result are deployed; data sources and
                // reports are skipped here.
                foreach (Dashboard dashboard in elements.OfType<Dashboard>())
                {
                    // A dashboard with no master page falls back to the V4 default. The configured
                    // master page replacement below then applies to that default as well.
                    var masterPagePath = string.IsNullOrEmpty(dashboard.MasterPagePath) ? DashboardDeployer.V4MasterPagePath : dashboard.MasterPagePath;
                    Console.WriteLine("Deploying dashboard " + dashboard.Name.Text);
                    // Each dashboard gets a new deployer. Its own deployment path and master page
                    // path are rewritten by the dashboard settings before the call.
                    var uri = new DashboardDeployer().Deploy(dashboard, webUrl,
                        Replacement.ReplaceFirst(dashboard.DeploymentPath, settings.Dashboards.DeploymentPath),
                        Replacement.ReplaceFirst(masterPagePath, settings.Dashboards.MasterPagePath));
                    Console.WriteLine("Deployed dashboard to " + uri);
                }
            }

            if (removeOldItems)
            {
                // The home page is restored only when the old items were removed, and only after
                // every dashboard is deployed.
                SharepointHandler.Current.ReStoreHomePage();
            }
        }

        /// <summary>
        /// Rewrites the settings of a data source with the replacements for all data sources
        /// and for those of its kind
        /// </summary>
        private void ReplaceDataSource(DataSource dataSource, DataSources replacements)
        {
            // ConnectionString and ServerName are rewritten for every data source, whatever its
            // kind.
            Replacement.ReplaceProperty(dataSource, x => x.ConnectionString, replacements.ConnectionString);
            Replacement.ReplaceProperty(dataSource, x => x.ServerName, replacements.ServerName);
            // A SourceName that matches none of the four cases, null included, gets only the two
            // general replacements above.
            switch (dataSource.SourceName)
            {
                case "AnalysisServices":
                    // ServerName is rewritten again here. This kind-specific replacement works on
                    // the value the general replacement already produced.
                    Replacement.ReplaceProperty(dataSource, x => x.ServerName, replacements.AnalysisServices.ServerName);
                    Replacement.ReplaceProperty(dataSource, x => x.DatabaseName, replacements.AnalysisServices.DatabaseName);
                    Replacement.ReplaceProperty(dataSource, x => x.CubeName, replacements.AnalysisServices.CubeName);
                    break;
                case "ExcelServices":
                    Replacement.ReplaceProperty(dataSource, x => x.SharePointSite, replacements.ExcelServices.SharePointSite);
                    Replacement.ReplaceProperty(dataSource, x => x.DocumentLibrary, replacements.ExcelServices.DocumentLibrary);
                    Replacement.ReplaceProperty(dataSource, x => x.ExcelWorkbook, replacements.ExcelServices.ExcelWorkbook);
                    break;
                case "SQLServer":
                    Replacement.ReplaceProperty(dataSource, x => x.ServerName, replacements.SQLServer.ServerName);
                    Replacement.ReplaceProperty(dataSource, x => x.DatabaseName, replacements.SQLServer.DatabaseName);
                    Replacement.ReplaceProperty(dataSource, x => x.TableName, replacements.SQLServer.TableName);
                    break;
                case "SharePointList":
                    Replacement.ReplaceProperty(dataSource, x => x.SharePointSite, replacements.SharePointList.SharePointSite);
                    Replacement.ReplaceProperty(dataSource, x => x.SharePointSiteList, replacements.SharePointList.SharePointSiteList);
                    Replacement.ReplaceProperty(dataSource, x => x.List, replacements.SharePointList.List);
                    break;
            }
        }

        /// <summary>
        /// Rewrites the settings of a report with the replacements for reports of its kind
        /// </summary>
        private void ReplaceReport(ReportView report, Reports replacements)
        {
            // Reports have no replacement shared by all kinds. A TypeName outside these four cases
            // leaves the report unchanged.
            switch (report.TypeName)
            {
                case "WebPages":
                    Replacement.ReplaceProperty(report, x => x.URL, replacements.WebPages.URL);
                    break;
                case "ProClarityReports":
                    Replacement.ReplaceProperty(report, x => x.ServerURL, replacements.ProClarityReports.ServerURL);
                    break;
                case "ExcelServicesReports":
                    Replacement.ReplaceProperty(report, x => x.WorkbookUri, replacements.ExcelServicesReports.WorkbookUri);
                    break;
                case "ReportingServicesReports":
                    // Reporting Services reports have two URLs, and the server URL and the report
                    // URL are rewritten independently.
                    Replacement.ReplaceProperty(report, x => x.ReportServerURL, replacements.ReportingServicesReports.ReportServerURL);
                    Replacement.ReplaceProperty(report, x => x.ReportURL, replacements.ReportingServicesReports.ReportURL);
                    break;
            }
        }
    }
}
