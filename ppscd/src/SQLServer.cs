using System.Collections.Generic;
using System.Xml.Serialization;


namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your SQLServer configuration in your product
    /// configuration options file.
    /// </summary>
    public class SQLServer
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
        /// Gets or sets the name of the table the datasource will point to
        /// </summary>
        [XmlElement]
        public List<Replacement> TableName { get; set; }
    }
}
