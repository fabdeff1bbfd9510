/*
 * Decides, for each PDF, whether to extract its embedded attachments and where the PDF goes
 * afterwards. The constructor unlocks the native PDF library once, and ProcessFile does nothing
 * unless that succeeded. ProcessFile loads the PDF and counts the attachments whose names contain
 * the configured filter term. No match moves the PDF to the error directory or records it in
 * KnownFiles. Exactly one match extracts all attachments and then moves or records the PDF. Two or
 * more matches are an error. All steps read the shared Options.Instance settings, and failures
 * inside ProcessFile are logged, not thrown.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using DebenuPDFLibraryDLL1212;
using Decryption;

namespace Shared
{
    public class Extractor
    {
        /// <summary>
        /// Created together with the Extractor, so the native library instance lives as long as
        /// this object, which Processor creates once per run.
        /// </summary>
        DebenuPDFLibraryDLL1212.PDFLibrary _dpl = new DebenuPDFLibraryDLL1212.PDFLibrary("DebenuPDFLibrary64DLL1212.dll");

        /// <summary>
        /// Stays false unless UnlockKey returned 1, and it gates ProcessFile.
        /// </summary>
        private bool _dplSuccessfullyInitialized;
        private KnownFiles _knownFiles;

        public Extractor(KnownFiles knownFiles)
        {
            _knownFiles = knownFiles;
            InitializeDLL();
        }

        public void ProcessFile(string path)
        {
            // Without an unlocked library no file is touched, so the PDF stays in the monitored
            // directory and is offered again on the next run.
            if (!_dplSuccessfullyInitialized) return;

            try
            {
                // Loads with an empty password. Any return other than 1 reaches the catch below,
                // which moves the PDF to the error directory.
                if (_dpl.LoadFromFile(path, "") != 1)
                    throw new Exception("Die PDF-Datei konnte nicht geladen werden.");

                int embeddedFilesCount = _dpl.EmbeddedFileCount();

                int filterMatchCount = 0;

                // Attachment indexes run from 1 up to and including the count.
                for (int i = 1; i <= embeddedFilesCount; i++)
                {
                    var name = _dpl.GetEmbeddedFileStrProperty(i, 1);

                    // This is a case-sensitive substring test: "ZUGFeRD-invoice.xml" and
                    // "old_ZUGFeRD-invoice.xml" both count. An empty filter matches every name, so
                    // a PDF with two or more attachments then reaches the multiple-match error.
                    if (name.Contains(Options.Instance.FilterForAttachmentName))
                        filterMatchCount++;
                }

                // No attachment matches. The PDF either goes to the error directory or is
                // remembered in KnownFiles, so later runs skip it while it stays unchanged.
                if (filterMatchCount == 0)
                {
                    if (Options.Instance.MoveNoneMatchingPDFFiles)
                    {
                        MovePDFToErrorDirectory(path);
                    }
                    else
                    {
                        AddToKnownFiles(path);
                    }
                }
                else if (filterMatchCount == 1)
                {
                    // A single match identifies the primary attachment unambiguously. A failed
                    // extraction sends the PDF to the error directory.
                    if (GetAttachmentsSuccessfullyExtracted(path, embeddedFilesCount))
                    {
                        if (Options.Instance.MoveSuccessfullyProcessedPDFFiles)
                        {
                            MovePDFToStorageDirectory(path);
                        }
                        else
                        {
                            AddToKnownFiles(path);
                        }
                    }
                    else
                    {
                        MovePDFToErrorDirectory(path);
                    }
                }
                else
                    throw new Exception("Mehrere Anlagen enthalten den Filterbegriff - Identifizierung der primären Datei nicht möglich.");
            }
            catch (Exception exception)
            {
                // Every exception above, including a failed load and multiple matches, moves the
                // PDF aside before logging. If the move itself fails, MovePDFToErrorDirectory logs
                // that and the PDF stays in place.
                MovePDFToErrorDirectory(path);
                Log.LogExceptionIncludingPath(exception, path);
            }
        }

        private void MovePDFToStorageDirectory(string srcPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Options.Instance.StorageDirectory))
                    throw new Exception("Verschieben der PDF-Datei nicht möglich. Das Zielverzeichnis wurde nicht festgelegt.");

                // Only the file name is kept, so PDFs from different subfolders of the monitored
                // tree all land in one flat directory, and a file of the same name already there
                // is overwritten.
                var dstPath = Path.Combine(Options.Instance.StorageDirectory, Path.GetFileName(srcPath));

                // Copy file to storage directory
                File.Copy(srcPath, dstPath, true);

                // Delete source file
                File.Delete(srcPath);
            }
            catch (Exception exception)
            {
                Log.LogExceptionIncludingPath(exception, srcPath);
            }
        }

        private void MovePDFToErrorDirectory(string srcPath)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Options.Instance.ErrorDirectory))
                    throw new Exception("Verschieben der PDF-Datei nicht möglich. Das Fehlerverzeichnis wurde nicht festgelegt.");

                // Same flattening and overwrite rule as the storage move, but the target is the
                // error directory.
                var dstPath = Path.Combine(Options.Instance.ErrorDirectory, Path.GetFileName(srcPath));

                // Copy file to error directory
                File.Copy(srcPath, dstPath, true);

                // Delete source file
                File.Delete(srcPath);
            }
            catch (Exception exception)
            {
                Log.LogExceptionIncludingPath(exception, srcPath);
            }
        }

        /// <summary>
        /// Extracts every attachment of the loaded PDF, not only the matching one. Returns true
        /// only if at least one attachment was written and no exception occurred along the way.
        /// </summary>
        private bool GetAttachmentsSuccessfullyExtracted(string srcPath, int embeddedFileCount)
        {
            bool ret = false;

            try
            {
                // The PDF's own name is the base for all targets. For "Invoice 42.pdf", the
                // matching attachment "ZUGFeRD-invoice.xml" becomes "Invoice 42.xml" in the target
                // directory, and the other attachments go into the subfolder "Invoice 42".
                string primaryFileName = Path.GetFileNameWithoutExtension(srcPath);

                // Falls back to the PDF's own folder when no storage directory is set.
                var dstDirectory = !string.IsNullOrWhiteSpace(Options.Instance.StorageDirectory)
                    ? Options.Instance.StorageDirectory
                    : Path.GetDirectoryName(srcPath);

                string dstDirectoryForFile = "";

                string logMsg = "Quellordner: " + GetFileLink(Options.Instance.MonitoredDirectory) + Environment.NewLine +
                                "Verarbeitete Datei: " + GetFileLink(srcPath) + Environment.NewLine + Environment.NewLine;

                for (int i = 1; i <= embeddedFileCount; i++)
                {
                    var name = _dpl.GetEmbeddedFileStrProperty(i, 1);
                    var fileName = "";

                    if (name.Contains(Options.Instance.FilterForAttachmentName))
                    {
                        dstDirectoryForFile = dstDirectory;
                        fileName = primaryFileName + Path.GetExtension(name);
                    }
                    else
                    {
                        dstDirectoryForFile = Path.Combine(dstDirectory, primaryFileName);
                        // GetFileName keeps only the last path segment of the stored attachment
                        // name. A name that reduces to blank, "." or ".." throws, and that aborts
                        // the whole extraction.
                        fileName = Path.GetFileName(name);

                        if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
                            throw new Exception($"Ungültiger Name der Anlage: \"{name}\"");
                    }

                    // Creates the target folder when needed and leaves an existing one as it is.
                    Directory.CreateDirectory(dstDirectoryForFile);

                    // The native call writes to a "_tmp_" name. Its bytes are then copied into the
                    // final file, which is created or overwritten, and the temporary file is
                    // removed.
                    var tmpFile = Path.Combine(dstDirectoryForFile, "_tmp_" + fileName);
                    _dpl.GetEmbeddedFileContentToFile(i, tmpFile);

                    byte[] data = File.ReadAllBytes(tmpFile);
                    var destPath = Path.Combine(dstDirectoryForFile, fileName);

                    using (FileStream stream = new FileStream(destPath, System.IO.FileMode.Create))
                    {
                        stream.Write(data, 0, data.Length);
                        // Flush(true) forces the data to disk before the temporary copy is
                        // deleted.
                        stream.Flush(true);
                    }

                    // A failure to delete the temporary file is logged but does not fail the
                    // extraction.
                    try
                    {
                        File.Delete(tmpFile);
                    }
                    catch (Exception exception)
                    {
                        Log.LogExceptionIncludingPath(exception, tmpFile);
                    }

                    logMsg += $"Extrahierte Anlage: \"{name}\"" + Environment.NewLine + 
                              "\t in " + GetFileLink(dstDirectoryForFile) + Environment.NewLine + 
                              "\t als " + GetFileLink(destPath) + Environment.NewLine + Environment.NewLine;

                    // Becomes true after the first written attachment and stays true unless a
                    // later attachment throws.
                    ret = true;
                }

                // The collected summary goes out as one event-log entry, only when something was
                // extracted and logging of processed files is enabled.
                if (ret && Options.Instance.LogProcessedFiles)
                    Log.LogMessage(logMsg, EventLogEntryType.Information);
            }
            catch (Exception exception)
            {
                Log.LogExceptionIncludingPath(exception, srcPath);
                ret = false;
            }

            return ret;
        }

        private string GetFileLink(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return "";
            return ((char.IsLetter(path.First()) ? "file:///" : "file://") + path).Replace(" ", "%20").Replace("file://\\\\", "file://");
        }

        /// <summary>
        /// Snapshots the PDF's current size and timestamps and saves the whole list at once. If the
        /// file info cannot be read, nothing is added.
        /// </summary>
        private void AddToKnownFiles(string path)
        {
            try
            {
                var knownFile = KnownFile.GetFileInfo(path);

                if (knownFile != null)
                {
                    _knownFiles.List.Add(knownFile);
                    _knownFiles.Save();
                }
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }

        /// <summary>
        /// Runs once from the constructor. Any failure, including one thrown while decrypting the
        /// key, leaves _dplSuccessfullyInitialized false, so ProcessFile skips every file.
        /// </summary>
        private void InitializeDLL()
        {
            try
            {
                // UnlockKey receives the decrypted key, and only a return of 1 counts as unlocked.
                int unlocked = _dpl.UnlockKey(Cryptography.DecryptFromByteArray(Cryptography.GetBytesFromHexString("<ENCRYPTED_LICENSE_KEY_HEX>"), "DebenuPDFLibraryDLL1212.dll"));

                if (unlocked == 1)
                    _dplSuccessfullyInitialized = true;
                else
                {
                    _dplSuccessfullyInitialized = false;

                    throw new Exception("Problem beim Initialisieren der PDF-DLL");
                }
            }
            catch (Exception exception)
            {
                Log.LogException(exception);
            }
        }
    }
}
