// Stand-in for the reporting suite's web services: the contracts, the data types as the print
// server's SOAP proxies read them, and the work each operation does on the data files.
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text.Json;
using System.Xml.Serialization;

namespace DalveRio.WebServices.StandIn
{
	public static class Ns
	{
		public const string Shared = "http://localhost/DalveRio/WebServices/SmartClient/Shared/";
		public const string PrintServer = Shared + "PrintServer/";
	}

	[ServiceContract(Namespace = Ns.Shared), XmlSerializerFormat]
	public interface IAuthentication
	{
		[OperationContract(Action = Ns.Shared + "authenticate")]
		bool authenticate(string username, string password);
	}

	[ServiceContract(Namespace = Ns.Shared), XmlSerializerFormat]
	public interface IAuthorization
	{
		[OperationContract(Action = Ns.Shared + "GetStoreAccess")]
		CustomerSummary[] GetStoreAccess(string username, string password);
	}

	[ServiceContract(Namespace = Ns.PrintServer), XmlSerializerFormat]
	public interface IInitialization
	{
		[OperationContract(Action = Ns.PrintServer + "InitializePrintServer")]
		RegistrationResult InitializePrintServer(string username, long printServerID, string[] stores, [XmlArrayItem("anyType")] object[] args);
	}

	[ServiceContract(Namespace = Ns.PrintServer), XmlSerializerFormat]
	public interface IPrintServer
	{
		[OperationContract(Action = Ns.PrintServer + "Register")]
		RegistrationResult Register(long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string defaultPath, int expirationDays, [XmlArrayItem("anyType")] object[] args);

		[OperationContract(Action = Ns.PrintServer + "Unregister")]
		bool Unregister(long printServerID, string token, [XmlArrayItem("anyType")] object[] args);

		[OperationContract(Action = Ns.PrintServer + "GetScheduledReports")]
		ScheduledReportInfo[] GetScheduledReports(long printServerID, string token, [XmlArrayItem("anyType")] object[] args);

		[OperationContract(Action = Ns.PrintServer + "GetScheduledReportOutput")]
		ScheduledReportOutput GetScheduledReportOutput(long printServerID, string token, ScheduledReportInfo reportInfo, [XmlArrayItem("anyType")] object[] args);
	}

	[XmlType(Namespace = Ns.Shared)]
	public class CustomerSummary { public int ID; public string Name; public EnterpriseSummary[] Enterprises; }
	[XmlType(Namespace = Ns.Shared)]
	public class EnterpriseSummary { public int ID; public string Name; public DivisionSummary[] Divisions; }
	[XmlType(Namespace = Ns.Shared)]
	public class DivisionSummary { public int ID; public string Name; public StoreSummary[] Stores; }
	[XmlType(Namespace = Ns.Shared)]
	public class StoreSummary { public int ID; public string Name; }

	[XmlType(Namespace = Ns.PrintServer)]
	public class RegistrationResult { public long PrintServerID; public string Token; public bool RequiresUpdate; public string UpdateURL; public string[] Warnings = new string[0]; }
	[XmlType(Namespace = Ns.PrintServer)]
	public class Context { public int EnterpriseID; public int StoreID; }
	[XmlType(Namespace = Ns.PrintServer)]
	public class ScheduledReportInfo { public long QueueGenID; public Context Context; public int DestinationType; public string Destination; public int FileFormat; public string UtcDateString; }
	[XmlType(Namespace = Ns.PrintServer)]
	public class ScheduledReportOutput { public string ReportName; [XmlElement(DataType = "base64Binary")] public byte[] FileContent; }

