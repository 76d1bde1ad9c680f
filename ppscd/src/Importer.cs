using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Microsoft.PerformancePoint.Scorecards;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;
using System.Collections.Generic;

namespace ppscd
{
    /// <summary>
    /// This class handles the communication and interaction with the PerformancePoint API
    /// Importer used to deploy content to SharePoint
    /// </summary>
    public class Importer
    {
        #region Private Fields

        /// <summary>
        /// Reference to the importer
        /// </summary>
        private Microsoft.PerformancePoint.Importer importer;

        #endregion

        /// <summary>
        /// Gets or sets whether to override datasources when Importing
        /// </summary>
        public bool OverwriteDataSources { get { return this.importer.OverwriteDataSources; } set { this.importer.OverwriteDataSources = value; } }

        /// <summary>
        /// Gets or sets whether to ignore missing dependants when Importing
        /// </summary>
        public bool IgnoreMissingDependencies { get { return this.importer.IgnoreMissingDependencies; } set { this.importer.IgnoreMissingDependencies = value; } }

        /// <summary>
        /// Gets or sets the target Scorecard server 
        /// </summary>
        public string ScorecardServerUrl { get { return this.importer.ScorecardServerUrl; } set { this.importer.ScorecardServerUrl = value; } }

        /// <summary>
        /// Gets or sets the target Site Collection
        /// </summary>
        public string SiteCollectionUrl { get { return this.importer.SiteCollectionUrl; } set { this.importer.SiteCollectionUrl = value; } }

        /// <summary>
        /// Initialize the importer
        /// </summary>
        public Importer() : this(Configuration.PerformancePointSettings.Current.AuthoringServiceUrl, Configuration.PerformancePointSettings.Current.SiteCollectionUrl)
        {
            this.OverwriteDataSources = true;
            this.IgnoreMissingDependencies = true;
        }

        /// <summary>
        /// Initialize the importer
        /// </summary>
        /// <param name="scorecardServerUrl"></param>
        /// <param name="siteCollectionUrl"></param>
        public Importer(string scorecardServerUrl, string siteCollectionUrl)
        {
            if (string.IsNullOrEmpty(scorecardServerUrl))
                throw new ArgumentNullException("scorecardServerUrl");

            if (string.IsNullOrEmpty(siteCollectionUrl))
                throw new ArgumentNullException("siteCollectionUrl");

            var uri1 = new Uri(scorecardServerUrl);
            var uri2 = new Uri(siteCollectionUrl);

            this.importer = new Microsoft.PerformancePoint.Importer();
            this.importer.ScorecardServerUrl = scorecardServerUrl;
            this.importer.SiteCollectionUrl = siteCollectionUrl;
        }

        /// <summary>
        /// Import a PerformancePoint Workbook
        /// </summary>
        /// <param name="workspaceFilePath"></param>
        /// <param name="siteCollectionPath"></param>
        public void InitializeImport(string workspaceFilePath, string siteCollectionPath)
        {

            if (string.IsNullOrEmpty(workspaceFilePath))
                throw new ArgumentNullException("workspaceFilePath");

            this.importer.OverwriteDataSources = this.OverwriteDataSources;
            this.importer.WorkspaceFile = workspaceFilePath;
            this.importer.ScorecardServerUrl = this.ScorecardServerUrl;
            this.importer.SiteCollectionUrl = this.SiteCollectionUrl;
            ScorecardModel.GetInstance().SetTimeoutDefault();

            var wait = new AutoResetEvent(false);

            importer.OpenCompleted += (sender, e) =>
            {
                wait.Set();
            };
            Console.WriteLine("Opening " + workspaceFilePath);
            importer.Open();

            wait.WaitOne();

            foreach (var pair in this.importer.Locations)
            {

                var listUrl = Replacement.ReplaceFirst(pair.Source.Location.ListUrl, Configuration.PerformancePointSettings.Current.Locations);
                    Console.WriteLine("Found existing location " + pair.Source.Location.ListUrl);

                    pair.Destination = new RepositoryList();
                    pair.Destination.Location = new ListLocation(null, listUrl);
                    pair.Destination.Title = pair.Source.Title;

                    Console.WriteLine("Updated location to " + pair.Destination.Location.ListUrl);
            }
        }

