/*
 * Holds the resource path for batch upserts of delivery orders on top of the BaseClient setup. The
 * constructor only passes its arguments to the base.
 */
using LazyCache;
using RestSharp;
using Serilog;
using Clients.EvoKitchen.Base;
using Clients.EvoKitchen.Models;

namespace Clients.EvoKitchen.Clients
{
    internal class OrdersClient : BaseClient
    {
        private const string UriPathApi = "api/v1/plugins/orders/delivery/upsert_batch";

        public OrdersClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null) : base(
            evoKitchenConfig, logger, appCache)
        {
        }
    }
}
