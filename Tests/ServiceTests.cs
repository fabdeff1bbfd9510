/*
 * Starts and stops ExtractorService through its protected methods and counts passes by the library
 * error each pass logs.
 */
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using Service;
using Shared;
using Xunit;

namespace Tests
{
    public class ServiceTests : TestBase
    {
        [Fact]
        public void Service_RunsAPassAtStartAndAfterEachIntervalUntilStopped()
        {
            SaveOptions(o => { o.Interval = 1; o.IntervalUnit = Options.IntervalUnits.Seconds; });
            var pdf = MakePdf(Monitored, "Rechnung.pdf", "ZUGFeRD-invoice.xml");
            var service = new ExtractorService();
            Assert.Equal(Log.cServiceName, service.ServiceName);

            // Each pass logs that the PDF library could not be unlocked.
            Invoke(service, "OnStart", new object[] { new string[0] });
            // With a one-second interval, two passes should come within the wait of at most 100 ×
            // 100 ms = 10 seconds.
            for (int i = 0; i < 100 && Passes() < 2; i++)
                Thread.Sleep(100);
            Invoke(service, "OnStop");

            Assert.True(Passes() >= 2);
            Assert.True(ServiceMonitor.Instance.Cancel);
            // OnStop must wake the waiting worker and join it, so the thread has ended by now.
            Assert.False(GetField<Thread>(service, "_worker").IsAlive);
            Assert.True(File.Exists(pdf));
        }

        private int Passes() => Regex.Matches(EventLogText(), "Extractor.InitializeDLL").Count;

        private static void Invoke(ServiceBase service, string method, object[] arguments = null)
        {
            // OnStart and OnStop are protected, so they are found on ServiceBase by reflection;
            // the call still runs the service's override.
            typeof(ServiceBase).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, arguments);
        }
    }
}
