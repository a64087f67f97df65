/*
 * Request body that Newtonsoft.Json writes as an object holding an "orders" string array.
 */
using Newtonsoft.Json;

namespace Clients.EvoKitchen.Models.Params
{
    internal class OrdersParam
    {
        [JsonProperty("orders")]
        public string[] Orders { get; set; }
    }
}