	// The data files, read as JSON.
	public class User { public string username { get; set; } public string password { get; set; } public CustomerSummaryJson[] customers { get; set; } }
	public class CustomerSummaryJson { public int id { get; set; } public string name { get; set; } public EnterpriseJson[] enterprises { get; set; } }
	public class EnterpriseJson { public int id { get; set; } public string name { get; set; } public DivisionJson[] divisions { get; set; } }
	public class DivisionJson { public int id { get; set; } public string name { get; set; } public StoreJson[] stores { get; set; } }
	public class StoreJson { public int id { get; set; } public string name { get; set; } }
	public class Report { public long queueGenID { get; set; } public int enterpriseID { get; set; } public int storeID { get; set; } public string reportName { get; set; } public string file { get; set; } public string destination { get; set; } public int destinationType { get; set; } public int fileFormat { get; set; } public string utcDateString { get; set; } }
	public class Data { public string currentVersion { get; set; } public string updateUrl { get; set; } public User[] users { get; set; } public Report[] reports { get; set; } }
	public class Registration
	{
		public long id { get; set; } public string token { get; set; } public string username { get; set; } public List<string> stores { get; set; } = new();
		public string computerName { get; set; } public string description { get; set; } public string defaultPrinter { get; set; } public string[] printers { get; set; } public string defaultPath { get; set; } public int expirationDays { get; set; }
	}
	public class State { public long nextID { get; set; } = 1; public List<Registration> printServers { get; set; } = new(); public List<long> handedOut { get; set; } = new(); }

	/// <summary>The suite's data, and the state file that registrations and hand-outs are kept in.</summary>
	public class SuiteData
	{
		private readonly string _dataDir, _statePath;
		public readonly Data Data;
		public readonly State State;

