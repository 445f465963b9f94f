/*
 * Exposes the print server's settings through one object that forwards every property to the
 * shared ConfigFileManager, reading the logging level from the shared LogFileManager. Store lists
 * are converted to and from the nested Pair form the configuration uses. Setting Protocol,
 * WebServer or Stores also resets the connection failure count to zero. SaveChanges and Cancel
 * pass straight to the configuration manager. Serializable classes below form a Customer,
 * Enterprise, Division, Store hierarchy whose Available flags roll up from the stores.
 */
using System;
using System.Web.Services.Protocols;
using System.Web.UI;
using DalveRio.Services.PrintServerManagers;

namespace DalveRio.DomainLogic.PrintServer
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets callers in another application domain use this object
	/// through a proxy instead of a copy.
	/// </summary>
	public class PrintServerDomainLogic : MarshalByRefObject
	{
		private ConfigFileManager _configFileManager;
		private LogFileManager _logFileManager;
        
		/// <summary>
		/// Both managers are singletons, so every instance of this class reads and writes the same
		/// settings.
		/// </summary>
		public PrintServerDomainLogic()
		{
			_configFileManager = ConfigFileManager.Instance;
			_logFileManager = LogFileManager.Instance;
		}

		public ConfigFileManager.ConnectionProtocol Protocol
		{
			get { return _configFileManager.Protocol; }
			set
			{
				_configFileManager.Protocol = value;
				// A new endpoint starts with a fresh failure count.
				_configFileManager.ConnectionFailureCount = 0;
			}
		}

		public string WebServer
		{
			get { return _configFileManager.WebServer; }
			set
			{
				_configFileManager.WebServer = value;
				_configFileManager.ConnectionFailureCount = 0;
			}
		}

		public string DefaultPrinter
		{
			get { return _configFileManager.DefaultPrinter; }
			set { _configFileManager.DefaultPrinter = value; }
		}

		public string[] Printers
		{
			get { return _configFileManager.Printers; }
			set { _configFileManager.Printers = value; }
		}

		public string FilePath
		{
			get { return _configFileManager.FilePath; }
			set { _configFileManager.FilePath = value; }
		}

		public int RegisterFrequency
		{
			get { return _configFileManager.RegisterFrequency; }
			set { _configFileManager.RegisterFrequency = value; }
		}

		public int PollingFrequency
		{
			get { return _configFileManager.PollingFrequency; }
			set { _configFileManager.PollingFrequency = value; }
		}

		public string Description
		{
			get { return _configFileManager.Description; }
			set { _configFileManager.Description = value; }
		}

		public int ExpirationDays
		{
			get { return _configFileManager.ExpirationDays; }
			set { _configFileManager.ExpirationDays = value; }
		}

		public bool IsInitialized
		{
			// A PrintServerID of -1 marks a server that has not yet been initialized.
			get { return _configFileManager.PrintServerID != -1L; }
		}

		public bool Locked
		{
			set { _configFileManager.Locked = value; }
		}

		public Store[] Stores
		{
			get
			{
				// Each entry is Pair(EnterpriseID, Pair(ID, Name)), so Pair(7, Pair(12, "North"))
				// becomes a Store with EnterpriseID 7, ID 12 and Name "North".
				Pair[] pairs = _configFileManager.Stores;
				Store[] output = new Store[pairs.Length];
				for (int i = 0; i < output.Length; i++)
				{
					output[i] = new Store();
					output[i].EnterpriseID = (int)pairs[i].First;
					output[i].ID = (int)((Pair)pairs[i].Second).First;
					output[i].Name = ((Pair)pairs[i].Second).Second.ToString();
				}
				return output;
			}
			set
			{
				Pair[] output = new Pair[value.Length];
				for (int i = 0; i < output.Length; i++)
				{
					// Builds the inner Pair first so the outer Pair matches the layout the getter
					// unpacks.
					Pair store = new Pair(value[i].ID, value[i].Name);
					output[i] = new Pair(value[i].EnterpriseID, store);
				}

				_configFileManager.Stores = output;
				_configFileManager.ConnectionFailureCount = 0;
			}
		}

		public string Culture
		{
			get { return _configFileManager.Culture; }
		}

		public long PrintServerID
		{
			get { return _configFileManager.PrintServerID; }
			set
			{ _configFileManager.PrintServerID = value; }
		}

		public string Token
		{
			set
			{
				Logger.LogVerbose("Recieved updated token from web server via registration or initialization from the Print Server Configuration form. This change does not take effect until the configuration is saved.");
				_configFileManager.Token = value;
			}
			get
			{
				return _configFileManager.Token;
			}
		}

		public LogFileManager.LoggingLevel LoggingLevel
		{
			get { return _logFileManager.LogLevel; }
		}

		private LogFileManager Logger
		{
			get { return _logFileManager; }
		}

		public void SaveChanges()
		{
			_configFileManager.SaveChanges();
		}

		public void Cancel()
		{
			_configFileManager.Cancel();
		}
	}

	[Serializable]
	public class ContextNode
	{
		public int ID;
		public string Name;

		public override string ToString()
		{
			// Name "North" with ID 12 gives "North (12)".
			return string.Format("{0} ({1})", Name, ID);
		}
	}

	[Serializable]
	public class Customer : ContextNode
	{
		public Enterprise[] Enterprises;

		public bool Available
		{
			get
			{
				// True as soon as any enterprise is available; an empty array gives false.
				foreach (Enterprise enterprise in Enterprises)
				{
					if (enterprise.Available)
						return true;
				}
				return false;
			}
		}
	}

	[Serializable]
	public class Enterprise : ContextNode
	{
		public Division[] Divisions;

		public bool Available
		{
			get
			{
				foreach (Division division in Divisions)
				{
					if (division.Available)
						return true;
				}
				return false;
			}
		}
	}

	[Serializable]
	public class Division : ContextNode
	{
		public Store[] Stores;

		public bool Available
		{
			get
			{
				foreach (Store store in Stores)
				{
					if (store.Available)
						return true;
				}
				return false;
			}
		}
	}

	[Serializable]
	public class Store : ContextNode
	{
		public int EnterpriseID;
		/// <summary>
		/// Defaults to true, so any division holding a store that was never marked unavailable is
		/// available.
		/// </summary>
		public bool Available = true;
	}
}
