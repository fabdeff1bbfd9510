/*
 * Keeps a persisted list of PDFs that were handled but not moved, so later runs can skip them
 * while they stay unchanged. KnownFile records a file's size, creation time and last write time,
 * and GetHasChanged compares them with the disk. KnownFiles loads the list from JSON in the
 * application data directory, drops entries whose files changed, and builds a path set for fast
 * lookups. It saves whenever the list changes.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Shared
{
    public class KnownFile
    {
        public string FullPath { get; set; }

        public long Size { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime DateModified { get; set; }

        /// <summary>
        /// A missing file, any difference in size or either timestamp, or a failure while reading
        /// all count as changed, so in doubt the file is processed again.
        /// </summary>
        public bool GetHasChanged()
        {
            bool ret = true;

            try
            {
                var fileInfo = new FileInfo(FullPath);
                ret = !fileInfo.Exists || fileInfo.Length != this.Size || fileInfo.CreationTime != this.DateCreated || fileInfo.LastWriteTime != this.DateModified;
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }

            return ret;
        }

        /// <summary>
        /// Returns null when the file info cannot be read, for example when the file no longer
        /// exists, because FileInfo.Length then throws.
        /// </summary>
        public static KnownFile GetFileInfo(string path)
        {
            KnownFile knownFile = new KnownFile { FullPath = path };
            try
            {
                var fileInfo = new FileInfo(path);
                knownFile.Size = fileInfo.Length;
                knownFile.DateCreated = fileInfo.CreationTime;
                knownFile.DateModified = fileInfo.LastWriteTime;
            }
            catch (Exception exception)
            {
                knownFile = null;
                Log.LogExceptionIncludingPath(exception, path);
            }

            return knownFile;
        }
    }

    public class KnownFiles
    {
        public const string cFileName = "KnownFiles.json";
        public List<KnownFile> List { get; set; } = new List<KnownFile>();

        /// <summary>
        /// Filled only in Load, from the loaded list. Entries added later through List.Add are not
        /// put into it, so GetIsAlreadyKnown does not see them until the next Load.
        /// </summary>
        HashSet<string> _hashsetOfKnownFiles = new HashSet<string>();

        public bool GetIsAlreadyKnown(string path)
        {
            bool ret = false;

            // The set lookup avoids scanning the list for paths that were never recorded. Only the
            // first entry with the path is checked for changes.
            if (_hashsetOfKnownFiles.Contains(path))
            {
                var knownFile = List.Where(k => k.FullPath == path).FirstOrDefault(); // we may have multiple entries with the same full path
                
                if (knownFile != null && !knownFile.GetHasChanged())
                    ret = true;
            }

            return ret;
        }

        public static KnownFiles Load()
        {
            var serializer = new Serializer(Options.GetAppDataPath(cFileName));

            serializer.Load(out KnownFiles knownFiles);

            if (knownFiles != null)
            {
                // Pruning runs before the set is built, so entries that were removed are not
                // treated as known.
                knownFiles.CleanUpList();
                knownFiles._hashsetOfKnownFiles = new HashSet<string>(knownFiles.List.Select(k => k.FullPath));
            }

            // A missing, empty or unreadable file yields an empty list.
            return knownFiles ?? new KnownFiles();
        }

        /// <summary>
        /// Drops entries whose files changed or vanished and rewrites the file. If cancellation is
        /// requested during the loop, it returns with the list and the file untouched.
        /// </summary>
        private void CleanUpList()
        {
            bool removedSomething = false;

            List<KnownFile> cleanedList = new List<KnownFile>();

            foreach (var knownFile in List)
            {
                // Cancel execution if service is stopped
                if (ServiceMonitor.Instance.Cancel)
                    return;

                if (knownFile.GetHasChanged())
                {
                    removedSomething = true;
                }
                else
                {
                    cleanedList.Add(knownFile);
                }
            }

            if (removedSomething)
            {
                List = cleanedList;

                Save();
            }
        }

        public void Save()
        {
            var serializer = new Serializer(Options.GetAppDataPath(cFileName));
            serializer.Save(this);
        }
    }
}
