using System.Xml.Serialization;
using System.Collections.Generic;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your DataSources configuration in your product
    /// configuration options file.
    /// </summary>
    public class DataSources
    {
        public DataSources()
        {
            this.AnalysisServices = new AnalysisServices();
            this.ExcelServices = new ExcelServices();
            this.SQLServer = new SQLServer();
            this.SharePointList = new SharePointList();
            ConnectionString = new List<Replacement>();
            ServerName = new List<Replacement>();
        }

        public AnalysisServices AnalysisServices { get; set; }
        
        /// <summary>
        /// Gets or sets the Excel server settings
        /// </summary>
        [XmlElement]
        public ExcelServices ExcelServices { get; set; }

        /// <summary>
        /// Gets or sets the SQL server settings
        /// </summary>
        [XmlElement]
        public SQLServer SQLServer { get; set; }

        /// <summary>
        /// Gets or sets the SharePoint server settings
        /// </summary>
        [XmlElement]
        public SharePointList SharePointList { get; set; }

        /// <summary>
        /// Gets or sets the connection string setting
        /// </summary>
        [XmlElement]
        public List<Replacement> ConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the server name setting
        /// </summary>
        [XmlElement]
        public List<Replacement> ServerName { get; set; }
    }
}
