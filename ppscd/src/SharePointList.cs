using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your SharePointList configuration in your product
    /// configuration options file.
    /// </summary>
    public class SharePointList
    {
        /// <summary>
        /// Gets or sets the site of the SharePoint list
        /// </summary>
        [XmlElement]
        public List<Replacement> SharePointSite { get; set; }

         /// <summary>
        /// Gets or sets the site list for the SharePoint list
        /// </summary>
        [XmlElement]
        public List<Replacement> SharePointSiteList { get; set; }

        /// <summary>
        /// Gets or sets the name of the list
        /// </summary>
        [XmlElement]
        public List<Replacement> List { get; set; }
    }
}
