/*
 * Sends a PATCH with no body to the ping endpoint through the shared RestClient, and callers can
 * hold it as IPingClient. Any exception is logged and dropped, and the response is ignored.
 */
using System;
using LazyCache;
using RestSharp;
using Serilog;
using Clients.EvoKitchen.Base;
using Clients.EvoKitchen.Models;

using Clients.General.Extensions;

namespace Clients.EvoKitchen.Clients
{
    public interface IPingClient
    {
        void SendPing();
    }

    public class PingClient : BaseClient, IPingClient
    {
        private const string UriPathApi = "api/v1/plugins/ping";

        public PingClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null) : base(
            evoKitchenConfig, logger, appCache)
        {
        }

        public void SendPing()
        {
            try
            {
                var request = new RestRequest
                {
                    Resource = UriPathApi,
                    Method = Method.Patch
                };

                // This uses Execute rather than SafeExecute, so it takes no extra numeric
                // arguments.
                RestClient.Execute<SettingsData>(request, Logger);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
        }
    }
}
