/*
 * Response model with one flag, UpdateMenuEnabled, filled from the deserialized JSON body.
 */
namespace Clients.EvoKitchen.Models
{
    public class SettingsData
    {
        public bool UpdateMenuEnabled { get; set; }
    }
}
