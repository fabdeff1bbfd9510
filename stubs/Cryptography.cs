// Stand-in for the maker's library Decryption, which hides the product's strings and can't be had here.
// It decodes nothing: every call throws, so no hidden string is read and the PDF library stays locked.
using System;

namespace Decryption
{
    public static class Cryptography
    {
        private const string cMessage = "Entschlüsseln nicht möglich: die Bibliothek Decryption ist hier nur ein Ersatz, der nichts entschlüsselt. Ohne ihren Lizenzschlüssel bleibt die PDF-Bibliothek gesperrt.";

        public static byte[] GetBytesFromHexString(string hexString)
        {
            throw new NotSupportedException(cMessage);
        }

        public static string DecryptFromByteArray(byte[] data, string password)
        {
            throw new NotSupportedException(cMessage);
        }
    }
}
