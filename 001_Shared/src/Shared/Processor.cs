/*
 * Runs one pass over the monitored directory. It reloads the settings, loads the known-files list
 * and creates an Extractor. It then hands the Extractor every PDF found below the directory that
 * is not both known and unchanged, and stops early when cancellation is requested.
 * GetCanWriteToDirectory is a standalone check that writes and deletes a probe file.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Shared
{
    public class Processor
    {
        public void Execute()
        {
            try
            {
                // Reload has to come first, because KnownFiles.Load and Extractor read
                // Options.Instance.
                Options.Reload();

                var knownFiles = KnownFiles.Load();
                
                var extractor = new Extractor(knownFiles);

                foreach (var path in GetFilesToBeProcessed())
                {
                    // Cancel execution if service is stopped
                    if (ServiceMonitor.Instance.Cancel)
                        break;

                    if (!knownFiles.GetIsAlreadyKnown(path))
                        extractor.ProcessFile(path);
                }

            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }

        private IEnumerable<string> GetFilesToBeProcessed()
        {
            var directory = Options.Instance.MonitoredDirectory;

            // A missing or unset directory yields no files instead of an error.
            if (Directory.Exists(directory))
            {
                foreach (var path in Directory.EnumerateFiles(directory, "*.pdf", SearchOption.AllDirectories))
                {
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Returns true once the probe file is written, even if deleting it or restoring the
        /// timestamp fails afterwards. The directory's last write time is restored so the probe
        /// does not change it.
        /// </summary>
        public static bool GetCanWriteToDirectory(string directory)
        {
            bool ret = false;

            try
            {
                Directory.CreateDirectory(directory);

                var originalDateTime = Directory.GetLastWriteTime(directory);

                var destPath = Path.Combine(directory, "Testing write access " + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

                byte[] data = System.Text.Encoding.UTF8.GetBytes("Test");

                using (FileStream stream = new FileStream(destPath, System.IO.FileMode.Create))
                {
                    stream.Write(data, 0, data.Length);
                    stream.Flush(true);
                }

                ret = true;

                File.Delete(destPath);

                Directory.SetLastWriteTime(directory, originalDateTime);
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }

            return ret;
        }
    }
}