        /// <summary>
        /// Deploy PerformancePoint workbook
        /// </summary>
        /// <returns>Collection of FirstClassElements deployed to the 
        /// PerformancePoint Content list</returns>
        public Collection<FirstClassElement> Import()
        {
            var wait = new AutoResetEvent(false);

            importer.ImportCompleted += (sender, e) =>
            {
                wait.Set();
            };
            Console.WriteLine("Deploying content to " + Configuration.PerformancePointSettings.Current.DestinationServer);
            importer.Import();

            wait.WaitOne();

            foreach (Microsoft.PerformancePoint.ImportAction action in importer.Results.Actions)
            {
                if (Microsoft.PerformancePoint.ImportActionType.Error.Equals(action.Action))
                    throw (action.Data["Exception"] as Exception);

                if (Microsoft.PerformancePoint.ImportActionType.CreateError.Equals(action.Action))
                    throw (action.Data["Exception"] as Exception);

                if (Microsoft.PerformancePoint.ImportActionType.ListLocationError.Equals(action.Action))
                    throw (action.Data["Exception"] as Exception);

                if (Microsoft.PerformancePoint.ImportActionType.CreatedWithMissingDependency.Equals(action.Action))
                {
                    Console.WriteLine("Item " + action.ElementName + " has been imported with missing dependencies.");
                }

            }
            Console.WriteLine("Deployed " + importer.Results.ImportedElements.Count + " elements");
            return importer.Results.ImportedElements;
        }

        /// <summary>
        /// Get a list of all lists where PerformancePoint Content was deployed
        /// </summary>
        /// <returns></returns>
        public List<string> GetPerformancePointItemsDeployLocation()
        {
            var lists = new List<string>(importer.Locations.Count);
            foreach (Microsoft.PerformancePoint.RepositoryListPair pair in importer.Locations)
            {
                var collectionPath = Configuration.PerformancePointSettings.Current.SiteCollectionPath + "/";
                if (pair.Destination.Location.ListUrl.ToUpper().StartsWith(collectionPath.ToUpper()))
                {
                    var tempList = pair.Destination.Location.ListUrl.Substring(collectionPath.Length);
                    var prepend = "Lists/";
                    if (tempList.ToUpper().StartsWith(prepend.ToUpper()))
                    {
                        lists.Add(tempList.Substring(prepend.Length));
                    }
                    else
                    {
                        lists.Add(tempList);
                    }
                }
                else
                {
                    lists.Add(pair.Destination.Location.ListUrl);
                }
            }
            return lists;
        }


        /// <summary>
        /// This method is testing Micorosft internal code while loading the work context
        /// We do not yet know why we have to duplicate this code
        /// </summary>
        /// <param name="model"></param>
        public void TestMicrosoftInternalCode(ScorecardModel model)
        {
            var serverElements = this.GetServerElements();
            var ds = model.DataSourcesInWorkspace[0];
            var destinationUrl = GetDestinationListUrl(ds.Location.GetListUrl());

            var de = serverElements.OfType<DataSource>().Where(element => element.Name.Text == ds.Name.Text && element.Folder == ds.Folder && element.Location.GetListUrl() == destinationUrl && element.SourceName == ds.SourceName).FirstOrDefault();
        }

        /// <summary>
        /// Gets the destination list url where content was deployed
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private string GetDestinationListUrl(string source)
        {
            return this.importer.Locations.Where(rpl => rpl.Source.Location.ListUrl.Equals(source, StringComparison.OrdinalIgnoreCase)).Select(rpl => rpl.Destination.Location.ListUrl).FirstOrDefault();
        }

        /// <summary>
        /// Gets all the PP items on the server that were previously deployed
        /// </summary>
        /// <returns></returns>
        private List<FirstClassElement> GetServerElements()
        {
            var elements = new List<FirstClassElement>();
            FirstClassElementCollection items;

            foreach (var pair in this.importer.Locations)
            {
                try
                {
                    items = Configuration.PerformancePointSettings.Current.GetAuthoringService().GetListItems(pair.Destination.Location.ListUrl);
                }
                catch (Exception)
                {
                    continue;
                }
                if (items != null)
                    elements.AddRange(items);
            }
            return elements;
        }
    }
}
