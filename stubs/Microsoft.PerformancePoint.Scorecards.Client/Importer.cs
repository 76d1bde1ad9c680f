// Stand-in for the PerformancePoint client assembly: the workspace model and the importer, which
// open a workspace file and write its elements into the lists of a site on the stand-in server
// (see Elements.cs).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Microsoft.PerformancePoint.Scorecards;
using Microsoft.PerformancePoint.Scorecards.DesignerWorkspace;

namespace Microsoft.PerformancePoint.Scorecards.DesignerWorkspace
{
    /// <summary>
    /// The elements of the open workspace and those read from the server
    /// </summary>
    public class ScorecardModel
    {
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromMinutes(5);

        private static readonly ScorecardModel instance = new ScorecardModel();

        private ScorecardModel()
        {
            this.DataSourcesInWorkspace = new List<DataSource>();
            this.ReportViewsInWorkspace = new List<ReportView>();
            this.DashboardsInWorkspace = new List<Dashboard>();
            this.ElementsOnServer = new ServerElements();
        }

        public static ScorecardModel GetInstance()
        {
            return instance;
        }

        internal TimeSpan Timeout { get; private set; }

        public List<DataSource> DataSourcesInWorkspace { get; private set; }

        public List<ReportView> ReportViewsInWorkspace { get; private set; }

        public List<Dashboard> DashboardsInWorkspace { get; private set; }

        public ServerElements ElementsOnServer { get; private set; }

        internal IEnumerable<FirstClassElement> ElementsInWorkspace
        {
            get { return this.DataSourcesInWorkspace.Cast<FirstClassElement>().Concat(this.ReportViewsInWorkspace).Concat(this.DashboardsInWorkspace); }
        }

        public void SetTimeoutDefault()
        {
            this.Timeout = DefaultTimeout;
        }
    }

    public class ServerElements : Collection<FirstClassElement>
    {
        public void AddElement(FirstClassElement element)
        {
            this.Add(element);
        }
    }
}

namespace Microsoft.PerformancePoint
{
    public class RepositoryListPair
    {
        public RepositoryList Source { get; set; }

        public RepositoryList Destination { get; set; }
    }

    public enum ImportActionType
    {
        Created,
        CreatedWithMissingDependency,
        CreateError,
        Error,
        ListLocationError
    }

    public class ImportAction
    {
        public ImportAction()
        {
            this.Data = new Dictionary<string, object>();
        }

        public ImportActionType Action { get; set; }

        public string ElementName { get; set; }

        public Dictionary<string, object> Data { get; private set; }
    }

    public class ImportResults
    {
        public ImportResults()
        {
            this.ImportedElements = new Collection<FirstClassElement>();
            this.Actions = new List<ImportAction>();
        }

        public Collection<FirstClassElement> ImportedElements { get; private set; }

        public List<ImportAction> Actions { get; private set; }
    }

    /// <summary>
    /// Opens a workspace file into the ScorecardModel and imports its elements into the
    /// destination lists that Locations pairs with their source lists
    /// </summary>
    public class Importer
    {
        public Importer()
        {
            this.Locations = new List<RepositoryListPair>();
            this.Results = new ImportResults();
        }

        public bool OverwriteDataSources { get; set; }

        public bool IgnoreMissingDependencies { get; set; }

        public string ScorecardServerUrl { get; set; }

        public string SiteCollectionUrl { get; set; }

        public string WorkspaceFile { get; set; }

        public List<RepositoryListPair> Locations { get; private set; }

        public ImportResults Results { get; private set; }

        public event EventHandler OpenCompleted;

        public event EventHandler ImportCompleted;

        /// <summary>
        /// Reads WorkspaceFile; a missing or broken file throws
        /// </summary>
        public void Open()
        {
            var model = ScorecardModel.GetInstance();
            model.DataSourcesInWorkspace.Clear();
            model.ReportViewsInWorkspace.Clear();
            model.DashboardsInWorkspace.Clear();
            this.Locations.Clear();
            foreach (var xml in XElement.Load(this.WorkspaceFile).Elements())
            {
                var element = ElementStore.Read(xml);
                if (element is DataSource)
                    model.DataSourcesInWorkspace.Add((DataSource)element);
                else if (element is ReportView)
                    model.ReportViewsInWorkspace.Add((ReportView)element);
                else
                    model.DashboardsInWorkspace.Add((Dashboard)element);

                var listUrl = element.Location.ListUrl;
                if (!this.Locations.Any(pair => pair.Source.Location.ListUrl == listUrl))
                {
                    var source = new RepositoryList { Location = new ListLocation(null, listUrl), Title = listUrl.TrimEnd('/').Split('/').Last() };
                    this.Locations.Add(new RepositoryListPair { Source = source });
                }
            }
            if (this.OpenCompleted != null)
                this.OpenCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writes each workspace element into its destination list, recording what was done in Results
        /// </summary>
        public void Import()
        {
            this.Results = new ImportResults();
            var site = new Uri(this.SiteCollectionUrl.TrimEnd('/') + "/");
            var elements = ScorecardModel.GetInstance().ElementsInWorkspace.ToList();
            var known = new HashSet<string>(elements.Select(element => element.Name.Text));
            foreach (var pair in this.Locations)
            {
                known.UnionWith(ElementStore.ReadList(new Uri(site, pair.Destination.Location.ListUrl).LocalPath).Select(element => element.Name.Text));
            }

            foreach (var element in elements)
            {
                var sourceUrl = element.Location.ListUrl;
                var listUrl = this.Locations.First(pair => pair.Source.Location.ListUrl == sourceUrl).Destination.Location.ListUrl;
                var list = new Uri(site, listUrl);
                var missing = element.Dependencies.Where(name => !known.Contains(name)).ToList();
                var action = new ImportAction { ElementName = element.Name.Text };
                if (!site.IsBaseOf(list))
                {
                    action.Action = ImportActionType.ListLocationError;
                    action.Data["Exception"] = new InvalidOperationException("The list " + listUrl + " is outside the site collection " + this.SiteCollectionUrl);
                }
                else if (missing.Count > 0 && !this.IgnoreMissingDependencies)
                {
                    action.Action = ImportActionType.Error;
                    action.Data["Exception"] = new InvalidOperationException(element.Name.Text + " depends on " + string.Join(", ", missing) + ", which can't be found");
                }
                else
                {
                    try
                    {
                        element.Location = new ListLocation(this.SiteCollectionUrl, listUrl);
                        ElementStore.Write(element, list.LocalPath);
                        this.Results.ImportedElements.Add(element);
                        action.Action = missing.Count > 0 ? ImportActionType.CreatedWithMissingDependency : ImportActionType.Created;
                    }
                    catch (Exception e)
                    {
                        action.Action = ImportActionType.CreateError;
                        action.Data["Exception"] = e;
                    }
                }
                this.Results.Actions.Add(action);
            }
            if (this.ImportCompleted != null)
                this.ImportCompleted(this, EventArgs.Empty);
        }
    }
}
