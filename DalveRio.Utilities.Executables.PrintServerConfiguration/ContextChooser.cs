/*
 * Builds a four-level tree of customers, enterprises, divisions and stores, leaving out every
 * item, and so all of its children, that is not Available. On each selection the dialog records
 * the chosen store and its enterprise, which the caller reads through the ID and name properties
 * after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalveRio.DomainLogic.PrintServer;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration
{
	/// <summary>
	/// Offers the available stores under their customer, enterprise and division. OK is enabled
	/// only while a store is chosen.
	/// </summary>
	public class ContextChooser : Form
	{
		private TreeView _contextTreeView;
		private Button _acceptButton;
		private Button _cancelButton;

		public ContextChooser(Customer[] customers)
		{
			InitializeComponent();

			foreach (Customer customer in customers)
			{
				if (!customer.Available)
					continue;
				TreeNode customerNode = _contextTreeView.Nodes.Add(customer.ToString());
				foreach (Enterprise enterprise in customer.Enterprises)
				{
					if (!enterprise.Available)
						continue;
					TreeNode enterpriseNode = customerNode.Nodes.Add(enterprise.ToString());
					// Only enterprise and store nodes carry tags. A store node reaches its
					// enterprise through Parent.Parent when it is selected.
					enterpriseNode.Tag = enterprise;
					foreach (Division division in enterprise.Divisions)
					{
						if (!division.Available)
							continue;
						TreeNode divisionNode = enterpriseNode.Nodes.Add(division.ToString());
						foreach (Store store in division.Stores)
						{
							if (store.Available)
								divisionNode.Nodes.Add(store.ToString()).Tag = store;
						}
					}
				}
			}
			_contextTreeView.ExpandAll();
		}

		// Kept when a node is chosen: once the dialog is closed its tree has no selected node.
		private Store _chosenStore;
		private Enterprise _chosenEnterprise;

		/// <summary>
		/// These four properties throw NullReferenceException unless a store is chosen, so read
		/// them only after the dialog returns OK.
		/// </summary>
		public int EnterpriseID
		{
			get { return _chosenEnterprise.ID; }
		}

		public string EnterpriseName
		{
			get { return _chosenEnterprise.Name; }
		}

		public int StoreID
		{
			get { return _chosenStore.ID; }
		}

		public string StoreName
		{
			get { return _chosenStore.Name; }
		}

		private void ContextTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			_chosenStore = e.Node.Tag as Store;
			// When a customer, enterprise or division node is selected, the Tag is not a Store, so
			// both fields become null and OK is disabled again.
			_chosenEnterprise = _chosenStore == null ? null : (Enterprise)e.Node.Parent.Parent.Tag;
			_acceptButton.Enabled = _chosenStore != null;
		}

		private void InitializeComponent()
		{
			_contextTreeView = new TreeView();
			_acceptButton = new Button();
			_cancelButton = new Button();
			SuspendLayout();
			_contextTreeView.HideSelection = false;
			_contextTreeView.Location = new Point(8, 8);
			_contextTreeView.Name = "_contextTreeView";
			_contextTreeView.Size = new Size(326, 300);
			_contextTreeView.TabIndex = 0;
			_contextTreeView.AfterSelect += new TreeViewEventHandler(ContextTreeView_AfterSelect);
			_acceptButton.DialogResult = DialogResult.OK;
			_acceptButton.Enabled = false;
			_acceptButton.FlatStyle = FlatStyle.System;
			_acceptButton.Location = new Point(178, 316);
			_acceptButton.Name = "_acceptButton";
			_acceptButton.Size = new Size(75, 23);
			_acceptButton.TabIndex = 1;
			_acceptButton.Text = "OK";
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.FlatStyle = FlatStyle.System;
			_cancelButton.Location = new Point(259, 316);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			AcceptButton = _acceptButton;
			CancelButton = _cancelButton;
			ClientSize = new Size(342, 347);
			Controls.Add(_contextTreeView);
			Controls.Add(_acceptButton);
			Controls.Add(_cancelButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ContextChooser";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Choose a Store";
			ResumeLayout(false);
		}
	}
}
