/*
 * Holds the resource paths for the restaurant pause, resume, boost and unboost calls on top of the
 * RestClient that BaseClient sets up. The constructor only passes its arguments to the base.
 */
using LazyCache;
using RestSharp;
using Serilog;
using Clients.EvoKitchen.Base;
using Clients.EvoKitchen.Models;

namespace Clients.EvoKitchen.Clients
{
    internal class ControlClient : BaseClient
    {
        private const string UriPathApiPause = "api/v1/plugins/restaurant/pause";
        private const string UriPathApiResume = "api/v1/plugins/restaurant/resume";
        private const string UriPathApiBoost = "api/v1/plugins/restaurant/boost";
        private const string UriPathApiUnboost = "api/v1/plugins/restaurant/unboost";

        public ControlClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null) : base(
            evoKitchenConfig, logger, appCache)
        {
        }
    }
}
