/*
 * Holds one process-wide cancellation flag that the processing loops poll. Reads and writes of the
 * flag go through a lock.
 */
using System;

namespace Shared
{
    public class ServiceMonitor
    {
        public static readonly ServiceMonitor Instance = new ServiceMonitor();
        private object thisLock = new Object();

        private bool _cancel;
        public bool Cancel
        {
            get { lock (thisLock) { return _cancel; } }
            set { lock (thisLock) { _cancel = value; } }
        }
    }
}
