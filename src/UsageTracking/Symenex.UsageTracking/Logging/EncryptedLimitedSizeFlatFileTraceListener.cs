/*
 * Provides an Enterprise Library trace listener that appends each log entry to a per-user file as
 * encrypted, separator-prefixed text and keeps the file near a configured size. The data class
 * maps configuration attributes to properties and builds the listener, resolving IFileSystem from
 * the Unity container. The listener picks or creates the user's file through UserIdFilePattern and
 * stamps formatted entries with that user's id. Before each write it trims the oldest entries
 * through LineRoller, and it encrypts through OneLineEncryption. A newly created file is first
 * filled with filler entries up to the size limit.
 */
namespace Symenex.UsageTracking.Logging
{
    using global::Microsoft.Practices.EnterpriseLibrary.Common.Configuration.Design;
    using global::Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using global::Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

    #region Using Directives

using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    using Unity;

    #endregion

    /// <summary>
    /// Configuration element for the listener. Each property reads and writes the base element's
    /// indexer under its attribute name, so the constant names below are the attribute names used
    /// in configuration.
    /// </summary>
    public class EncryptedLimitedSizeFlatFileTraceListenerData : TraceListenerData
{
    #region Constants and Fields

    private const string FileNamePropertyName = "fileName";
    private const string FormatterNameProperty = "formatter";
        private const string MaxSizeKbPropertyName = "maxSizeKB";
        private const string TrimLogRatioPropertyName = "trimLogRatio";

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Used when the element is read from configuration; it names the listener type to build
        /// and this class as the element's data type.
        /// </summary>
        public EncryptedLimitedSizeFlatFileTraceListenerData()
        : base(typeof(EncryptedLimitedSizeFlatFileTraceListener))
        {
            ListenerDataType = typeof(EncryptedLimitedSizeFlatFileTraceListenerData);
        }

        /// <summary>
        /// The convenience constructors set the file, size and formatter only; TrimLogRatio is left
        /// to be set separately.
        /// </summary>
        public EncryptedLimitedSizeFlatFileTraceListenerData(string name,
                                                             string fileName,
                                                             long maxSizeKB,
                                                             TraceOptions traceOutputOptions,
                                                             string formatter)
            : base(name, typeof(EncryptedLimitedSizeFlatFileTraceListener), traceOutputOptions)
        {
            FileName = fileName;
            MaxSizeKB = maxSizeKB;
            Formatter = formatter;
        }

        public EncryptedLimitedSizeFlatFileTraceListenerData(string name,
                                                             string fileName,
                                                             long maxSizeKB,
                                                             TraceOptions traceOutputOptions,
                                                             string formatter,
                                                             SourceLevels filter)
            : base(name, typeof(EncryptedLimitedSizeFlatFileTraceListener), traceOutputOptions, filter)
        {
            FileName = fileName;
            MaxSizeKB = maxSizeKB;
            Formatter = formatter;
        }

        #endregion

        #region Properties

        [ConfigurationProperty(FileNamePropertyName)]
        public string FileName
        {
            get { return (string)this[FileNamePropertyName]; }

            set { this[FileNamePropertyName] = value; }
        }

        [ConfigurationProperty(FormatterNameProperty, IsRequired = false)]
        [Reference(typeof(
            NameTypeConfigurationElementCollection
            <FormatterData, CustomFormatterData>), typeof(FormatterData))]
        public string Formatter
        {
            get { return (string)this[FormatterNameProperty]; }

            set { this[FormatterNameProperty] = value; }
        }

        /// <summary>
        /// Size limit in kilobytes; the listener multiplies it by 1024, so 512 becomes 524288
        /// bytes.
        /// </summary>
        [ConfigurationProperty(MaxSizeKbPropertyName)]
        public long MaxSizeKB
        {
            get { return (long)this[MaxSizeKbPropertyName]; }

            set { this[MaxSizeKbPropertyName] = value; }
        }

        /// <summary>
        /// Share of entries dropped on each trim, where 0.25 removes the oldest quarter; see
        /// LineRoller.
        /// </summary>
        [ConfigurationProperty(TrimLogRatioPropertyName, IsRequired = true)]
        public double TrimLogRatio
        {
            get { return (double)this[TrimLogRatioPropertyName]; }

            set { this[TrimLogRatioPropertyName] = value; }
        }

        #endregion

