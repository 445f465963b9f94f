/*
 * Exercises WebRefManager against the web services at TestEnvironment.WebServicesUrl. It covers
 * signing in and looking up store access, then a print server's full lifecycle: initialize,
 * register, fetch scheduled reports and their output, and unregister. Each test gets its own
 * manager, and the constructor sets the URL and culture before any call is made.
 */
using System;
using System.Linq;
using System.Web.Services.Protocols;
using DalveRio.Services.PrintServerManagers;
using Xunit;

namespace Backend.Tests
{
	/// <summary>WebRefManager and its proxies against the web services stand-in.</summary>
	public class WebRefManagerTests
	{
		/// <summary>
		/// The initializer runs before the constructor body, so every test starts with a manager
		/// that only lacks its URL and culture until the constructor sets them.
		/// </summary>
		private readonly WebRefManager _webRefManager = new WebRefManager();

		public WebRefManagerTests()
		{
			_webRefManager.WebServicesUrl = TestEnvironment.WebServicesUrl;
			_webRefManager.Culture = "en-us";
		}

		[Fact]
		public void CallsFailBeforeAUrlIsSet()
		{
			// A freshly built manager has no WebServicesUrl, so the call fails before any request
			// is sent. Assert.Throws matches the exact Exception type, not a subclass.
			Exception ex = Assert.Throws<Exception>(() => new WebRefManager().Authenticate("alice", "alice-pw"));
			Assert.Equal("The Web Reference Manager was not initialized.", ex.Message);
		}

		[Fact]
		public void SignInAndStoreAccess()
		{
			Assert.True(_webRefManager.Authenticate("alice", "alice-pw"));
			Assert.False(_webRefManager.Authenticate("alice", "wrong"));

			// Single requires the account to map to exactly one customer. The second enterprise
			// must hold one division with two stores, in this order.
			var customer = _webRefManager.GetStoreAccess("alice", "alice-pw").Single();
			Assert.Equal("Northwind Retail", customer.Name);
			Assert.Equal(new[] { 10, 20 }, customer.Enterprises.Select(e => e.ID));
			Assert.Equal(new[] { "Main Square", "Station Road" }, customer.Enterprises[1].Divisions.Single().Stores.Select(s => s.Name));
		}

		[Fact]
		public void InitializeRegisterReportsAndUnregister()
		{
			// Passing -1 as PrintServerID creates a new print server, and this first call yields
			// exactly one warning. Passing the returned ID back re-initializes the same server
			// under the other account with no warnings.
			var init = _webRefManager.Initialize("bob", "bob-pw", -1, new[] { "20-2002", "10-1001" }, new object[0]);
			Assert.True(init.PrintServerID > 0);
			Assert.Single(init.Warnings);
			init = _webRefManager.Initialize("alice", "alice-pw", init.PrintServerID, new[] { "10-1001" }, new object[0]);
			Assert.Empty(init.Warnings);

			var reg = _webRefManager.Register(init.PrintServerID, init.Token, "HOST", "Desk", "PDF", new[] { "PDF" }, "/srv", 3, new object[] { "version", "1.0.0.0" });
			Assert.NotEqual(init.Token, reg.Token);
			Assert.True(reg.RequiresUpdate);
			Assert.StartsWith("http://", reg.UpdateURL);
			Assert.Throws<SoapException>(() => _webRefManager.Register(init.PrintServerID, init.Token, "HOST", "Desk", "PDF", new[] { "PDF" }, "/srv", 3, new object[0]));

			// Fetching a report's output consumes it, so a second listing with the same token
			// comes back empty. The first four bytes are checked as the PDF signature.
			var report = _webRefManager.GetScheduledReports(init.PrintServerID, reg.Token, new object[0]).Single();
			Assert.Equal(1001, report.Context.StoreID);
			var output = _webRefManager.GetScheduledReportOutput(init.PrintServerID, reg.Token, report, new object[0]);
			Assert.Equal("HarbourStreetDailySales.pdf", output.ReportName);
			Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(output.FileContent, 0, 4));
			Assert.Empty(_webRefManager.GetScheduledReports(init.PrintServerID, reg.Token, new object[0]));

			// Unregister succeeds once, and the same call repeated afterwards returns false.
			Assert.True(_webRefManager.Unregister(init.PrintServerID, reg.Token, new object[0]));
			Assert.False(_webRefManager.Unregister(init.PrintServerID, reg.Token, new object[0]));
		}
	}
}
