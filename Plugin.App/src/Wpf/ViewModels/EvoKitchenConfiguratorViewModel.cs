/*
 * Drives the WPF window where the EvoKitchen server address is entered and checked.
 * LoadConfigCommand reads the stored config, copies its Server into the bound property, clears the
 * three status flags, and sets IsConfigurated only when a status request returns 200.
 * SaveConfigCommand is enabled only while Server is non-empty; it builds a config from the typed
 * Server and requests settings with the terminal token attached. It saves the config and closes
 * the window only on a 200 reply, and otherwise shows an error dialog. Exceptions that escape
 * either command are logged through subscriptions held in _disposables.
 */
using System;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Autofac;
using Autofac.Core;
using Clients.EvoKitchen.Clients;
using Clients.EvoKitchen.Models;
using Plugin.App.Helpers;
using Plugin.Sdk.Services;
using Plugin.Sdk.Wpf.Dialogs;
using Plugin.Sdk.Wpf.ViewModels;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Resto.Front.Api;
using Resto.Front.Api.UI;
using Serilog;
using Splat;
using ILogger = Serilog.ILogger;

namespace Plugin.App.Wpf.ViewModels
{
    public class EvoKitchenConfiguratorViewModel : ReactiveObject, IRoutableViewModel, IEnableLogger
    {
        /// <summary>
        /// Keeps the ThrownExceptions subscriptions created in the constructor.
        /// </summary>
        private readonly CompositeDisposable _disposables;
        private readonly IOperationService _operationService;
        private readonly ILogger _logger;
        private readonly BaseConfigurationService<EvoKitchenConfig> _configurationService;
        /// <summary>
        /// Last config read by LoadConfig; SaveConfig builds its own config and does not use this
        /// one.
        /// </summary>
        private EvoKitchenConfig _config;

        public IObservable<bool> CanSaveConfigObservable { get; }

        public EvoKitchenConfiguratorViewModel(
            ILogger logger,
            IOperationService operationService,
            BaseConfigurationService<EvoKitchenConfig> configurationService,
            IScreen screen,
            IViewManager viewManager)
        {
            HostScreen = screen;
            _configurationService = configurationService;
            ViewManager = viewManager;
            _logger = logger;
            _operationService = operationService;

            // Re-evaluated whenever Server changes: null or "" gives false, and any other text,
            // even a single space, gives true.
            CanSaveConfigObservable = this
                .WhenAnyValue(x => x.Server)
                .Select(CanSaveConfig);

            LoadConfigCommand = ReactiveCommand
                .CreateFromObservable(LoadConfig);

            SaveConfigCommand = ReactiveCommand
                .CreateFromObservable(SaveConfig, CanSaveConfigObservable);

            // ReactiveCommand pushes failures to ThrownExceptions, and ReactiveUI escalates them
            // to RxApp's default exception handler when nothing subscribes; these subscriptions
            // turn them into log entries instead.
            _disposables = new CompositeDisposable
            {
                LoadConfigCommand.ThrownExceptions.Subscribe(ex =>
                {
                    _logger.Error(ex, ex.Message);
                }),
                SaveConfigCommand.ThrownExceptions.Subscribe(ex =>
                {
                    _logger.Error(ex, ex.Message);
                }),
            };
        }

        /// <summary>
        /// [Reactive] makes the property raise change notifications, which WhenAnyValue in the
        /// constructor relies on to update the save command.
        /// </summary>
        [Reactive]
        public string Server { get; set; }

        [Reactive] public bool IsStopped { get; set; }

        [Reactive] public bool IsBoosted { get; set; }

        [Reactive] public bool IsConfigurated { get; set; }

        [Reactive] public string StopTime { get; set; }

        [Reactive] public string BoostTime { get; set; }

        /// <summary>
        /// Reached through HostScreen, which must be an AppRouterScreen whose View is a WPF
        /// DispatcherObject; otherwise this throws.
        /// </summary>
        public Dispatcher Dispatcher => ((DispatcherObject)(HostScreen as AppRouterScreen).View).Dispatcher;

        public string UrlPathSegment => "EvoKitchenConfiguratorView";

        public IScreen HostScreen { get; }

        public IViewManager ViewManager { get; }