        /// <summary>
        /// Looks up the formatter by its configured name and takes the file system from the
        /// container. UsageTrackingRegistration maps IFileSystem to FileSystem.
        /// </summary>
        public override TraceListener BuildTraceListener(IDictionary<string, ILogFormatter> formatters, IUnityContainer container)
        {
            return new EncryptedLimitedSizeFlatFileTraceListener(FileName, formatters[Formatter], MaxSizeKB, TrimLogRatio, container.Resolve<IFileSystem>());
        }
    }

    /// <summary>
    /// The attribute ties this listener to its configuration element type.
    /// </summary>
    [ConfigurationElementType(typeof(EncryptedLimitedSizeFlatFileTraceListenerData))]
    public class EncryptedLimitedSizeFlatFileTraceListener : CustomTraceListener
    {
        private readonly OneLineEncryption _encryption;
        private readonly string _fileName;
        private readonly LineRoller _lineRoller;
        /// <summary>
        /// Taken from the chosen file's name and added to every formatted entry, so entries in one
        /// file share the same id.
        /// </summary>
        private readonly Guid _userId;
        private readonly long _maxSizeInBytes;

        public EncryptedLimitedSizeFlatFileTraceListener(string fileName, ILogFormatter logFormatter, long maxSizeKb, double trimRatio, IFileSystem fileSystem)
        {
            var pattern = new UserIdFilePattern(fileSystem, Environment.ExpandEnvironmentVariables(fileName));
            _fileName = pattern.FilePath;
            _userId = pattern.UserId;

            Formatter = logFormatter;
            _encryption = new OneLineEncryption();

            // Kept in bytes because LineRoller compares it with the file length.
            _maxSizeInBytes = 1024 * maxSizeKb;
            _lineRoller = new LineRoller(fileSystem, _fileName, _maxSizeInBytes, trimRatio);

            // Only a file created just now is filled; an existing user file is reused as it is.
            if (pattern.IsNewFile)
            {
                FillWithGarbageData();
            }
        }

        /// <summary>
        /// Appends filler entries until the counted size reaches the limit. Each entry carries the
        /// user id, and its timestamp moves forward by one to two hours per step, since NextDouble
        /// lies in [0, 1). The count assumes two bytes per character, so a 150-character message
        /// adds 300.
        /// </summary>
        private void FillWithGarbageData()
        {
            var random = new Random();
            var date = new DateTime(2014, 2, 14);
            long currentDataSize = 0;

            using (var streamWriter = new StreamWriter(_fileName, true))
            {
                while (currentDataSize < _maxSizeInBytes)
                {
                    date = date.AddHours(random.NextDouble() + 1);
                    var entry = new LogEntry();
                    entry.ExtendedProperties.Add(LogProperties.UserId, _userId);
                    entry.ExtendedProperties.Add(LogProperties.Action, "Garbage Data");
                    entry.TimeStamp = date;
                    var message = Formatter.Format(entry);

                    WriteToStream(streamWriter, message);
                    currentDataSize += message.Length * 2;
                }
            }
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
        {
            // A LogEntry is stamped with the user id and formatted. Anything else, or any entry
            // when no formatter is set, is written through its ToString.
            var logEntry = data as LogEntry;
            if (logEntry != null && Formatter != null)
            {
                logEntry.ExtendedProperties.Add(LogProperties.UserId, _userId);
                WriteLine(Formatter.Format(logEntry));
            }
            else
            {
                WriteLine(data.ToString());
            }
        }

        public override void Write(string message)
        {
            WriteInternal(message);
        }

        /// <summary>
        /// Same path as Write. No newline is added, because the separator written before each entry
        /// is what delimits entries.
        /// </summary>
        public override void WriteLine(string message)
        {
            WriteInternal(message);
        }

        private void WriteInternal(string message)
        {
            // The trim runs before appending, so it sees the file as it stands before this entry.
            _lineRoller.PerformTrimIfRequired();
            // The file is opened in append mode and closed again for every entry, so no handle
            // stays open between writes.
            using (var streamWriter = new StreamWriter(_fileName, true))
            {
                WriteToStream(streamWriter, message);
            }
        }

        private void WriteToStream(StreamWriter streamWriter, string message)
        {
            var encryptedMessage = _encryption.Encrypt(message);
            // The separator goes in front of the Base64 text. Base64 never contains "~", so
            // splitting on it recovers whole entries.
            encryptedMessage = LogProperties.EntrySeparator + encryptedMessage;

            streamWriter.Write(encryptedMessage);
        }
    }
}
