using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration file that represent your ExcelServicesReports configuration    
    /// in the product configuration options file.
    /// </summary>
    [Serializable]
    public class ExcelServicesReports
    {
        [XmlElement]
        public List<Replacement> WorkbookUri { get; set; }
    }
}
