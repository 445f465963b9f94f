/*
 * Appends timestamped lines to one log file per day under a folder found through RegistryAccess,
 * and reports its own setup and write failures to the Windows Application event log. A single
 * shared instance is built when the type is first used, and its constructor resolves and creates
 * the log folder. After that, the public Log methods pass their text to LogWrite with a one-letter
 * code. The LogLevel setting decides, per method, whether a message is written and whether the
 * caller's class and method or a trimmed stack trace is appended. Each write also deletes
 * date-named log files that are more than 14 days old.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using DalveRio.Common.Utilities.RegistryAccessUtility;

namespace DalveRio.Services.PrintServerManagers
{
    /// <summary>
    /// Summary description for LogFileManager.
    /// </summary>
    public class LogFileManager
    {
        #region Declarations

        public static readonly string SERVICE_NAME = "Revelation Print Server";
        /// <summary>
        /// Subfolder appended to the resolved base folder. The trailing backslash is what lets
        /// LogWrite join the folder's FullName and a file name by plain concatenation.
        /// </summary>
        private const string PS_LOG_PATH = @"log_dir\";
        /// <summary>
        /// Used both for the daily file name and for the mask that the 14-day purge scans, so only
        /// files with this extension are ever considered for deletion.
        /// </summary>
        private const string PS_LOG_FILE_EXTENSION = "prs";

        /// <summary>
        /// Subkey and value name that Init reads to find the base folder holding the log folder.
        /// </summary>
        private const string DALVERIO_REG_PATH = @"DalveRio";
        private const string DALVERIO_PATH_REG_KEY = @"DalveRioPath";
        private const string SERVICE_PATH_REG_KEY = @"System\CurrentControlSet\Services\PrintServer";

        /// <summary>
        /// Created during type initialization, so Init runs the first time the type is touched;
        /// every later read of Instance returns this same object and folder.
        /// </summary>
        private static LogFileManager _singleton = new LogFileManager();

        /// <summary>
        /// Assigned only in Init. If Init fails before assigning it, it stays null, and each
        /// LogWrite then ends in its catch instead of writing.
        /// </summary>
        private DirectoryInfo _logDirectory;
        /// <summary>
        /// Starts at None, the enum default, until LogLevel is set. At None, errors and warnings
        /// are still written, but info and verbose messages are dropped.
        /// </summary>
        private LoggingLevel _loggingLevel;

        public enum LoggingLevel
        {
            None,
            Terse,
            Verbose
        }

        /// <summary>
        /// Serializes the create-and-append section of LogWrite for threads sharing the singleton
        /// instance.
        /// </summary>
        private object _lockObject = new object();

        #endregion
        #region Constructors / Destructors

        private LogFileManager()
        {
            Init();
        }

        #endregion
        #region Properties

        public static LogFileManager Instance
        {
            get
            {
                return _singleton;
            }
        }

        public LoggingLevel LogLevel
        {
            get
            {
                return _loggingLevel;
            }
            set
            {
                _loggingLevel = value;
            }
        }

        #endregion
        #region Event Log

        /// <summary>
        /// Filled once the EventLog property first succeeds and reused by every later caller;
        /// nothing resets it.
        /// </summary>
        private static EventLog _eventLog;

        /// <summary>
        /// The EventLog is built on first access and kept. The source is created if missing, and
        /// creating a source needs administrative rights.
        /// </summary>
        private static EventLog EventLog
        {
            get
            {
                if (_eventLog != null)
                {
                    return _eventLog;
                }
                string sLog = "Application";
                if (!EventLog.SourceExists(LogFileManager.SERVICE_NAME))
                {
                    EventLog.CreateEventSource(LogFileManager.SERVICE_NAME, sLog);
                }
                EventLog eventLog = new EventLog();
                eventLog.Log = sLog;
                eventLog.Source = LogFileManager.SERVICE_NAME;
                _eventLog = eventLog;
                return eventLog;
            }
        }

        #endregion
        #region Logging

        /// <summary>
        /// Written at every LogLevel; the exception's ToString already holds its message and stack
        /// trace.
        /// </summary>
        public void LogError( Exception ex )
        {
            this.LogWrite( "E", ex.ToString(), null );
        }

        /// <summary>
        /// Written at every LogLevel, with the current stack trace, trimmed of its leading lines by
        /// the StackTrace property, appended after a newline.
        /// </summary>
        public void LogError( string message )
        {
            this.LogWrite( "E", message + "\n" + StackTrace, null );
        }

        /// <summary>
        /// Warnings are never suppressed. Below Verbose they carry the caller's class and method;
        /// at Verbose they carry the trimmed stack trace.
        /// </summary>
        public void LogWarning( string message )
        {
            switch ( _loggingLevel )
            {
                case LoggingLevel.None:
                case LoggingLevel.Terse:
                default:
                    this.LogWrite( "W", message + LogLocation, null );

                    break;

                case LoggingLevel.Verbose:
                    this.LogWrite( "W", message + "\n" + StackTrace, null );

                    break;
            }
        }

        /// <summary>
        /// None drops the message, Terse writes it bare, and Verbose appends the caller's class and
        /// method. An undefined level value falls to default and acts like Terse.
        /// </summary>
        public void LogInfo( string message )
        {
            switch ( _loggingLevel )
            {
                case LoggingLevel.None:
                    break;

                case LoggingLevel.Terse:
                default:
                    this.LogWrite( "I", message, null );

                    break;

                case LoggingLevel.Verbose:
                    this.LogWrite( "I", message + LogLocation, null );

                    break;
            }
        }

        /// <summary>
        /// Written only at Verbose, with the caller's location appended; any other level discards
        /// the message.
        /// </summary>
        public void LogVerbose( string message )
        {
            if ( _loggingLevel == LoggingLevel.Verbose )
            {
                this.LogWrite( "I", message + LogLocation, null );
            }
        }

        /// <summary>
        /// Walks frames from innermost outward and stops at the first whose method is reflected on
        /// another type. For example, PrintManager.Print calling LogVerbose gives
        /// ":Class=PrintManager; Method=Print". Any failure yields an empty suffix, so the message
        /// is still logged.
        /// </summary>
        private static string LogLocation
        {
            get
            {
                try
                {
                    StackTrace stackTrace = new StackTrace( true );

                    StackFrame[] stackFrames = stackTrace.GetFrames();

                    MethodBase method = null;

                    foreach ( StackFrame frame in stackFrames )
                    {
                        method = frame.GetMethod();

                        if ( method.ReflectedType != typeof( LogFileManager ) )
                        {
                            break;
                        }
                    }

                    return string.Format( ":Class={0}; Method={1}", method.ReflectedType.Name, method.Name );
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Counts the innermost frames belonging to this class, then strips that count plus one
        /// leading lines from Environment.StackTrace. For LogError(string), the count is 2 (this
        /// getter and LogError), so three lines are removed.
        /// </summary>
        private static string StackTrace
        {
            get
            {
                int frameCount = 0;
                StackTrace stackTrace = new StackTrace();

                foreach ( StackFrame currentFrame in stackTrace.GetFrames() )
                {
                    if ( currentFrame.GetMethod().ReflectedType != typeof( LogFileManager ) )
                    {
                        break;
                    }

                    frameCount++;
                }

                StringBuilder stackTraceText = new StringBuilder().Append( Environment.StackTrace );

                for ( int index = 0; index <= frameCount; index++ )
                {
                    // If no newline remains, IndexOf returns -1 and Remove(0, 0) leaves the text
                    // unchanged, so the loop cannot overrun short traces.
                    stackTraceText.Remove( 0, stackTraceText.ToString().IndexOf( "\n" ) + 1 );
                }

                return stackTraceText.ToString();
            }
        }

        #endregion
        #region Implementation

        /// <summary>
        /// Finds the base folder, builds the log folder path beneath it, and creates the folder if
        /// absent.
        /// </summary>
        private void Init()
        {
            string dalverioPath = string.Empty;

            try
            {
                // A missing key (null dereference) and an empty value both land in this catch and
                // fall back to %SystemDrive%\DalveRio, whether or not the event log can be written.
                try
                {
                    dalverioPath = (string)RegistryAccess.OpenSoftwareSubKey( DALVERIO_REG_PATH ).GetValue( DALVERIO_PATH_REG_KEY );

                    if ( dalverioPath == null || dalverioPath == string.Empty )
                    {
                        throw new Exception( "DalveRioPath registry entry is empty." );
                    }
                }
                catch
                {
                    try
                    {
                        EventLog.WriteEntry( "Could not find the DalveRio path in the registry. Attempting to use '%SystemDrive%\\DalveRio'.", EventLogEntryType.Warning );
                    }
                    catch
                    {
                    }

                    dalverioPath = Environment.ExpandEnvironmentVariables( @"%SystemDrive%\DalveRio" );
                }

                // A base folder X gives X\log_dir\; this object is kept for every later write.
                _logDirectory = new DirectoryInfo( Path.Combine( dalverioPath, PS_LOG_PATH ) );

                if ( !_logDirectory.Exists )
                {
                    // The event-log entry is written before Create, so if it throws, the folder is
                    // not made here. The outer catch reports the failure, and LogWrite creates the
                    // folder on its first call.
                    EventLog.WriteEntry( string.Format( "The DalveRio log path does not exist. Creating '{0}'.", _logDirectory.FullName ), EventLogEntryType.Information );

                    _logDirectory.Create();
                }
            }
            catch ( Exception ex )
            {
                // Init runs in the type initializer, so a failing event log must not escape here.
                try
                {
                    EventLog.WriteEntry( string.Format( "An error occurred while initializing the log file manager: {0}", ex.ToString() ), EventLogEntryType.Error );
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Each call first purges expired files, then opens today's file, appends one line and
        /// closes it. When args is not null, they are formatted into line as a composite format.
        /// Failures are reported to the event log rather than thrown.
        /// </summary>
        private void LogWrite( string code, string line, params object[] args )
        {
            try
            {
                // Recreates the folder if it was removed after Init.
                if ( !_logDirectory.Exists )
                {
                    _logDirectory.Create();
                }

                DateTime now = DateTime.Now;

                FileInfo[] fiLogFiles = _logDirectory.GetFiles( "*." + PS_LOG_FILE_EXTENSION );

                foreach ( FileInfo logFile in fiLogFiles )
                {
                    try
                    {
                        StringBuilder sbLogDate = new StringBuilder( logFile.Name.Replace( logFile.Extension, string.Empty ) );

                        // Only names of exactly eight characters before the extension are treated
                        // as dates; every other file is skipped and kept.
                        if ( sbLogDate.Length != 8 )
                            continue;

                        // Dashes at indexes 4 and 7 turn the eight digits into a year-month-day
                        // string that DateTime.Parse reads.
                        sbLogDate.Insert( 4, "-" );

                        sbLogDate.Insert( 7, "-" );

                        // A file whose name gives day D is deleted once midnight of D plus 14 days
                        // is earlier than the current local time.
                        if ( DateTime.Parse( sbLogDate.ToString() ).AddDays( 14 ) < now )
                            logFile.Delete();
                    }
                    catch ( Exception logEx )
                    {
                        // A name that fails to parse, or a file that cannot be deleted, is
                        // reported here, and the loop continues with the next file.
                        EventLog.WriteEntry( string.Format( "An error occurred while deleting expired log files: \\n{0}", logEx.ToString() ), EventLogEntryType.Warning );
                    }
                }

                // Builds the name as year, two-digit month and two-digit day plus the extension,
                // from local time. A month of 3 becomes "03", while a day of 11 stays "11".
                string fileMask = string.Format( "{0}{1}{2}.{3}", now.Year.ToString(), now.Month.ToString().Length == 2 ? now.Month.ToString() : "0" + now.Month.ToString(), now.Day.ToString().Length == 2 ? now.Day.ToString() : "0" + now.Day.ToString(), PS_LOG_FILE_EXTENSION );

                FileInfo fiLatestLogFile = new FileInfo( _logDirectory.FullName + fileMask );

                // Only creation and appending are locked; the purge above runs outside the lock.
                lock ( _lockObject )
                {
                    if ( !fiLatestLogFile.Exists )
                    {
                        fiLatestLogFile.Create().Close();
                    }

                    StreamWriter outFile = fiLatestLogFile.AppendText();

                    try
                    {
                        // Each line reads "<timestamp> %<code>:" followed by the message: "%E:"
                        // for errors, "%W:" for warnings, and "%I:" for both info and verbose.
                        outFile.Write( "{0} %{1}:", now.ToString( "yyyy/MM/dd HH:mm:ss" ), code );

                        if ( args == null )
                        {
                            outFile.WriteLine( line );
                        }
                        else
                        {
                            // With args, braces in line act as format placeholders.
                            outFile.WriteLine( line, args );
                        }

                        outFile.Flush();
                    }
                    finally
                    {
                        outFile.Close();
                    }

                    outFile = null;
                }
            }
            catch ( Exception ex )
            {
                // Covers folder, file and formatting failures, including a null _logDirectory; an
                // exception from WriteEntry itself propagates to the caller.
                EventLog.WriteEntry( string.Format( "An error occurred while attempting to write to the log file: \\n{0}", ex.ToString() ), EventLogEntryType.Error );
            }
        }

        #endregion
    }
}
