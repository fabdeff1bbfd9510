/*
 * Runs Extractor.ProcessFile with the library marked unlocked on PDFs built with qpdf, and checks
 * where each PDF and its attachments end up under each switch setting.
 */
using System.IO;
using Shared;
using Xunit;

namespace Tests
{
    public class ExtractorTests : TestBase
    {
        [Fact]
        public void ProcessFile_ExtractsAttachmentsAndMovesPdfToStorage()
        {
            SaveOptions();
            // Only ZUGFeRD-invoice.xml matches the default filter; the other attachment is an
            // extra one.
            var pdf = MakePdf(Monitored, "Rechnung_17.pdf", "ZUGFeRD-invoice.xml", "Lieferschein.txt");

            UnlockedExtractor(KnownFiles.Load()).ProcessFile(pdf);

            // The matching attachment is stored under the PDF's base name with .xml, and every
            // other attachment goes into a folder named after the PDF.
            Assert.Equal("Inhalt von ZUGFeRD-invoice.xml", File.ReadAllText(Path.Combine(Storage, "Rechnung_17.xml")));
            Assert.Equal("Inhalt von Lieferschein.txt", File.ReadAllText(Path.Combine(Storage, "Rechnung_17", "Lieferschein.txt")));
            // No file with the _tmp_ prefix may remain anywhere below the storage folder after the
            // pass.
            Assert.Empty(Directory.GetFiles(Storage, "_tmp_*", SearchOption.AllDirectories));
            Assert.True(File.Exists(Path.Combine(Storage, "Rechnung_17.pdf")));
            Assert.False(File.Exists(pdf));
            Assert.Contains("Extrahierte Anlage: \"Lieferschein.txt\"", EventLogText());
        }

        [Fact]
        public void ProcessFile_SendsPdfWithoutOrWithSeveralMatchesToErrorFolder()
        {
            SaveOptions();
            var withoutMatch = MakePdf(Monitored, "Ohne.pdf", "Lieferschein.txt");
            // Both attachment names contain the filter term, so this PDF counts as having several
            // matches rather than one.
            var severalMatches = MakePdf(Monitored, "Mehrere.pdf", "ZUGFeRD-invoice.xml", "Kopie-ZUGFeRD-invoice.xml");
            var extractor = UnlockedExtractor(KnownFiles.Load());

            extractor.ProcessFile(withoutMatch);
            extractor.ProcessFile(severalMatches);

            Assert.True(File.Exists(Path.Combine(Error, "Ohne.pdf")));
            Assert.True(File.Exists(Path.Combine(Error, "Mehrere.pdf")));
            Assert.Empty(Directory.GetFiles(Monitored));
            // Neither PDF leaves anything in storage, not even a folder for extra attachments.
            Assert.Empty(Directory.GetFileSystemEntries(Storage));
            Assert.Contains("Mehrere Anlagen enthalten den Filterbegriff", EventLogText());
        }

        [Fact]
        public void ProcessFile_RemembersPdfsInsteadOfMovingThemWhenSwitchedOff()
        {
            // With both move switches off, processed PDFs stay in the monitored folder and are
            // recorded as known instead.
            SaveOptions(o => { o.MoveSuccessfullyProcessedPDFFiles = false; o.MoveNoneMatchingPDFFiles = false; });
            var withMatch = MakePdf(Monitored, "Rechnung.pdf", "ZUGFeRD-invoice.xml");
            var withoutMatch = MakePdf(Monitored, "Brief.pdf");
            var corrupt = Path.Combine(Monitored, "Defekt.pdf");
            File.WriteAllText(corrupt, "kein PDF");
            var extractor = UnlockedExtractor(KnownFiles.Load());

            extractor.ProcessFile(withMatch);
            extractor.ProcessFile(withoutMatch);
            extractor.ProcessFile(corrupt);

            Assert.True(File.Exists(Path.Combine(Storage, "Rechnung.xml")));
            Assert.True(File.Exists(withMatch));
            Assert.True(File.Exists(withoutMatch));
            // Loading afresh shows that the known-file list was saved, not just kept in memory.
            var knownFiles = KnownFiles.Load();
            Assert.True(knownFiles.GetIsAlreadyKnown(withMatch));
            Assert.True(knownFiles.GetIsAlreadyKnown(withoutMatch));
            // A PDF that cannot be loaded is a failure, not a PDF without match.
            Assert.True(File.Exists(Path.Combine(Error, "Defekt.pdf")));
            Assert.False(File.Exists(corrupt));
        }
    }
}
