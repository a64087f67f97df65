/*
 * Supplies fixed plugin identity values through the SDK constants interface; PluginLicense and
 * Version are also public constants, and the matching properties just return them, so each value
 * is defined in one place.
 */
using Plugin.Sdk.Interfaces;

namespace Plugin.App.Services
{
    public sealed class GeneralConstantsService : IGeneralConstantsService
    {
        public const int PluginLicense = 21016318;

        public int PluginLicenseModuleId => PluginLicense;

        public string IikoUserPin => "<IIKO_USER_PIN>";

        public const string Version = "0.3.4";
        public string ReleaseVersion => Version;

        public string SentryDsn =>
            "<SENTRY_DSN>";

        public string ElkUrl => "https://logs.vendor.example";

        public string ProjectName => "iiko-vendor-kitchen";

        public string ReleaseType => "dev";
    }
}
