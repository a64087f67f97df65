/*
 * Uploads menu data. SendCategories and SendItems each send a caller-supplied string with PUT to
 * their own menu endpoint, using the shared RestClient and the SafeExecute extension with the
 * arguments 3 and 1. Errors are logged and never reach the caller, so neither method reports
 * success or failure.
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
    internal class NomenclatureClient : BaseClient
    {
        private const string UriPathApiCategories = "api/v1/plugins/menu/categories";
        private const string UriPathApiItems = "api/v1/plugins/menu/items";

        public NomenclatureClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null) : base(
            evoKitchenConfig, logger, appCache)
        {
        }

        /// <summary>
        /// The string is sent as given, so it must already be in the form the endpoint expects;
        /// nothing here checks it.
        /// </summary>
        public void SendCategories(string categories)
        {
            try
            {
                var request = new RestRequest
                {
                    Resource = UriPathApiCategories,
                    Method = Method.Put
                };

                // RestSharp serializes the string as the body, with no separate content type.
                request.AddBody(categories);

                // The returned value is not used, so the response has no effect on the caller.
                RestClient.SafeExecute<SettingsData>(request, Logger, 3, 1);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
        }

        public void SendItems(string items)
        {
            try
            {
                var request = new RestRequest
                {
                    Resource = UriPathApiItems,
                    Method = Method.Put
                };

                // The body is handled the same way as in SendCategories.
                request.AddBody(items);

                RestClient.SafeExecute<SettingsData>(request, Logger, 3, 1);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
        }
    }
}
