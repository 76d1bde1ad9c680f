using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your Reports configuration in your product
    /// configuration options file.
    /// </summary>
    public class Reports
    {
        public Reports()
        {
            WebPages = new WebPages();
            ProClarityReports = new ProClarityReports();
            ExcelServicesReports = new ExcelServicesReports();
            this.ReportingServicesReports = new ReportingServices();
        }

        /// <summary>
        /// Gets or sets the WebPages reports
        /// </summary>
        [XmlElement]
        public WebPages WebPages { get; set; }

        /// <summary>
        /// Gets or sets the ProClarityReports reports
        /// </summary>
        [XmlElement]
        public ProClarityReports ProClarityReports { get; set; }

        /// <summary>
        /// Gets or sets the ExcelServicesReports reports
        /// </summary>
        [XmlElement]
        public ExcelServicesReports  ExcelServicesReports { get; set; }

        /// <summary>
        /// Gets or sets the ReportingServices reports
        /// </summary>
        [XmlElement]
        public ReportingServices ReportingServicesReports { get; set; }
    }
}
