/*
 * Each instance works in a new temporary folder. It points USAGE_LOG_FOLDER there, writes
 * host.config from the template with the given size limit, and configures the static Logger from
 * that file with a container holding UsageTrackingRegistration. Both the variable and the Logger's
 * listeners are process-wide, so only the latest instance receives writes. Dispose deletes the
 * folder together with the config and the log.
 */
namespace Symenex.UsageTracking.Tests
{
    #region Using Directives

    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;

    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Symenex.Helpers.Events;
    using Symenex.UsageTracking.Logging;
    using Unity;

    #endregion

    // Plays the host: a container with UsageTrackingRegistration, logging set up from a config file
    // of the test's own that names the encrypted listener, and the log file read back decrypted.
    internal sealed class UsageLog : IDisposable
    {
        /// <summary>
        /// The template goes through string.Format with maxSizeKB as {0}, so any literal brace
        /// added to it must be doubled.
        /// </summary>
        private const string ConfigurationTemplate = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
  <configSections>
    <section name=""loggingConfiguration"" type=""Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.LoggingSettings, EnterpriseLibrary"" />
  </configSections>
  <loggingConfiguration>
    <listeners>
      <add name=""Usage Tracking"" type=""Symenex.UsageTracking.Logging.EncryptedLimitedSizeFlatFileTraceListener, Symenex.UsageTracking""
           listenerDataType=""Symenex.UsageTracking.Logging.EncryptedLimitedSizeFlatFileTraceListenerData, Symenex.UsageTracking""
           fileName=""%USAGE_LOG_FOLDER%/usage.log"" formatter=""Text Formatter"" maxSizeKB=""{0}"" trimLogRatio=""0.5"" />
    </listeners>
    <formatters>
      <add name=""Text Formatter"" type=""Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.TextFormatter, EnterpriseLibrary"" />
    </formatters>
  </loggingConfiguration>
</configuration>";

        private readonly string _configurationFile;

        public UsageLog(long maxSizeKB)
        {
            Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            // The template's fileName refers to this variable, which stays set for the whole
            // process after Dispose.
            Environment.SetEnvironmentVariable("USAGE_LOG_FOLDER", Folder);

            _configurationFile = Path.Combine(Folder, "host.config");
            File.WriteAllText(_configurationFile, string.Format(ConfigurationTemplate, maxSizeKB));

            Container = new UnityContainer().AddNewExtension<UsageTrackingRegistration>();
            // This replaces the static Logger's listeners, so later Write calls go to this
            // instance's file.
            Configure();
        }

        public string Folder { get; private set; }
        public IUnityContainer Container { get; private set; }

        public string LogFile
        {
            // Single throws unless exactly one usage-*.log file exists in the folder.
            get { return Directory.GetFiles(Folder, "usage-*.log").Single(); }
        }

        /// <summary>
        /// Calling this again builds new listeners from the same config file; UsageLogTests uses it
        /// to check that the file and user id are reused.
        /// </summary>
        public void Configure()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = _configurationFile };
            Logger.Configure(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None), Container);
        }

        public void Publish<T>(T args)
        {
            foreach (var handler in Container.ResolveAll<IHandle<T>>())
            {
                handler.Handle(args);
            }
        }

        public string[] ReadEntries()
        {
            var encryption = new OneLineEncryption();
            // Entries are split on LogProperties.EntrySeparator, empty pieces are dropped, and
            // each entry is decrypted.
            return File.ReadAllText(LogFile)
                .Split(new[] { LogProperties.EntrySeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(encryption.Decrypt)
                .ToArray();
        }

        public string[] ReadEntries(string action)
        {
            // A space is required on both sides, so "Test" does not match a longer action, and an
            // action that ends an entry matches nothing.
            return ReadEntries().Where(entry => entry.Contains(" Action=" + action + " ")).ToArray();
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
