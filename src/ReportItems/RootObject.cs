/*
 * Top-level report object: the client id plus the ordered list of events.
 */
using System.Collections.Generic;

namespace DataCollection.ReportItems
{
    public class RootObject
    {
        public string client_id { get; set; }
        public List<object> events { get; set; }
    }
}
