using System.ServiceProcess;
using System.Threading;
using Shared;

namespace Service
{
    /// <summary>
    /// Runs one pass after another on a worker thread, with the set interval between them, until the
    /// service is stopped.
    /// </summary>
    public class ExtractorService : ServiceBase
    {
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        private Thread _worker;

        public ExtractorService()
        {
            ServiceName = Log.cServiceName;
        }

        public static void Main()
        {
            Run(new ExtractorService());
        }

        protected override void OnStart(string[] args)
        {
            _worker = new Thread(Work);
            _worker.Start();
        }

        protected override void OnStop()
        {
            ServiceMonitor.Instance.Cancel = true;
            _stopped.Set();
            _worker.Join();
        }

        private void Work()
        {
            while (!ServiceMonitor.Instance.Cancel)
            {
                new Processor().Execute();

                // Each pass reloads the settings, so the interval is read after the pass.
                _stopped.WaitOne(Options.Instance.IntervalInMilliseconds);
            }
        }
    }
}