		public SuiteData(string dataDir, string statePath)
		{
			_dataDir = dataDir;
			_statePath = statePath;
			Data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(dataDir, "data.json")));
			State = File.Exists(statePath) ? JsonSerializer.Deserialize<State>(File.ReadAllText(statePath)) : new State();
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_statePath)));
			File.WriteAllText(_statePath, JsonSerializer.Serialize(State, new JsonSerializerOptions { WriteIndented = true }));
		}

		public byte[] ReadFile(string name) => File.ReadAllBytes(Path.Combine(_dataDir, name));

		public User FindUser(string username) => Data.users.FirstOrDefault(u => u.username == username);

		/// <summary>The store keys "EnterpriseID-StoreID" that the user may reach.</summary>
		public IEnumerable<string> StoreKeys(User user) =>
			from c in user.customers from e in c.enterprises from d in e.divisions from s in d.stores select $"{e.id}-{s.id}";

		/// <summary>The registration with that ID and token; a SOAP fault otherwise.</summary>
		public Registration Check(long printServerID, string token)
		{
			Registration reg = State.printServers.FirstOrDefault(r => r.id == printServerID);
			if (reg == null || reg.token != token)
				throw new FaultException("The print server ID or token is not valid.");
			return reg;
		}

		public static string NewToken() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(24));
	}

	public class AuthenticationService : IAuthentication
	{
		private readonly SuiteData _data;
		public AuthenticationService(SuiteData data) { _data = data; }

		public bool authenticate(string username, string password)
		{
			User user = _data.FindUser(username);
			return user != null && user.password == password;
		}
	}

	public class AuthorizationService : IAuthorization
	{
		private readonly SuiteData _data;
		public AuthorizationService(SuiteData data) { _data = data; }

		public CustomerSummary[] GetStoreAccess(string username, string password)
		{
			User user = _data.FindUser(username);
			if (user == null || user.password != password)
				throw new FaultException("The username or password is not valid.");
			return user.customers.Select(c => new CustomerSummary
			{
				ID = c.id, Name = c.name,
				Enterprises = c.enterprises.Select(e => new EnterpriseSummary
				{
					ID = e.id, Name = e.name,
					Divisions = e.divisions.Select(d => new DivisionSummary
					{
						ID = d.id, Name = d.name,
						Stores = d.stores.Select(s => new StoreSummary { ID = s.id, Name = s.name }).ToArray()
					}).ToArray()
				}).ToArray()
			}).ToArray();
		}
	}

	public class InitializationService : IInitialization
	{
		private readonly SuiteData _data;
		public InitializationService(SuiteData data) { _data = data; }

		public RegistrationResult InitializePrintServer(string username, long printServerID, string[] stores, object[] args)
		{
			lock (_data)
			{
				User user = _data.FindUser(username) ?? throw new FaultException($"\"{username}\" is not a user of the web services.");
				Registration reg = _data.State.printServers.FirstOrDefault(r => r.id == printServerID);
				if (reg == null)
				{
					reg = new Registration { id = _data.State.nextID++ };
					_data.State.printServers.Add(reg);
				}
				HashSet<string> reachable = _data.StoreKeys(user).ToHashSet();
				List<string> warnings = new();
				reg.username = username;
				reg.token = SuiteData.NewToken();
				reg.stores = new List<string>();
				foreach (string store in stores ?? new string[0])
				{
					if (reachable.Contains(store))
						reg.stores.Add(store);
					else
						warnings.Add($"The store \"{store}\" is not available to {username} and was not assigned.");
				}
				_data.Save();
				return new RegistrationResult { PrintServerID = reg.id, Token = reg.token, Warnings = warnings.ToArray() };
			}
		}
	}

	public class PrintServerService : IPrintServer
	{
		private readonly SuiteData _data;
		public PrintServerService(SuiteData data) { _data = data; }

		public RegistrationResult Register(long printServerID, string token, string computerName, string description, string defaultPrinter, string[] printers, string defaultPath, int expirationDays, object[] args)
		{
			lock (_data)
			{
				Registration reg = _data.Check(printServerID, token);
				reg.computerName = computerName;
				reg.description = description;
				reg.defaultPrinter = defaultPrinter;
				reg.printers = printers ?? new string[0];
				reg.defaultPath = defaultPath;
				reg.expirationDays = expirationDays;
				reg.token = SuiteData.NewToken();
				_data.Save();
				RegistrationResult result = new RegistrationResult { PrintServerID = reg.id, Token = reg.token };
				string version = Argument(args, "version");
				if (version != null && Version.Parse(version) < Version.Parse(_data.Data.currentVersion))
				{
					result.RequiresUpdate = true;
					result.UpdateURL = _data.Data.updateUrl;
				}
				return result;
			}
		}

		public bool Unregister(long printServerID, string token, object[] args)
		{
			lock (_data)
			{
				int removed = _data.State.printServers.RemoveAll(r => r.id == printServerID && r.token == token);
				_data.Save();
				return removed > 0;
			}
		}

		public ScheduledReportInfo[] GetScheduledReports(long printServerID, string token, object[] args)
		{
			lock (_data)
			{
				Registration reg = _data.Check(printServerID, token);
				return _data.Data.reports
					.Where(r => reg.stores.Contains($"{r.enterpriseID}-{r.storeID}") && !_data.State.handedOut.Contains(r.queueGenID))
					.Select(r => new ScheduledReportInfo
					{
						QueueGenID = r.queueGenID, Destination = r.destination, DestinationType = r.destinationType,
						FileFormat = r.fileFormat, UtcDateString = r.utcDateString,
						Context = new Context { EnterpriseID = r.enterpriseID, StoreID = r.storeID }
					}).ToArray();
			}
		}

		public ScheduledReportOutput GetScheduledReportOutput(long printServerID, string token, ScheduledReportInfo reportInfo, object[] args)
		{
			lock (_data)
			{
				Registration reg = _data.Check(printServerID, token);
				Report report = _data.Data.reports.FirstOrDefault(r => r.queueGenID == reportInfo.QueueGenID && reg.stores.Contains($"{r.enterpriseID}-{r.storeID}"))
					?? throw new FaultException($"No report {reportInfo.QueueGenID} is scheduled for this print server.");
				_data.State.handedOut.Add(report.queueGenID);
				_data.Save();
				return new ScheduledReportOutput { ReportName = report.reportName, FileContent = _data.ReadFile(report.file) };
			}
		}

		/// <summary>args hold name/value pairs: the value after the name, or null.</summary>
		private static string Argument(object[] args, string name)
		{
			for (int i = 0; args != null && i + 1 < args.Length; i += 2)
				if (Equals(args[i], name))
					return args[i + 1]?.ToString();
			return null;
		}
	}
}
