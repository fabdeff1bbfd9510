// Stand-in for the maker's licensing library (the base class LManager), which can't be had here.
// It reads no licence file and makes no key: the licence is never valid.
using System;

namespace Decryption
{
    public class LManager
    {
        public IdInfo FullIdInfo { get; } = new IdInfo();

        public DateTime ReleaseDate { get; set; }

        public EventHandler<LFileReadEventArgs> OnFileRead { get; set; }

        public bool Valid { get; protected set; }

        public bool Upgradable { get; protected set; }
    }

    public class IdInfo
    {
        public string PID_Standard { get; set; }
    }

    public class LFileReadEventArgs : EventArgs
    {
        public string Key { get; set; }
    }
}
