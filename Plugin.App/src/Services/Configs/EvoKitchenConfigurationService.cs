/*
 * Configuration service for the EvoKitchen settings that gives the shared base class its base and
 * per-installation XML file names and a default config with only a server set. Its Load attaches
 * the terminal-id token after the base load.
 */
using Clients.EvoKitchen.Models;
using LazyCache;
using Plugin.App.Helpers;
using Plugin.Sdk.Services;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Services.Configs
{
    public sealed class EvoKitchenConfigurationService : BaseConfigurationService<EvoKitchenConfig>
    {
        private readonly IOperationService _operationService;
        private readonly ILogger _logger;

        public EvoKitchenConfigurationService(
            IPluginIntegrationService integrationService,
            IAppCache appCache,
            IOperationService operationService,
            ILogger logger)
            : base(
                integrationService,
                appCache,
                logger)
        {
            _operationService = operationService;
            _logger = logger;
        }

        protected override string BaseConfigFileName => "base.evo_kitchen_config.xml";

        protected override string ConfigFileName => "evo_kitchen_config.xml";

        /// <summary>
        /// The base result is copied with a fresh Token from the host terminal, so each load yields
        /// a new object whose token reflects the current terminal rather than anything stored.
        /// </summary>
        public override EvoKitchenConfig Load()
        {
            return base
                .Load()
                .AddToken(_operationService, _logger);
        }

        protected override EvoKitchenConfig GetDefaultConfig()
        {
            return new EvoKitchenConfig
            {
                Server = "http://server.ru",
            };
        }
    }
}
