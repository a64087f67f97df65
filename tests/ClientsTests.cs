/*
 * Runs the settings and ping clients against an in-process kitchen server that listens on a free
 * loopback port and has one random token registered. Each test builds a client from a server
 * address and a token, then checks the returned status, the settings data or the pings the server
 * recorded.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Clients.EvoKitchen.Clients;
using Clients.EvoKitchen.Models;
using Serilog.Core;
using Xunit;

namespace Tests
{
    public class ClientsTests : IDisposable
    {
        private readonly string _token = Guid.NewGuid().ToString();
        private readonly string _server = FreeLoopbackAddress();
        private readonly KitchenServer.KitchenServer _kitchen;

        public ClientsTests()
        {
            _kitchen = new KitchenServer.KitchenServer(_server, new Dictionary<string, bool> { [_token] = true });
        }

        public static string FreeLoopbackAddress()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        private EvoKitchenConfig Config(string server, string token)
        {
            return new EvoKitchenConfig { Server = server, Token = token };
        }

        [Fact]
        public void SettingsAndStatusOfKnownTerminal()
        {
            var client = new SettingsClient(Config(_server, _token), Logger.None);

            var settings = client.GetSettings();

            Assert.Equal(HttpStatusCode.OK, settings.StatusCode);
            Assert.True(settings.Data.UpdateMenuEnabled);
            Assert.Equal(HttpStatusCode.OK, client.GetStatus().StatusCode);
        }

        [Fact]
        public void UnknownTokenComesBackAsUnauthorizedResponse()
        {
            // A fresh GUID is not in the server's dictionary, so the test expects GetSettings to
            // return the 401 as a response rather than throw.
            var settings = new SettingsClient(Config(_server, Guid.NewGuid().ToString()), Logger.None).GetSettings();

            Assert.Equal(HttpStatusCode.Unauthorized, settings.StatusCode);
        }

        [Fact]
        public void PingReachesServerWithToken()
        {
            new PingClient(Config(_server, _token), Logger.None).SendPing();

            Assert.Equal(new[] { _token }, _kitchen.Pings);
        }

        [Fact]
        public void PingWithNothingListeningDoesNotThrow()
        {
            // Nothing listens on a newly found free port, so this test passes only if SendPing
            // absorbs the failed connection.
            new PingClient(Config(FreeLoopbackAddress(), _token), Logger.None).SendPing();
        }

        public void Dispose()
        {
            _kitchen.Dispose();
        }
    }
}
