using System.Xml.Serialization;

namespace ppscd.Configuration
{
    /// <summary>
    /// A configuration class that represents your PropertyConfiguration configuration in your product
    /// configuration options file.
    /// </summary>
    public class PropertyConfiguration
    {
        /// <summary>
        /// Gets or sets the search text
        /// </summary>
        [XmlAttribute]
        public string Find { get; set; }

        /// <summary>
        /// Gets or sets the replacement text
        /// </summary>
        [XmlAttribute]
        public string ReplaceWith { get; set; }
    }

    /// <summary>
    /// A configuration class that represents your MasterPagePathNode configuration in your product
    /// configuration options file.
    /// </summary>
    public class MasterPagePathNode : PropertyConfiguration
    {
    }
}
