/*
 * Wraps a native PDF library in an instance-based managed API. The constructor loads the given DLL
 * through NativeDLL and asks it to create a library instance, and each method then passes that
 * instance ID and its own arguments to the matching native export. Every method returns 0, or an
 * empty string, without calling the native side when no wrapper object exists.
 * StoreCustomDataFromString is the one method that copies managed bytes into a native buffer
 * before the call and releases that buffer afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace DebenuPDFLibraryDLL1212
{
    public partial class PDFLibrary
    {
        /// <summary>
        /// Set once in the constructor, and every method checks it for null before calling through.
        /// </summary>
        private NativeDLL dll;
        /// <summary>
        /// The handle returned by the native create call. It is passed as the first argument of
        /// every forwarded call, so all calls act on the same library instance.
        /// </summary>
        private int instanceID;

        public PDFLibrary(string DLLFileName)
        {
            dll = new NativeDLL(DLLFileName);
            // The ID has to exist before any other call, because every call passes it along.
            instanceID = dll.DebenuPDFLibraryCreateLibrary();
        }

        public int EmbeddedFileCount()
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryEmbeddedFileCount(instanceID);
        }

        /// <summary>
        /// Extractor passes indexes 1 through EmbeddedFileCount() here and writes the attachment to
        /// the given file path.
        /// </summary>
        public int GetEmbeddedFileContentToFile(int Index, string FileName)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryGetEmbeddedFileContentToFile(instanceID, Index, FileName);
        }

        public string GetEmbeddedFileStrProperty(int Index, int Tag)
        {
            if (dll == null) return "";
            else return dll.DebenuPDFLibraryGetEmbeddedFileStrProperty(instanceID, Index, Tag);
        }

        public int LoadFromFile(string FileName, string Password)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryLoadFromFile(instanceID, FileName, Password);
        }

        public int StoreCustomDataFromString(string Key, byte[] NewValue, int Location, int Options)
        {
            if (dll == null) return 0;
            else
            {
                IntPtr ptrNewValue;

                GCHandle NewValueHandle = GCHandle.Alloc(NewValue, GCHandleType.Pinned);
                // The native buffer is sized to the byte count and filled on the next line. The
                // store call receives this buffer, not the managed array.
                ptrNewValue = dll.DebenuPDFLibraryCreateBuffer(instanceID, NewValue.Length);
                dll.DebenuPDFLibraryAddToBuffer(instanceID, ptrNewValue, NewValueHandle.AddrOfPinnedObject(), NewValue.Length);
                int ret = dll.DebenuPDFLibraryStoreCustomDataFromString(instanceID, Key, ptrNewValue, Location, Options);
                // The buffer is released and the array unpinned only after the store call that
                // received the buffer has returned.
                dll.DebenuPDFLibraryReleaseBuffer(instanceID, ptrNewValue);
                NewValueHandle.Free();

                return ret;
            }
        }

        public int StringResultLength()
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryStringResultLength(instanceID);
        }

        public int TestTempPath()
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryTestTempPath(instanceID);
        }

        public int TransformFile(string InputFileName, string Password, string OutputFileName, int TransformType, int Options)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryTransformFile(instanceID, InputFileName, Password, OutputFileName, TransformType, Options);
        }

        /// <summary>
        /// Extractor treats a return of 1 as unlocked and any other value as a failure.
        /// </summary>
        public int UnlockKey(string LicenseKey)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUnlockKey(instanceID, LicenseKey);
        }

        public int Unlocked()
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUnlocked(instanceID);
        }

        public int UpdateAndFlattenFormField(int Index)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUpdateAndFlattenFormField(instanceID, Index);
        }

        public int UpdateAppearanceStream(int Index)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUpdateAppearanceStream(instanceID, Index);
        }

        public int UpdateTrueTypeSubsettedFont(string SubsetChars)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUpdateTrueTypeSubsettedFont(instanceID, SubsetChars);
        }

        public int UseKerning(int Kern)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUseKerning(instanceID, Kern);
        }

        public int UseUnsafeContentStreams(int SafetyLevel)
        {
            if (dll == null) return 0;
            else return dll.DebenuPDFLibraryUseUnsafeContentStreams(instanceID, SafetyLevel);
        }
    }
}
