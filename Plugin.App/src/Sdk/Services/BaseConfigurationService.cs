/*
 * Derived classes supply the two file names and the default, and both files live in the host's
 * configs directory. The cache key is the concrete service's full type name, so two services with
 * the same T still cache apart. A file that exists but holds invalid XML makes Deserialize throw,
 * and Load passes that on rather than trying the next source.
 */
using System.IO;
using System.Xml.Serialization;
using LazyCache;
using Resto.Front.Api;
using Serilog;

namespace Plugin.Sdk.Services
{
    /// <summary>
    /// Keeps a settings object as XML in the host's configs directory: the user file, else the
    /// base file, else the default. The loaded object is cached until the next Save.
    /// </summary>
    public abstract class BaseConfigurationService<T> where T : class
    {
        /// <summary>
        /// Built once per closed type T; XmlSerializer needs T to be public with a parameterless
        /// constructor.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        private readonly IPluginIntegrationService _integrationService;
        private readonly IAppCache _appCache;
        private readonly ILogger _logger;

        protected BaseConfigurationService(
            IPluginIntegrationService integrationService,
            IAppCache appCache,
            ILogger logger)
        {
            _integrationService = integrationService;
            _appCache = appCache;
            _logger = logger;
        }

        protected abstract string BaseConfigFileName { get; }

        protected abstract string ConfigFileName { get; }

        private string CacheKey => GetType().FullName;

        public virtual T Load()
        {
            // The factory runs only on a cache miss; a default built here is cached but never
            // written to disk.
            return _appCache.GetOrAdd(CacheKey, () => Read(ConfigFileName) ?? Read(BaseConfigFileName) ?? GetDefaultConfig());
        }

        public void Save(T config)
        {
            var path = GetPath(ConfigFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // File.Create truncates an existing user file before the new XML is written.
            using (var stream = File.Create(path))
                Serializer.Serialize(stream, config);

            _appCache.Add(CacheKey, config);
            _logger.Information("Saved {ConfigPath}", path);
        }

        protected abstract T GetDefaultConfig();

        private string GetPath(string fileName)
        {
            return Path.Combine(_integrationService.GetConfigsDirectoryPath(), fileName);
        }

        private T Read(string fileName)
        {
            var path = GetPath(fileName);
            if (!File.Exists(path))
                return null;

            using (var stream = File.OpenRead(path))
                return (T)Serializer.Deserialize(stream);
        }
    }
}
