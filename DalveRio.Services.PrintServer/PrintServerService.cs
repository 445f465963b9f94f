/*
 * Runs as a service that opens a TCP remoting channel for the configuration window and polls the
 * web services on a timer. OnStart reads the logging level and port from the app settings,
 * registers the channel and a singleton PrintServerDomainLogic, and starts the timer. Each tick of
 * Poll re-registers when due, keeps the token it gets back, then fetches, prints and optionally
 * saves each scheduled report. All of this reads and writes the shared ConfigFileManager instance,
 * whose saves reset the timer period through Config_ConfigChanged.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;
using System.Threading;

using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;
using DalveRio.Services.PrintServerManagers.PrintServerWebRef;

namespace DalveRio.Services.PrintServer
{
	/// <summary>
	/// The print service: serves PrintServerDomainLogic to the configuration window over remoting,
	/// and every PollingFrequency minutes prints the reports scheduled for its stores.
	/// </summary>
	public class PrintServerService : ServiceBase
	{
		/// <summary>
		/// Kept so that OnStop can unregister the same channel that OnStart registered.
		/// </summary>
		private TcpChannel _channel;
		private Timer _pollTimer;
		/// <summary>
		/// MinValue makes the first poll that passes the guards register. The field is set only
		/// after Register and the save succeed, so a failed registration is tried again on the next
		/// poll.
		/// </summary>
		private DateTime _lastRegistration = DateTime.MinValue;
		/// <summary>
		/// Timer callbacks run on pool threads and can overlap when a poll lasts longer than the
		/// period; Poll uses this lock with TryEnter so an overlapping tick returns instead of
		/// queueing.
		/// </summary>
		private object _pollLock = new object();

		public PrintServerService()
		{
			ServiceName = "PrintServer";
		}

		static void Main()
		{
			ServiceBase.Run(new PrintServerService());
		}

		private ConfigFileManager Config
		{
			get { return ConfigFileManager.Instance; }
		}

		private LogFileManager Logger
		{
			get { return LogFileManager.Instance; }
		}

		protected override void OnStart(string[] args)
		{
			// Case is ignored, but a missing or unknown LoggingLevel setting throws here, before
			// any channel is opened.
			Logger.LogLevel = (LogFileManager.LoggingLevel)Enum.Parse(typeof(LogFileManager.LoggingLevel), ConfigurationManager.AppSettings["LoggingLevel"], true);
			_channel = new TcpChannel(int.Parse(ConfigurationManager.AppSettings["PrintServerPort"]));
			ChannelServices.RegisterChannel(_channel, false);
			// In Singleton mode one PrintServerDomainLogic object answers every client call that
			// reaches this URI on the channel's port.
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(PrintServerDomainLogic), "PrintServer.rem", WellKnownObjectMode.Singleton);
			Config.ConfigChanged += Config_ConfigChanged;
			// A due time of 0 runs the first poll at once.
			_pollTimer = new Timer(Poll, null, 0, PollingPeriod);
			Logger.LogInfo(string.Format("{0} started; configuration in \"{1}\".", LogFileManager.SERVICE_NAME, Config.ConfigFile));
		}

		protected override void OnStop()
		{
			// The handler is removed before the timer is disposed, because Change on a disposed
			// timer throws.
			Config.ConfigChanged -= Config_ConfigChanged;
			_pollTimer.Dispose();
			ChannelServices.UnregisterChannel(_channel);
			Config.Dispose();
			Logger.LogInfo(string.Format("{0} stopped.", LogFileManager.SERVICE_NAME));
		}

		private int PollingPeriod
		{
			// Minutes to milliseconds: a PollingFrequency of 5 gives 300000.
			get { return Config.PollingFrequency * 60000; }
		}

		/// <summary>
		/// A saved configuration (from the window or a hand edit) brings its polling frequency,
		/// unless the window is still editing it.
		/// </summary>
		private void Config_ConfigChanged(object sender, FileSystemEventArgs e)
		{
			// Change restarts the countdown, so the next poll comes one full new period after the
			// save, not at once.
			if (!Config.Locked)
				_pollTimer.Change(PollingPeriod, PollingPeriod);
		}

		/// <summary>
		/// Registers when RegisterFrequency hours have passed, then prints and saves every report
		/// scheduled for this print server. Nothing is called while the server is not initialized,
		/// is Locked, has no web server, or has failed FAILURE_THRESHOLD times in a row.
		/// </summary>
		public void Poll(object state)
		{
			// The early returns below still pass through the finally block that releases this
			// lock.
			if (!Monitor.TryEnter(_pollLock))
				return;
			try
			{
				// Nothing in this method resets ConnectionFailureCount, so after FAILURE_THRESHOLD
				// failures polling stays off until the count is lowered elsewhere.
				if (Config.PrintServerID == -1L || Config.Locked || Config.WebServer == string.Empty || Config.ConnectionFailureCount >= ConfigFileManager.FAILURE_THRESHOLD)
					return;

				WebRefManager webRefManager = WebRefManager.Instance;
				webRefManager.WebServicesUrl = string.Format("{0}{1}", Config.Protocol == ConfigFileManager.ConnectionProtocol.HTTP ? "http://" : "https://", Config.WebServer);
				webRefManager.Culture = Config.Culture;

				// With RegisterFrequency 24 and a registration at 08:00, the first poll at or
				// after 08:00 the next day registers again.
				if (DateTime.Now >= _lastRegistration.AddHours(Config.RegisterFrequency))
				{
					// The extra arguments form a flat name/value list: "version" and then this
					// assembly's file version.
					ArrayList args = new ArrayList();
					args.Add("version");
					args.Add(FileVersionInfo.GetVersionInfo(typeof(PrintServerService).Assembly.Location).FileVersion);
					RegistrationResult regResult = webRefManager.Register(Config.PrintServerID, Config.Token, Environment.MachineName.ToUpper(), Config.Description, Config.DefaultPrinter, Config.Printers, Config.FilePath, Config.ExpirationDays, args.ToArray());
					// The returned token replaces the stored one and is saved before the reports
					// are requested with it.
					Config.Token = regResult.Token;
					Config.SaveChanges(false);
					_lastRegistration = DateTime.Now;
					foreach (string warning in regResult.Warnings)
						Logger.LogWarning(warning);
				}

				// Reports are handled one at a time. An exception ends the loop, and the reports
				// not yet handled are left for a later poll.
				foreach (ScheduledReportInfo reportInfo in webRefManager.GetScheduledReports(Config.PrintServerID, Config.Token, new object[0]))
				{
					ScheduledReportOutput output = webRefManager.GetScheduledReportOutput(Config.PrintServerID, Config.Token, reportInfo, new object[0]);
					string printer = string.IsNullOrEmpty(reportInfo.Destination) ? Config.DefaultPrinter : reportInfo.Destination;
					new PrintManager(printer, output.ReportName, output.FileContent, Config, EventLog).Print();
					// The file is written only when FilePath is set and exists. It is named by
					// ReportName, so a later report with the same name overwrites it.
					if (Config.FilePath != string.Empty && Directory.Exists(Config.FilePath))
						File.WriteAllBytes(Path.Combine(Config.FilePath, output.ReportName), output.FileContent);
				}
			}
			catch (Exception ex)
			{
				// Every failure counts toward the threshold, whether it comes from the web
				// services, printing or the file write.
				Config.ConnectionFailureCount++;
				Logger.LogError(ex);
			}
			finally
			{
				Monitor.Exit(_pollLock);
			}
		}
	}
}
