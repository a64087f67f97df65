/*
 * Runs the plug-in inside a fake host. Each test gets a temporary configs folder, a kitchen server
 * on a free loopback port and a Host for a random terminal id. The host is set as the process-wide
 * Operations and Integration context before any plug-in is created. Tests then build
 * EvoKitchenPlugin, resolve its services from PluginContext.Container, and check host
 * registrations, logging, pinging, config loading and the settings view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Clients.EvoKitchen.Models;
using FrontHost;
using Plugin.App;
using Plugin.App.Workers;
using Plugin.App.Wpf.ViewModels;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.ViewModels;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.UI;
using Xunit;
using PluginContext = Plugin.App.PluginContext;

// The plug-in and the host context are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PluginTests : IDisposable
    {
        private const string ConfigFileName = "evo_kitchen_config.xml";

        private readonly Guid _terminalId = Guid.NewGuid();
        private readonly string _configs = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string _server = ClientsTests.FreeLoopbackAddress();
        /// <summary>
        /// The kitchen server gets this same dictionary, so clearing it inside a test makes the
        /// server stop recognising the terminal.
        /// </summary>
        private readonly Dictionary<string, bool> _knownTerminals = new Dictionary<string, bool>();
        private readonly KitchenServer.KitchenServer _kitchen;
        private readonly Host _host;
        private EvoKitchenPlugin _plugin;

        public PluginTests()
        {
            Directory.CreateDirectory(_configs);
            _knownTerminals[_terminalId.ToString()] = false;
            _kitchen = new KitchenServer.KitchenServer(_server, _knownTerminals);
            _host = new Host(_terminalId, _configs);
            // Both contexts must point at the host before the plug-in is built.
            // DefaultConfigWithEmptyTokenWhenHostCannotSayTerminal replaces Operations after this
            // point.
            Resto.Front.Api.PluginContext.Operations = _host;
            Resto.Front.Api.PluginContext.Integration = _host;
        }

        private void SaveConfigFile(string fileName, string server)
        {
            // The XML holds only a Server element, so the Token checked by later tests is not
            // taken from this file.
            File.WriteAllText(Path.Combine(_configs, fileName), $"<EvoKitchenConfig><Server>{server}</Server></EvoKitchenConfig>");
        }

        private EvoKitchenConfig LoadConfig()
        {
            return PluginContext.Container.Resolve<BaseConfigurationService<EvoKitchenConfig>>().Load();
        }

        private EvoKitchenConfiguratorViewModel OpenSettingsScreen()
        {
            // Resolves the settings view model with a router screen and a null view manager,
            // passed as typed constructor parameters.
            return PluginContext.Container.Resolve<EvoKitchenConfiguratorViewModel>(
                new TypedParameter(typeof(IScreen), new AppRouterScreen()),
                new TypedParameter(typeof(IViewManager), null));
        }

        [Fact]
        public void StartRegistersWithHostAndDisposeUndoesIt()
        {
            _plugin = new EvoKitchenPlugin();

            var paymentSystem = Assert.Single(_host.PaymentSystems);
            Assert.Equal("test_payment", paymentSystem.PaymentSystemKey);
            Assert.Equal("TestPay", paymentSystem.PaymentSystemName);
            Assert.Single(_host.ChequeTaskProcessors);
            Assert.Single(_host.MenuButtons);

            // Disposing must undo every registration made at start, leaving all three host lists
            // empty.
            _plugin.Dispose();

            Assert.Empty(_host.PaymentSystems);
            Assert.Empty(_host.ChequeTaskProcessors);
            Assert.Empty(_host.MenuButtons);
        }

        [Fact]
        public void HostCallsReachProcessorsAndAreLogged()
        {
            _plugin = new EvoKitchenPlugin();

            _host.Run("pay 100");
            _host.Run("return 100");
            _host.Run("cheque");
            // BeforeDoCheckAction is called directly with an empty task and null arguments, and
            // must return a non-null result.
            Assert.NotNull(_host.ChequeTaskProcessors[0].BeforeDoCheckAction(new ChequeTask(), null, null, null));

            string log;
            // FileShare.ReadWrite lets the log open while the still-running plug-in may hold it
            // open for writing.
            using (var reader = new StreamReader(new FileStream(Path.Combine(_configs, EvoKitchenPlugin.LogFileName), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                log = reader.ReadToEnd();
            foreach (var call in new[] { "Pay", "ReturnPayment", "BeforeDoCheckAction", "AfterDoCheckAction" })
                Assert.Contains("Call " + call, log);
        }

        [Fact]
        public void WorkerPingsSavedServerWithTerminalId()
        {
            SaveConfigFile(ConfigFileName, _server);
            _plugin = new EvoKitchenPlugin();

            PluginContext.Container.Resolve<PingWorker>().Elapsed();

            // Polls every 100 ms for up to 10 seconds, so a ping that arrives after Elapsed
            // returns is still counted. On timeout, the assertion reports the empty list.
            for (var waited = 0; _kitchen.Pings.IsEmpty && waited < 10000; waited += 100)
                Thread.Sleep(100);
            Assert.Equal(new[] { _terminalId.ToString() }, _kitchen.Pings);
        }

        [Fact]
        public void ConfigComesFromBaseFileUntilSaved()
        {
            SaveConfigFile("base.evo_kitchen_config.xml", "http://base.example/");
            _plugin = new EvoKitchenPlugin();

            var config = LoadConfig();
            Assert.Equal("http://base.example/", config.Server);
            Assert.Equal(_terminalId.ToString(), config.Token);

            // The saved config has no token, yet the reloaded one carries the terminal id.
            // Recreating the plug-in shows that the saved server then wins over the base file.
            PluginContext.Container.Resolve<BaseConfigurationService<EvoKitchenConfig>>().Save(new EvoKitchenConfig { Server = _server });
            _plugin.Dispose();
            _plugin = new EvoKitchenPlugin();

            config = LoadConfig();
            Assert.Equal(_server, config.Server);
            Assert.Equal(_terminalId.ToString(), config.Token);
        }

        private sealed class NoTerminal : IOperationService
        {
            public ITerminal GetHostTerminal()
            {
                throw new InvalidOperationException("No terminal yet");
            }
        }

        [Fact]
        public void DefaultConfigWithEmptyTokenWhenHostCannotSayTerminal()
        {
            // GetHostTerminal throws, so the plug-in must still start and load a default config
            // instead of failing.
            Resto.Front.Api.PluginContext.Operations = new NoTerminal();
            _plugin = new EvoKitchenPlugin();

            var config = LoadConfig();

            Assert.Equal("http://server.ru", config.Server);
            Assert.Equal(Guid.Empty.ToString(), config.Token);
        }

        [Fact]
        public async Task OpeningSettingsShowsSavedServerAndWhetherServiceKnowsTerminal()
        {
            SaveConfigFile(ConfigFileName, _server);
            _plugin = new EvoKitchenPlugin();
            var screen = OpenSettingsScreen();

            await screen.LoadConfigCommand.Execute();
            Assert.Equal(_server, screen.Server);
            Assert.True(screen.IsConfigurated);

            // Clearing the shared dictionary makes the server forget the terminal, so a reload
            // must flip IsConfigurated to false.
            _knownTerminals.Clear();
            await screen.LoadConfigCommand.Execute();
            Assert.False(screen.IsConfigurated);
        }

        [Fact]
        public async Task SaveIsEnabledOnlyForNonEmptyServer()
        {
            _plugin = new EvoKitchenPlugin();
            var screen = OpenSettingsScreen();

            // FirstAsync reads the current CanExecute value, which must follow Server as it
            // changes between empty and non-empty.
            Assert.False(await screen.SaveConfigCommand.CanExecute.FirstAsync());
            screen.Server = _server;
            Assert.True(await screen.SaveConfigCommand.CanExecute.FirstAsync());
            screen.Server = "";
            Assert.False(await screen.SaveConfigCommand.CanExecute.FirstAsync());
        }

        public void Dispose()
        {
            // _plugin is still null if construction failed. The folder is deleted recursively only
            // after the plug-in and server are disposed.
            _plugin?.Dispose();
            _kitchen.Dispose();
            Directory.Delete(_configs, true);
        }
    }
}
