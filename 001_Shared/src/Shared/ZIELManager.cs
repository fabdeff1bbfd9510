/*
 * Sets fixed values on the inherited manager in its constructor and assigns OnFileRead a handler
 * that checks each key read against a list of encrypted entries. A key that starts with any
 * decrypted entry clears Valid and Upgradable, and the check is skipped once Valid is false.
 */
using System;
using System.Collections.Generic;
using Decryption;

namespace Shared
{
    public class ZIELManager : LManager
    {
        private const string _pw = "<BLACKLIST_PASSWORD>";

        public ZIELManager()
        {
            FullIdInfo.PID_Standard = "300847917";
            ReleaseDate = new DateTime(2018, 04, 22);

            OnFileRead = (s, e) => { CheckIsBlacklisted(e.Key); };
        }

        private void CheckIsBlacklisted(string key)
        {
            if (!Valid) return;

            List<string> blacklisted = new List<string>();

            foreach (string s in blacklisted)
            {
                string k = Cryptography.DecryptFromByteArray(Cryptography.GetBytesFromHexString(s), _pw);

                if (key.StartsWith(k))
                {
                    Valid = false;
                    Upgradable = false;

                    return;
                }
            }
        }
    }
}
