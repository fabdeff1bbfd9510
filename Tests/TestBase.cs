using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;
using Shared;
using Xunit;

// The programs share static state (Options.Instance, ServiceMonitor), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Points the registry and the event log at a temporary folder before any product code runs, and gives
    /// each test its own monitored, storage, error and data folders.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "ZUGFeRDInvoiceExtractorTests-" + Guid.NewGuid());
        private static readonly string EventLogDirectory = Path.Combine(Root, "eventlog", "Application");

        protected readonly string Dir = Path.Combine(Root, Guid.NewGuid().ToString());
        protected string Monitored => Path.Combine(Dir, "Eingang");
        protected string Storage => Path.Combine(Dir, "Ablage");
        protected string Error => Path.Combine(Dir, "Fehler");
        protected string AppData => Path.Combine(Dir, "Daten");

        static TestBase()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.GetDirectoryName(EventLogDirectory));
            Directory.CreateDirectory(Path.Combine(EventLogDirectory, Log.cServiceName));
        }

        protected TestBase()
        {
            foreach (var directory in new[] { Monitored, Storage, Error, AppData })
                Directory.CreateDirectory(directory);
            foreach (var entry in Directory.GetFiles(EventLogDirectory, "*.log"))
                File.Delete(entry);
            ServiceMonitor.Instance.Cancel = false;
        }

        public void Dispose()
        {
            ServiceMonitor.Instance.Cancel = false;
            Directory.Delete(Dir, true);
        }

        /// <summary>Saves the default settings with this test's folders to the registry and loads them.</summary>
        protected void SaveOptions(Action<Options> change = null)
        {
            Registry.LocalMachine.DeleteSubKeyTree(Options.cSubKey, false);
            Options.Reload();
            Options.Instance.ApplicationDataDirectory = AppData;
            Options.Instance.MonitoredDirectory = Monitored;
            Options.Instance.StorageDirectory = Storage;
            Options.Instance.ErrorDirectory = Error;
            change?.Invoke(Options.Instance);
            Options.Instance.Save();
            Options.Reload();
        }

        /// <summary>The text of every event log entry written during this test.</summary>
        protected string EventLogText()
        {
            return string.Join("\n", Directory.GetFiles(EventLogDirectory, "*.log").Select(File.ReadAllText));
        }

        /// <summary>Makes a PDF in the given folder with qpdf, carrying one attachment per name whose content is "Inhalt von name".</summary>
        protected string MakePdf(string directory, string name, params string[] attachmentNames)
        {
            var sources = Path.Combine(Dir, "Anlagen-" + name);
            Directory.CreateDirectory(sources);
            var arguments = "--empty";
            foreach (var attachmentName in attachmentNames)
            {
                File.WriteAllText(Path.Combine(sources, attachmentName), "Inhalt von " + attachmentName);
                arguments += $" --add-attachment \"{Path.Combine(sources, attachmentName)}\" --";
            }
            var path = Path.Combine(directory, name);
            using (var qpdf = Process.Start(new ProcessStartInfo("qpdf", arguments + $" \"{path}\"") { UseShellExecute = false }))
            {
                qpdf.WaitForExit();
                Assert.Equal(0, qpdf.ExitCode);
            }
            return path;
        }

        protected static T GetField<T>(object instance, string name)
        {
            return (T)instance.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(instance);
        }

        /// <summary>An extractor behind the licence check: the test itself marks the PDF library as unlocked.</summary>
        protected static Extractor UnlockedExtractor(KnownFiles knownFiles)
        {
            var extractor = new Extractor(knownFiles);
            typeof(Extractor).GetField("_dplSuccessfullyInitialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(extractor, true);
            return extractor;
        }
    }
}