        public ReactiveCommand<Unit, Unit> LoadConfigCommand { get; }

        public ReactiveCommand<Unit, Unit> SaveConfigCommand { get; }

        /// <summary>
        /// A new command is created on every read of this property.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseCommand => ReactiveCommand.Create(((Window)(HostScreen as AppRouterScreen).View).Close);

        internal bool CanStopBoost(string server)
        {
            if (string.IsNullOrEmpty(server))
                return false;
            else
                return true;
        }

        public void StartStopTime()
        {
        }

        public void StartBoostTime()
        {
        }

        /// <summary>
        /// The whole body, including the status HTTP call, runs on RxApp.MainThreadScheduler, so
        /// the property assignments happen on the UI thread.
        /// </summary>
        public IObservable<Unit> LoadConfig()
        {
            return Observable.Start(() =>
            {
                _config = _configurationService.Load();

                Server = _config.Server;
                IsStopped = false;
                IsBoosted = false;
                IsConfigurated = false;

                // The client is resolved with the config under the parameter name
                // evoKitchenConfig; AddToken attaches the current terminal id to a copy, and
                // _config keeps whatever Token Load already gave it.
                var statusResponse = PluginContext.Container
                    .Resolve<ISettingsClient>(new NamedParameter("evoKitchenConfig", _config.AddToken(_operationService, _logger)))
                    .GetStatus();

                // Any status other than 200 leaves IsConfigurated false; exceptions from Load or
                // GetStatus end the command and go to ThrownExceptions.
                if (statusResponse.StatusCode == HttpStatusCode.OK)
                    IsConfigurated = true;
            }, RxApp.MainThreadScheduler);
        }

        internal bool CanSaveConfig(string server)
        {
            if (string.IsNullOrEmpty(server))
                return false;
            else
                return true;
        }

        /// <summary>
        /// The work runs on a thread-pool task, so every dialog and the window close are marshalled
        /// back with Dispatcher.Invoke.
        /// </summary>
        public IObservable<Unit> SaveConfig()
        {
            return Observable
                .StartAsync(() => Task.Factory.StartNew(() =>
                {
                    // Only Server goes into the saved config; the token is added to a copy used
                    // just for the request.
                    var config = new EvoKitchenConfig
                    {
                        Server = Server,
                    };

                    try
                    {
                        var response = PluginContext.Container
                            .Resolve<ISettingsClient>(new NamedParameter("evoKitchenConfig", config.AddToken(_operationService, _logger)))
                            .GetSettings();

                        // A 200 reply saves and closes the window, and a 401 shows a connectivity
                        // message. Any other status, such as 400 or 500, shows a message asking to
                        // check the input, without saving.
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            _configurationService.Save(config);
                            Dispatcher.Invoke(() =>
                            {
                                new NotificationDialog("ПЛАГИН УСПЕШНО АКТИВИРОВАН", "", "ХОРОШО").ShowDialog();
                                ((Window)(HostScreen as AppRouterScreen).View).Close();
                            });
                        }
                        else if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            Dispatcher.Invoke(() =>
                            {
                                new NotificationDialog("ОШИБКА", "Не удалось отправить данные, проверьте подключение к интернету.", "НАЗАД").ShowDialog();
                            });
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                new NotificationDialog("ОШИБКА", "Проверьте корректность введенных данных.", "Назад").ShowDialog();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the request are caught here and shown in a dialog, so they
                        // do not reach SaveConfigCommand.ThrownExceptions.
                        _logger.Error(ex, ex.Message);
                        Dispatcher.Invoke(() =>
                        {
                            new NotificationDialog("ОШИБКА", ex.Message, "Назад").ShowDialog();
                        });
                    }
                }), RxApp.MainThreadScheduler);
        }

        /// <summary>
        /// Repeats the steps of SaveConfig's 200 branch: shows the activation dialog, then closes
        /// the host window; it must run on the UI thread.
        /// </summary>
        private void CloseApp()
        {
            new NotificationDialog("ПЛАГИН УСПЕШНО АКТИВИРОВАН", "", "ХОРОШО").ShowDialog();
            ((Window)(HostScreen as AppRouterScreen).View).Close();
        }
    }
}
