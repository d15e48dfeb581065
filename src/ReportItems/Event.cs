/*
 * One named report event wrapping its parameter object.
 */
namespace DataCollection.ReportItems
{
    public class Event
    {
        public string name { get; set; }
        public EventParamsBase @params { get; set; }
    }
}
