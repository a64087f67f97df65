/*
 * Background worker that passes a five-minute interval to its base class and starts itself from
 * the constructor; on each Elapsed it sends a ping off the calling thread.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using Clients.EvoKitchen.Clients;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Awesome.Worker.Base;
using Serilog;

namespace Plugin.App.Workers
{
    [Precreation]
    public class PingWorker : BaseWorker, IWorker
    {
        public PingWorker(
            ILogger logger, 
            IPingClient pingClient)
            : base(
                nameof(PingWorker), 
                interval: TimeSpan.FromMinutes(5),
                logger: logger)
        {
            Start();
        }

        /// <summary>
        /// Task.Run lets Elapsed return immediately; the ping client is resolved from the plugin
        /// container on every tick.
        /// </summary>
        public override void Elapsed()
        {
            Task.Run(() =>
            {
                PluginContext.Container.Resolve<IPingClient>().SendPing();
            });
        }
    }
}
