/*
 * Holds the service settings in one shared instance that the other classes read through
 * Options.Instance. Reload replaces that instance with values read from a fixed key under
 * HKEY_LOCAL_MACHINE and keeps the property defaults for any value that is absent. Save writes the
 * current values back to the same key. Interval and IntervalUnit together give
 * IntervalInMilliseconds.
 */
using System;
using System.IO;
using Microsoft.Win32;

namespace Shared
{
    public class Options
    {
        public const string cSubKey = @"SOFTWARE\Ixvidex Software\ZUGFeRD Invoice Extractor";
        /// <summary>
        /// Reload replaces this object as a whole, so code that kept a reference keeps reading the
        /// old settings. The initial instance holds only the defaults and no directories.
        /// </summary>
        public static Options Instance = new Options();

        public string ApplicationDataDirectory { get; set; }

        public string MonitoredDirectory { get; set; }

        public string StorageDirectory { get; set; }

        public string ErrorDirectory { get; set; }

        /// <summary>
        /// Extractor tests this as a substring of attachment names.
        /// </summary>
        public string FilterForAttachmentName { get; set; } = @"ZUGFeRD-invoice.xml";

        /// <summary>
        /// The interval in milliseconds. For example, 5 minutes gives 5 * 60 * 1000 = 300000.
        /// </summary>
        public int IntervalInMilliseconds
        {
            get
            {
                // An unknown unit value falls back to seconds. The result is an int, so 597 hours
                // or more exceed int.MaxValue (596 * 3600000 = 2145600000 still fits).
                switch (IntervalUnit)
                {
                    case IntervalUnits.Seconds:
                        return Interval * 1000;
                    case IntervalUnits.Minutes:
                        return Interval * 60 * 1000;
                    case IntervalUnits.Hours:
                        return Interval * 60 * 60 * 1000;
                    default:
                        return Interval * 1000;
                }
            }
        }

        public int Interval { get; set; } = 5;

        public IntervalUnits IntervalUnit { get; set; } = IntervalUnits.Minutes;
        
        public bool LogProcessedFiles { get; set; } = true;

        public bool MoveSuccessfullyProcessedPDFFiles { get; set; } = true;

        public bool MoveNoneMatchingPDFFiles { get; set; } = true;

        public enum IntervalUnits
        {
            Seconds,
            Minutes,
            Hours
        }

        /// <summary>
        /// The constructor is private, so instances come only from the static field and from Load.
        /// </summary>
        private Options()
        {
        }

        public static void Reload()
        {
            try
            {
                // Load catches its own registry errors, so Instance is still replaced after a
                // failed read. Values read before the failure are kept, and the rest stay at their
                // defaults.
                Instance = Load();
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }

        public static string GetAppDataPath(string fileName)
        {
            // Path.Combine throws when ApplicationDataDirectory is null, as it is before Reload or
            // when the registry value is absent.
            return Path.Combine(Instance.ApplicationDataDirectory, fileName);
        }

        private static Options Load()
        {
            Options options = new Options();

            try
            {
                // A missing key leaves every default in place. OpenSubKey without a write flag
                // opens the key read-only.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(cSubKey))
                {
                    if (key != null)
                    {
                        options.ApplicationDataDirectory = (string)key.GetValue(nameof(ApplicationDataDirectory), options.ApplicationDataDirectory);
                        options.MonitoredDirectory = (string)key.GetValue(nameof(MonitoredDirectory), options.MonitoredDirectory);
                        options.StorageDirectory = (string)key.GetValue(nameof(StorageDirectory), options.StorageDirectory);
                        options.ErrorDirectory = (string)key.GetValue(nameof(ErrorDirectory), options.ErrorDirectory);
                        options.FilterForAttachmentName = (string)key.GetValue(nameof(FilterForAttachmentName), options.FilterForAttachmentName);
                        // Interval and IntervalUnit must be stored as DWORD values. The direct
                        // casts throw on other types, and the catch then keeps whatever was read
                        // up to that point.
                        options.Interval = (int)key.GetValue(nameof(Interval), options.Interval);
                        options.IntervalUnit = (IntervalUnits)key.GetValue(nameof(IntervalUnit), options.IntervalUnit);
                        // RegistryKey.SetValue stores a bool as its string form, "True" or
                        // "False", and Convert.ToBoolean parses that string back.
                        options.LogProcessedFiles = Convert.ToBoolean(key.GetValue(nameof(LogProcessedFiles), options.LogProcessedFiles));
                        options.MoveSuccessfullyProcessedPDFFiles = Convert.ToBoolean(key.GetValue(nameof(MoveSuccessfullyProcessedPDFFiles), options.MoveSuccessfullyProcessedPDFFiles));
                        options.MoveNoneMatchingPDFFiles = Convert.ToBoolean(key.GetValue(nameof(MoveNoneMatchingPDFFiles), options.MoveNoneMatchingPDFFiles));
                    }
                }
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }

            return options;
        }

        public void Save()
        {
            try
            {
                // Writing under HKEY_LOCAL_MACHINE needs administrative rights. Without them, the
                // exception is logged and nothing is saved.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(cSubKey, true))
                {
                    key.SetValue(nameof(ApplicationDataDirectory), ApplicationDataDirectory);
                    key.SetValue(nameof(MonitoredDirectory), MonitoredDirectory);
                    key.SetValue(nameof(StorageDirectory), StorageDirectory);
                    key.SetValue(nameof(ErrorDirectory), ErrorDirectory);
                    key.SetValue(nameof(FilterForAttachmentName), FilterForAttachmentName);
                    key.SetValue(nameof(Interval), Interval);
                    // The enum is written as an int, so Load's cast can read it back.
                    key.SetValue(nameof(IntervalUnit), (int)IntervalUnit);
                    key.SetValue(nameof(LogProcessedFiles), LogProcessedFiles);
                    key.SetValue(nameof(MoveSuccessfullyProcessedPDFFiles), MoveSuccessfullyProcessedPDFFiles);
                    key.SetValue(nameof(MoveNoneMatchingPDFFiles), MoveNoneMatchingPDFFiles);
                }
            }
            catch (System.Exception exception)
            {
                Log.LogException(exception);
            }
        }
    }
}
