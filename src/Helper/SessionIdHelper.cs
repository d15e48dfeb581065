namespace DataCollection.Helper
{
    /// <summary>
    /// The session id of the report being built: MakeReport sets it, and the event helpers stamp it
    /// on the events they return.
    /// </summary>
    public static class SessionIdHelper
    {
        public static string sessionId = string.Empty;
    }
}
