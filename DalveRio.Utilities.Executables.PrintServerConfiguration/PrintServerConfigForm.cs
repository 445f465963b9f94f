/*
 * Edits the settings of a print server service on the same machine through a remoting proxy on
 * localhost, whose port comes from the PrintServerPort app setting. The constructor binds the
 * proxy, lists the protocols and the locally installed printers, then copies the service's current
 * values into the controls while change events are muted. Each edit handler writes its value
 * straight to the remote object, and the first edit locks the service's configuration until the
 * window closes. On load and on OK the form registers the server with a web service whose URL is
 * the chosen protocol followed by the server name. OK then saves; Cancel, or No on close,
 * discards; and closing releases the lock.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration
{
	/// <summary>
	/// Window that reads and writes every setting through the remote domain object rather than
	/// keeping its own copy.
	/// </summary>
	public class PrintServerConfigForm : Form
	{
		#region Private Constants

		/// <summary>
		/// Used as the window title.
		/// </summary>
		private const string APP_NAME = "Print Server Configuration";

		private const string	HTTP_STRING		= "http://",
								HTTPS_STRING	= "https://";

		#endregion

		#region Private Properties

		/// <summary>
		/// Proxy to the service's domain object. Every property read or write is a remote call,
		/// which is why the edit handlers catch SocketException.
		/// </summary>
		private PrintServerDomainLogic _domainLogic;
		private LogFileManager _logFileManager = LogFileManager.Instance;
		private WebRefManager _webRefManager = WebRefManager.Instance;

		/// <summary>
		/// True once an edit has reached the service. It decides whether to lock, whether closing
		/// asks to save, and whether Cancel discards anything.
		/// </summary>
		private bool _dirty;
		/// <summary>
		/// Starts true so no change event forwards a value before the proxy exists and the controls
		/// have been filled.
		/// </summary>
		private bool _ignoreChangeEvents = true;
		/// <summary>
		/// Set by the first connection error so its message box shows only once; cleared after each
		/// remote call that succeeds.
		/// </summary>
		private bool _socketExceptionOccurred;

		/// <summary>
		/// Download link from the last registration that asked for an update; empty means no update
		/// dialog is shown.
		/// </summary>
		private string _updateURL = string.Empty;

		#endregion Private Properties

		#region Control Attributes

		private IContainer _components;
		private Label _protocolLabel;
		private GroupBox _outputGroupBox;
		private ComboBox _protocolComboBox;
		private TextBox _webServerNameTextBox;
		private Label _filePathLabel;
		private ComboBox _defaultPrinterComboBox;
		private TextBox _filePathTextBox;
		private Button _filePathButton;
		private Panel _frequencyPanel;
		private Label _pollingLabel;
		private Label _hoursLabel;
		private NumericUpDown _registerNumericUpDown;
		private Label _registerLabel;
		private Label _minutesLabel;
		private NumericUpDown _pollingNumericUpDown;
		private Button _acceptButton;
		private Button _cancelButton;
		private FolderBrowserDialog _filePathBrowserDialog;
		private Label _computerNameLabel;
		private Label _descriptionLabel;
		private Label _computerNameTextLabel;
		private TextBox _descriptionTextBox;
		private Label _defaultPrinterLabel;
		private CheckedListBox _printersCheckedListBox;
		private Label _webServerNameLabel;
		private GroupBox _identificationGroupBox;
		private ListBox _storesListBox;
		private GroupBox _assignmentGroupBox;
		private Label _printersLabel;
		private Label _storesLabel;
		private Button _changeAssignmentsButton;
		private Label _daysLabel;
		private NumericUpDown _expirationNumericUpDown;
		private Label _expirationLabel;

		#endregion Control Attributes

        /// <summary>
        /// The order matters: controls must exist before the proxy is bound, and the lists must be
        /// filled before saved values are selected in them.
        /// </summary>
        public PrintServerConfigForm()
		{
			InitializeComponent();

			#region Binding to remote object

			try
			{
				string port = ConfigurationManager.AppSettings["PrintServerPort"];
				string url = string.Format("tcp://localhost:{0}/{1}.rem", port, "PrintServer");

                // Activator.GetObject only builds a proxy, so an unreachable service shows up on
                // the first member access in PopulateFromConfigFile, not here.
                _domainLogic =
                    (PrintServerDomainLogic)Activator.GetObject(typeof(PrintServerDomainLogic), url);
			}
			catch (Exception ex)
			{
				Logger.LogError("Error initializing remoting object: " + ex.Message);

				throw ex;
            }
            #endregion

            // PopulateFromConfigFile selects the saved protocol and checks the saved printers by
            // finding them in these lists, so these two calls must run first.
            InitializeProtocols();
			InitializePrinters();
			PopulateFromConfigFile();

			_computerNameTextLabel.Text = Environment.MachineName.Trim().ToUpper();
		}

		private LogFileManager Logger
		{
			get { return _logFileManager; }
		}

		#region Initializers

		private void InitializeProtocols()
		{
			_protocolComboBox.DataSource = new string[] { HTTP_STRING, HTTPS_STRING };
        }

		private void InitializePrinters()
		{
			try
			{
				// Keeps PrintersCheckedListBox_ItemCheck from reacting while items are added.
				_ignoreChangeEvents = true;

				System.Collections.ArrayList printerNames = new System.Collections.ArrayList();

				// Names are trimmed; saved printer names are later matched against them with an
				// exact IndexOf.
				foreach (string name in PrinterSettings.InstalledPrinters)
					printerNames.Add(name.Trim());

				string[] printers = (string[])printerNames.ToArray(typeof(string));

				_printersCheckedListBox.Items.AddRange(printers);
			}
			catch (Exception ex)
			{
				// A failure here is only logged, so the form can still open with an empty printer
				// list.
				Logger.LogError("Error initializing printers: " + ex.Message);
			}
			finally
			{
				_ignoreChangeEvents = false;
			}
		}

		private void PopulateFromConfigFile()
		{
			try
			{
				_ignoreChangeEvents = true;

				Logger.LogLevel = _domainLogic.LoggingLevel;
				_filePathTextBox.Text = _domainLogic.FilePath;
				// The numeric boxes reject values outside their designer ranges (1–120, 1–24,
				// 1–14). That exception reaches the general catch, which logs it and rethrows.
				_pollingNumericUpDown.Value = _domainLogic.PollingFrequency;
				_protocolComboBox.SelectedItem = _domainLogic.Protocol == ConfigFileManager.ConnectionProtocol.HTTP ? HTTP_STRING : HTTPS_STRING;
				_registerNumericUpDown.Value = _domainLogic.RegisterFrequency;
				_webServerNameTextBox.Text = _domainLogic.WebServer;
				_descriptionTextBox.Text = _domainLogic.Description;
				_expirationNumericUpDown.Value = _domainLogic.ExpirationDays;

				// Saved printers that are not installed here are skipped and never offered as
				// default. ItemCheck is muted, so the default list is filled by hand.
				foreach (string printer in _domainLogic.Printers)
				{
					int index = _printersCheckedListBox.Items.IndexOf(printer);

					if (index > -1)
					{
						_printersCheckedListBox.SetItemChecked(index, true);

						_defaultPrinterComboBox.Items.Add(printer);
					}
				}

				// With a saved default, it is selected. Without one, whatever the combo shows is
				// written back to the service.
				if (_printersCheckedListBox.CheckedItems.Count > 0)
				{
					if (_domainLogic.DefaultPrinter != string.Empty)
						_defaultPrinterComboBox.SelectedItem = _domainLogic.DefaultPrinter;
					else
						_domainLogic.DefaultPrinter = _defaultPrinterComboBox.Text.Trim();
				}

				_storesListBox.Items.AddRange(_domainLogic.Stores);

				// The editing controls start disabled. They are enabled here only when a server
				// name and at least one store are already known; otherwise stores must be assigned
				// first.
				if (_webServerNameTextBox.Text.Trim() != string.Empty && (_storesListBox.Items.Count > 0))
					EnableAllControls();

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				// The Load handler also sees _socketExceptionOccurred and closes the form.
				HandleSocketException(sEx);
				Close();
			}
			catch (System.Runtime.Remoting.RemotingException rEx)
			{
				// Mono's TCP channel reports a service that is not listening this way.
				HandleSocketException(rEx);
				Close();
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);

				throw ex;
			}
			finally
			{
				// Clearing _dirty here means that filling the controls never counts as an edit.
				_ignoreChangeEvents = false;
				_dirty = false;
			}
		}

		/// <summary>
		/// Shows the connection error once per run of failures. Every later failure is neither
		/// shown nor logged until a successful call clears the flag.
		/// </summary>
		private void HandleSocketException(Exception ex)
		{
			// Make sure we don't show the same error message more than once.
			//
			if (!_socketExceptionOccurred)
			{
				_socketExceptionOccurred = true;

				MessageBox.Show
					(
						this,
						"An error occurred while connecting to the Revelation Print Server. Verify the service is running.",
						"Service Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1
					);

				Logger.LogError(ex);
			}
		}

		/// <summary>
		/// A missing directory is allowed once the user confirms; No is the default button. It
		/// returns false only when the user answers No.
		/// </summary>
		private bool FilePathIsAcceptable()
		{
			if (!Directory.Exists(_filePathTextBox.Text))
			{
				DialogResult result = MessageBox.Show(this,
					"The selected File Path is invalid. Reports assigned to \r\n" +
					"this print server will not be saved. \r\n\r\n" +
					"Do you want to continue?",
					"Invalid File Path",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

				if (result == DialogResult.No)
					return false;

				Logger.LogWarning(String.Format("Print Server configured with invalid file path: \"{0}\".", _filePathTextBox.Text));

				return true;
			}

			return true;
		}

		/// <summary>
		/// A default is demanded only when at least one printer is checked; with none checked, this
		/// passes.
		/// </summary>
		private bool DefaultPrinterIsChosen()
		{
			if (_printersCheckedListBox.CheckedItems.Count > 0 && _defaultPrinterComboBox.SelectedItem == null)
			{
				MessageBox.Show
					(
						this,
						"Please select a Default Printer.",
						"Validation Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1
					);

				return false;
			}

			return true;
		}

		#endregion Initializers

		#region Change Handlers
		/// <summary>
		/// Turns on every control the designer starts disabled, including OK.
		/// </summary>
		private void EnableAllControls()
		{
			_changeAssignmentsButton.Enabled = true;
			_descriptionTextBox.Enabled = true;
			_filePathTextBox.Enabled = true;
			_filePathButton.Enabled = true;
			_printersCheckedListBox.Enabled = true;
			_defaultPrinterComboBox.Enabled = true;
			_registerNumericUpDown.Enabled = true;
			_pollingNumericUpDown.Enabled = true;
			_expirationNumericUpDown.Enabled = true;
			_acceptButton.Enabled = true;
		}

		/// <summary>
		/// Like the other edit handlers, this skips muted events, writes to the service, and marks
		/// the form changed even when the remote write failed.
		/// </summary>
		private void ProtocolComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				string item = _protocolComboBox.Text.ToLower();

				if (item == HTTP_STRING || item != HTTPS_STRING)
					_domainLogic.Protocol = ConfigFileManager.ConnectionProtocol.HTTP;
				else
					_domainLogic.Protocol = ConfigFileManager.ConnectionProtocol.HTTPS;

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void WebServerTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				_domainLogic.WebServer = _webServerNameTextBox.Text.Trim();

				// Assignments need a server to contact, so the button follows whether the trimmed
				// name is empty.
				if (_webServerNameTextBox.Text.Trim() != string.Empty)
					_changeAssignmentsButton.Enabled = true;
				else
					_changeAssignmentsButton.Enabled = false;

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void DescriptionTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				_domainLogic.Description = _descriptionTextBox.Text.Trim();

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void DefaultPrinterComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				_domainLogic.DefaultPrinter = _defaultPrinterComboBox.Text.Trim();

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void FilePathTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				_domainLogic.FilePath = _filePathTextBox.Text.Trim();

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void PollingNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				// The NumericUpDown limits keep this cast in range: 1–120 here.
				_domainLogic.PollingFrequency = (int)_pollingNumericUpDown.Value;

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		private void RegisterNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				_domainLogic.RegisterFrequency = (int)_registerNumericUpDown.Value;

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		/// <summary>
		/// The lock is set only on the first edit after a clean state, so repeated edits make no
		/// extra remote calls.
		/// </summary>
		private void OnConfigurationChanged(object sender, EventArgs e)
		{
			// This will lock the config.xml, preventing the print server from reinitializing
			// (with the new config data) while this window is still open.
			//
			if (!_dirty)
				_domainLogic.Locked = true;

			_dirty = true;
			_acceptButton.Enabled = true;
		}

		#endregion Change Handlers

		private void FilePathButton_Click(object sender, EventArgs e)
		{
			// Opens the browser at the current path. Setting the text box on OK raises
			// FilePathTextBox_TextChanged, which forwards and marks the change.
			_filePathBrowserDialog.SelectedPath = _filePathTextBox.Text;

			if (_filePathBrowserDialog.ShowDialog() == DialogResult.OK)
				_filePathTextBox.Text = _filePathBrowserDialog.SelectedPath;
		}

		/// <summary>
		/// Runs after the constructor. It refreshes the registration of an already known server and
		/// offers an update link when the web service reports one.
		/// </summary>
		private void PrintServerConfigForm_Load(object sender, EventArgs e)
		{
			// If a socket exception occurs before or while we are loading the form,
			// close the form immediately.
			//
			if (_socketExceptionOccurred)
			{
				Close();
				return;
			}

			// Only a server that already has an ID, given by AssignStoresDialog, is registered
			// here.
			if (_domainLogic.PrintServerID > 0)
			{
				_webRefManager.WebServicesUrl = string.Format("{0}{1}", _protocolComboBox.SelectedItem.ToString(), _webServerNameTextBox.Text);
				_webRefManager.Culture = _domainLogic.Culture;
				try
				{
					System.Collections.ArrayList args = new System.Collections.ArrayList();

					// The bare exceptions only jump to the warning in the catch; in that case args
					// stays empty and registration is sent without a version pair.
					try
					{
						FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
						if (fileInfo.Exists)
						{
							string path = Path.Combine(fileInfo.Directory.FullName, "PrintServer.exe");
							if (File.Exists(path))
							{
								FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(path);
								args.Add("version");
								args.Add(versionInfo.FileVersion);
							}
							else
							{
								throw new Exception();
							}
						}
						else
						{
							throw new Exception();
						}
					}
					catch
					{
						Logger.LogWarning("Unable to determine print server version.");
					}

					// args, when filled, holds the pair "version" and the file version of
					// PrintServer.exe found beside this executable.
					DalveRio.Services.PrintServerManagers.PrintServerWebRef.RegistrationResult regResult = _webRefManager.Register(_domainLogic.PrintServerID, _domainLogic.Token, SystemInformation.ComputerName.ToUpper(), _domainLogic.Description, _domainLogic.DefaultPrinter, _domainLogic.Printers, _domainLogic.FilePath, _domainLogic.ExpirationDays, (object[])args.ToArray(typeof(object)));

					if (regResult.RequiresUpdate)
						_updateURL = regResult.UpdateURL;
					else
						_updateURL = string.Empty;

					// The configuration is saved only when the web service issued a different
					// token.
					if (regResult.Token != _domainLogic.Token)
					{
						_domainLogic.Token = regResult.Token;
						_domainLogic.SaveChanges();
					}

					// Each warning is logged and placed after a blank line; Trim removes the
					// leading newlines, and a single warning gets a singular title.
					if (regResult.Warnings.Length > 0)
					{
						StringBuilder buffer = new StringBuilder();

						foreach (string str in regResult.Warnings)
						{
							buffer.AppendFormat("\n\n{0}", str);

							Logger.LogWarning(str);
						}

						MessageBox.Show
						(
							this,
							buffer.ToString().Trim(),
							(regResult.Warnings.Length == 1 ? "Warning" : "Warnings"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning,
							MessageBoxDefaultButton.Button1
						);
					}

					Logger.LogInfo("Successfully authenticated print server.");
				}
				catch
				{
					Logger.LogWarning("Authentication failed.");

					MessageBox.Show
						(
						this,
						"Authentication failed. Retry authentication by clicking the \"Change \nAssignments...\" button and connecting with your username and password.",
						"Authentication Failed",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);

					return;
				}
			}

			if (_updateURL != string.Empty)
			{
				LinkMessageDialog dialog = new LinkMessageDialog();

				dialog.LinkLabel.Text = string.Format("An update for the Revelation Print Server is available. Please download it at:\n{0}", _updateURL);

				// The link covers the URL at the end of the text. For text of 100 characters and a
				// URL of 20, it starts at 80 and spans 20.
				dialog.LinkLabel.Links.Add(dialog.LinkLabel.Text.Length - _updateURL.Length, _updateURL.Length, _updateURL);

				dialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Asks to save unsaved edits, discards them on No, and releases the service lock once the
		/// close goes ahead.
		/// </summary>
		private void PrintServerConfigForm_Closing(object sender, CancelEventArgs e)
		{
			try
			{
				// Check for modifications.
				//
				if (!_socketExceptionOccurred && _dirty)
				{
					DialogResult result =
						MessageBox.Show(
						this,
						"You have made changes. Save?",
						"Print Server",
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Warning,
						MessageBoxDefaultButton.Button1);

					switch (result)
					{
						case DialogResult.Yes:
							// On success AcceptButton_Click clears _dirty and calls Close itself,
							// which re-enters this handler without a prompt. This outer close is
							// cancelled either way, so a failed validation leaves the form open.
							AcceptButton_Click(sender, e);
							e.Cancel = true;
							break;

						case DialogResult.No:
							try
							{
								_socketExceptionOccurred = false;
								// Tells the service to throw away the edits it has received.
								_domainLogic.Cancel();

								e.Cancel = false;
							}
							catch (SocketException sEx)
							{
								HandleSocketException(sEx);
								e.Cancel = true;
							}
							break;

						case DialogResult.Cancel:
							e.Cancel = true;
							break;
					}
				}
				else
				{
					e.Cancel = false;
				}
			}
			finally
			{
				// The lock is only released when the window closes, and only while the service
				// connection is believed to work. After a socket error another remote call would
				// only fail again.
				if (!_socketExceptionOccurred && !e.Cancel)
				{
					// Let the print service initialize if it want to.
					//
					try
					{
						_domainLogic.Locked = false;
					}
					catch (SocketException sEx)
					{
						HandleSocketException(sEx);
					}
				}
			}
		}

		/// <summary>
		/// After discarding, Close runs the Closing handler with _dirty cleared, so it asks nothing
		/// and only releases the lock.
		/// </summary>
		private void CancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				// We don't check for _domainLogic.IsInitialized because the PrintServerConfigForm
				// shouldn't be able to open at all if necessary configuration information is missing.
				// (See also: PrintServerDomainLogic.IsInitialized.)
				//
				_socketExceptionOccurred = false;

				// The service only has changes to throw away when something was edited. Once they
				// are thrown away, the Closing handler has nothing to ask about.
				if (_dirty)
				{
					_domainLogic.Cancel();
					// If Cancel fails, _dirty stays true and the error flag is set, so the Closing
					// handler skips both the prompt and the unlock.
					_dirty = false;
				}
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			Close();
		}

		/// <summary>
		/// Steps run in order: file path check, then (only when edited) store check, default
		/// printer check, registration, and finally saving. Any failed step returns and leaves the
		/// form open.
		/// </summary>
		private void AcceptButton_Click(object sender, EventArgs e)
		{
			if (!FilePathIsAcceptable())
			{
				_filePathTextBox.Focus();
				_filePathTextBox.SelectAll();

				return;
			}

			if (_dirty)
			{
				try
				{
					// The service uses IsInitialized here to signal that no store is assigned yet;
					// see the message below.
					if (!_domainLogic.IsInitialized)
					{
						MessageBox.Show
							(
								this,
								"Please assign at least one store to this print server before saving.",
								"Assign Stores",
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning
							);

						return;
					}

					if (!DefaultPrinterIsChosen())
						return;

					_socketExceptionOccurred = false;

					_webRefManager.WebServicesUrl = string.Format("{0}{1}", _protocolComboBox.SelectedItem.ToString(), _webServerNameTextBox.Text);
					_webRefManager.Culture = _domainLogic.Culture;

					try
					{
						// Unlike the Load handler, no version arguments are sent here.
						DalveRio.Services.PrintServerManagers.PrintServerWebRef.RegistrationResult regResult = _webRefManager.Register(_domainLogic.PrintServerID, _domainLogic.Token, SystemInformation.ComputerName.ToUpper(), _domainLogic.Description, _domainLogic.DefaultPrinter, _domainLogic.Printers, _domainLogic.FilePath, _domainLogic.ExpirationDays, new object[0]);

						// The token is always replaced with the one issued, even when it did not
						// change.
						_domainLogic.Token = regResult.Token;

						if (regResult.Warnings.Length > 0)
						{
							StringBuilder buffer = new StringBuilder();

							foreach (string str in regResult.Warnings)
							{
								buffer.AppendFormat("\n\n{0}", str);

								Logger.LogWarning(str);
							}

							MessageBox.Show
							(
								this,
								buffer.ToString().Trim(),
								(regResult.Warnings.Length == 1 ? "Warning" : "Warnings"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button1
							);
						}

						Logger.LogInfo("Successfully registered print server.");
					}
					catch (Exception registerEx)
					{
						MessageBox.Show
						(
							this,
							registerEx.Message,
							"Registration Failed",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
						);

						Logger.LogError(registerEx);

						return;
					}

					// Saving happens only after a successful registration.
					_domainLogic.SaveChanges();
				}
				catch (SocketException sEx)
				{
					HandleSocketException(sEx);
					return;
				}
			}

			// Also reached when nothing was edited, which just closes without remote calls.
			_dirty = false;

			Close();
		}

		/// <summary>
		/// ItemCheck fires before the check state changes, so CheckedIndices still holds the old
		/// set. The loop drops the item being unchecked, and a newly checked one is appended
		/// afterwards.
		/// </summary>
		private void PrintersCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				if (e.NewValue == CheckState.Checked)
				{
					// Only checked printers can become the default.
					_defaultPrinterComboBox.Items.Add(_printersCheckedListBox.Items[e.Index]);
				}
				else
				{
					// Make sure we clear the default printer value if we are unchecking
					// the currently selected default printer.
					//
					if ((string)_printersCheckedListBox.Items[e.Index] == (string)_defaultPrinterComboBox.SelectedItem)
					{
						// Clears both the combo and the service's default so a printer that is no
						// longer used cannot stay as default.
						_defaultPrinterComboBox.SelectedItem = string.Empty;
						_domainLogic.DefaultPrinter = string.Empty;
					}

					_defaultPrinterComboBox.Items.Remove(_printersCheckedListBox.Items[e.Index]);
				}

				System.Collections.ArrayList printers = new System.Collections.ArrayList();

				for (int i = 0; i < _printersCheckedListBox.CheckedIndices.Count; i++)
				{
					int index = _printersCheckedListBox.CheckedIndices[i];

					if ((e.NewValue != CheckState.Unchecked) || (e.Index != index))	// If this event is unchecking an item, we want to remove it.
						printers.Add(_printersCheckedListBox.Items[index].ToString());
				}

				// For example, with A and B checked, checking C gives A, B, C; unchecking B gives
				// only A.
				if (e.NewValue == CheckState.Checked)
					printers.Add(_printersCheckedListBox.Items[e.Index].ToString());

				_domainLogic.Printers = (string[])printers.ToArray(typeof(string));
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		/// <summary>
		/// The dialog reaches the same protocol-plus-name URL and starts from the current stores.
		/// On OK its ID, token and stores go to the service, and the form counts as edited so it
		/// locks and later needs saving.
		/// </summary>
		private void ChangeAssignmentButton_Click(object sender, EventArgs e)
		{
			try
			{
				using (AssignStoresDialog assignStoresDialog = new AssignStoresDialog(string.Format("{0}{1}", _protocolComboBox.SelectedItem.ToString(), _webServerNameTextBox.Text), _domainLogic.PrintServerID, _domainLogic.Culture))
				{
					assignStoresDialog.Stores = _domainLogic.Stores;

					if (assignStoresDialog.ShowDialog(this) == DialogResult.OK)
					{
						_domainLogic.PrintServerID = assignStoresDialog.PrintServerID;
						_domainLogic.Token = assignStoresDialog.Token;
						_domainLogic.Stores = assignStoresDialog.Stores;

						_storesListBox.Items.Clear();
						_storesListBox.Items.AddRange(assignStoresDialog.Stores);

						EnableAllControls();
						OnConfigurationChanged(sender, e);
					}
				}
			}
			catch (Exception ex)
			{
				// Errors from the dialog are only logged; nothing is shown to the user.
				Logger.LogError(ex);
			}
		}

		private void ExpirationNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (_ignoreChangeEvents)
				return;

			try
			{
				// The designer limits this value to 1–14.
				_domainLogic.ExpirationDays = (int)_expirationNumericUpDown.Value;

				_socketExceptionOccurred = false;
			}
			catch (SocketException sEx)
			{
				HandleSocketException(sEx);
			}

			OnConfigurationChanged(sender, e);
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && _components != null)
				_components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer ranges and defaults: polling 1–120 (default 30), registration 1–24 (default 3),
		/// expiry 1–14 (default 3). The editing controls are created disabled.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintServerConfigForm));
			this._assignmentGroupBox = new GroupBox();
			this._changeAssignmentsButton = new Button();
			this._storesLabel = new Label();
			this._storesListBox = new ListBox();
			this._protocolLabel = new Label();
			this._protocolComboBox = new ComboBox();
			this._webServerNameTextBox = new TextBox();
			this._webServerNameLabel = new Label();
			this._outputGroupBox = new GroupBox();
			this._printersCheckedListBox = new CheckedListBox();
			this._printersLabel = new Label();
			this._filePathButton = new Button();
			this._defaultPrinterComboBox = new ComboBox();
			this._filePathTextBox = new TextBox();
			this._filePathLabel = new Label();
			this._defaultPrinterLabel = new Label();
			this._frequencyPanel = new Panel();
			this._daysLabel = new Label();
			this._expirationNumericUpDown = new NumericUpDown();
			this._expirationLabel = new Label();
			this._hoursLabel = new Label();
			this._registerNumericUpDown = new NumericUpDown();
			this._registerLabel = new Label();
			this._minutesLabel = new Label();
			this._pollingLabel = new Label();
			this._pollingNumericUpDown = new NumericUpDown();
			this._acceptButton = new Button();
			this._cancelButton = new Button();
			this._filePathBrowserDialog = new FolderBrowserDialog();
			this._identificationGroupBox = new GroupBox();
			this._computerNameLabel = new Label();
			this._descriptionLabel = new Label();
			this._computerNameTextLabel = new Label();
			this._descriptionTextBox = new TextBox();
			this._assignmentGroupBox.SuspendLayout();
			this._outputGroupBox.SuspendLayout();
			this._frequencyPanel.SuspendLayout();
			((ISupportInitialize)(this._expirationNumericUpDown)).BeginInit();
			((ISupportInitialize)(this._registerNumericUpDown)).BeginInit();
			((ISupportInitialize)(this._pollingNumericUpDown)).BeginInit();
			this._identificationGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// _assignmentGroupBox
			// 
			this._assignmentGroupBox.Controls.Add(this._changeAssignmentsButton);
			this._assignmentGroupBox.Controls.Add(this._storesLabel);
			this._assignmentGroupBox.Controls.Add(this._storesListBox);
			this._assignmentGroupBox.Controls.Add(this._protocolLabel);
			this._assignmentGroupBox.Controls.Add(this._protocolComboBox);
			this._assignmentGroupBox.Controls.Add(this._webServerNameTextBox);
			this._assignmentGroupBox.Controls.Add(this._webServerNameLabel);
			this._assignmentGroupBox.Dock = DockStyle.Top;
			this._assignmentGroupBox.Location = new Point(8, 8);
			this._assignmentGroupBox.Name = "_assignmentGroupBox";
			this._assignmentGroupBox.Size = new Size(508, 176);
			this._assignmentGroupBox.TabIndex = 0;
			this._assignmentGroupBox.TabStop = false;
			this._assignmentGroupBox.Text = "Assignment";
			// 
			// _changeAssignmentsButton
			// 
			this._changeAssignmentsButton.Enabled = false;
			this._changeAssignmentsButton.FlatStyle = FlatStyle.System;
			this._changeAssignmentsButton.Location = new Point(371, 146);
			this._changeAssignmentsButton.Name = "_changeAssignmentsButton";
			this._changeAssignmentsButton.Size = new Size(136, 23);
			this._changeAssignmentsButton.TabIndex = 2;
			this._changeAssignmentsButton.Text = "Change Assignments...";
			this._changeAssignmentsButton.Click += new EventHandler(this.ChangeAssignmentButton_Click);
			// 
			// _storesLabel
			// 
			this._storesLabel.BackColor = SystemColors.Control;
			this._storesLabel.Location = new Point(8, 72);
			this._storesLabel.Name = "_storesLabel";
			this._storesLabel.Size = new Size(100, 20);
			this._storesLabel.TabIndex = 100;
			this._storesLabel.Text = "Assigned Stores:";
			this._storesLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _storesListBox
			// 
			this._storesListBox.ForeColor = SystemColors.GrayText;
			this._storesListBox.Location = new Point(112, 72);
			this._storesListBox.Name = "_storesListBox";
			this._storesListBox.SelectionMode = SelectionMode.None;
			this._storesListBox.Size = new Size(395, 69);
			this._storesListBox.Sorted = true;
			this._storesListBox.TabIndex = 101;
			this._storesListBox.TabStop = false;
			// 
			// _protocolLabel
			// 
			this._protocolLabel.BackColor = SystemColors.Control;
			this._protocolLabel.Location = new Point(8, 16);
			this._protocolLabel.Name = "_protocolLabel";
			this._protocolLabel.Size = new Size(100, 20);
			this._protocolLabel.TabIndex = 100;
			this._protocolLabel.Text = "Transfer Protocol:";
			this._protocolLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _protocolComboBox
			// 
			this._protocolComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this._protocolComboBox.Location = new Point(112, 16);
			this._protocolComboBox.MaxDropDownItems = 2;
			this._protocolComboBox.Name = "_protocolComboBox";
			this._protocolComboBox.Size = new Size(68, 21);
			this._protocolComboBox.TabIndex = 0;
			this._protocolComboBox.SelectedIndexChanged += new EventHandler(this.ProtocolComboBox_SelectedIndexChanged);
			// 
			// _webServerNameTextBox
			// 
			this._webServerNameTextBox.Location = new Point(112, 44);
			this._webServerNameTextBox.MaxLength = 100;
			this._webServerNameTextBox.Name = "_webServerNameTextBox";
			this._webServerNameTextBox.Size = new Size(395, 20);
			this._webServerNameTextBox.TabIndex = 1;
			this._webServerNameTextBox.TextChanged += new EventHandler(this.WebServerTextBox_TextChanged);
			// 
			// _webServerNameLabel
			// 
			this._webServerNameLabel.BackColor = SystemColors.Control;
			this._webServerNameLabel.Location = new Point(8, 44);
			this._webServerNameLabel.Name = "_webServerNameLabel";
			this._webServerNameLabel.Size = new Size(100, 20);
			this._webServerNameLabel.TabIndex = 100;
			this._webServerNameLabel.Text = "Web Server Name:";
			this._webServerNameLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _outputGroupBox
			// 
			this._outputGroupBox.Controls.Add(this._printersCheckedListBox);
			this._outputGroupBox.Controls.Add(this._printersLabel);
			this._outputGroupBox.Controls.Add(this._filePathButton);
			this._outputGroupBox.Controls.Add(this._defaultPrinterComboBox);
			this._outputGroupBox.Controls.Add(this._filePathTextBox);
			this._outputGroupBox.Controls.Add(this._filePathLabel);
			this._outputGroupBox.Controls.Add(this._defaultPrinterLabel);
			this._outputGroupBox.Dock = DockStyle.Top;
			this._outputGroupBox.Location = new Point(8, 257);
			this._outputGroupBox.Name = "_outputGroupBox";
			this._outputGroupBox.Size = new Size(508, 161);
			this._outputGroupBox.TabIndex = 2;
			this._outputGroupBox.TabStop = false;
			this._outputGroupBox.Text = "Output";
			// 
			// _printersCheckedListBox
			// 
			this._printersCheckedListBox.CheckOnClick = true;
			this._printersCheckedListBox.Enabled = false;
			this._printersCheckedListBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._printersCheckedListBox.ForeColor = SystemColors.ControlText;
			this._printersCheckedListBox.Location = new Point(112, 44);
			this._printersCheckedListBox.Name = "_printersCheckedListBox";
			this._printersCheckedListBox.Size = new Size(395, 79);
			this._printersCheckedListBox.Sorted = true;
			this._printersCheckedListBox.TabIndex = 2;
			this._printersCheckedListBox.ItemCheck += new ItemCheckEventHandler(this.PrintersCheckedListBox_ItemCheck);
			// 
			// _printersLabel
			// 
			this._printersLabel.BackColor = SystemColors.Control;
			this._printersLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._printersLabel.ForeColor = SystemColors.ControlText;
			this._printersLabel.Location = new Point(8, 44);
			this._printersLabel.Name = "_printersLabel";
			this._printersLabel.Size = new Size(100, 20);
			this._printersLabel.TabIndex = 100;
			this._printersLabel.Text = "Printers:";
			this._printersLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _filePathButton
			// 
			this._filePathButton.Enabled = false;
			this._filePathButton.FlatStyle = FlatStyle.System;
			this._filePathButton.ForeColor = SystemColors.ControlText;
			this._filePathButton.Location = new Point(435, 15);
			this._filePathButton.Name = "_filePathButton";
			this._filePathButton.Size = new Size(72, 23);
			this._filePathButton.TabIndex = 1;
			this._filePathButton.Text = "Browse...";
			this._filePathButton.Click += new EventHandler(this.FilePathButton_Click);
			// 
			// _defaultPrinterComboBox
			// 
			this._defaultPrinterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this._defaultPrinterComboBox.Enabled = false;
			this._defaultPrinterComboBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._defaultPrinterComboBox.ForeColor = SystemColors.ControlText;
			this._defaultPrinterComboBox.Location = new Point(112, 131);
			this._defaultPrinterComboBox.MaxLength = 255;
			this._defaultPrinterComboBox.Name = "_defaultPrinterComboBox";
			this._defaultPrinterComboBox.Size = new Size(395, 21);
			this._defaultPrinterComboBox.Sorted = true;
			this._defaultPrinterComboBox.TabIndex = 3;
			this._defaultPrinterComboBox.SelectedIndexChanged += new EventHandler(this.DefaultPrinterComboBox_SelectedIndexChanged);
			// 
			// _filePathTextBox
			// 
			this._filePathTextBox.Enabled = false;
			this._filePathTextBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._filePathTextBox.ForeColor = SystemColors.ControlText;
			this._filePathTextBox.Location = new Point(112, 16);
			this._filePathTextBox.MaxLength = 260;
			this._filePathTextBox.Name = "_filePathTextBox";
			this._filePathTextBox.Size = new Size(315, 20);
			this._filePathTextBox.TabIndex = 0;
			this._filePathTextBox.TextChanged += new EventHandler(this.FilePathTextBox_TextChanged);
			// 
			// _filePathLabel
			// 
			this._filePathLabel.BackColor = SystemColors.Control;
			this._filePathLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._filePathLabel.ForeColor = SystemColors.ControlText;
			this._filePathLabel.Location = new Point(8, 16);
			this._filePathLabel.Name = "_filePathLabel";
			this._filePathLabel.Size = new Size(100, 20);
			this._filePathLabel.TabIndex = 100;
			this._filePathLabel.Text = "File Path:";
			this._filePathLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _defaultPrinterLabel
			// 
			this._defaultPrinterLabel.BackColor = SystemColors.Control;
			this._defaultPrinterLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this._defaultPrinterLabel.ForeColor = SystemColors.ControlText;
			this._defaultPrinterLabel.Location = new Point(8, 131);
			this._defaultPrinterLabel.Name = "_defaultPrinterLabel";
			this._defaultPrinterLabel.Size = new Size(100, 20);
			this._defaultPrinterLabel.TabIndex = 100;
			this._defaultPrinterLabel.Text = "Default Printer:";
			this._defaultPrinterLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _frequencyPanel
			// 
			this._frequencyPanel.Controls.Add(this._daysLabel);
			this._frequencyPanel.Controls.Add(this._expirationNumericUpDown);
			this._frequencyPanel.Controls.Add(this._expirationLabel);
			this._frequencyPanel.Controls.Add(this._hoursLabel);
			this._frequencyPanel.Controls.Add(this._registerNumericUpDown);
			this._frequencyPanel.Controls.Add(this._registerLabel);
			this._frequencyPanel.Controls.Add(this._minutesLabel);
			this._frequencyPanel.Controls.Add(this._pollingLabel);
			this._frequencyPanel.Controls.Add(this._pollingNumericUpDown);
			this._frequencyPanel.Controls.Add(this._acceptButton);
			this._frequencyPanel.Controls.Add(this._cancelButton);
			this._frequencyPanel.Dock = DockStyle.Top;
			this._frequencyPanel.Location = new Point(8, 418);
			this._frequencyPanel.Name = "_frequencyPanel";
			this._frequencyPanel.Size = new Size(508, 102);
			this._frequencyPanel.TabIndex = 3;
			// 
			// _daysLabel
			// 
			this._daysLabel.BackColor = SystemColors.Control;
			this._daysLabel.Location = new Point(223, 72);
			this._daysLabel.Name = "_daysLabel";
			this._daysLabel.Size = new Size(44, 20);
			this._daysLabel.TabIndex = 9;
			this._daysLabel.Text = "days";
			this._daysLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _expirationNumericUpDown
			// 
			this._expirationNumericUpDown.Enabled = false;
			this._expirationNumericUpDown.Location = new Point(169, 72);
			this._expirationNumericUpDown.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
			this._expirationNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._expirationNumericUpDown.Name = "_expirationNumericUpDown";
			this._expirationNumericUpDown.Size = new Size(46, 20);
			this._expirationNumericUpDown.TabIndex = 2;
			this._expirationNumericUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this._expirationNumericUpDown.TextChanged += new EventHandler(this.ExpirationNumericUpDown_TextChanged);
			// 
			// _expirationLabel
			// 
			this._expirationLabel.BackColor = SystemColors.Control;
			this._expirationLabel.Location = new Point(8, 72);
			this._expirationLabel.Name = "_expirationLabel";
			this._expirationLabel.Size = new Size(153, 20);
			this._expirationLabel.TabIndex = 7;
			this._expirationLabel.Text = "Reports expire after";
			this._expirationLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _hoursLabel
			// 
			this._hoursLabel.BackColor = SystemColors.Control;
			this._hoursLabel.Location = new Point(223, 44);
			this._hoursLabel.Name = "_hoursLabel";
			this._hoursLabel.Size = new Size(44, 20);
			this._hoursLabel.TabIndex = 5;
			this._hoursLabel.Text = "hours";
			this._hoursLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _registerNumericUpDown
			// 
			this._registerNumericUpDown.Enabled = false;
			this._registerNumericUpDown.Location = new Point(169, 43);
			this._registerNumericUpDown.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
			this._registerNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._registerNumericUpDown.Name = "_registerNumericUpDown";
			this._registerNumericUpDown.Size = new Size(46, 20);
			this._registerNumericUpDown.TabIndex = 1;
			this._registerNumericUpDown.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this._registerNumericUpDown.TextChanged += new EventHandler(this.RegisterNumericUpDown_TextChanged);
			// 
			// _registerLabel
			// 
			this._registerLabel.BackColor = SystemColors.Control;
			this._registerLabel.Location = new Point(8, 44);
			this._registerLabel.Name = "_registerLabel";
			this._registerLabel.Size = new Size(153, 20);
			this._registerLabel.TabIndex = 3;
			this._registerLabel.Text = "Update registration every";
			this._registerLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _minutesLabel
			// 
			this._minutesLabel.BackColor = SystemColors.Control;
			this._minutesLabel.Location = new Point(223, 16);
			this._minutesLabel.Name = "_minutesLabel";
			this._minutesLabel.Size = new Size(44, 20);
			this._minutesLabel.TabIndex = 2;
			this._minutesLabel.Text = "minutes";
			this._minutesLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _pollingLabel
			// 
			this._pollingLabel.BackColor = SystemColors.Control;
			this._pollingLabel.Location = new Point(8, 16);
			this._pollingLabel.Name = "_pollingLabel";
			this._pollingLabel.Size = new Size(153, 20);
			this._pollingLabel.TabIndex = 0;
			this._pollingLabel.Text = "Check for reports every";
			this._pollingLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _pollingNumericUpDown
			// 
			this._pollingNumericUpDown.Enabled = false;
			this._pollingNumericUpDown.Location = new Point(169, 16);
			this._pollingNumericUpDown.Maximum = new decimal(new int[] {
            120,
            0,
            0,
            0});
			this._pollingNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._pollingNumericUpDown.Name = "_pollingNumericUpDown";
			this._pollingNumericUpDown.Size = new Size(46, 20);
			this._pollingNumericUpDown.TabIndex = 0;
			this._pollingNumericUpDown.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
			this._pollingNumericUpDown.TextChanged += new EventHandler(this.PollingNumericUpDown_TextChanged);
			// 
			// _acceptButton
			// 
			this._acceptButton.Enabled = false;
			this._acceptButton.FlatStyle = FlatStyle.System;
			this._acceptButton.Location = new Point(349, 69);
			this._acceptButton.Name = "_acceptButton";
			this._acceptButton.Size = new Size(75, 23);
			this._acceptButton.TabIndex = 3;
			this._acceptButton.Text = "OK";
			this._acceptButton.Click += new EventHandler(this.AcceptButton_Click);
			// 
			// _cancelButton
			// 
			this._cancelButton.DialogResult = DialogResult.Cancel;
			this._cancelButton.FlatStyle = FlatStyle.System;
			this._cancelButton.Location = new Point(429, 69);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new Size(75, 23);
			this._cancelButton.TabIndex = 4;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new EventHandler(this.CancelButton_Click);
			// 
			// _identificationGroupBox
			// 
			this._identificationGroupBox.Controls.Add(this._computerNameLabel);
			this._identificationGroupBox.Controls.Add(this._descriptionLabel);
			this._identificationGroupBox.Controls.Add(this._computerNameTextLabel);
			this._identificationGroupBox.Controls.Add(this._descriptionTextBox);
			this._identificationGroupBox.Dock = DockStyle.Top;
			this._identificationGroupBox.Location = new Point(8, 184);
			this._identificationGroupBox.Name = "_identificationGroupBox";
			this._identificationGroupBox.Size = new Size(508, 73);
			this._identificationGroupBox.TabIndex = 1;
			this._identificationGroupBox.TabStop = false;
			this._identificationGroupBox.Text = "Identification";
			// 
			// _computerNameLabel
			// 
			this._computerNameLabel.BackColor = SystemColors.Control;
			this._computerNameLabel.Location = new Point(8, 16);
			this._computerNameLabel.Name = "_computerNameLabel";
			this._computerNameLabel.Size = new Size(100, 20);
			this._computerNameLabel.TabIndex = 100;
			this._computerNameLabel.Text = "Computer Name:";
			this._computerNameLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _descriptionLabel
			// 
			this._descriptionLabel.BackColor = SystemColors.Control;
			this._descriptionLabel.Location = new Point(8, 44);
			this._descriptionLabel.Name = "_descriptionLabel";
			this._descriptionLabel.Size = new Size(100, 20);
			this._descriptionLabel.TabIndex = 100;
			this._descriptionLabel.Text = "Description:";
			this._descriptionLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// _computerNameTextLabel
			// 
			this._computerNameTextLabel.Location = new Point(112, 16);
			this._computerNameTextLabel.Name = "_computerNameTextLabel";
			this._computerNameTextLabel.Size = new Size(395, 20);
			this._computerNameTextLabel.TabIndex = 100;
			this._computerNameTextLabel.Text = "<ComputerName>";
			this._computerNameTextLabel.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _descriptionTextBox
			// 
			this._descriptionTextBox.Enabled = false;
			this._descriptionTextBox.Location = new Point(112, 44);
			this._descriptionTextBox.MaxLength = 30;
			this._descriptionTextBox.Name = "_descriptionTextBox";
			this._descriptionTextBox.Size = new Size(198, 20);
			this._descriptionTextBox.TabIndex = 0;
			this._descriptionTextBox.TextChanged += new EventHandler(this.DescriptionTextBox_TextChanged);
			// 
			// PrintServerConfigForm
			// 
			this.AutoScaleBaseSize = new Size( 5, 13 );
			this.ClientSize = new Size(524, 522);
			this.Controls.Add(this._frequencyPanel);
			this.Controls.Add(this._outputGroupBox);
			this.Controls.Add(this._identificationGroupBox);
			this.Controls.Add(this._assignmentGroupBox);
			this.Icon = ( (Icon)( resources.GetObject( "$this.Icon" ) ) );
			this.MaximizeBox = false;
			this.MaximumSize = new Size(540, 560);
			this.MinimumSize = new Size(540, 560);
			this.Name = "PrintServerConfigForm";
			this.Padding = new Padding(8, 8, 8, 0);
			this.Text = APP_NAME;
			this.Load += new EventHandler(this.PrintServerConfigForm_Load);
			this.Closing += new CancelEventHandler(this.PrintServerConfigForm_Closing);
			this._assignmentGroupBox.ResumeLayout(false);
			this._assignmentGroupBox.PerformLayout();
			this._outputGroupBox.ResumeLayout(false);
			this._outputGroupBox.PerformLayout();
			this._frequencyPanel.ResumeLayout(false);
			((ISupportInitialize)(this._expirationNumericUpDown)).EndInit();
			((ISupportInitialize)(this._registerNumericUpDown)).EndInit();
			((ISupportInitialize)(this._pollingNumericUpDown)).EndInit();
			this._identificationGroupBox.ResumeLayout(false);
			this._identificationGroupBox.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
