/*
 * A Windows Forms dialog that signs a user in to a web service, loads the customer, enterprise,
 * division and store tree they may access, and builds a list of stores to assign to a print
 * server. On OK it sends that list to an initialization call and keeps the print server ID and
 * token the call returns. Connect must succeed before the stores group is enabled, because it
 * fills _customers, which the search, availability, Add and button-state code all walk. Adding or
 * removing a store flips that store's availability flag in the same tree, and StoresUpdated reads
 * the result to enable or disable the buttons.
 */
using System;
using System.Windows.Forms;
using DalveRio.DomainLogic.PrintServer;
using DalveRio.Services.PrintServerManagers;
using AuthorizationWebRef = DalveRio.Services.PrintServerManagers.AuthorizationWebRef;
using InitializationWebRef = DalveRio.Services.PrintServerManagers.InitializationWebRef;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration;

/// <summary>
/// Summary description for AssignStoresDialog.
/// </summary>
public class AssignStoresDialog : System.Windows.Forms.Form {
    /// <summary>
    /// Tree built by ConnectButton_Click from the GetStoreAccess reply; a failed login leaves it an
    /// empty array, and the methods that walk it expect it to have been set first.
    /// </summary>
    private Customer[] _customers;
    /// <summary>
    /// Passed in by the caller and sent to Initialize; replaced by the ID the service returns once
    /// OK succeeds.
    /// </summary>
    private long _printServerID;
    /// <summary>
    /// Set only from the Initialize result, so it stays null until OK succeeds.
    /// </summary>
    private string _token;

    #region Windows Form Designer generated code
    private System.Windows.Forms.GroupBox _authenticationGroupBox;
    private System.Windows.Forms.GroupBox _storesGroupBox;
    private System.Windows.Forms.Button _cancelButton;
    private System.Windows.Forms.Button _acceptButton;
    private System.Windows.Forms.Panel _buttonPanel;
    private System.Windows.Forms.Button _connectButton;
    private System.Windows.Forms.Label _usernameLabel;
    private System.Windows.Forms.Label _passwordLabel;

