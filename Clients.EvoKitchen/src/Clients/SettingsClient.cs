/*
 * Reads the plugin settings and the restaurant status with GET requests through the shared
 * RestClient. Both methods return the raw RestResponse, so callers can check the status code as
 * well as the deserialized SettingsData. An exception while building or executing a request is
 * logged and turned into a null return, so callers must handle both null and a failed response.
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
    public interface ISettingsClient
    {
        RestResponse<SettingsData> GetSettings();
        RestResponse<SettingsData> GetStatus();
    }

    public class SettingsClient : BaseClient, ISettingsClient
    {
        private const string UriPathApi = "api/v1/plugins/settings";
        private const string UriPathApiStatus = "api/v1/plugins/restaurant/status";

        public SettingsClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null) : base(
            evoKitchenConfig, logger, appCache)
        {
        }

        public RestResponse<SettingsData> GetSettings()
        {
            try
            {
                var request = new RestRequest
                {
                    Resource = UriPathApi,
                    Method = Method.Get
                };

                // Both methods deserialize into SettingsData, so the status body is read into the
                // same single-flag shape.
                return RestClient.Execute<SettingsData>(request, Logger);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }

            // This line is reached only after an exception has been caught and logged.
            return null;
        }

        public RestResponse<SettingsData> GetStatus()
        {
            try
            {
                var request = new RestRequest
                {
                    Resource = UriPathApiStatus,
                    Method = Method.Get
                };

                return RestClient.Execute<SettingsData>(request, Logger);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }

            return null;
        }
    }
}
