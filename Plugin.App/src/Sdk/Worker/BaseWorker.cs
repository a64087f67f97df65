using System;
using System.Threading;
using Serilog;

namespace Awesome.Worker.Base
{
    /// <summary>
    /// Once started, calls Elapsed every interval on a timer thread, the first time after one
    /// interval; an exception from Elapsed is logged and the schedule goes on. Dispose stops it.
    /// </summary>
    public abstract class BaseWorker : IDisposable
    {
        private readonly string _name;
        private readonly TimeSpan _interval;
        private readonly ILogger _logger;
        private Timer _timer;

        protected BaseWorker(string name, TimeSpan interval, ILogger logger)
        {
            _name = name;
            _interval = interval;
            _logger = logger;
        }

        public void Start()
        {
            _timer = new Timer(_ => Run(), null, _interval, _interval);
            _logger.Information("Worker {WorkerName} started with interval {Interval}", _name, _interval);
        }

        public abstract void Elapsed();

        private void Run()
        {
            try
            {
                Elapsed();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Worker {WorkerName} failed", _name);
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _logger.Information("Worker {WorkerName} stopped", _name);
        }
    }
}
