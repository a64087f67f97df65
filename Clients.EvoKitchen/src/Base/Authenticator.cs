/*
 * Adds the configured token, exactly as stored and with no scheme prefix, to the Authorization
 * header of every request sent by a RestClient that uses this authenticator.
 */
using System;
using System.Threading.Tasks;
using RestSharp;
using RestSharp.Authenticators;
using Serilog;
using Clients.EvoKitchen.Models;

namespace Clients.EvoKitchen.Base
{
    public class Authenticator : IAuthenticator
    {
        private const string AuthHeaderName = "Authorization";

        private readonly ILogger _logger;
        private readonly EvoKitchenConfig _config;

        public Authenticator(EvoKitchenConfig config, ILogger logger)
        {
            _logger = logger;
            _config = config;
        }

        public ValueTask Authenticate(RestClient client, RestRequest request)
        {
            if (client == null)
                return new ValueTask();

            if (request == null)
                return new ValueTask();

            // Any failure here is logged and swallowed, so the request goes ahead without the
            // header.
            try
            {
                // AddOrUpdate replaces a header already on a reused request instead of adding a
                // second one.
                request.AddOrUpdateHeader(AuthHeaderName, _config.Token);

                return new ValueTask();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, ex.Message);

                return new ValueTask();
            }
        }
    }
}
