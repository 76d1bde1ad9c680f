/*
 * Holds Replace/With pairs for report server URLs, read from configuration.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    public class ProClarityReports
    {
        public ProClarityReports()
        {
            // Starts as an empty list rather than null.
            this.ServerURL = new List<Replacement>();
        }

        [XmlElement]
        public List<Replacement> ServerURL { get; set; }
    }
}
