using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd.Configuration
{
    /// <summary>
    /// A configuration class that represents your Dashboards configuration in your product
    /// configuration options file.
    /// </summary>
    public class Dashboards
    {
        public Dashboards()
        {
            AutomaticallyDeploy = true;
            DeploymentPath = new List<Replacement>();
            MasterPagePath = new List<Replacement>();
            SitePath = new List<Replacement>();
        }

        /// <summary>
        /// Gets or sets whether to automatically deploy dashboards
        /// </summary>
        [XmlAttribute]
        public bool AutomaticallyDeploy { get; set; }

        /// <summary>
        /// Gets or sets the deployment path for the dashboard
        /// </summary>
        [XmlElement]
        public List<Replacement> DeploymentPath { get; set; }

        /// <summary>
        /// Gets or sets the master page path for the dashboard
        /// </summary>
        [XmlElement]
        public List<Replacement> MasterPagePath { get; set; }

        /// <summary>
        /// Gets or sets the site path for the dashboard
        /// </summary>
        [XmlElement]
        public List<Replacement> SitePath { get; set; }
    }
}
