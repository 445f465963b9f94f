/*
 * Keeps the print server's settings in memory as one shared instance and mirrors them to an XML
 * file named PrintServer.config in the service executable's folder. Loading happens once, when the
 * type is initialized: the file is read if it exists, and otherwise it is written from the
 * defaults. Callers change values through the properties, then either call SaveChanges to rewrite
 * the whole document and raise ConfigChanged, or call Cancel to read the file again. A
 * FileSystemWatcher on the file reloads the values when the file is changed from outside, and
 * writes it back from memory when it is deleted or renamed. Reads and writes share the instance
 * lock and retry on IOException. The token is held encrypted in memory and stored as Base64.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Security.Cryptography;
using System.Web.UI;
using DalveRio.Common.Utilities.InfoCryptUtility;
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace DalveRio.Services.PrintServerManagers
{

	public class ConfigFileManager : IDisposable
	{

		#region Constants
		private const string PS_CONFIG_FILE_NAME = "PrintServer.config";
		private const string DALVERIO_REG_PATH = @"Software\DalveRio";
		private const string DALVERIO_PATH_REG_KEY = "DalveRioPath";
		private const string SERVICE_PATH_REG_KEY = @"System\CurrentControlSet\Services\PrintServer";
		private const int DEFAULT_POLLING_FREQUENCY = 5;
		private const int DEFAULT_REGISTER_FREQUENCY = 3;
		public const int FAILURE_THRESHOLD = 3;
		public const int DEFAULT_EXPIRATION_DAYS = 3;
		public const string DEFAULT_CULTURE = "en-us";
		#endregion

		#region Element Name Constants
		/// <summary>
		/// These names define the file layout. RestoreValuesToFile writes them, and the query
		/// strings at the end of the class read them back, so renaming one changes the format in
		/// both directions.
		/// </summary>
		private const string PRINT_SERVER_CONFIG_ELEMENT = "PrintServerConfig";
		private const string POLLING_FREQUENCY_ATTRIBUTE = "pollingFrequency";
		private const string REGISTER_FREQUENCY_ATTRIBUTE = "registerFrequency";
		private const string TOKEN_ELEMENT = "Token";
		private const string WEB_SERVER_ELEMENT = "WebServer";
		private const string PROTOCOL_ATTRIBUTE = "protocol";
		private const string FAILURE_ATTRIBUTE = "failures";
		private const string LOCKOUT_TIME_ATTRIBUTE = "lockout";

		private const string PRINTERS_ELEMENT = "Printers";
		private const string PRINTER_ELEMENT = "Printer";
		private const string DEFAULT_ATTRIBUTE = "default";

		private const string PRINT_SERVER_ELEMENT = "PrintServerID";
		private const string DESCRIPTION_ELEMENT = "ComputerDescription";
		private const string PATH_ELEMENT = "DefaultPath";
		private const string UPDATE_URL_ELEMENT = "UpdateUrl";
		private const string EXPIRATION_DAYS_ELEMENT = "ExpirationDays";
		private const string CULTURE_ATTRIBUTE = "culture";

		private const string ENTERPRISES_ELEMENT = "Enterprises";
		private const string ENTERPRISE_ELEMENT = "Enterprise";
		private const string STORES_ELEMENT = "Stores";
		private const string STORE_ELEMENT = "Store";
		private const string ID_ATTRIBUTE = "id";
		#endregion

		#region Fields
		/// <summary>
		/// The single instance is built when the type is first used. Its constructor reads the
		/// registry, creates the directory, loads or writes the file and starts the watcher, so any
		/// of these failures surfaces as a type initialization error. It is built in the static
		/// constructor, which runs after the query strings at the end of the class are set.
		/// </summary>
		private static ConfigFileManager _singleton;
		/// <summary>
		/// This is read while the single instance is built inside the static constructor, so a
		/// failure here also surfaces as a type initialization error.
		/// </summary>
		private LogFileManager _logFileManager = LogFileManager.Instance;
		/// <summary>
		/// Init converts this to UTF-16 bytes and hands them to InfoCrypt when InfoCrypt is first
		/// created.
		/// </summary>
		private const string ENTROPY_STRING = "<ENTROPY_PLACEHOLDER>";

		private DirectoryInfo _configDirectory;
		private FileInfo _configFile;
		private FileSystemWatcher _watcher;

		/// <summary>
		/// The EncryptionEntropy setter assigns this once, and later sets are ignored.
		/// </summary>
		private byte[] _entropy;
		/// <summary>
		/// Created lazily on the first Encrypt or Decrypt, using whatever _entropy holds at that
		/// moment.
		/// </summary>
		private InfoCrypt _infoCrypt;

		/// <summary>
		/// Retry counters for the IOException paths. Each is reset to zero on a first attempt and
		/// allows up to ten retries, two seconds apart.
		/// </summary>
		private int _reloadAttempts;
		private int _restoreAttempts;

		private string _webServer = "";
		/// <summary>
		/// Holds the encrypted bytes, not the plain text. The Token property encrypts on set and
		/// decrypts on get, and the file stores these bytes as Base64.
		/// </summary>
		private byte[] _token;
		/// <summary>
		/// Stays -1 until the file or a caller supplies an ID, and is then written as the text
		/// "-1".
		/// </summary>
		private long _printServerID = -1;
		private int _connectionFailureCount;
		/// <summary>
		/// Saved as ticks. MinValue is 0 ticks, so an unset lockout is written as "0" and reads
		/// back as MinValue.
		/// </summary>
		private DateTime _lockoutTime = DateTime.MinValue;

		public enum ConnectionProtocol { HTTP, HTTPS }
		private ConnectionProtocol _protocol;

		private string _description = "";
		private string _defaultPrinter = "";
		/// <summary>
		/// When written, the entry equal to _defaultPrinter gets default="true".
		/// </summary>
		private string[] _printers = new string[0];
		private int _expirationDays = DEFAULT_EXPIRATION_DAYS;
		private string _culture = DEFAULT_CULTURE;
		private bool _locked;
		private string _path = "";
		private int _pollingFrequency = DEFAULT_POLLING_FREQUENCY;
		private int _registerFrequency = DEFAULT_REGISTER_FREQUENCY;
		/// <summary>
		/// Each entry is Pair(enterpriseId, Pair(storeId, storeName)). RestoreValuesToFile groups
		/// the entries by enterprise and casts both ids to int.
		/// </summary>
		private Pair[] _stores = new Pair[0];
		#endregion

		#region Constructor
		static ConfigFileManager()
		{
			_singleton = new ConfigFileManager();
		}

		private ConfigFileManager()
		{
			// Without the service's registry key, the config directory is the folder of the
			// running executable.
			string s = AppDomain.CurrentDomain.BaseDirectory;
			// OpenSubKey returns null when the key is absent, which leaves the base directory in
			// place.
			RegistryKey reg = Registry.LocalMachine.OpenSubKey(SERVICE_PATH_REG_KEY);
			if (reg != null)
			{
				// Trim removes only leading and trailing quotes, so a quoted executable path
				// becomes a plain path, and the next two lines reduce it to its folder.
				s = ((string)reg.GetValue("ImagePath")).Trim(new char[] { '"' });
				FileInfo fInfo = new FileInfo(s);
				s = fInfo.DirectoryName;
			}
			// CreateDirectory returns the existing directory if it is already there, so this works
			// on every start, not only the first.
			_configDirectory = Directory.CreateDirectory(s);
			// Init depends on _configDirectory, so it must run after the assignment above.
			Init();
		}
		#endregion

		#region Events
		public event FileSystemEventHandler ConfigChanged;
		#endregion

		#region Properties
		#region Public Properties
		/// <summary>
		/// This is set by the time any member can be reached, because the static constructor builds
		/// it first.
		/// </summary>
		public static ConfigFileManager Instance
		{
			get
			{
				return _singleton;
			}
		}

		public string ConfigFile
		{
			get
			{
				return _configFile.FullName;
			}
		}

		public string Token
		{
			get
			{
				// A null or empty array means there is no token. An empty Token element in the
				// file also gives an empty array, since Base64 of "" decodes to zero bytes.
				if (_token != null && _token.Length != 0)
				{
					// Encrypt produced the bytes from UTF-16 text, so they are decoded the same
					// way. NUL characters are removed from the result, so a value that contains
					// them does not come back unchanged.
					return Decrypt(_token).Replace("\0", "");
				}
				return "";
			}
			set
			{
				// Only memory changes here. The file is updated on the next SaveChanges or
				// RestoreValuesToFile.
				_token = Encrypt(value);
			}
		}

		public string WebServer
		{
			get
			{
				return _webServer;
			}
			set
			{
				_webServer = value;
			}
		}

		public ConnectionProtocol Protocol
		{
			get
			{
				return _protocol;
			}
			set
			{
				_protocol = value;
			}
		}

		public string DefaultPrinter
		{
			get { return _defaultPrinter; }
			set { _defaultPrinter = value; }
		}

		public string FilePath
		{
			get { return _path; }
			set { _path = value; }
		}

		public int PollingFrequency
		{
			get { return _pollingFrequency; }
			set { _pollingFrequency = value; }
		}

		public int RegisterFrequency
		{
			get { return _registerFrequency; }
			set { _registerFrequency = value; }
		}

		public long PrintServerID
		{
			get { return _printServerID; }
			set { _printServerID = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public int ConnectionFailureCount
		{
			get { return _connectionFailureCount; }
			set { _connectionFailureCount = value; }
		}

		public DateTime LockoutTime
		{
			get { return _lockoutTime; }
			set { _lockoutTime = value; }
		}

		public string[] Printers
		{
			get { return _printers; }
			set { _printers = value; }
		}

		public int ExpirationDays
		{
			get { return _expirationDays; }
			set { _expirationDays = value; }
		}

		public string Culture
		{
			get { return _culture; }
			set { _culture = value; }
		}

		/// <summary>
		/// In this class it is cleared only by SaveChanges() and Cancel, and nothing sets it to
		/// true. SaveChanges(bool) leaves it unchanged, and it is never written to the file.
		/// </summary>
		public bool Locked
		{
			get { return _locked; }
			set { _locked = value; }
		}

		public Pair[] Stores
		{
			get { return _stores; }
			set { _stores = value; }
		}
		#endregion

		#region Private Properties
		private LogFileManager Logger
		{
			get
			{
				return _logFileManager;
			}
		}

		/// <summary>
		/// Write-only. Init sets it before the file is read or written, so the first Encrypt builds
		/// InfoCrypt with this entropy.
		/// </summary>
		private byte[] EncryptionEntropy
		{
			set
			{
				Logger.LogVerbose("Begin set encryption entropy...");
				try
				{
					// Only the first value is kept. A later set leaves _entropy and any existing
					// InfoCrypt as they were.
					if (_entropy == null)
					{
						_entropy = value;
					}
					// Makes a new file hold an encrypted empty token rather than an empty element.
					// When an existing file is loaded later, its token replaces this one.
					if (_token == null || _token.Length < 1)
					{
						_token = Encrypt("");
					}
				}
				catch (Exception ex)
				{
					Logger.LogError(ex);
					throw ex;
				}
				Logger.LogInfo("End set encryption entropy");
			}
		}
		#endregion
		#endregion

		#region Methods
		#region Public Methods

		// commits all changes to disk
		public void SaveChanges()
		{
			Locked = false;
			SaveChanges(true);
		}

		/// <summary>
		/// Writes memory to the file, then optionally raises ConfigChanged with a Changed event
		/// naming the config file. The watcher is paused during the write, so this call is the only
		/// notification for it. OnConfigChanged then resets the failure count and lockout in memory
		/// only, so the file keeps the values written just before.
		/// </summary>
		public void SaveChanges(bool notify)
		{
			RestoreValuesToFile();
			if (notify)
			{
				OnConfigChanged(new FileSystemEventArgs(WatcherChangeTypes.Changed, _configDirectory.FullName, _configFile.Name));
			}
		}

		// reloads values in memory from config file
		public void Cancel()
		{
			Locked = false;
			// Unsaved property changes are overwritten by the file's values. A section that fails
			// to parse keeps its in-memory values.
			ReloadValuesFromFile();
		}

		public void Dispose()
		{
			if (_watcher != null)
			{
				// After this, external edits, deletes and renames of the file are no longer
				// noticed.
				_watcher.EnableRaisingEvents = false;
				_watcher.Dispose();
				_watcher = null;
			}
		}
		#endregion

		#region Protected Methods
		protected void OnConfigChanged(FileSystemEventArgs e)
		{
			// Every notification, whether from a caller's save or from an external change, resets
			// these two values, and only in memory.
			_connectionFailureCount = 0;
			_lockoutTime = DateTime.MinValue;
			// Copying to a local means a subscriber removed on another thread between the check
			// and the call cannot leave a null delegate to invoke.
			FileSystemEventHandler h = ConfigChanged;
			if (h != null)
			{
				h(this, e);
			}
		}
		#endregion

		#region Private Methods

		private void InitializeCrypt()
		{
			// Captures _entropy at the first Encrypt or Decrypt. The second argument is always
			// null here.
			_infoCrypt = new InfoCrypt(_entropy, null);
		}
		private byte[] Encrypt(string s)
		{
			if (_infoCrypt == null)
			{
				InitializeCrypt();
			}
			// Convert the data to a byte array. 
			Byte[] originalBytes = new UnicodeEncoding().GetBytes(s);
			return _infoCrypt.Encrypt(originalBytes);
		}

		private string Decrypt(byte[] b)
		{
			if (_infoCrypt == null)
			{
				InitializeCrypt();
			}
			Byte[] returnBytes = _infoCrypt.Decrypt(b);
			return new UnicodeEncoding().GetString(returnBytes);
		}

		private void Init()
		{
			// The file name is fixed, and only the directory varies.
			_configFile = new FileInfo(Path.Combine(_configDirectory.FullName, PS_CONFIG_FILE_NAME));
			// Must come before InitializeXmlDoc, because writing a new file encrypts the empty
			// token with this entropy.
			EncryptionEntropy = Encoding.Unicode.GetBytes(ENTROPY_STRING);
			// Loads before the watcher exists, so the first read or write cannot raise watcher
			// events back into this instance.
			InitializeXmlDoc();
			InitializeWatcher();
		}

		private void InitializeWatcher()
		{
			Logger.LogVerbose("Begin initialize watcher.");
			try
			{
				// The filter is the single config file name, so other files in the folder raise
				// nothing.
				_watcher = new FileSystemWatcher(_configDirectory.FullName, _configFile.Name);
				_watcher.BeginInit();
				_watcher.IncludeSubdirectories = false;
				_watcher.Changed += Watcher_Changed;
				_watcher.Deleted += Watcher_Deleted;
				_watcher.Renamed += Watcher_Renamed;
				// Set between BeginInit and EndInit, so raising actually starts when EndInit
				// completes.
				_watcher.EnableRaisingEvents = true;
				_watcher.EndInit();
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				throw;
			}
			Logger.LogInfo("End initialize watcher.");
		}

		private void InitializeXmlDoc()
		{
			try
			{
				// Creates the folder again if it was removed between the constructor and here.
				if (!_configDirectory.Exists)
				{
					_configDirectory.Create();
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				throw;
			}
			// A missing file is created from the current fields, which at this point are the
			// defaults plus the encrypted empty token.
			if (!_configFile.Exists)
			{
				RestoreValuesToFile();
				return;
			}
			// An existing file overrides the defaults section by section. Malformed XML throws out
			// of the constructor.
			ReloadValuesFromFile();
		}

		/// <summary>
		/// Public entry point that starts a fresh retry count. The bool overload is the one that
		/// recurses on retry.
		/// </summary>
		public void RestoreValuesToFile()
		{
			RestoreValuesToFile(true);
		}

		// Synchronized with ReloadValuesFromFile, so a watcher event and a caller's save or
		// cancel do not read and write the file and the values at the same time.
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void RestoreValuesToFile(bool firstAttempt)
		{
			Logger.LogVerbose("Begin restore all values to configuration file.");
			try
			{
				if (!_configDirectory.Exists)
				{
					_configDirectory.Create();
				}
				// The old file is deleted with raising paused, so the delete does not reach
				// Watcher_Deleted and start a second rewrite.
				if (_configFile.Exists)
				{
					_watcher.EnableRaisingEvents = false;
					_configFile.Delete();
					_watcher.EnableRaisingEvents = true;
				}

				// The whole document is rebuilt from the fields on every save, and nothing from
				// the old file is kept.
				XmlDocument oDoc = new XmlDocument();
				XmlElement pscElement = oDoc.CreateElement(PRINT_SERVER_CONFIG_ELEMENT);
				pscElement.SetAttribute(POLLING_FREQUENCY_ATTRIBUTE, _pollingFrequency.ToString());
				pscElement.SetAttribute(REGISTER_FREQUENCY_ATTRIBUTE, _registerFrequency.ToString());
				pscElement.SetAttribute(CULTURE_ATTRIBUTE, _culture);
				oDoc.AppendChild(pscElement);

				XmlElement oTknElement = oDoc.CreateElement(TOKEN_ELEMENT);
				pscElement.AppendChild(oTknElement);
				XmlText oEncValue;
				// A missing token is written as an empty element, which ReloadValuesFromFile reads
				// back as an empty byte array.
				if (_token != null && _token.Length != 0)
				{
					oEncValue = oDoc.CreateTextNode(Convert.ToBase64String(_token));
				}
				else
				{
					oEncValue = oDoc.CreateTextNode("");
				}
				oTknElement.AppendChild(oEncValue);

				XmlElement wsElement = oDoc.CreateElement(WEB_SERVER_ELEMENT);
				wsElement.SetAttribute(PROTOCOL_ATTRIBUTE, ProtocolToString(_protocol));
				wsElement.SetAttribute(FAILURE_ATTRIBUTE, _connectionFailureCount.ToString());
				// Stored as raw ticks so that long.Parse can read it back without culture rules.
				wsElement.SetAttribute(LOCKOUT_TIME_ATTRIBUTE, _lockoutTime.Ticks.ToString());
				pscElement.AppendChild(wsElement);
				XmlText wsValue = oDoc.CreateTextNode(_webServer);
				wsElement.AppendChild(wsValue);

				XmlElement psElement = oDoc.CreateElement(PRINT_SERVER_ELEMENT);
				pscElement.AppendChild(psElement);
				XmlText psValue = oDoc.CreateTextNode(_printServerID.ToString());
				psElement.AppendChild(psValue);

				XmlElement pntrsElement = oDoc.CreateElement(PRINTERS_ELEMENT);
				pscElement.AppendChild(pntrsElement);
				foreach (string p in _printers)
				{
					XmlElement pntrElement = oDoc.CreateElement(PRINTER_ELEMENT);
					// Matching is exact and case-sensitive. A default name that is not in
					// _printers is not written anywhere.
					if (p == _defaultPrinter)
					{
						pntrElement.SetAttribute(DEFAULT_ATTRIBUTE, "true");
					}
					pntrsElement.AppendChild(pntrElement);
					XmlText pntrValue = oDoc.CreateTextNode(p);
					pntrElement.AppendChild(pntrValue);
				}

				XmlElement pthElement = oDoc.CreateElement(PATH_ELEMENT);
				pscElement.AppendChild(pthElement);
				XmlText pthValue = oDoc.CreateTextNode(_path);
				pthElement.AppendChild(pthValue);

				XmlElement descElement = oDoc.CreateElement(DESCRIPTION_ELEMENT);
				pscElement.AppendChild(descElement);
				XmlText descValue = oDoc.CreateTextNode(_description);
				descElement.AppendChild(descValue);

				XmlElement expElement = oDoc.CreateElement(EXPIRATION_DAYS_ELEMENT);
				pscElement.AppendChild(expElement);
				XmlText expValue = oDoc.CreateTextNode(_expirationDays.ToString());
				expElement.AppendChild(expValue);

				XmlElement enterprisesElement = oDoc.CreateElement(ENTERPRISES_ELEMENT);
                pscElement.AppendChild(enterprisesElement);
                // Regroups the flat pairs into enterprise id to (store id to name), so each
                // enterprise gets one element. For example, pairs (7,(1,A)) and (7,(2,B)) become
                // one Enterprise with id 7 and two Store children.
                Hashtable enterpriseHash = new Hashtable();
                foreach (Pair p in _stores)
                {
                    Hashtable values;
                    if (!enterpriseHash.ContainsKey(p.First))
                    {
                        values = new Hashtable();
                        enterpriseHash.Add(p.First, values);
                    }
                    else
                    {
                        values = (Hashtable)enterpriseHash[p.First];
                    }
                    // Hashtable.Add throws on a repeated store id within one enterprise. That
                    // exception lands in the general catch, where it is logged and rethrown.
                    values.Add(((Pair)p.Second).First, ((Pair)p.Second).Second);
                }
                // Each key is cast to int by the loop variable. Enterprise and store order follows
                // Hashtable enumeration, not the order in _stores.
                foreach (int id in enterpriseHash.Keys)
                {
                    XmlElement enterpriseElement = oDoc.CreateElement(ENTERPRISE_ELEMENT);
                    enterprisesElement.AppendChild(enterpriseElement);
                    enterpriseElement.SetAttribute(ID_ATTRIBUTE, id.ToString());
                    XmlElement storesElement = oDoc.CreateElement(STORES_ELEMENT);
                    enterpriseElement.AppendChild(storesElement);
                    Hashtable storeHash = (Hashtable)enterpriseHash[id];
                    foreach (int sid in storeHash.Keys)
                    {
                        XmlElement storeElement = oDoc.CreateElement(STORE_ELEMENT);
                        storesElement.AppendChild(storeElement);
                        storeElement.SetAttribute(ID_ATTRIBUTE, sid.ToString());
                        XmlText storeText = oDoc.CreateTextNode(storeHash[sid].ToString()); 
                        storeElement.AppendChild(storeText);
                    }
                }
                // Paused again because the Create below would raise Changed, and the watcher would
                // then reload what was just written.
                if (_watcher != null)
                {
                    _watcher.EnableRaisingEvents = false;
                }
				using (FileStream fs = _configFile.Create())
				{
					// The document has no declaration node, so OuterXml is just the root element.
					// The reader opens it as UTF-8.
					byte[] info = new UTF8Encoding(true).GetBytes(oDoc.OuterXml);
					fs.Write(info, 0, info.Length);
				}
			}
			catch (IOException ex)
			{
				// The counter resets only on the outer call, so nested retries share it: up to
				// eleven attempts in all before the exception is rethrown.
				if (firstAttempt)
				{
					_restoreAttempts = 0;
				}
				if (_restoreAttempts < 10)
				{
					// The recursion happens inside the synchronized method, so the lock stays held
					// through every sleep and retry.
					System.Threading.Thread.Sleep(2000);
					_restoreAttempts++;
					RestoreValuesToFile(false);
				}
				else
				{
					Logger.LogError(ex);
					throw ex;
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				throw ex;
			}
			finally
			{
				// Raising resumes after the write, and also after a failed delete or write.
				if (_watcher != null)
				{
					_watcher.EnableRaisingEvents = true;
				}
			}
			Logger.LogVerbose("End restore all values to configuration file.");
		}

		private void ReloadValuesFromFile()
		{
			ReloadValuesFromFile(true);
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ReloadValuesFromFile(bool firstAttempt)
		{
			// Errors are collected per section so one bad value does not stop the others from
			// loading. A failing section keeps whatever fields it had not yet set.
			ArrayList exceptions = new ArrayList();

			Logger.LogVerbose("Begin reload values from file.");
			try
			{
				// The XPathDocument is parsed once from the stream. Malformed XML throws here,
				// outside the section blocks, and reaches the XmlException catch below.
				using (StreamReader sr = new StreamReader(_configFile.FullName, Encoding.UTF8))
				{
					XPathDocument navDoc = new XPathDocument(sr);
					XPathNavigator nav;
					string exp;

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_PS_CONFIG_QUERY;
						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						// CurrentPosition stays 0 when MoveNext finds nothing and becomes 1 on the
						// first match, so 0 means the element is missing.
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_PS_CONFIG_QUERY));
						}
						nav = it.Current;
						// int.Parse throws on a missing or non-numeric attribute, and fields
						// assigned before the throw keep their new values. For example, a bad
						// registerFrequency still leaves the new pollingFrequency in place.
						_pollingFrequency = int.Parse(nav.GetAttribute(POLLING_FREQUENCY_ATTRIBUTE, ""));
						_registerFrequency = int.Parse(nav.GetAttribute(REGISTER_FREQUENCY_ATTRIBUTE, ""));
						// An absent attribute gives an empty string from GetAttribute, not
						// DEFAULT_CULTURE.
						_culture = nav.GetAttribute(CULTURE_ATTRIBUTE, "");
					}
					catch (IOException ioException)
					{
						// Each section passes IOException outward so that the outer retry handles
						// it.
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_TOKEN_QUERY;
						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_TOKEN_QUERY));
						}

						nav = it.Current;
						// nav.Value is the element text. An empty Token element decodes to an
						// empty array, which the Token property reports as "".
						_token = Convert.FromBase64String(nav.Value);
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_WEB_SERVER_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_WEB_SERVER_QUERY));
						}

						nav = it.Current;
						_webServer = nav.Value;
						// A protocol other than http or https throws here. By then _webServer is
						// already updated, but the failure count and lockout are not.
						_protocol = StringToProtocol(nav.GetAttribute(PROTOCOL_ATTRIBUTE, ""));
						_connectionFailureCount = int.Parse(nav.GetAttribute(FAILURE_ATTRIBUTE, ""));

						string lockoutTime = nav.GetAttribute(LOCKOUT_TIME_ATTRIBUTE, "");
						_lockoutTime = new DateTime(long.Parse(lockoutTime));
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_PRINT_SERVER_ID;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_PRINT_SERVER_ID));
						}

						nav = it.Current;
						_printServerID = long.Parse(nav.Value);
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_DESCRIPTION_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_DESCRIPTION_QUERY));
						}

						nav = it.Current;
						_description = nav.Value;
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}


					try
					{
						// Names are used as keys so repeats are dropped. Hashtable order, not file
						// order, decides the order of the final array.
						Hashtable h = new Hashtable();
						nav = navDoc.CreateNavigator();
						exp = SELECT_PRINTERS_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_PRINTERS_QUERY));
						}

						nav = it.Current;
						if (nav.HasChildren)
						{
							XPathNodeIterator childIt = nav.SelectChildren(PRINTER_ELEMENT, "");
							childIt.MoveNext();
							nav = childIt.Current;
							// At the last sibling, MoveToNext returns false and stays put, so the
							// next pass finds a name already in h and breaks. That check is what
							// ends the loop. It also stops at the first repeated name, and any
							// printers after it are not read.
							while (nav.Name == PRINTER_ELEMENT)
							{
								if (h.Contains(nav.Value))
								{
									break;
								}
								h.Add(nav.Value, nav.Value);
								// Any non-empty default attribute marks the default, not only
								// "true", and the last one read wins. An empty list clears the
								// default below, but a list with no marked printer keeps the
								// previous default.
								if (nav.GetAttribute(DEFAULT_ATTRIBUTE, "") != string.Empty)
								{
									_defaultPrinter = nav.Value;
								}
								nav.MoveToNext();
							}
						}
						_printers = new string[h.Count];

						int i = 0;
						foreach (string value in h.Values)
						{
							_printers[i++] = value;
						}

						if (_printers.Length == 0)
						{
							_defaultPrinter = string.Empty;
						}
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_PATH_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_PATH_QUERY));
						}

						nav = it.Current;
						_path = nav.Value;
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						nav = navDoc.CreateNavigator();
						exp = SELECT_EXPIRATION_DAYS_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_EXPIRATION_DAYS_QUERY));
						}

						nav = it.Current;
						_expirationDays = int.Parse(nav.Value);
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}

					try
					{
						// Maps enterprise id to (store id to name), the same grouping the writer
						// builds.
						Hashtable outerHash = new Hashtable();
						nav = navDoc.CreateNavigator();
						exp = SELECT_ENTERPRISES_QUERY;

						XPathNodeIterator it = nav.Select(exp);
						it.MoveNext();
						if (it.CurrentPosition == 0)
						{
							throw new Exception(string.Format("The following XPath query failed: \"{0}\".", SELECT_ENTERPRISES_QUERY));
						}

						nav = it.Current;
						if (nav.HasChildren)
						{
							XPathNodeIterator childIt = nav.SelectChildren(ENTERPRISE_ELEMENT, "");
							childIt.MoveNext();
							nav = childIt.Current;
							// Ends the same way as the printer loop: on the last Enterprise,
							// MoveToNext fails, the id is already in outerHash, and the loop
							// breaks.
							while (nav.Name == ENTERPRISE_ELEMENT)
							{
								if (outerHash.Contains(int.Parse(nav.GetAttribute(ID_ATTRIBUTE, ""))))
								{
									break;
								}
								Hashtable innerHash = new Hashtable();
								if (nav.HasChildren)
								{
									// SelectDescendants finds the Store elements under this
									// enterprise. The walk then moves between siblings and stops
									// on an id already seen, which is also how it ends at the last
									// Store.
									XPathNodeIterator childIt2 = nav.SelectDescendants(STORE_ELEMENT, "", false);
									childIt2.MoveNext();
									XPathNavigator nav2 = childIt2.Current;
									while (nav2.Name == STORE_ELEMENT)
									{
										if (innerHash.Contains(int.Parse(nav2.GetAttribute(ID_ATTRIBUTE, ""))))
										{
											break;
										}
										// Ids must parse as int. A non-numeric id throws, and the
										// whole section keeps the previous _stores.
										innerHash.Add(int.Parse(nav2.GetAttribute(ID_ATTRIBUTE, "")),nav2.Value);
										nav2.MoveToNext();
									}
								}
								outerHash.Add(int.Parse(nav.GetAttribute(ID_ATTRIBUTE, "")), innerHash);
								nav.MoveToNext();
							}
						}

						// Now that we know how many enterprises/stores-id pairs there are, we can size the array.
						int size = 0;
						foreach (Hashtable h in outerHash.Values)
						{
							size += h.Count;
						}
						_stores = new Pair[size];
						{
							// Flattens back into the Pair(enterpriseId, Pair(storeId, name)) shape
							// that RestoreValuesToFile expects. Names come back as element text
							// strings.
							int i = 0;
							foreach (int entID in outerHash.Keys)
							{
								Hashtable h = (Hashtable)outerHash[entID];
								foreach (int storeID in h.Keys)
								{
									Pair p = new Pair();
									p.First = entID;
									p.Second = new Pair();
									((Pair)p.Second).First = storeID;
									((Pair)p.Second).Second = h[storeID];
									_stores[i++] = p;
								}
							}
						}
					}
					catch (IOException ioException)
					{
						throw ioException;
					}
					catch (Exception iex)
					{
						exceptions.Add(iex);
					}
					sr.Close();
				}
				// Only an XmlException from a section aborts the reload, after the errors listed
				// before it have been logged. Every other collected error is only logged.
				foreach (Exception ex in exceptions)
				{
					if (ex.GetType() == typeof(XmlException))
					{
						throw ex;
					}
					Logger.LogError(ex);
				}
			}
			catch (XmlException ex)
			{
				// A parse failure leaves every field as it was. Watcher_Changed relies on this
				// exception to rewrite the file.
				Logger.LogError(ex);
				throw ex;
			}
			catch (IOException ex)
			{
				// Same retry rule as the writer: the counter restarts only on the outer call,
				// giving up to ten more attempts two seconds apart, all while the instance lock is
				// held.
				if (firstAttempt)
				{
					_reloadAttempts = 0;
				}
				if (_reloadAttempts < 10)
				{
					System.Threading.Thread.Sleep(2000);
					_reloadAttempts++;
					ReloadValuesFromFile(false);
				}
				else
				{
					Logger.LogError(ex);
					throw ex;
				}
			}
			Logger.LogInfo("End reload values from file.");
		}

		private string ProtocolToString(ConnectionProtocol protocol)
		{
			// Any value outside the two named members falls through to "http".
			switch (protocol)
			{
				case ConnectionProtocol.HTTP:
					return "http";
				case ConnectionProtocol.HTTPS:
					return "https";
			}
			return "http";
		}

		private ConnectionProtocol StringToProtocol(string protocol)
		{
			// Compared by lower-casing, so "HTTPS" maps to HTTPS. An empty or unknown value
			// throws, and ReloadValuesFromFile records that as a section error.
			if (protocol.ToLower() == "http")
			{
				return ConnectionProtocol.HTTP;
			}
			if (protocol.ToLower() == "https")
			{
				return ConnectionProtocol.HTTPS;
			}
			throw new Exception(string.Format("\"{0}\" is not a valid protocol.", protocol));
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// The values are reloaded before subscribers are told. Malformed XML is replaced with the
		/// values in memory. Other errors, and a failed rewrite, are swallowed because this handler
		/// runs on a watcher thread.
		/// </summary>
		private void Watcher_Changed(object sender, FileSystemEventArgs e)
		{
			try
			{
				ReloadValuesFromFile();
				OnConfigChanged(e);
			}
			catch (XmlException)
			{
				RestoreValuesToFileOnWatcherThread();
				return;
			}
			catch
			{
				return;
			}
		}

		private void Watcher_Deleted(object sender, FileSystemEventArgs e)
		{
			// Recreates the file from memory. The delete that RestoreValuesToFile itself performs
			// happens with raising paused, so it never reaches this handler.
			RestoreValuesToFileOnWatcherThread();
		}

		private void Watcher_Renamed(object sender, RenamedEventArgs e)
		{
			// Raised when a rename involves the watched name. The file is then written again from
			// memory under the configured name.
			RestoreValuesToFileOnWatcherThread();
		}

		/// <summary>
		/// The watcher handlers write the file again through here. A failed write is already
		/// logged, and is swallowed because an exception on a watcher thread ends the process.
		/// </summary>
		private void RestoreValuesToFileOnWatcherThread()
		{
			try
			{
				RestoreValuesToFile();
			}
			catch
			{
			}
		}
		#endregion

		#endregion

		#region Query Constants

		/// <summary>
		/// Static readonly fields initialize in textual order, so this one is set before the
		/// queries built on it. It yields "/PrintServerConfig", and the token query, for example,
		/// becomes "/PrintServerConfig/Token".
		/// </summary>
		private static readonly string SELECT_PS_CONFIG_QUERY =
			string.Format("/{0}", PRINT_SERVER_CONFIG_ELEMENT);
		private static readonly string SELECT_TOKEN_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, TOKEN_ELEMENT);
		private static readonly string SELECT_WEB_SERVER_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, WEB_SERVER_ELEMENT);
		private static readonly string SELECT_PRINT_SERVER_ID =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, PRINT_SERVER_ELEMENT);
		private static readonly string SELECT_PRINTERS_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, PRINTERS_ELEMENT);
		private static readonly string SELECT_PATH_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, PATH_ELEMENT);
		private static readonly string SELECT_DESCRIPTION_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, DESCRIPTION_ELEMENT);
		private static readonly string SELECT_UPDATE_URL_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, UPDATE_URL_ELEMENT);
		private static readonly string SELECT_EXPIRATION_DAYS_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, EXPIRATION_DAYS_ELEMENT);
		private static readonly string SELECT_ENTERPRISES_QUERY =
			string.Format("{0}/{1}", SELECT_PS_CONFIG_QUERY, ENTERPRISES_ELEMENT);
		#endregion
	}
}
