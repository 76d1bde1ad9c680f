// Stand-in for the PerformancePoint client assembly: the dashboard deployment, which writes a page
// file for each page of a dashboard under a deployment path of a web on the stand-in server
// (see Elements.cs).
using System;
using System.IO;
using System.Text;
using Microsoft.PerformancePoint.Scorecards.DesignerPlugins.Deploy.SharePoint;

namespace Microsoft.PerformancePoint.Scorecards.DesignerPlugins.Deploy.SharePoint
{
    /// <summary>
    /// The web that dashboards are deployed to
    /// </summary>
    public class SharePointProxy
    {
        private SharePointProxy(Uri webUrl)
        {
            this.WebUrl = new Uri(webUrl.AbsoluteUri.TrimEnd('/') + "/");
        }

        internal Uri WebUrl { get; private set; }

        public static SharePointProxy CreateSharePointProxy(Uri webUrl)
        {
            return new SharePointProxy(webUrl);
        }
    }
}

namespace Microsoft.PerformancePoint.Scorecards.DesignerPlugins.Deploy
{
    public class SharePointDeploy
    {
        private readonly SharePointProxy proxy;
        private readonly Dashboard dashboard;
        private readonly bool deployPages;

        public SharePointDeploy(SharePointProxy proxy, Dashboard dashboard, bool deployPages)
        {
            this.proxy = proxy;
            this.dashboard = dashboard;
            this.deployPages = deployPages;
        }

        /// <summary>
        /// Writes <page>.aspx for each page of the dashboard under the deployment path, naming the
        /// master page and, when the pages are deployed as a list, linking them to each other
        /// </summary>
        /// <returns>The Uri of the first page</returns>
        public Uri DeployDashboard(string deploymentPath, string masterPagePath)
        {
            var folder = new Uri(this.proxy.WebUrl, deploymentPath.TrimEnd('/') + "/");
            Directory.CreateDirectory(folder.LocalPath);
            foreach (var page in this.dashboard.Pages)
            {
                var text = new StringBuilder();
                text.AppendLine("<%@ Page MasterPageFile=\"" + masterPagePath + "\" %>");
                text.AppendLine("<h1>" + this.dashboard.Name.Text + ": " + page + "</h1>");
                if (this.deployPages)
                {
                    foreach (var other in this.dashboard.Pages)
                    {
                        text.AppendLine("<a href=\"" + Uri.EscapeDataString(other) + ".aspx\">" + other + "</a>");
                    }
                }
                File.WriteAllText(Path.Combine(folder.LocalPath, page + ".aspx"), text.ToString());
            }
            return this.dashboard.Pages.Count > 0 ? new Uri(folder, Uri.EscapeDataString(this.dashboard.Pages[0]) + ".aspx") : folder;
        }
    }
}
