/*
 * Drives the print server configuration window through its real entry point, against the service
 * that ServiceFixture starts. FormDriver handles each form or message box as it appears, in the
 * order the chained When and Answer calls list them. Before a run, Prepare resets the shared
 * domain logic to a known state and saves it, so the window always opens from the same point.
 * Afterwards, tests read back the service's config file or domain logic to check what the window
 * persisted or discarded.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;
using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;
using DalveRio.Utilities.Executables.PrintServerConfiguration;
using Xunit;

namespace Backend.Tests
{
	/// <summary>The configuration window's jobs, driven under Xvfb against the started service.</summary>
	[Collection("Service")]
	public class WindowTests
	{
		/// <summary>
		/// The fixture is shared by the "Service" collection, so these tests share one service.
		/// Each test resets its state through Prepare.
		/// </summary>
		private readonly ServiceFixture _service;
		/// <summary>
		/// Authority is host plus port, with the port left out when it is the scheme default. This
		/// is the value a prepared server stores as its web server.
		/// </summary>
		private readonly string _webServer = new Uri(TestEnvironment.WebServicesUrl).Authority;

		public WindowTests(ServiceFixture service)
		{
			_service = service;
		}

		/// <summary>
		/// xUnit builds a new class instance for every test, so a test that changes the port does
		/// not affect the others.
		/// </summary>
		private string _port = ServiceFixture.Port.ToString();

		/// <summary>The window's own start, Program.Main, pointed at the port of the test's service.</summary>
		private void StartWindow()
		{
			// The setting is written before Main is invoked, so the window's start connects to
			// this port.
			TestEnvironment.SetAppSetting("PrintServerPort", _port);
			// Main is static, hence the null target.
			typeof(PrintServerConfigForm).Assembly.EntryPoint.Invoke(null, null);
		}

		/// <summary>Puts the service in the given state: initialized for Pier Mall, or not.</summary>
		private PrintServerDomainLogic Prepare(bool initialized)
		{
			PrintServerDomainLogic domainLogic = _service.DomainLogic;
			// An ID of -1 and an empty token mark the server as uninitialized. Setting these
			// unconditionally clears whatever an earlier test left behind.
			string token = "";
			domainLogic.PrintServerID = -1;
			domainLogic.Stores = new Store[0];
			if (initialized)
			{
				WebRefManager webRefManager = new WebRefManager { WebServicesUrl = TestEnvironment.WebServicesUrl };
				// A real Initialize call gives a valid ID and token, so the window opens as an
				// initialized server for enterprise 10, store 1002.
				var init = webRefManager.Initialize("alice", "alice-pw", -1, new[] { "10-1002" }, new object[0]);
				domainLogic.PrintServerID = init.PrintServerID;
				domainLogic.Stores = new[] { new Store { EnterpriseID = 10, ID = 1002, Name = "Pier Mall" } };
				token = init.Token;
			}
			domainLogic.Token = token;
			domainLogic.WebServer = initialized ? _webServer : "";
			domainLogic.Protocol = ConfigFileManager.ConnectionProtocol.HTTP;
			domainLogic.Description = "";
			domainLogic.FilePath = "";
			domainLogic.Printers = new string[0];
			domainLogic.DefaultPrinter = "";
			// SaveChanges writes everything to the service's config file, which later tests read
			// back.
			domainLogic.SaveChanges();
			return domainLogic;
		}

		[Fact]
		public void WindowOpensWithServiceValuesPrintersAndComputerName()
		{
			Prepare(false);
			new FormDriver().When<PrintServerConfigForm>(form =>
			{
				Assert.Equal(Environment.MachineName.ToUpper(), FormDriver.Get<Label>(form, "_computerNameTextLabel").Text);
				Assert.Contains("PDF", FormDriver.Get<CheckedListBox>(form, "_printersCheckedListBox").Items.Cast<string>());
				Assert.Equal("", FormDriver.Get<TextBox>(form, "_webServerNameTextBox").Text);
				// With no web server configured, the description box and the change-assignments
				// button start out disabled.
				Assert.False(FormDriver.Get<TextBox>(form, "_descriptionTextBox").Enabled);
				Assert.False(FormDriver.Get<Button>(form, "_changeAssignmentsButton").Enabled);
				FormDriver.Click(form, "_cancelButton");
			}).Run(StartWindow);
		}

		[Fact]
		public void WindowShowsServiceErrorWhenTheServiceIsNotRunning()
		{
			// Nothing from the fixture listens on port 9, so the window cannot reach the service
			// and shows "Service Error".
			_port = "9";
			new FormDriver().Answer("Service Error", DialogResult.OK).Run(StartWindow);
		}

		[Fact]
		public void StoresAreAssignedThroughTheAssignStoresDialog()
		{
			PrintServerDomainLogic domainLogic = Prepare(false);
			ListBox mainStores = null;
			// A wrong password first draws an authentication failure, then the right one succeeds.
			// Two stores are added and one is removed after the Yes confirmation, so only store
			// 2001 should remain.
			new FormDriver()
				.When<PrintServerConfigForm>(form =>
				{
					mainStores = FormDriver.Get<ListBox>(form, "_storesListBox");
					// Typing the web server in gives the assignment dialog a server to sign in
					// against.
					FormDriver.Get<TextBox>(form, "_webServerNameTextBox").Text = _webServer;
					FormDriver.Click(form, "_changeAssignmentsButton");
				})
				.When<AssignStoresDialog>(dialog => SignIn(dialog, "wrong"))
				.Answer("Authentication Failure", DialogResult.OK)
				.When<AssignStoresDialog>(dialog => SignIn(dialog, "alice-pw"))
				.Answer("Authentication Success", DialogResult.OK)
				.When<AssignStoresDialog>(dialog => FormDriver.Click(dialog, "_addButton"))
				.When<ContextChooser>(chooser => Choose(chooser, "Main Square (2001)"))
				.When<AssignStoresDialog>(dialog => FormDriver.Click(dialog, "_addButton"))
				.When<ContextChooser>(chooser => Choose(chooser, "Harbour Street (1001)"))
				.When<AssignStoresDialog>(dialog =>
				{
					ListBox stores = FormDriver.Get<ListBox>(dialog, "_storesListBox");
					// Remove acts on the selected item, so the store is picked by ID.
					stores.SelectedItem = stores.Items.Cast<Store>().Single(s => s.ID == 1001);
					FormDriver.Click(dialog, "_removeButton");
				})
				.Answer("Remove Store?", DialogResult.Yes)
				.When<AssignStoresDialog>(dialog => FormDriver.Click(dialog, "_acceptButton"))
				.When<PrintServerConfigForm>(form =>
				{
					// The item text combines the enterprise and store names, each followed by its
					// ID. Closing the window then asks "Print Server", and answering No discards
					// the change.
					Assert.Equal("Northwind West (20) - Main Square (2001)", mainStores.Items.Cast<Store>().Single().ToString());
					form.Close();
				})
				.Answer("Print Server", DialogResult.No)
				.Run(StartWindow);
		}

		private static void SignIn(AssignStoresDialog dialog, string password)
		{
			FormDriver.Get<TextBox>(dialog, "_usernameTextBox").Text = "alice";
			FormDriver.Get<TextBox>(dialog, "_passwordTextBox").Text = password;
			FormDriver.Click(dialog, "_connectButton");
		}

		private static void Choose(ContextChooser chooser, string store)
		{
			TreeView tree = FormDriver.Get<TreeView>(chooser, "_contextTreeView");
			// The tree nests customer, enterprise, division and store, so three SelectMany calls
			// flatten it down to store nodes. Single fails unless exactly one store has that
			// label.
			tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(c => c.Nodes.Cast<TreeNode>()).SelectMany(e => e.Nodes.Cast<TreeNode>()).SelectMany(d => d.Nodes.Cast<TreeNode>()).Single(s => s.Text == store);
			FormDriver.Click(chooser, "_acceptButton");
		}

		[Fact]
		public void EditsAreValidatedRegisteredAndSaved()
		{
			PrintServerDomainLogic domainLogic = Prepare(true);
			string folder = Path.Combine(TestEnvironment.Root, "window-reports");
			Directory.CreateDirectory(folder);
			// An initialized server first opens a LinkMessageDialog offering the update, which is
			// closed here. A missing folder is refused with No, and a checked printer without a
			// default fails validation. Choosing a default finally lets Accept save.
			new FormDriver()
				.When<LinkMessageDialog>(dialog => dialog.Close())
				.When<PrintServerConfigForm>(form =>
				{
					FormDriver.Get<TextBox>(form, "_descriptionTextBox").Text = "Stock room";
					FormDriver.Get<TextBox>(form, "_filePathTextBox").Text = Path.Combine(folder, "missing");
					FormDriver.Click(form, "_acceptButton");
				})
				.Answer("Invalid File Path", DialogResult.No)
				.When<PrintServerConfigForm>(form =>
				{
					FormDriver.Get<TextBox>(form, "_filePathTextBox").Text = folder;
					CheckedListBox printers = FormDriver.Get<CheckedListBox>(form, "_printersCheckedListBox");
					printers.SetItemChecked(printers.Items.IndexOf("PDF"), true);
					FormDriver.Click(form, "_acceptButton");
				})
				.Answer("Validation Error", DialogResult.OK)
				.When<PrintServerConfigForm>(form =>
				{
					FormDriver.Get<ComboBox>(form, "_defaultPrinterComboBox").SelectedItem = "PDF";
					FormDriver.Click(form, "_acceptButton");
				})
				.Run(StartWindow);

			// The file is read after Run returns, so it reflects what Accept saved.
			string file = File.ReadAllText(_service.ConfigFile);
			Assert.Contains("<ComputerDescription>Stock room</ComputerDescription>", file);
			Assert.Contains("<DefaultPath>" + folder + "</DefaultPath>", file);
			Assert.Contains("<Printer default=\"true\">PDF</Printer>", file);
			Assert.Equal("Stock room", domainLogic.Description);
		}

		[Fact]
		public void UnsavedEditsAreDiscardedWhenClosingWithoutSaving()
		{
			PrintServerDomainLogic domainLogic = Prepare(true);
			new FormDriver()
				.When<LinkMessageDialog>(dialog => dialog.Close())
				.When<PrintServerConfigForm>(form =>
				{
					FormDriver.Get<TextBox>(form, "_descriptionTextBox").Text = "Not saved";
					form.Close();
				})
				.Answer("Print Server", DialogResult.No)
				.Run(StartWindow);

			// Closing and answering No must leave both the file and the domain logic unchanged.
			Assert.Contains("<ComputerDescription></ComputerDescription>", File.ReadAllText(_service.ConfigFile));
			Assert.Equal("", domainLogic.Description);

			// Staying open at the prompt keeps the service locked, and Cancel then closes without
			// asking. The domain logic is served from this process here, so its lock can be read.
			ConfigFileManager config = ConfigFileManager.Instance;
			// Clearing the web server and ID makes the window open uninitialized, so no update
			// link dialog appears first.
			config.WebServer = "";
			config.PrintServerID = -1;
			config.SaveChanges(false);
			// A second channel on Port + 1 hosts PrintServerDomainLogic in this process as a
			// singleton, so the window's lock shows up in ConfigFileManager.Instance.
			TcpChannel channel = new TcpChannel(new Hashtable { { "name", "tests" }, { "port", ServiceFixture.Port + 1 } }, null, null);
			ChannelServices.RegisterChannel(channel, false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(PrintServerDomainLogic), "PrintServer.rem", WellKnownObjectMode.Singleton);
			_port = (ServiceFixture.Port + 1).ToString();
			try
			{
				new FormDriver()
					.When<PrintServerConfigForm>(form =>
					{
						FormDriver.Get<TextBox>(form, "_webServerNameTextBox").Text = "not.saved";
						form.Close();
					})
					.Answer("Print Server", DialogResult.Cancel)
					.When<PrintServerConfigForm>(form =>
					{
						// Answering Cancel to the prompt keeps the form open, which is why this
						// second When handler runs.
						Assert.True(config.Locked, "the service was unlocked while edits were pending");
						FormDriver.Click(form, "_cancelButton");
					})
					.Run(StartWindow);
			}
			finally
			{
				// The channel is unregistered in finally, so its port is released even when an
				// assertion fails.
				ChannelServices.UnregisterChannel(channel);
			}

			// Cancel dropped the unsaved web server, and closing released the lock.
			Assert.Equal("", config.WebServer);
			Assert.False(config.Locked);
		}

		[Fact]
		public void OpeningReRegistersSavesTheNewTokenAndOffersTheUpdate()
		{
			PrintServerDomainLogic domainLogic = Prepare(true);
			string token = domainLogic.Token;
			new FormDriver()
				.When<LinkMessageDialog>(dialog =>
				{
					// The first link of the update dialog carries the setup download address.
					Assert.Equal("http://localhost:8080/downloads/PrintServerSetup.msi", dialog.LinkLabel.Links[0].LinkData);
					dialog.Close();
				})
				.When<PrintServerConfigForm>(form => form.Close())
				.Run(StartWindow);

			// Opening an initialized window registers again, and the new token it receives is
			// saved to the domain logic.
			Assert.NotEqual(token, domainLogic.Token);
		}
	}
}
