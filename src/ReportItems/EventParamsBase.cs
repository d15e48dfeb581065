/*
 * Base of every event parameter object, supplying the shared session id.
 */
namespace DataCollection.ReportItems
{
    public class EventParamsBase
    {
        public string session_id { get; set; }
    }
}
