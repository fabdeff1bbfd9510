/*
 * Checks that a Processor pass leaves every PDF alone while the library is not unlocked, and that
 * the known-file list drops an entry whose file has changed.
 */
using System.IO;
using Shared;
using Xunit;

namespace Tests
{
    public class ProcessorTests : TestBase
    {
        [Fact]
        public void Execute_WhileThePdfLibraryIsLocked_LeavesEveryPdfInPlace()
        {
            SaveOptions();
            Directory.CreateDirectory(Path.Combine(Monitored, "Unterordner"));
            var pdfs = new[]
            {
                MakePdf(Monitored, "Rechnung.pdf", "ZUGFeRD-invoice.xml"),
                MakePdf(Path.Combine(Monitored, "Unterordner"), "Brief.pdf")
            };
            // Cleared only in memory; the assertion after the pass shows that Execute loaded the
            // settings again from the store.
            Options.Instance.MonitoredDirectory = null;

            new Processor().Execute();

            Assert.Equal(Monitored, Options.Instance.MonitoredDirectory);
            Assert.All(pdfs, pdf => Assert.True(File.Exists(pdf)));
            Assert.Empty(Directory.GetFileSystemEntries(Storage));
            Assert.Empty(Directory.GetFileSystemEntries(Error));
            // The log names the failed library setup, and no PDF is moved, including the one in
            // the subfolder.
            Assert.Contains("Extractor.InitializeDLL", EventLogText());
        }

        [Fact]
        public void KnownFiles_ForgetAFileThatChangedSinceItWasRecorded()
        {
            SaveOptions();
            var path = Path.Combine(Monitored, "Rechnung.pdf");
            File.WriteAllText(path, "alt");
            var knownFiles = KnownFiles.Load();
            knownFiles.List.Add(KnownFile.GetFileInfo(path));
            knownFiles.Save();
            Assert.True(KnownFiles.Load().GetIsAlreadyKnown(path));

            // Appending changes the file after it was recorded, so the next Load no longer counts
            // it and drops its entry.
            File.AppendAllText(path, " und neu");

            var reloaded = KnownFiles.Load();
            Assert.False(reloaded.GetIsAlreadyKnown(path));
            Assert.Empty(reloaded.List);
        }
    }
}
