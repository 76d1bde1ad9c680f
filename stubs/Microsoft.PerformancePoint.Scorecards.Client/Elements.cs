// Stand-in for the PerformancePoint client assembly (Microsoft.PerformancePoint.Scorecards.Client),
// which a PerformancePoint server hands out and no registry serves. It works on a folder of this
// machine that stands in for the server: a server-relative list URL resolves against a URL on the
// server as URLs do, a list is a folder, and an element is an XML file in it, <Name>.xml, written as
// in a workspace file with its ContentType. A workspace file holds the elements under its root:
//   <DataSource Name="" Folder="" ListUrl="" SourceName="" ServerName="" ...><Dependency Name=""/></DataSource>
//   <ReportView ... TypeName="" URL="" .../>   <Dashboard ... DeploymentPath=""><Page Name=""/></Dashboard>
// Only the members that ppscd calls are here.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.PerformancePoint.Scorecards
{
    public class ElementName
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// An element of a workspace, kept as an item of a list
    /// </summary>
    public class FirstClassElement
    {
        public FirstClassElement()
        {
            this.Name = new ElementName();
            this.Dependencies = new List<string>();
        }

        public ElementName Name { get; set; }

        public string Folder { get; set; }

        public ListLocation Location { get; set; }

        /// <summary>
        /// Gets the names of the elements that this one depends on
        /// </summary>
        internal List<string> Dependencies { get; private set; }
    }

    /// <summary>
    /// A data source; SourceName is its kind: AnalysisServices, ExcelServices, SQLServer or SharePointList
    /// </summary>
    public class DataSource : FirstClassElement
    {
        public string SourceName { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string CubeName { get; set; }
        public string TableName { get; set; }
        public string SharePointSite { get; set; }
        public string DocumentLibrary { get; set; }
        public string ExcelWorkbook { get; set; }
        public string SharePointSiteList { get; set; }
        public string List { get; set; }
        public string ConnectionString { get; set; }
    }

    /// <summary>
    /// A report view; TypeName is its kind: WebPages, ProClarityReports, ExcelServicesReports or ReportingServicesReports
    /// </summary>
    public class ReportView : FirstClassElement
    {
        public string TypeName { get; set; }
        public string URL { get; set; }
        public string ServerURL { get; set; }
        public string WorkbookUri { get; set; }
        public string ReportServerURL { get; set; }
        public string ReportURL { get; set; }
    }

    public class Dashboard : FirstClassElement
    {
        public Dashboard()
        {
            this.Pages = new List<string>();
        }

        public string DeploymentPath { get; set; }
        public string MasterPagePath { get; set; }
        public string PageList { get; set; }

        /// <summary>
        /// Gets the names of the dashboard's pages
        /// </summary>
        public List<string> Pages { get; private set; }
    }

    public class ListLocation
    {
        /// <param name="siteUrl">the site of the list, which the stand-in does not need</param>
        /// <param name="listUrl">the server-relative URL of the list</param>
        public ListLocation(string siteUrl, string listUrl)
        {
            this.ListUrl = listUrl;
        }

        public string ListUrl { get; set; }

        public string GetListUrl()
        {
            return this.ListUrl;
        }
    }

    public class RepositoryList
    {
        public ListLocation Location { get; set; }

        public string Title { get; set; }
    }

    public class FirstClassElementCollection : Collection<FirstClassElement>
    {
    }

    public interface IBIMonitoringAuthoring
    {
        FirstClassElementCollection GetListItems(string listUrl);
    }

    /// <summary>
    /// The authoring service of the server that its URL names
    /// </summary>
    public class BIMonitoringAuthoringServiceProxy : IBIMonitoringAuthoring
    {
        private readonly Uri url;

        private BIMonitoringAuthoringServiceProxy(string url)
        {
            this.url = new Uri(url);
        }

        public static IBIMonitoringAuthoring CreateInstance(string url)
        {
            return new BIMonitoringAuthoringServiceProxy(url);
        }

        /// <summary>
        /// Reads the elements of a list; a list that isn't there has none
        /// </summary>
        public FirstClassElementCollection GetListItems(string listUrl)
        {
            return ElementStore.ReadList(new Uri(this.url, listUrl).LocalPath);
        }
    }

    /// <summary>
    /// Reads and writes elements as XML
    /// </summary>
    internal static class ElementStore
    {
        internal const string ContentTypePrefix = "PerformancePoint ";

        internal static FirstClassElement Read(XElement xml)
        {
            FirstClassElement element;
            switch (xml.Name.LocalName)
            {
                case "DataSource": element = new DataSource(); break;
                case "ReportView": element = new ReportView(); break;
                case "Dashboard": element = new Dashboard(); break;
                default: throw new InvalidDataException("Unknown element " + xml.Name.LocalName);
            }
            foreach (var property in StringProperties(element))
            {
                property.SetValue(element, (string)xml.Attribute(property.Name) ?? "");
            }
            element.Name.Text = (string)xml.Attribute("Name");
            element.Location = new ListLocation(null, (string)xml.Attribute("ListUrl"));
            element.Dependencies.AddRange(xml.Elements("Dependency").Select(dependency => (string)dependency.Attribute("Name")));
            if (element is Dashboard)
                ((Dashboard)element).Pages.AddRange(xml.Elements("Page").Select(page => (string)page.Attribute("Name")));
            return element;
        }

        internal static void Write(FirstClassElement element, string folder)
        {
            var xml = new XElement(element.GetType().Name,
                new XAttribute("Name", element.Name.Text),
                new XAttribute("ListUrl", element.Location.ListUrl),
                new XAttribute("ContentType", ContentTypePrefix + element.GetType().Name),
                StringProperties(element).Select(property => new XAttribute(property.Name, property.GetValue(element) ?? "")),
                element.Dependencies.Select(name => new XElement("Dependency", new XAttribute("Name", name))));
            if (element is Dashboard)
                xml.Add(((Dashboard)element).Pages.Select(name => new XElement("Page", new XAttribute("Name", name))));
            Directory.CreateDirectory(folder);
            xml.Save(Path.Combine(folder, element.Name.Text + ".xml"));
        }

        /// <summary>
        /// Reads the PerformancePoint items of the list in a folder
        /// </summary>
        internal static FirstClassElementCollection ReadList(string folder)
        {
            var elements = new FirstClassElementCollection();
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(file => file, StringComparer.Ordinal))
                {
                    var xml = XElement.Load(file);
                    if (((string)xml.Attribute("ContentType") ?? "").StartsWith(ContentTypePrefix))
                        elements.Add(Read(xml));
                }
            }
            return elements;
        }

        private static IEnumerable<PropertyInfo> StringProperties(FirstClassElement element)
        {
            return element.GetType().GetProperties().Where(property => property.PropertyType == typeof(string) && property.CanWrite);
        }
    }
}
