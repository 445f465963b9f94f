/*
 * Shows a fixed-size dialog whose LinkLabel the caller fills in through the LinkLabel property.
 * Clicking a link marks it visited and passes the link's LinkData, as a string, to Process.Start.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace DalveRio.Utilities.Executables.PrintServerConfiguration
{
	/// <summary>
	/// A message with a link; clicking the link opens the URL that the link holds.
	/// </summary>
	public class LinkMessageDialog : Form
	{
		private LinkLabel _linkLabel;
		private Button _okButton;

		public LinkMessageDialog()
		{
			_linkLabel = new LinkLabel();
			_okButton = new Button();
			SuspendLayout();
			_linkLabel.Location = new Point(12, 12);
			_linkLabel.Name = "_linkLabel";
			_linkLabel.Size = new Size(396, 60);
			_linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkLabel_LinkClicked);
			_okButton.DialogResult = DialogResult.OK;
			_okButton.FlatStyle = FlatStyle.System;
			_okButton.Location = new Point(333, 80);
			_okButton.Name = "_okButton";
			_okButton.Size = new Size(75, 23);
			_okButton.Text = "OK";
			AcceptButton = _okButton;
			ClientSize = new Size(420, 115);
			Controls.Add(_linkLabel);
			Controls.Add(_okButton);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LinkMessageDialog";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Print Server Update";
			ResumeLayout(false);
		}

		/// <summary>
		/// The caller sets the text and adds the links here. Each link needs its LinkData set,
		/// because the click handler calls ToString on it.
		/// </summary>
		public LinkLabel LinkLabel
		{
			get { return _linkLabel; }
		}

		private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Marking the link visited changes its colour, which shows that it has already been
			// opened.
			e.Link.Visited = true;
			Process.Start(e.Link.LinkData.ToString());
		}
	}
}
