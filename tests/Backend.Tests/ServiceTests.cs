/*
 * Tests the installed service through ServiceFixture, reached over remoting. A save made through
 * the remote domain logic must reach the service's own config file and its log folder. A report
 * scheduled by the web services must be saved under FilePath and printed to cups-pdf. The Service
 * collection shares a single fixture, so the service starts once for both tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;
using Xunit;

namespace Backend.Tests
{
	[Collection("Service")]
	public class ServiceTests
	{
		private readonly ServiceFixture _service;

		/// <summary>
		/// xUnit passes in the collection's shared ServiceFixture.
		/// </summary>
		public ServiceTests(ServiceFixture service)
		{
			_service = service;
		}

		[Fact]
		public void StartedServiceServesItsConfigurationOverRemoting()
		{
			PrintServerDomainLogic domainLogic = _service.DomainLogic;
			// The random suffix ensures the text found in the file comes from this save.
			string description = "Back office " + Guid.NewGuid().ToString("N").Substring(0, 8);
			domainLogic.Description = description;
			domainLogic.SaveChanges();

			Assert.Contains("<ComputerDescription>" + description + "</ComputerDescription>", File.ReadAllText(_service.ConfigFile));
			// Exactly one log file for today under the install step's DalveRioPath shows the
			// service logs where it was installed.
			Assert.True(Directory.GetFiles(Path.Combine(_service.DalveRioPath, "log_dir"), DateTime.Now.ToString("yyyyMMdd") + ".prs").Length == 1);
		}

		[Fact]
		public void ScheduledReportIsPrintedAndSavedWithinOnePollingInterval()
		{
			WebRefManager webRefManager = new WebRefManager();
			webRefManager.WebServicesUrl = TestEnvironment.WebServicesUrl;
			// Registers with the web services as alice for store 20-2001 to get a PrintServerID
			// and token for the service to use.
			DalveRio.Services.PrintServerManagers.InitializationWebRef.RegistrationResult init = webRefManager.Initialize("alice", "alice-pw", -1, new[] { "20-2001" }, new object[0]);
			string saved = Path.Combine(TestEnvironment.Root, "saved-reports");
			Directory.CreateDirectory(saved);
			string[] before = Directory.Exists("/root/PDF") ? Directory.GetFiles("/root/PDF") : new string[0];

			PrintServerDomainLogic domainLogic = _service.DomainLogic;
			domainLogic.WebServer = new Uri(TestEnvironment.WebServicesUrl).Authority;
			domainLogic.Protocol = ConfigFileManager.ConnectionProtocol.HTTP;
			domainLogic.PrintServerID = init.PrintServerID;
			domainLogic.Token = init.Token;
			domainLogic.Stores = new[] { new Store { EnterpriseID = 20, ID = 2001, Name = "Main Square" } };
			domainLogic.Printers = new[] { "PDF" };
			domainLogic.DefaultPrinter = "PDF";
			domainLogic.FilePath = saved;
			domainLogic.PollingFrequency = 1;
			domainLogic.SaveChanges();

			string savedReport = Path.Combine(saved, "MainSquareStockCount.pdf");
			// The service has up to 150 seconds to poll, fetch the report and save it under the
			// expected name.
			Assert.True(TestEnvironment.WaitFor(() => File.Exists(savedReport), 150), "the report was not saved under FilePath");
			string printed = null;
			Assert.True(TestEnvironment.WaitFor(() => (printed = Directory.GetFiles("/root/PDF").Except(before).FirstOrDefault()) != null && TestEnvironment.Run("lpstat", "-o").Trim() == string.Empty, 60), "cups-pdf wrote no PDF");
			Assert.Contains("Main Square", TestEnvironment.Run("pdftotext", "\"" + printed + "\" -"));
			// After polling, the service is expected to hold a different token from the one issued
			// at registration.
			Assert.NotEqual(init.Token, domainLogic.Token);
		}
	}
}
