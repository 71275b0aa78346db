/*
 * Builds a Unity container with UsageTrackingRegistration and configures logging from the
 * executable's configuration before any event is read. Each input line's first word picks the
 * event type, and the later words fill that type's fields by position. Publish then calls every
 * IHandle<T> the container resolves for that type. When input ends, each configured listener's
 * file name, with environment variables expanded, goes to UserIdFilePattern, and the entries of
 * that file are decrypted and printed.
 */
namespace UsageTrackingHost
{
    #region Using Directives

    using System;
    using System.Configuration;
    using System.IO;

    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Symenex.Helpers.Events;
    using Symenex.Helpers.Events.Arguments;
    using Symenex.UsageTracking;
    using Symenex.UsageTracking.Logging;
    using Unity;

    #endregion

    // Plays the host program: reads one event a line from standard input, publishes it to the
    // usage-tracking handlers, then prints the user's log file decrypted.
    public static class Program
    {
        public static void Main()
        {
            var container = new UnityContainer();
            container.AddNewExtension<UsageTrackingRegistration>();
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // This must run before the loop, because Write hands entries only to the listeners
            // built here, and each of them is given this container.
            Logger.Configure(configuration, container);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Empty entries are dropped, so a run of spaces counts as one and no field can
                // hold a space: "click /a.pdf F1 Highlight alice" gives five fields.
                var fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // A blank line gives no fields and lands in the default case.
                switch (fields.Length > 0 ? fields[0] : string.Empty)
                {
                    case "scan":
                        // A line with too few fields throws IndexOutOfRangeException, and nothing
                        // here catches it.
                        Publish(container, new DocumentScanRequestedArgs { DocumentFullPath = fields[1], UserName = fields[2] });
                        break;
                    case "click":
                        Publish(container, new FeatureClickCounterArgs { DocumentFullPath = fields[1], FeatureId = fields[2], FeatureCaption = fields[3], UserName = fields[4] });
                        break;
                    case "close":
                        Publish(container, new DocumentBeforeCloseArgs { DocumentFullPath = fields[1] });
                        break;
                    default:
                        Console.Error.WriteLine("Unknown event: " + line);
                        break;
                }
            }

            var encryption = new OneLineEncryption();
            var settings = (LoggingSettings)configuration.GetSection("loggingConfiguration");
            // The loop casts every listener element, so a listener with another data type throws
            // InvalidCastException.
            foreach (EncryptedLimitedSizeFlatFileTraceListenerData listenerData in settings.TraceListeners)
            {
                var pattern = new UserIdFilePattern(container.Resolve<IFileSystem>(), Environment.ExpandEnvironmentVariables(listenerData.FileName));
                Console.WriteLine("Entries of " + pattern.FilePath + ":");
                foreach (var entry in File.ReadAllText(pattern.FilePath).Split(new[] { LogProperties.EntrySeparator }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Console.WriteLine(encryption.Decrypt(entry));
                }
            }
        }

        private static void Publish<T>(IUnityContainer container, T args)
        {
            foreach (var handler in container.ResolveAll<IHandle<T>>())
            {
                handler.Handle(args);
            }
        }
    }
}
