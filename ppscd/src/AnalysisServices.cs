using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your AnalysisServices configuration in your product
    /// configuration options file.
    /// </summary>
    public class AnalysisServices
    {
        /// <summary>
        /// Gets or sets the server name
        /// </summary>
        [XmlElement]
        public List<Replacement> ServerName { get; set; }

        /// <summary>
        /// Gets or sets the database name
        /// </summary>
        [XmlElement]
        public List<Replacement> DatabaseName { get; set; }

        /// <summary>
        /// Gets or sets the cube name
        /// </summary>
        [XmlElement]
        public List<Replacement> CubeName { get; set; }
    }
}
