using DataCollection;
using DataCollection.Helper;
using System;

namespace Example
{
    /// <summary>
    /// Starts every part of the library as the power application does, asks for one report, and
    /// keeps the resend timer running until Enter (or the end of input).
    /// </summary>
    class Program
    {
        static void Main()
        {
            GAConfig.Instance.Load();
            GASubscribe.Instance.Initialize();
            PostGrouping.Instance.Initialize();
            GaDbHelper.Instance.Initialize(() => Console.WriteLine("No client id yet: the client-id fetcher would be started here."));
            GAReport.Instance.Initialize(GASubscribe.Instance.SecretKey, GASubscribe.Instance.Measurement_id, GAConfig.Instance.ClinetID);
            GAReport.Instance.PostReport();

            Console.WriteLine("Running, the resend timer live; press Enter to stop.");
            Console.ReadLine();
            GaDbHelper.Instance.Finialize();
        }
    }
}
