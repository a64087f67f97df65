/*
 * Registers a payment system under the key test_payment and the display name TestPay, whose every
 * callback only writes its own method name to the log at Information level. No callback reads its
 * arguments, changes the order or payment item, prints, or opens any UI. The two boolean callbacks
 * answer false for any input. This lets the log show which payment hooks the host calls and in
 * what order.
 */
using System;
using Plugin.Sdk.Attributes;
using Resto.Front.Api;
using Resto.Front.Api.Data.Device;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Organization;
using Resto.Front.Api.Data.Payments;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;
using Serilog;
using IPaymentProcessor = Resto.Front.Api.IPaymentProcessor;

namespace Plugin.App.Processors
{
    /// <summary>
    /// Construction needs only an ILogger, and the instance keeps no per-payment state, so calls
    /// for different orders cannot affect one another.
    /// </summary>
    [Precreation]
    public sealed class TestPaymentProcessor : IPaymentProcessor
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Key and name are fixed strings returned unchanged on every read.
        /// </summary>
        public string PaymentSystemKey => "test_payment";

        public string PaymentSystemName => "TestPay";

        public TestPaymentProcessor(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Always false, whatever sum, order or payment type is passed.
        /// </summary>
        public bool CanPaySilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(CanPaySilently));
            return false;
        }

        /// <summary>
        /// Logs only; nothing is written into context, so no data is collected for later Pay calls.
        /// </summary>
        public void CollectData(
            Guid orderId,
            Guid paymentTypeId,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(CollectData));
        }

        /// <summary>
        /// Both emergency-cancel callbacks log and return without reversing anything, so
        /// transactionId is ignored.
        /// </summary>
        public void EmergencyCancelPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(EmergencyCancelPayment));
        }

        public void EmergencyCancelPaymentSilently(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(EmergencyCancelPaymentSilently));
        }

        /// <summary>
        /// Logs only; the supplied operations service is not used to edit the order.
        /// </summary>
        public void OnPaymentAdded(
            IOrder order,
            IPaymentItem paymentItem,
            IUser cashier,
            IOperationService operations,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(OnPaymentAdded));
        }

        /// <summary>
        /// Returns false for every order and payment item after logging.
        /// </summary>
        public bool OnPreliminaryPaymentEditing(
            IOrder order,
            IPaymentItem paymentItem,
            IUser cashier,
            IOperationService operationService,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(OnPreliminaryPaymentEditing));
            return false;
        }

        /// <summary>
        /// Pay and PaySilently log and return normally without charging anything; the sum is not
        /// checked, so zero or negative amounts are handled the same way.
        /// </summary>
        public void Pay(
            decimal sum,
            IOrder order,
            IPaymentItem paymentItem,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IOperationService operationService,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(Pay));
        }

        public void PaySilently(
            decimal sum,
            IOrder order,
            IPaymentItem paymentItem,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(PaySilently));
        }

        public void ReturnPayment(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            Guid transactionId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager,
            IPaymentDataContext context)
        {
            _logger.Information("Call {MethodName}", nameof(ReturnPayment));
        }

        /// <summary>
        /// ReturnPayment and ReturnPaymentWithoutOrder also just log; no refund is made and no
        /// context is kept.
        /// </summary>
        public void ReturnPaymentWithoutOrder(
            decimal sum,
            Guid? orderId,
            Guid paymentTypeId,
            IPointOfSale pointOfSale,
            IUser cashier,
            IReceiptPrinter printer,
            IViewManager viewManager)
        {
            _logger.Information("Call {MethodName}", nameof(ReturnPaymentWithoutOrder));
        }
    }
}
