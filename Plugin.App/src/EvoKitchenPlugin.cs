/*
 * Starts the plug-in inside the terminal. It builds an Autofac container of host services, a file
 * logger, a private cache, configuration, clients, processors and the worker, then resolves every
 * registered type marked [Precreation]. It registers the processors and a settings menu button
 * with the host, and keeps each returned handle with the container for Dispose. The button's
 * callback opens the settings window on a new STA thread, which resolves its view model from the
 * static container.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Windows;
using Autofac;
using Clients.EvoKitchen.Clients;
using Clients.EvoKitchen.Models;
using LazyCache;
using LazyCache.Providers;
using Microsoft.Extensions.Caching.Memory;
using Plugin.App.Processors;
using Plugin.App.Services;
using Plugin.App.Services.Configs;
using Plugin.App.Workers;
using Plugin.App.Wpf.ViewModels;
using Plugin.App.Wpf.Views;
using Plugin.Sdk.Attributes;
using Plugin.Sdk.Interfaces;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.ViewModels;
using ReactiveUI;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using Serilog;

namespace Plugin.App
{
    /// <summary>
    /// Start class that the terminal creates: builds the container, creates the [Precreation]
    /// classes, registers the payment system, the cheque task processor and the settings menu
    /// button with the host. Dispose undoes the registrations and stops the worker.
    /// </summary>
    public sealed class EvoKitchenPlugin : IFrontPlugin
    {
        public const string LogFileName = "evo_kitchen.log";

        /// <summary>
        /// Disposes its items in the order they were added; a second Dispose does nothing.
        /// </summary>
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ILogger _logger;

        public EvoKitchenPlugin()
        {
            // Both come from the host's static context, which must be set before this class is
            // created; if Integration is null, the log path call below throws.
            var operations = Resto.Front.Api.PluginContext.Operations;
            var integration = Resto.Front.Api.PluginContext.Integration;

            // No minimum level is configured, so Serilog's default of Information applies and
            // Debug or Verbose events are dropped.
            _logger = new LoggerConfiguration()
                .WriteTo.File(Path.Combine(integration.GetConfigsDirectoryPath(), LogFileName))
                .CreateLogger();

            var builder = new ContainerBuilder();
            // Autofac owns registered instances by default, so disposing the container also
            // disposes this logger and closes its file.
            builder.RegisterInstance(_logger).As<ILogger>();
            builder.RegisterInstance(operations);
            builder.RegisterInstance(integration);
            // A cache of its own: a new CachingService() shares one cache with the whole process.
            builder.Register(context => new CachingService(new MemoryCacheProvider(new MemoryCache(new MemoryCacheOptions()))))
                .As<IAppCache>()
                .SingleInstance();
            builder.RegisterType<EvoKitchenConfigurationService>().As<BaseConfigurationService<EvoKitchenConfig>>().SingleInstance();
            // Not a single instance: each resolve of EvoKitchenConfig calls Load, which returns
            // the cached object, so anything resolved after a Save receives the saved settings.
            builder.Register(context => context.Resolve<BaseConfigurationService<EvoKitchenConfig>>().Load());
            builder.RegisterType<SettingsClient>().As<ISettingsClient>();
            builder.RegisterType<PingClient>().As<IPingClient>();
            builder.RegisterType<GeneralConstantsService>().As<IGeneralConstantsService>().SingleInstance();
            builder.RegisterType<TestPaymentProcessor>().SingleInstance();
            builder.RegisterType<TestTaskProcessor>().SingleInstance();
            builder.RegisterType<PingWorker>().AsSelf().As<IWorker>().SingleInstance();
            builder.RegisterType<EvoKitchenConfiguratorViewModel>();
            var container = PluginContext.Container = builder.Build();

            // Uses each registration's concrete type, and only an attribute declared on that class
            // itself counts. Resolving by concrete type needs the type to be registered as itself;
            // a marked type registered only under an interface would make Resolve throw and stop
            // the start.
            foreach (var type in container.ComponentRegistry.Registrations
                .Select(registration => registration.Activator.LimitType)
                .Where(type => type.IsDefined(typeof(PrecreationAttribute), false)))
                container.Resolve(type);

            _disposables.Add(integration.RegisterPaymentSystem(container.Resolve<TestPaymentProcessor>()));
            _disposables.Add(integration.RegisterChequeTaskProcessor(container.Resolve<TestTaskProcessor>()));
            _disposables.Add(integration.AddButtonToPluginsMenu("EvoKitchen: настройки", ShowSettings));
            // Last, so the host registrations end before the worker and the log stop.
            _disposables.Add(container);

            _logger.Information("Plugin {Version} started", GeneralConstantsService.Version);
        }

        /// <summary>
        /// Plug-ins menu callback: the settings window runs on a thread of its own, as WPF needs;
        /// a window that fails to open is logged.
        /// </summary>
        private void ShowSettings(IViewManager viewManager)
        {
            // The callback returns as soon as the thread starts, so the host is not blocked while
            // the modal window is open.
            var thread = new Thread(() =>
            {
                try
                {
                    ShowSettingsWindow(viewManager);
                }
                catch (Exception ex)
                {
                    // Caught here because an unhandled exception on a separate thread would end
                    // the whole process.
                    _logger.Error(ex, "Failed to open the settings window");
                }
            });
            // Must be set before Start, since WPF needs an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private static void ShowSettingsWindow(IViewManager viewManager)
        {
            var window = new Window
            {
                Title = "EvoKitchen",
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            window.Resources.MergedDictionaries.Add(new ResourceService().Resources);

            // Each window gets a new view model; IScreen and IViewManager are not registered in
            // the container, so they are passed as typed parameters.
            var viewModel = PluginContext.Container.Resolve<EvoKitchenConfiguratorViewModel>(
                new TypedParameter(typeof(IScreen), new AppRouterScreen { View = window }),
                new TypedParameter(typeof(IViewManager), viewManager));
            window.Content = new EvoKitchenConfiguratorView { DataContext = viewModel };

            // Starts loading once, just before the window shows; InvokeCommand skips the call if
            // the command cannot execute at that moment.
            Observable.Return(Unit.Default).InvokeCommand(viewModel.LoadConfigCommand);
            window.ShowDialog();
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }
    }
}
