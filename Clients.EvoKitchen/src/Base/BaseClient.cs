/*
 * Base for each endpoint client. It builds one RestClient from the config's Server URL, with a
 * 20-second timeout, the token authenticator and Newtonsoft.Json serialization, and keeps the
 * config, logger and a cache for subclasses.
 */
using System;
using LazyCache;
using RestSharp;
using RestSharp.Serializers.NewtonsoftJson;

using Serilog;
using Clients.EvoKitchen.Models;
using System.Net;

namespace Clients.EvoKitchen.Base
{
    public abstract class BaseClient
    {
        public RestClient RestClient { get; private set; }
        public EvoKitchenConfig EvoKitchenConfig { get; private set; }
        public ILogger Logger { get; private set; }
        public IAppCache AppCache { get; private set; }

        protected BaseClient(EvoKitchenConfig evoKitchenConfig, ILogger logger, IAppCache appCache = null)
        {
            EvoKitchenConfig = evoKitchenConfig;
            Logger = logger;
            // When no cache is passed in, each client instance gets its own new CachingService.
            AppCache = appCache ?? new CachingService();

            // This is a static setting, so it affects the whole process and not only this client.
            ServicePointManager.UseNagleAlgorithm = false;

            // Server must be an absolute URL, or the Uri constructor throws and the client cannot
            // be built.
            var options = new RestClientOptions
            {
                BaseUrl = new Uri(EvoKitchenConfig.Server),
                MaxTimeout = (int)TimeSpan.FromSeconds(20).TotalMilliseconds,
                FollowRedirects = true,
                MaxRedirects = 1,
                ThrowOnDeserializationError = false,
                Expect100Continue = true
            };

            RestClient = new RestClient(options)
            {
                Authenticator = new Authenticator(evoKitchenConfig, Logger)
            };

            RestClient.UseNewtonsoftJson();
        }
    }
}
