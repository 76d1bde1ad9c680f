using System.Xml.Serialization;
using System.Collections.Generic;

namespace ppscd
{
    /// <summary>
    /// A configuration class that represents your ExcelServices configuration in your product
    /// configuration options file.
    /// </summary>
    public class ExcelServices
    {
        [XmlElement]
        public List<Replacement> SharePointSite { get; set; }

        [XmlElement]
        public List<Replacement> DocumentLibrary { get; set; }
        
        [XmlElement]
        public List<Replacement> ExcelWorkbook { get; set; }
    }
}
