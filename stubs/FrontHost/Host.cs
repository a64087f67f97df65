// Example host, a stand-in for the terminal (a host program that is not rebuilt here): it does
// the host's part and no more. It sets the host context, creates the plug-in's start class,
// calls the registered processors on typed lines as a terminal would, and disposes the plug-in
// at the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Disposables;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;

namespace FrontHost
{
    public sealed class Host : IOperationService, IPluginIntegrationService, ITerminal
    {
        private readonly string _configsDirectory;

        public Host(Guid terminalId, string configsDirectory)
        {
            Id = terminalId;
            _configsDirectory = configsDirectory;
        }

        public Guid Id { get; }

        public List<IPaymentProcessor> PaymentSystems { get; } = new List<IPaymentProcessor>();

        public List<IChequeTaskProcessor> ChequeTaskProcessors { get; } = new List<IChequeTaskProcessor>();

        public Dictionary<string, Action<IViewManager>> MenuButtons { get; } = new Dictionary<string, Action<IViewManager>>();

        /// <summary>
        /// Usage: FrontHost.exe terminalId configsDirectory; then one command a line:
        /// pay SUM, return SUM, cheque, menu. The end of input stops the plug-in.
        /// </summary>
        public static void Main(string[] args)
        {
            var host = new Host(Guid.Parse(args[0]), args[1]);
            PluginContext.Operations = host;
            PluginContext.Integration = host;

            using (new Plugin.App.EvoKitchenPlugin())
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    host.Run(line);
            }

            Console.WriteLine("Plug-in stopped");
        }

        public void Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var sum = words.Length > 1 ? decimal.Parse(words[1], CultureInfo.InvariantCulture) : 0m;

            switch (words.FirstOrDefault())
            {
                case "pay":
                    foreach (var paymentSystem in PaymentSystems.ToList())
                        paymentSystem.Pay(sum, null, null, Guid.NewGuid(), null, null, this, null, null, null);
                    break;
                case "return":
                    foreach (var paymentSystem in PaymentSystems.ToList())
                        paymentSystem.ReturnPayment(sum, null, Guid.Empty, Guid.NewGuid(), null, null, null, null, null);
                    break;
                case "cheque":
                    foreach (var processor in ChequeTaskProcessors.ToList())
                    {
                        var chequeTask = new ChequeTask();
                        processor.BeforeDoCheckAction(chequeTask, null, new CashRegisterChequeExtensions(), null);
                        processor.AfterDoCheckAction(chequeTask, new PostResult(), null, null);
                    }
                    break;
                case "menu":
                    foreach (var button in MenuButtons.Values.ToList())
                        button(null);
                    break;
                default:
                    Console.WriteLine("Commands: pay SUM, return SUM, cheque, menu");
                    return;
            }

            Console.WriteLine("Done: {0}", line);
        }

        public ITerminal GetHostTerminal()
        {
            return this;
        }

        public string GetConfigsDirectoryPath()
        {
            return _configsDirectory;
        }

        public IDisposable RegisterPaymentSystem(IPaymentProcessor paymentProcessor)
        {
            return Register(PaymentSystems, paymentProcessor, $"payment system {paymentProcessor.PaymentSystemKey} ({paymentProcessor.PaymentSystemName})");
        }

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor chequeTaskProcessor)
        {
            return Register(ChequeTaskProcessors, chequeTaskProcessor, $"cheque task processor {chequeTaskProcessor.GetType().Name}");
        }

        public IDisposable AddButtonToPluginsMenu(string caption, Action<IViewManager> callback)
        {
            MenuButtons.Add(caption, callback);
            Console.WriteLine("Added plug-ins menu button '{0}'", caption);

            return Disposable.Create(() =>
            {
                MenuButtons.Remove(caption);
                Console.WriteLine("Removed plug-ins menu button '{0}'", caption);
            });
        }

        private static IDisposable Register<T>(List<T> registered, T item, string description)
        {
            registered.Add(item);
            Console.WriteLine("Registered {0}", description);

            return Disposable.Create(() =>
            {
                registered.Remove(item);
                Console.WriteLine("Unregistered {0}", description);
            });
        }
    }
}
