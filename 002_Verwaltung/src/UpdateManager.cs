/*
 * Checks once, when constructed, whether a downloaded semicolon-separated list names a newer
 * version of this program, and calls OnUpdateAvailable if so. The constructor settles the program
 * name and then starts the check without waiting for it. The handler is read only when a newer
 * version is found, so a handler assigned right after construction can still be reached if the
 * download is still running. Any failure, such as a network error or an unparsable version, is
 * swallowed silently.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Verwaltung
{
    public class UpdateManager
    {
        private string _programName;
        private const string cURL = "https://www.invoicetools.example/downloads/updates.csv";

        public EventHandler OnUpdateAvailable { get; set; }

        public UpdateManager(string programName = "")
        {
            _programName = programName;
            if (string.IsNullOrWhiteSpace(programName))
            {
                _programName = "ZUGFeRD Invoice Extractor";
            }
            CheckForUpdate();
        }

        private async void CheckForUpdate()
        {
            try
            {
                var client = new WebClient();
                // Uses the "UpdateUrl" app setting if present, otherwise the constant, and reads
                // the whole response in memory line by line.
                var reader = new StreamReader(new MemoryStream(await client.DownloadDataTaskAsync(ConfigurationManager.AppSettings["UpdateUrl"] ?? cURL)));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var parts = line.Split(';');
                    // Only two-field lines whose name matches case-insensitively count. For
                    // example, "name;2.1.0" against product version 2.0.0 raises the event.
                    if (parts.Length == 2 && parts[0].Equals(_programName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        var programVersion = new Version(Application.ProductVersion);
                        if (new Version(parts[1]) > programVersion && OnUpdateAvailable != null)
                        {
                            OnUpdateAvailable.Invoke(this, EventArgs.Empty);
                            return;
                        }
                        // The first matching line decides, and later lines are ignored.
                        break;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
