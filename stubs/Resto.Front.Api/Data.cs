// Stand-in for the terminal's plug-in API (see Api.cs): the data types that the processors'
// signatures name. The plug-in reads none of their members, so they carry none.
using System;

namespace Resto.Front.Api.Data.Device
{
    public interface ICashRegisterInfo { }

    public interface IReceiptPrinter { }
}

namespace Resto.Front.Api.Data.Device.Results
{
    public class PostResult { }

    /// <summary>
    /// A default instance leaves the cheque as it is.
    /// </summary>
    public class BeforeDoCheckActionResult { }
}

namespace Resto.Front.Api.Data.Device.Tasks
{
    public class ChequeTask { }

    public class CashRegisterChequeExtensions { }
}

namespace Resto.Front.Api.Data.Orders
{
    public interface IOrder { }

    public interface IPaymentItem { }
}

namespace Resto.Front.Api.Data.Organization
{
    public interface IPointOfSale { }

    public interface ITerminal
    {
        Guid Id { get; }
    }
}

namespace Resto.Front.Api.Data.Payments
{
    public interface IPaymentDataContext { }
}

namespace Resto.Front.Api.Data.Security
{
    public interface IUser { }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager { }
}