    private System.Windows.Forms.TextBox _usernameTextBox;
    private System.Windows.Forms.TextBox _passwordTextBox;
    private System.Windows.Forms.Panel _storeAssignmentButtonPanel;
    private System.Windows.Forms.ListBox _storesListBox;
    private System.Windows.Forms.Button _addButton;
    private System.Windows.Forms.Button _removeButton;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container _components;
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && _components != null) {
            _components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssignStoresDialog));
        _authenticationGroupBox = new System.Windows.Forms.GroupBox();
        _passwordTextBox = new System.Windows.Forms.TextBox();
        _usernameTextBox = new System.Windows.Forms.TextBox();
        _passwordLabel = new System.Windows.Forms.Label();
        _usernameLabel = new System.Windows.Forms.Label();
        _connectButton = new System.Windows.Forms.Button();
        _storesGroupBox = new System.Windows.Forms.GroupBox();
        _storesListBox = new System.Windows.Forms.ListBox();
        _storeAssignmentButtonPanel = new System.Windows.Forms.Panel();
        _addButton = new System.Windows.Forms.Button();
        _removeButton = new System.Windows.Forms.Button();
        _cancelButton = new System.Windows.Forms.Button();
        _acceptButton = new System.Windows.Forms.Button();
        _buttonPanel = new System.Windows.Forms.Panel();
        _authenticationGroupBox.SuspendLayout();
        _storesGroupBox.SuspendLayout();
        _storeAssignmentButtonPanel.SuspendLayout();
        _buttonPanel.SuspendLayout();
        SuspendLayout();
        // 
        // _authenticationGroupBox
        // 
        _authenticationGroupBox.Controls.Add(_passwordTextBox);
        _authenticationGroupBox.Controls.Add(_usernameTextBox);
        _authenticationGroupBox.Controls.Add(_passwordLabel);
        _authenticationGroupBox.Controls.Add(_usernameLabel);
        _authenticationGroupBox.Controls.Add(_connectButton);
        _authenticationGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
        _authenticationGroupBox.Location = new System.Drawing.Point(8, 8);
        _authenticationGroupBox.Name = "_authenticationGroupBox";
        _authenticationGroupBox.Size = new System.Drawing.Size(334, 100);
        _authenticationGroupBox.TabIndex = 0;
        _authenticationGroupBox.TabStop = false;
        _authenticationGroupBox.Text = "Authentication";
        // 
        // _passwordTextBox
        // 
        _passwordTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
        _passwordTextBox.Location = new System.Drawing.Point(107, 44);
        _passwordTextBox.MaxLength = 20;
        _passwordTextBox.Name = "_passwordTextBox";
        _passwordTextBox.PasswordChar = '*';
        _passwordTextBox.Size = new System.Drawing.Size(219, 20);
        _passwordTextBox.TabIndex = 1;
        _passwordTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PasswordTextBox_KeyDown);
        // 
        // _usernameTextBox
        // 
        _usernameTextBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
        _usernameTextBox.Location = new System.Drawing.Point(107, 16);
        _usernameTextBox.MaxLength = 20;
        _usernameTextBox.Name = "_usernameTextBox";
        _usernameTextBox.Size = new System.Drawing.Size(219, 20);
        _usernameTextBox.TabIndex = 0;
        // 
        // _passwordLabel
        // 
        _passwordLabel.Location = new System.Drawing.Point(8, 44);
        _passwordLabel.Name = "_passwordLabel";
        _passwordLabel.Size = new System.Drawing.Size(100, 20);
        _passwordLabel.TabIndex = 2;
        _passwordLabel.Text = "Password:";
        _passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // _usernameLabel
        // 
        _usernameLabel.Location = new System.Drawing.Point(8, 16);
        _usernameLabel.Name = "_usernameLabel";
        _usernameLabel.Size = new System.Drawing.Size(100, 20);
        _usernameLabel.TabIndex = 3;
        _usernameLabel.Text = "Username:";
        _usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // _connectButton
        // 
        _connectButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        _connectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _connectButton.Location = new System.Drawing.Point(251, 69);
        _connectButton.Name = "_connectButton";
        _connectButton.Size = new System.Drawing.Size(75, 23);
        _connectButton.TabIndex = 2;
        _connectButton.Text = "Connect";
        _connectButton.Click += new System.EventHandler(this.ConnectButton_Click);
        // 
        // _storesGroupBox
        // 
        _storesGroupBox.Controls.Add(_storesListBox);
        _storesGroupBox.Controls.Add(_storeAssignmentButtonPanel);
        _storesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _storesGroupBox.Enabled = false;
        _storesGroupBox.Location = new System.Drawing.Point(8, 108);
        _storesGroupBox.Name = "_storesGroupBox";
        _storesGroupBox.Size = new System.Drawing.Size(334, 245);
        _storesGroupBox.TabIndex = 1;
        _storesGroupBox.TabStop = false;
        _storesGroupBox.Text = "Stores";
        // 
        // _storesListBox
        // 
        _storesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
        _storesListBox.Location = new System.Drawing.Point(3, 47);
        _storesListBox.Name = "_storesListBox";
        _storesListBox.Size = new System.Drawing.Size(328, 186);
        _storesListBox.Sorted = true;
        _storesListBox.TabIndex = 1;
        _storesListBox.SelectedIndexChanged += new System.EventHandler(this.StoresUpdated);
        // 
        // _storeAssignmentButtonPanel
        // 
        _storeAssignmentButtonPanel.Controls.Add(_addButton);
        _storeAssignmentButtonPanel.Controls.Add(_removeButton);
        _storeAssignmentButtonPanel.Dock = System.Windows.Forms.DockStyle.Top;
        _storeAssignmentButtonPanel.Location = new System.Drawing.Point(3, 16);
        _storeAssignmentButtonPanel.Name = "_storeAssignmentButtonPanel";
        _storeAssignmentButtonPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 8);
        _storeAssignmentButtonPanel.Size = new System.Drawing.Size(328, 31);
        _storeAssignmentButtonPanel.TabIndex = 0;
        // 
        // _addButton
        // 
        _addButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _addButton.Location = new System.Drawing.Point(8, 0);
        _addButton.Name = "_addButton";
        _addButton.Size = new System.Drawing.Size(75, 23);
        _addButton.TabIndex = 0;
        _addButton.Text = "Add...";
        _addButton.Click += new System.EventHandler(this.AddButton_Click);
        // 
        // _removeButton
        // 
        _removeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _removeButton.Location = new System.Drawing.Point(88, 0);
        _removeButton.Name = "_removeButton";
        _removeButton.Size = new System.Drawing.Size(75, 23);
        _removeButton.TabIndex = 1;
        _removeButton.Text = "Remove";
        _removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
        // 
        // _cancelButton
        // 
        _cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        _cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _cancelButton.Location = new System.Drawing.Point(258, 8);
        _cancelButton.Name = "_cancelButton";
        _cancelButton.Size = new System.Drawing.Size(75, 23);
        _cancelButton.TabIndex = 1;
        _cancelButton.Text = "Cancel";
        _cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        // 
        // _acceptButton
        // 
        _acceptButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        _acceptButton.Enabled = false;
        _acceptButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        _acceptButton.Location = new System.Drawing.Point(178, 8);
        _acceptButton.Name = "_acceptButton";
        _acceptButton.Size = new System.Drawing.Size(75, 23);
        _acceptButton.TabIndex = 0;
        _acceptButton.Text = "OK";
        _acceptButton.Click += new System.EventHandler(this.AcceptButton_Click);
        // 
        // _buttonPanel
        // 
        _buttonPanel.Controls.Add(_acceptButton);
        _buttonPanel.Controls.Add(_cancelButton);
        _buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        _buttonPanel.Location = new System.Drawing.Point(8, 353);
        _buttonPanel.Name = "_buttonPanel";
        _buttonPanel.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
        _buttonPanel.Size = new System.Drawing.Size(334, 31);
        _buttonPanel.TabIndex = 2;
        // 
        // AssignStoresDialog
        // 
        AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        ClientSize = new System.Drawing.Size(350, 392);
        Controls.Add(_storesGroupBox);
        Controls.Add(_buttonPanel);
        Controls.Add(_authenticationGroupBox);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        MaximizeBox = false;
        MaximumSize = new System.Drawing.Size(360, 424);
        MinimizeBox = false;
        MinimumSize = new System.Drawing.Size(360, 424);
        Name = "AssignStoresDialog";
        Padding = new System.Windows.Forms.Padding(8);
        StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Assign Stores";
        _authenticationGroupBox.ResumeLayout(false);
        _authenticationGroupBox.PerformLayout();
        _storesGroupBox.ResumeLayout(false);
        _storeAssignmentButtonPanel.ResumeLayout(false);
        _buttonPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
    #endregion
    #region Fields
    private string _webServicesUrl = string.Empty;
    /// <summary>
    /// Instance from LogFileManager.Instance; every message in this dialog goes through it.
    /// </summary>
    private LogFileManager _logFileManager = LogFileManager.Instance;
    private string _culture = string.Empty;
    /// <summary>
    /// Instance from WebRefManager.Instance; the constructor and the WebServicesUrl setter write
    /// the URL and culture into it, and every service call below is made through it.
    /// </summary>
    private WebRefManager _webRefManager = WebRefManager.Instance;
    #endregion
    #region Properties
    public AssignStoresDialog(string webServicesUrl, long printServerID, string culture) {
        // Runs first so the controls exist before any property or handler touches them.
        InitializeComponent();
        _webServicesUrl = webServicesUrl;
        _printServerID = printServerID;
        _culture = culture;
        _webRefManager.WebServicesUrl = webServicesUrl;
        _webRefManager.Culture = culture;
    }
    /// <summary>
    /// The getter casts each list item back to Store; because the list box is Sorted, the order is
    /// the list's sorted order, not the order stores were added. The setter replaces every item.
    /// </summary>
    public Store[] Stores {
        get {
            Store[] stores = new Store[_storesListBox.Items.Count];
            for (int index = 0; index < stores.Length; index++) {
                stores[index] = (Store)_storesListBox.Items[index];
            }
            return stores;
        }
        set {
            _storesListBox.Items.Clear();
            _storesListBox.Items.AddRange(value);
        }
    }
    /// <summary>
    /// Write-only; updates both the field and the web reference manager so later calls use the new
    /// URL.
    /// </summary>
    public string WebServicesUrl {
        set {
            _webServicesUrl = value;
            _webRefManager.WebServicesUrl = value;
        }
    }
    public long PrintServerID {
        get {
            return _printServerID;
        }
        set {
            _printServerID = value;
        }
    }
    public string Token {
        get {
            return _token;
        }
    }
    private LogFileManager Logger {
        get {
            return _logFileManager;
        }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Returns true if the specified combination of enterprise ID and store ID are in the list
    /// of available customer/enterprise/division/store combinations returned from the WebService
    /// by the 'GetStoreAccess' method.
    /// </summary>
    public bool IsValid(int enterpriseID, int storeID) {
        // Linear search: a store ID is compared only inside enterprises whose ID matches. For
        // example, (5, 12) is true only if an enterprise with ID 5 has a division holding store
        // 12; a store 12 under enterprise 6 does not count.
        foreach (Customer customerItem in _customers) {
            foreach (Enterprise enterpriseItem in customerItem.Enterprises) {
                if (enterpriseItem.ID == enterpriseID) {
                    foreach (Division divisionItem in enterpriseItem.Divisions) {
                        foreach (Store storeItem in divisionItem.Stores) {
                            if (storeItem.ID == storeID) {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    public void MakeAvailable(int enterpriseID, int storeID) {
        SetAvailability(enterpriseID, storeID, true);
    }
    public void MakeUnavailable(int enterpriseID, int storeID) {
        SetAvailability(enterpriseID, storeID, false);
    }
    /// <summary>
    /// Changes only the first store matching both IDs; if none matches, nothing changes and no
    /// error is raised.
    /// </summary>
    public void SetAvailability(int enterpriseID, int storeID, bool availability) {
        bool set = false;
        foreach (Customer customerItem in _customers) {
            foreach (Enterprise enterpriseItem in customerItem.Enterprises) {
                if (enterpriseItem.ID == enterpriseID) {
                    foreach (Division divisionItem in enterpriseItem.Divisions) {
                        foreach (Store storeItem in divisionItem.Stores) {
                            if (storeItem.ID == storeID) {
                                storeItem.Available = availability;
                                set = true;
                                break;
                            }
                        }
                        // A break leaves only the innermost loop, so the flag is checked at each
                        // level to stop the outer loops as well.
                        if (set) {
                            break;
                        }
                    }
                }
                if (set) {
                    break;
                }
            }
            if (set) {
                break;
            }
        }
    }
    #endregion
    #region Event Handlers
    private void AcceptButton_Click(object sender, System.EventArgs e) {
        try {
            // Each assignment is sent as "EnterpriseID-StoreID"; enterprise 5, store 12 becomes
            // "5-12".
            string[] stores = new string[_storesListBox.Items.Count];
            for (int index = 0; index < stores.Length; index++) {
                stores[index] = string.Format("{0}-{1}", ((Store)_storesListBox.Items[index]).EnterpriseID, ((Store)_storesListBox.Items[index]).ID);
            }

            // Reuses the credentials still in the text boxes from Connect; the last argument is an
            // empty object array.
            InitializationWebRef.RegistrationResult result = _webRefManager.Initialize(_usernameTextBox.Text, _passwordTextBox.Text, _printServerID, stores, new object[0]);

            _printServerID = result.PrintServerID;
            _token = result.Token;
            // Warnings do not stop success: they are logged and shown, and the dialog still closes
            // with OK.
            if (result.Warnings.Length > 0) {
                System.Text.StringBuilder warnings = new System.Text.StringBuilder();
                foreach (string warning in result.Warnings) {
                    // Each warning gets a blank-line prefix; Trim on the joined text removes the
                    // leading newlines before the first one.
                    warnings.AppendFormat("\n\n{0}", warning);
                    Logger.LogWarning(warning);
                }
                MessageBox.Show(this, warnings.ToString().Trim(),
                    "Warnings", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            Logger.LogInfo("Successfully initialized print server.");
        } catch (System.Exception exception) {
            MessageBox.Show(this, exception.Message,
                "Service Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            Logger.LogError(exception);
            // Returning here leaves the dialog open with DialogResult unset, so the user can retry
            // or cancel.
            return;
        }
        // Reached only when Initialize returned without throwing.
        DialogResult = System.Windows.Forms.DialogResult.OK;
        Close();
    }
    private void CancelButton_Click(object sender, System.EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        Close();
    }
    private void ConnectButton_Click(object sender, System.EventArgs e) {
        // Disables the whole form during the blocking service calls; the finally block re-enables
        // it on every path.
        Enabled = false;
        try {
            Logger.LogVerbose(string.Format("Attempting to authenticate: URL={0}; UserName={1}", _webRefManager.WebServicesUrl, _usernameTextBox.Text));
            if (_webRefManager.Authenticate(_usernameTextBox.Text, _passwordTextBox.Text)) {
                Logger.LogVerbose(string.Format("Successfully authenticated: URL={0}; UserName={1}", _webRefManager.WebServicesUrl, _usernameTextBox.Text));
                // Copies the web summaries into domain objects level by level. Store objects built
                // here get only ID and Name; their enterprise comes from the parent in the tree,
                // which is how IsValid and SetAvailability find them.
                System.Collections.ArrayList customers = new System.Collections.ArrayList();
                AuthorizationWebRef.CustomerSummary[] customerSummaries = _webRefManager.GetStoreAccess(_usernameTextBox.Text, _passwordTextBox.Text);
                foreach (AuthorizationWebRef.CustomerSummary customerSummary in customerSummaries) {
                    System.Collections.ArrayList enterprises = new System.Collections.ArrayList();
                    Customer customer = new Customer();
                    customer.ID = customerSummary.ID;
                    customer.Name = customerSummary.Name;
                    foreach (AuthorizationWebRef.EnterpriseSummary enterpriseSummary in customerSummary.Enterprises) {
                        System.Collections.ArrayList divisions = new System.Collections.ArrayList();
                        Enterprise enterprise = new Enterprise();
                        enterprise.ID = enterpriseSummary.ID;
                        enterprise.Name = enterpriseSummary.Name;
                        foreach (AuthorizationWebRef.DivisionSummary divisionSummary in enterpriseSummary.Divisions) {
                            System.Collections.ArrayList stores = new System.Collections.ArrayList();
                            Division division = new Division();
                            division.ID = divisionSummary.ID;
                            division.Name = divisionSummary.Name;
                            foreach (AuthorizationWebRef.StoreSummary storeSummary in divisionSummary.Stores) {
                                Store store = new Store();
                                store.ID = storeSummary.ID;
                                store.Name = storeSummary.Name;
                                stores.Add(store);
                            }
                            division.Stores = (Store[])stores.ToArray(typeof(Store));
                            divisions.Add(division);
                        }
                        enterprise.Divisions = (Division[])divisions.ToArray(typeof(Division));
                        enterprises.Add(enterprise);
                    }
                    customer.Enterprises = (Enterprise[])enterprises.ToArray(typeof(Enterprise));
                    customers.Add(customer);
                }
                _customers = (Customer[])customers.ToArray(typeof(Customer));
                _storesGroupBox.Enabled = true;
                // recheck "assigned" stores:
                System.Collections.ArrayList accessibleStores = new System.Collections.ArrayList();
                foreach (Store store in Stores) {
                    if (IsValid(store.EnterpriseID, store.ID)) {
                        MakeUnavailable(store.EnterpriseID, store.ID);
                        accessibleStores.Add(store);
                    }
                }
                Stores = (Store[])accessibleStores.ToArray(typeof(Store));
                // Refreshes the Add, Remove and OK button states against the new tree and list.
                StoresUpdated(sender, e);
                MessageBox.Show(this, "Authentication successful. Assign this Print Server to one or more \nstores using the 'Add' button.",
                    "Authentication Success", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            } else {
                Logger.LogWarning(string.Format("Failed to authenticate: URL={0}; UserName={1}", _webRefManager.WebServicesUrl, _usernameTextBox.Text));
                MessageBox.Show(this, "Failed to authenticate. Please retype your username and password.",
                    "Authentication Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // An empty array rather than null, so later loops over _customers simply find
                // nothing.
                _customers = new Customer[0];
                _storesGroupBox.Enabled = false;
            }
        } catch (System.Exception exception) {
            MessageBox.Show(this, exception.Message,
                "Service Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            Logger.LogError(exception);
        } finally {
            Enabled = true;
        }
    }
    private void AddButton_Click(object sender, System.EventArgs e) {
        // The chooser gets the current tree; on cancel nothing is added, but the button states are
        // still refreshed.
        using (ContextChooser contextChooser = new ContextChooser(_customers))
        if (contextChooser.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
            Store store = new Store();
            store.EnterpriseID = contextChooser.EnterpriseID;
            store.ID = contextChooser.StoreID;
            // The display text combines enterprise and store; enterprise "North" with ID 5 and
            // store "Main" gives "North (5) - Main".
            store.Name = string.Format("{0} ({1}) - {2}", contextChooser.EnterpriseName, contextChooser.EnterpriseID, contextChooser.StoreName);
            _storesListBox.Items.Add(store);
            _storesListBox.SelectedItem = store;
            // Marks the chosen store unavailable in the tree, so StoresUpdated can turn Add off
            // once its customer reports nothing available.
            MakeUnavailable(contextChooser.EnterpriseID, contextChooser.StoreID);
        }
        StoresUpdated(sender, e);
    }
    private void RemoveButton_Click(object sender, System.EventArgs e) {
        // Uses the selected item; StoresUpdated enables Remove only while an item is selected.
        System.Text.StringBuilder message = new System.Text.StringBuilder();
        message.AppendFormat(
            "You are attempting to remove '{0}' from the list of assigned stores. Any scheduled report groups within '{0}' that are configured to use this print server will be paused and the destination will be set to 'None'. Proceed?",
            ((Store)_storesListBox.SelectedItem).Name);
        // wrap the message at 60 characters per line
        int previousIndex = 0;
        const int length = 60;
        // Wraps the prompt: each pass searches backward over the next 60 characters for a space
        // and turns it into a newline. If the last space at or before index 60 is at 57, it
        // becomes a newline and the next search covers indexes 58 to 117. The loop runs while at
        // least 60 characters remain past the last break.
        while (message.Length - length >= previousIndex) {
            previousIndex = message.ToString().LastIndexOf(" ", previousIndex + length, length);
            message.Replace(" ", "\n", previousIndex, 1);
        }
        if (MessageBox.Show(this, message.ToString(), "Remove Store?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes) {
            // Releases the store in the tree before the item is removed, because both calls read
            // the current selection.
            MakeAvailable(((Store)_storesListBox.SelectedItem).EnterpriseID, ((Store)_storesListBox.SelectedItem).ID);
            _storesListBox.Items.Remove(_storesListBox.SelectedItem);
            StoresUpdated(sender, e);
        }
    }
    /// <summary>
    /// Add is enabled when any customer reports Available, Remove when the list has a selection,
    /// and OK when at least one store is assigned.
    /// </summary>
    private void StoresUpdated(object sender, System.EventArgs e) {
        bool availability = false;
        foreach (Customer customer in _customers) {
            if (customer.Available) {
                availability = true;
                break;
            }
        }
        _addButton.Enabled = availability;
        _removeButton.Enabled = (_storesListBox.Items.Count > 0) && (_storesListBox.SelectedIndices.Count > 0);
        _acceptButton.Enabled = (_storesListBox.Items.Count > 0);
    }
    private void PasswordTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
        // Pressing Enter in the password box runs the same Connect logic, then moves focus to the
        // Connect button.
        if (e.KeyCode == Keys.Return) {
            ConnectButton_Click(sender, e);
            _connectButton.Focus();
        }
    }
    #endregion
}
