using Microsoft.SharePoint;
using System;
using System.Collections.Generic;
using Microsoft.SharePoint.Publishing;

namespace ppscd
{
    /// <summary>
    /// Provides a duplicate of the site proxy in a shared location.
    /// This allows prepopulating a list of all PerformancePoint
    /// Content, and tracking the welcome
    /// page during import. This maintains responsiveness during
    /// import, prevents a STA exception, and allows resetting the
    /// home page if it is encountered during import.
    /// </summary>
    public class SharepointHandler
    {
        /// <summary>
        /// Gets the instance of the site handler
        /// </summary>
        public static SharepointHandler Current
        {
            get
            {
                if (mHandler == null)
                {
                    mHandler = new SharepointHandler(Configuration.PerformancePointSettings.Current.DestinationServer, Configuration.PerformancePointSettings.Current.SiteCollectionPath);
                }

                return mHandler;
            }
        }
        private static SharepointHandler mHandler;

        private string mWelcomePage = "";
        private List<Tuple<string, Guid>> sharepointItems = new List<Tuple<string, Guid>>();
        private string destinationServer = "";
        private string siteCollectionPath = "";

        /// <summary>
        /// Sets the destination server and the site collection path
        /// </summary>
        /// <param name="destServer">Destination server</param>
        /// <param name="siteCollection">Path to the site collection</param>
        private SharepointHandler(string destServer, string siteCollection)
        {
            this.destinationServer = destServer;
            this.siteCollectionPath = siteCollection;
        }

        /// <summary>
        /// Populates a list of PerformancePoint content prior to import
        /// in order to delete items replaced during deployment.
        /// </summary>
        /// <param name="performancePointLocations">List of PerformancePoint locations</param>
        public void PopulateCurrentSharepointItems(List<string> performancePointLocations)
        {
            using (SPSite site = new SPSite(this.destinationServer))
            {
                using (var web = site.OpenWeb(this.siteCollectionPath))
                {
                    var welcomepageItem = web.GetFile(web.RootFolder.WelcomePage).Item;
                    SPList list;

                    foreach (var page in performancePointLocations)
                    {
                        list = web.Lists.TryGetList(page);
                        if (list != null)
                        {
                            foreach (SPListItem item in list.Items)
                            {
                                if (item.UniqueId.Equals(welcomepageItem.UniqueId))
                                {
                                    mWelcomePage = web.RootFolder.WelcomePage;
                                    this.SetHomePage(web, "Pages/ppssample.aspx");
                                    continue;
                                }
                                else if (item.ContentType.Name.ToUpper().Contains("performancepoint".ToUpper()))
                                {
                                    sharepointItems.Add(Tuple.Create(page, item.UniqueId));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a list of SharePoint items from the site collection
        /// </summary>
        public void RemoveOldItems()
        {
            if (sharepointItems.Count > 0)
            {
                Console.WriteLine("Preparing to remove " + sharepointItems.Count + " items from the deployed locations");
                int numOfDeleted = 0;
                using (SPSite site = new SPSite(this.destinationServer))
                {
                    using (var web = site.OpenWeb(this.siteCollectionPath))
                    {
                        while (sharepointItems.Count > 0)
                        {
                            web.Lists.TryGetList(sharepointItems[0].Item1).GetItemByUniqueId(sharepointItems[0].Item2).Delete();
                            sharepointItems.RemoveAt(0);
                            numOfDeleted++;
                        }
                    }
                }
                Console.WriteLine("There were removed " + numOfDeleted + " items");
            }
        }

        /// <summary>
        /// Re-applies the stored WelcomePage, if one is found
        /// </summary>
        public void ReStoreHomePage()
        {
            if (!string.IsNullOrEmpty(mWelcomePage))
            {
                using (SPSite site = new SPSite(this.destinationServer))
                {

                    using (var web = site.OpenWeb(this.siteCollectionPath))
                        SetHomePage(web, mWelcomePage);
                }
            }
        }

        /// <summary>
        /// Sets or replaces the homepage
        /// </summary>
        /// <param name="oWebsite">the sharepoint website</param>
        /// <param name="pagePath">path to the page</param>
        private void SetHomePage(SPWeb oWebsite, string pagePath)
        {
            PublishingWeb pWeb = null;
            if (PublishingWeb.IsPublishingWeb(oWebsite))
            {
                pWeb = PublishingWeb.GetPublishingWeb(oWebsite);
                SPFile rootPage = oWebsite.GetFile(pagePath);
                pWeb.DefaultPage = rootPage;
                pWeb.Update();
                oWebsite.Update();
            }

        }
    }
}
