using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd.Configuration
{
    /// <summary>
    /// A configuration class that represents your Locations configuration in your product
    /// configuration options file.
    /// </summary>
    public class Locations
    {
        /// <summary>
        /// Gets or sets the DeploymentPath
        /// </summary>
        [XmlElement]
        public List<Replacement> DeploymentPath { get; set; }

        /// <summary>
        /// Gets or sets the MasterPagePath
        /// </summary>
        [XmlElement]
        public List<Replacement> MasterPagePath { get; set; }
    }
}
