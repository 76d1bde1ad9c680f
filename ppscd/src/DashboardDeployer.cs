using Microsoft.PerformancePoint.Scorecards;
using Microsoft.PerformancePoint.Scorecards.DesignerPlugins.Deploy;
using Microsoft.PerformancePoint.Scorecards.DesignerPlugins.Deploy.SharePoint;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;
using System;
using System.Globalization;


namespace ppscd
{
    public class DashboardDeployer
    {
        public const string V4MasterPagePath = "/_catalogs/masterpage/v4.master";

        public string MasterPagePath { get; set; }

        /// <summary>
        /// The assumption is that the dashboard is in the designer.
        /// Deploys the specified dashboard to the current SharePoint list as specified by webUrl.
        /// </summary>
        /// <param name="dashboard">The dashboard.</param>
        /// <param name="webUrl">The web URL.</param>
        /// <param name="deploymentPath">The deployment path.</param>
        /// <param name="masterPagePath">The master page path.</param>
        /// <returns>The dashboard uri.</returns>
        public Uri Deploy(Dashboard dashboard, string webUrl, string deploymentPath, string masterPagePath)
        {
            dashboard.DeploymentPath = deploymentPath;
            dashboard.MasterPagePath = masterPagePath;

            string listUrl = @"/Lists/PerformancePoint Content/";


            FirstClassElementCollection elements = Configuration.PerformancePointSettings.Current.GetAuthoringService().GetListItems(listUrl);
            foreach (FirstClassElement element in elements)
            {
                ScorecardModel.GetInstance().ElementsOnServer.AddElement(element);
            }

            bool deployPages = string.IsNullOrEmpty(dashboard.PageList) ? dashboard.Pages.Count > 0 : Convert.ToBoolean(dashboard.PageList, CultureInfo.CurrentUICulture);

            // Get the deployer instance.
            var deployer = new SharePointDeploy(SharePointProxy.CreateSharePointProxy(new Uri(webUrl)), dashboard, deployPages);

            // Deploy it to the SharePoint.
            return deployer.DeployDashboard(dashboard.DeploymentPath, dashboard.MasterPagePath);
        }
    }
}
