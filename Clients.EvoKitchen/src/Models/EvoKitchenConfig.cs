/*
 * Connection settings: the absolute base URL and the raw value for the Authorization header.
 */
namespace Clients.EvoKitchen.Models
{
    public class EvoKitchenConfig
    {
        public string Server { get; set; }

        public string Token { get; set; }
    }
}
