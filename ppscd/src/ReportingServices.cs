using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    /// <summary>
    /// A configuration file that represent your reports configuration in your product
    /// configuration options file.
    /// </summary>
    [Serializable]
    public  class ReportingServices
    {
        public ReportingServices()
        {
            this.ReportServerURL = new List<Replacement>();
            this.ReportURL = new List<Replacement>();
        }

        [XmlElement]
        public List<Replacement> ReportServerURL { get; set; }

        [XmlElement]
        public List<Replacement> ReportURL { get; set; }
    }
}
