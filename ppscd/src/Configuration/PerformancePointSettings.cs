using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Microsoft.PerformancePoint.Scorecards;

namespace ppscd.Configuration
{
    /// <summary>
    /// This is an abstract representation of all the settings in your configuration
    /// settings file.
    /// 
    /// This class uses a 'getter' to deserialize settings from the configuration file,
    /// which is 'ppcd.config' in the current working directory.
    /// 
    /// New configuration settings are added here.
    /// </summary>
    [XmlRoot("PerformancePoint"), Serializable]
    public class PerformancePointSettings
    {
        /// <summary>
        /// Represents the original PerformancePointSettings configuration file.
        /// </summary>
        private static PerformancePointSettings m_configuration;
        private string m_siteCollectionPath = "/";
        private string m_dataSourcesName = "Data Connections for PerformancePoint";
        private string m_contentListName = "PerformancePoint Content";
        private string m_webPath = @"/BICenter";

        public PerformancePointSettings()
        {
            this.Locations = new List<Replacement>();
            this.DataSources = new DataSources();
            this.Dashboards = new Dashboards();
            this.Reports = new Reports();
        }

        /// <summary>
        /// Gets or sets the workspace file
        /// </summary>
        [XmlAttribute]
        public string WorkspaceFile { get; set; }

        /// <summary>
        /// Gets or sets whether or not to delete old PP content in SharePoint
        /// </summary>
        [XmlAttribute]
        public string RemoveOldPerformancePointItems { get; set; }

        /// <summary>
        /// Gets or sets the destination server
        /// </summary>
        [XmlAttribute]
        public string DestinationServer { get; set; }

        /// <summary>
        /// Gets or sets the site collection path
        /// </summary>
        [XmlAttribute]
        public string SiteCollectionPath { get { return m_siteCollectionPath; } set { m_siteCollectionPath = value; } }

        /// <summary>
        /// Gets or sets all the DataSources information
        /// </summary>
        public DataSources DataSources { get; set; }

        /// <summary>
        /// Gets or sets all the Dashboards information
        /// </summary>
        public Dashboards Dashboards { get; set; }

        /// <summary>
        /// Gets or sets all the Reports information
        /// </summary>
        [XmlElement]
        public Reports Reports { get; set; }

        /// <summary>
        /// Gets or sets all the Locations information
        /// </summary>
        [XmlElement(ElementName = "Location")]
        public List<Replacement> Locations { get; set; }

        /// <summary>
        /// Gets of sets the current configuration
        /// </summary>
        public static PerformancePointSettings Current
        {
            get
            {
                // Have we not deserialized yet?
                if (m_configuration == null)
                {
                    // Create a 'deserializer'
                    XmlSerializer xSerializer = new XmlSerializer(typeof(PerformancePointSettings));

                    // Deserialize the current settings from the 'ppcd.config' file in the current working directory.
                    using (var reader = new XmlTextReader("ppcd.config") { XmlResolver = null })
                    {
                        m_configuration = xSerializer.Deserialize(reader) as PerformancePointSettings;
                    }
                }
                return m_configuration;
            }
        }

        /// <summary>
        /// Gets or sets the full AuthorizationServiceUrl if given only the server name
        /// </summary>
        public string AuthoringServiceUrl
        {
            get
            {
                return UrlUtils.Combine(this.SiteCollectionUrl, @"/_vti_bin/PPS/PPSAuthoringService.asmx");
            }
        }

        /// <summary>
        /// Gets of sets the authroing service
        /// </summary>
        /// <returns></returns>
        public IBIMonitoringAuthoring GetAuthoringService()
        {
            return BIMonitoringAuthoringServiceProxy.CreateInstance(this.AuthoringServiceUrl);
        }


        public string SiteCollectionUrl
        {
            get
            {
                return UrlUtils.Combine(Configuration.PerformancePointSettings.Current.DestinationServer, SiteCollectionPath);
            }
        }

        public string ContentListName { get { return m_contentListName; } }
    }
}
