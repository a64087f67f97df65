/*
 * Cheque task hook that marks itself non-primary and, like the payment processor, only logs the
 * name of each before and after callback for cash pay-ins, pay-outs, X and Z reports and cheque
 * actions. It derives from MarshalByRefObject, so calls can reach it across application-domain
 * boundaries through a proxy, and it disables lease expiry so that proxy stays usable. No callback
 * alters the amounts or results it is handed.
 */
using System;
using Plugin.Sdk.Attributes;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Device.Results;
using Resto.Front.Api.Data.Device.Tasks;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Devices;
using Resto.Front.Api.UI;
using Serilog;
using IChequeTaskProcessor = Resto.Front.Api.Devices.IChequeTaskProcessor;

namespace Plugin.App.Processors
{
    [Precreation]
    public sealed class TestTaskProcessor
        : MarshalByRefObject, IChequeTaskProcessor
    {
        private readonly ILogger _logger;

        /// <summary>
        /// False for every instance; the value is fixed, not configurable.
        /// </summary>
        public bool IsPrimary => false;

        public TestTaskProcessor(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returning null from InitializeLifetimeService gives the remoting lease an unlimited
        /// lifetime, so the object is not disconnected once the default idle lease runs out;
        /// without this override, later calls through the proxy would fail after the lease expires.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }


        public void BeforePayIn(
            ICashRegisterInfo device,
            decimal sumToPayIn,
            bool isCloseSession,
            IUser cashier,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(BeforePayIn));
        }

        /// <summary>
        /// sumToPayOut is passed by ref but never assigned, so the caller's requested amount comes
        /// back unchanged.
        /// </summary>
        public void BeforePayOut(
            ICashRegisterInfo device,
            decimal availableSum,
            ref decimal sumToPayOut,
            bool isCloseSession,
            IUser cashier,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(BeforePayOut));
        }

        public void AfterDoCheckAction(
            ChequeTask chequeTask,
            PostResult result,
            ICashRegisterInfo device,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(AfterDoCheckAction));
        }

        public void AfterPayIn(
            ICashRegisterInfo device,
            decimal sum,
            PostResult result,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(AfterPayIn));
        }

        public void AfterPayOut(
            ICashRegisterInfo device,
            decimal sum,
            PostResult result,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(AfterPayOut));
        }

        public void AfterXReport(
            ICashRegisterInfo device,
            PostResult result,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(AfterXReport));
        }

        public void AfterZReport(
            ICashRegisterInfo device,
            PostResult result,
            IUser authUser,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(AfterZReport));
        }

        public void BeforeXReport(
            ICashRegisterInfo device,
            IUser authUser,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(BeforeXReport));
        }

        public void BeforeZReport(
            ICashRegisterInfo device,
            decimal cashRest,
            IUser authUser,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(BeforeZReport));
        }

        /// <summary>
        /// Returns a freshly constructed result with its default values, leaving the cheque task
        /// and extensions as they were.
        /// </summary>
        public BeforeDoCheckActionResult BeforeDoCheckAction(
            ChequeTask chequeTask,
            ICashRegisterInfo device,
            CashRegisterChequeExtensions chequeExtensions,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(BeforeDoCheckAction));
            return new BeforeDoCheckActionResult();
        }
    }
}
