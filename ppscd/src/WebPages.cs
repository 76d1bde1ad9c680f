/*
 * Carries Replace/With pairs for web page report URLs from configuration.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ppscd
{
    public class WebPages
    {
        public WebPages()
        {
            // Starts as an empty list rather than null.
            this.URL = new List<Replacement>();
        }

        [XmlElement]
        public List<Replacement> URL { get; set; }
    }
}
