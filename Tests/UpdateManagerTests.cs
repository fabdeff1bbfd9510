/*
 * Checks that the update event fires only for a newer version of this program: each case serves
 * one version list from a local HttpListener at the configured update host, creates an
 * UpdateManager and waits for its event.
 */
using System;
using System.Configuration;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Verwaltung;
using Xunit;

namespace Tests
{
    public class UpdateManagerTests
    {
        [Fact]
        public void UpdateManager_RaisesOnUpdateAvailableOnlyForANewerVersionOfThisProgram()
        {
            var version = new Version(Application.ProductVersion);

            // Major + 1 makes the listed version newer than the running one, e.g. 3.x.y is
            // announced as 4.0.0.
            Assert.True(IsUpdateAnnounced($"ZUGFeRD Invoice Extractor;{version.Major + 1}.0.0"));
            // The newer version belongs to another program name, and this program's entry equals
            // the running version, so no event is expected.
            Assert.False(IsUpdateAnnounced($"Anderes Programm;{version.Major + 1}.0.0\r\nZUGFeRD Invoice Extractor;{version}"));
        }

        /// <summary>Serves the list once at the address that the test's App.config gives as UpdateUrl.</summary>
        private static bool IsUpdateAnnounced(string list)
        {
            var listener = new HttpListener();
            // Only scheme, host and port are kept, so the listener answers any path on that host.
            listener.Prefixes.Add(new Uri(ConfigurationManager.AppSettings["UpdateUrl"]).GetLeftPart(UriPartial.Authority) + "/");
            listener.Start();
            try
            {
                var served = listener.GetContextAsync().ContinueWith(request =>
                {
                    var data = Encoding.UTF8.GetBytes(list);
                    request.Result.Response.OutputStream.Write(data, 0, data.Length);
                    request.Result.Response.Close();
                });
                var announced = new ManualResetEventSlim();
                new UpdateManager().OnUpdateAvailable += (sender, e) => announced.Set();

                // Fails if no request arrives within 10 seconds; the event then gets up to 2 more
                // seconds.
                Assert.True(served.Wait(10000));
                return announced.Wait(2000);
            }
            finally
            {
                // Stopping frees the prefix for the second call in the test.
                listener.Stop();
            }
        }
    }
}
