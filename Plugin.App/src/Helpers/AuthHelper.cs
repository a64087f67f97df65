/*
 * Produces a copy of an EvoKitchen config whose Token is the host terminal's id as text; if
 * looking up the terminal throws, it logs a warning and uses the empty-Guid string instead of
 * failing.
 */
using System;
using Clients.EvoKitchen.Models;
using Resto.Front.Api;
using Serilog;

namespace Plugin.App.Helpers
{
    internal static class AuthHelper
    {
        static string GetTerminalId(IOperationService operations, ILogger logger)
        {
            try
            {
                return operations.GetHostTerminal().Id.ToString();
            }
            catch (Exception e)
            {
                logger.Warning("Failed to get host terminal id: {ErrorMessage}", e.Message);
                return Guid.Empty.ToString();
            }
        }

        /// <summary>
        /// Returns a new object and leaves config untouched; only Server and Token are set on the
        /// result.
        /// </summary>
        public static EvoKitchenConfig AddToken(this EvoKitchenConfig config, IOperationService operations, ILogger logger)
        {
            return new EvoKitchenConfig
            {
                Server = config.Server,
                Token = GetTerminalId(operations, logger)
            };
        }
    }
}
