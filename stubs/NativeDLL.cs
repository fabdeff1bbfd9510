// Stand-in for the PDF library's native Windows DLL (DebenuPDFLibrary64DLL1212.dll), which can't be had here.
// It offers the functions that PDFLibrary's wrappers call. Loading a PDF and reading its embedded files hand on
// to PdfPig; the library is never unlocked; every other function answers 0 and does nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace DebenuPDFLibraryDLL1212
{
    public class NativeDLL
    {
        // Name and bytes of each embedded file of the loaded document, or null when none is loaded.
        private List<KeyValuePair<string, byte[]>> _embeddedFiles;
        private string _stringResult = "";

        public NativeDLL(string dllFileName)
        {
        }

        public int DebenuPDFLibraryCreateLibrary() => 1;

        public int DebenuPDFLibraryUnlockKey(int instanceID, string licenseKey) => 0;

        public int DebenuPDFLibraryUnlocked(int instanceID) => 0;

        public int DebenuPDFLibraryLoadFromFile(int instanceID, string fileName, string password)
        {
            _embeddedFiles = null;
            try
            {
                using (var document = PdfDocument.Open(fileName, new ParsingOptions { Password = password }))
                {
                    document.Advanced.TryGetEmbeddedFiles(out IReadOnlyList<EmbeddedFile> files);
                    _embeddedFiles = (files ?? new EmbeddedFile[0])
                        .Select(f => new KeyValuePair<string, byte[]>(f.FileSpecification, f.Bytes.ToArray())).ToList();
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int DebenuPDFLibraryEmbeddedFileCount(int instanceID) => _embeddedFiles?.Count ?? 0;

        // Tag 1 is the file name; embedded files are numbered from 1.
        public string DebenuPDFLibraryGetEmbeddedFileStrProperty(int instanceID, int index, int tag)
        {
            _stringResult = tag == 1 && index >= 1 && index <= DebenuPDFLibraryEmbeddedFileCount(instanceID) ? _embeddedFiles[index - 1].Key : "";
            return _stringResult;
        }

        public int DebenuPDFLibraryGetEmbeddedFileContentToFile(int instanceID, int index, string fileName)
        {
            if (index < 1 || index > DebenuPDFLibraryEmbeddedFileCount(instanceID)) return 0;
            try
            {
                File.WriteAllBytes(fileName, _embeddedFiles[index - 1].Value);
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int DebenuPDFLibraryStringResultLength(int instanceID) => _stringResult.Length;

        public IntPtr DebenuPDFLibraryCreateBuffer(int instanceID, int length) => IntPtr.Zero;

        public int DebenuPDFLibraryAddToBuffer(int instanceID, IntPtr buffer, IntPtr source, int length) => 0;

        public int DebenuPDFLibraryReleaseBuffer(int instanceID, IntPtr buffer) => 0;

        public int DebenuPDFLibraryStoreCustomDataFromString(int instanceID, string key, IntPtr newValue, int location, int options) => 0;

        public int DebenuPDFLibraryTestTempPath(int instanceID) => 0;

        public int DebenuPDFLibraryTransformFile(int instanceID, string inputFileName, string password, string outputFileName, int transformType, int options) => 0;

        public int DebenuPDFLibraryUpdateAndFlattenFormField(int instanceID, int index) => 0;

        public int DebenuPDFLibraryUpdateAppearanceStream(int instanceID, int index) => 0;

        public int DebenuPDFLibraryUpdateTrueTypeSubsettedFont(int instanceID, string subsetChars) => 0;

        public int DebenuPDFLibraryUseKerning(int instanceID, int kern) => 0;

        public int DebenuPDFLibraryUseUnsafeContentStreams(int instanceID, int safetyLevel) => 0;
    }
}
