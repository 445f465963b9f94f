/*
 * Checks that the print server's settings are kept on disk. Values saved through
 * PrintServerDomainLogic come back after Cancel, and the token is never written in plain text. A
 * file with one unparsable attribute still loads its other sections. The file watcher reloads hand
 * edits and writes deleted or malformed files again. All tests share the single ConfigFileManager
 * instance and its file, so each test sets every value it asserts on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;
using Xunit;

namespace Backend.Tests
{
	public class ConfigFileTests
	{
		public ConfigFileTests()
		{
			// Init has an empty body; calling it runs TestEnvironment's static constructor, which
			// sets MONO_REGISTRY_PATH and the ImagePath and DalveRioPath registry values before
			// ConfigFileManager.Instance is first touched.
			TestEnvironment.Init();
		}

		/// <summary>
		/// This is the file the singleton reads and writes; the tests read it back and overwrite it
		/// directly.
		/// </summary>
		private static string ConfigFile
		{
			get { return ConfigFileManager.Instance.ConfigFile; }
		}

		[Fact]
		public void SavedSettingsPrintersStoresAndTokenComeBackAfterCancel()
		{
			PrintServerDomainLogic domainLogic = new PrintServerDomainLogic();
			domainLogic.WebServer = "reports.example";
			domainLogic.Protocol = ConfigFileManager.ConnectionProtocol.HTTPS;
			domainLogic.Description = "Front office";
			domainLogic.FilePath = "/srv/reports";
			domainLogic.PollingFrequency = 7;
			domainLogic.RegisterFrequency = 5;
			domainLogic.ExpirationDays = 9;
			domainLogic.PrintServerID = 42;
			domainLogic.Printers = new[] { "Laser", "PDF" };
			domainLogic.DefaultPrinter = "PDF";
			domainLogic.Stores = new[] { new Store { EnterpriseID = 10, ID = 1001, Name = "Harbour Street" }, new Store { EnterpriseID = 10, ID = 1002, Name = "Pier Mall" }, new Store { EnterpriseID = 20, ID = 2001, Name = "Main Square" } };
			domainLogic.Token = "secret-token-123";
			domainLogic.SaveChanges();

			// These edits come after SaveChanges, so Cancel is expected to throw them away and
			// restore the values saved above.
			domainLogic.Description = "unsaved";
			domainLogic.Token = "unsaved-token";
			domainLogic.Stores = new Store[0];
			domainLogic.Cancel();

			Assert.Equal("reports.example", domainLogic.WebServer);
			Assert.Equal(ConfigFileManager.ConnectionProtocol.HTTPS, domainLogic.Protocol);
			Assert.Equal("Front office", domainLogic.Description);
			Assert.Equal("/srv/reports", domainLogic.FilePath);
			Assert.Equal(new[] { 7, 5, 9 }, new[] { domainLogic.PollingFrequency, domainLogic.RegisterFrequency, domainLogic.ExpirationDays });
			Assert.Equal(42L, domainLogic.PrintServerID);
			// The order of Printers is not part of the contract, so both sides are compared
			// sorted.
			Assert.Equal(new[] { "Laser", "PDF" }, domainLogic.Printers.OrderBy(p => p));
			Assert.Equal("PDF", domainLogic.DefaultPrinter);
			// Each store is flattened to "EnterpriseID-ID Name" and sorted, so order does not
			// matter; for example 10, 1001 and "Harbour Street" become "10-1001 Harbour Street".
			Assert.Equal(new[] { "10-1001 Harbour Street", "10-1002 Pier Mall", "20-2001 Main Square" }, domainLogic.Stores.Select(s => s.EnterpriseID + "-" + s.ID + " " + s.Name).OrderBy(s => s));
			Assert.Equal("secret-token-123", domainLogic.Token);
			// The token reads back unchanged, but the file must hold neither the token text nor
			// the Base64 of its UTF-16 (Encoding.Unicode) bytes.
			string file = File.ReadAllText(ConfigFile);
			Assert.DoesNotContain("secret-token-123", file);
			Assert.DoesNotContain(Convert.ToBase64String(Encoding.Unicode.GetBytes("secret-token-123")), file);
		}

		[Fact]
		public void BadSectionsKeepTheirValuesWhileTheOtherSectionsLoad()
		{
			ConfigFileManager config = ConfigFileManager.Instance;
			config.WebServer = "kept.example";
			config.PollingFrequency = 11;
			// Locked is set here only to check that loading the file resets it to false.
			config.Locked = true;
			// pollingFrequency "often" is not a number and the file has no web server element, so
			// WebServer and PollingFrequency should keep their in-memory values while every other
			// element loads.
			File.WriteAllText(ConfigFile,
				"<PrintServerConfig pollingFrequency=\"often\" registerFrequency=\"4\" culture=\"en-us\"><Token></Token>" +
				"<PrintServerID>77</PrintServerID><Printers><Printer>Laser</Printer><Printer default=\"true\">PDF</Printer></Printers>" +
				"<DefaultPath>/srv/out</DefaultPath><ComputerDescription>Loaded</ComputerDescription><ExpirationDays>2</ExpirationDays>" +
				"<Enterprises><Enterprise id=\"20\"><Stores><Store id=\"2002\">Station Road</Store></Stores></Enterprise></Enterprises></PrintServerConfig>");
			config.Cancel();

			Assert.Equal("kept.example", config.WebServer);
			Assert.Equal(11, config.PollingFrequency);
			Assert.Equal(77L, config.PrintServerID);
			// The Printer element marked default="true" becomes DefaultPrinter.
			Assert.Equal("PDF", config.DefaultPrinter);
			Assert.Equal("Loaded", config.Description);
			Assert.Equal(2, config.ExpirationDays);
			// Each Stores entry is a Pair whose Second is another Pair whose First holds the store
			// id, 2002 here.
			Assert.Equal(2002, (int)((System.Web.UI.Pair)config.Stores.Single().Second).First);
			Assert.False(config.Locked);
		}

		[Fact]
		public void WatcherReloadsHandEditsAndWritesDeletedAndMalformedFilesAgain()
		{
			ConfigFileManager config = ConfigFileManager.Instance;
			config.Description = "Before";
			config.SaveChanges(false);
			// Edits the file outside the manager, the way a user would by hand; the watcher has up
			// to 20 seconds to pick up the new description.
			File.WriteAllText(ConfigFile, File.ReadAllText(ConfigFile).Replace(">Before<", ">Remembered<"));
			Assert.True(TestEnvironment.WaitFor(() => config.Description == "Remembered", 20), "a hand edit was not reloaded");

			File.Delete(ConfigFile);
			// After a delete, the file is expected to be rewritten from the in-memory values,
			// which include the hand-edited description.
			Assert.True(TestEnvironment.WaitFor(() => File.Exists(ConfigFile) && File.ReadAllText(ConfigFile).Contains("Remembered"), 20), "a deleted file was not written again");

			// Truncated XML that cannot be parsed; the watcher should replace it with a complete
			// file.
			File.WriteAllText(ConfigFile, "<PrintServerConfig><Token>");
			Assert.True(TestEnvironment.WaitFor(() => File.ReadAllText(ConfigFile).Contains("<ComputerDescription>Remembered</ComputerDescription>"), 20), "malformed XML was not replaced");
			// The watcher's late events for these writes pass before another test writes the file.
			System.Threading.Thread.Sleep(2000);
		}
	}
}
