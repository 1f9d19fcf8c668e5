/*
 * Shows the connection's ConfiguredServer in an editable box and, on OK, saves the trimmed text
 * through SaveConfiguredServer. A name that is empty or only whitespace brings a warning and keeps
 * the dialog open. A save that throws goes to LicenseUtilityForm.HandleException, logged under the
 * form's Name plus ".Save", and the dialog also stays open. Cancel closes through its
 * DialogResult, and both F1 and the Help button call ShowHelp.
 */
#region Using

using System;
using System.Windows.Forms;

using KSALicClnt;
using Galtarix.SAL.Client.Constants;

#endregion

namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// Shows the licence server that the connection is configured to use and saves another.
	/// </summary>
	public class ServerConfigForm : LicenseForm
	{
		#region Form Elements

		private System.Windows.Forms.Label m_oServerLabel;
		private System.Windows.Forms.TextBox m_oServerTextBox;
		private System.Windows.Forms.Button m_oOKButton;
		private System.Windows.Forms.Button m_oCancelButton;
		private System.Windows.Forms.Button m_oHelpButton;

		#endregion

		#region Member Variables

		private SALicClientConnection m_oSALicenseConn;

		#endregion

		protected override string HelpResourceName
		{
			get
			{
				return "SALU_SERVER_CONFIG_HELP";
			}
		}

		public ServerConfigForm (SALicClientConnection conn)
		{
			m_oSALicenseConn = conn;

			InitializeComponent();
			ReplaceProductTokens();

			m_oServerTextBox.Text = m_oSALicenseConn.ConfiguredServer;
		}

		private void InitializeComponent()
		{
			this.m_oServerLabel = new System.Windows.Forms.Label();
			this.m_oServerTextBox = new System.Windows.Forms.TextBox();
			this.m_oOKButton = new System.Windows.Forms.Button();
			this.m_oCancelButton = new System.Windows.Forms.Button();
			this.m_oHelpButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_oServerLabel
			// 
			this.m_oServerLabel.Location = new System.Drawing.Point(12, 15);
			this.m_oServerLabel.Name = "m_oServerLabel";
			this.m_oServerLabel.Size = new System.Drawing.Size(90, 20);
			this.m_oServerLabel.TabIndex = 0;
			this.m_oServerLabel.Text = "License server:";
			// 
			// m_oServerTextBox
			// 
			this.m_oServerTextBox.Location = new System.Drawing.Point(108, 12);
			this.m_oServerTextBox.Name = "m_oServerTextBox";
			this.m_oServerTextBox.Size = new System.Drawing.Size(206, 20);
			this.m_oServerTextBox.TabIndex = 1;
			// 
			// m_oOKButton
			// 
			this.m_oOKButton.Location = new System.Drawing.Point(77, 48);
			this.m_oOKButton.Name = "m_oOKButton";
			this.m_oOKButton.Size = new System.Drawing.Size(75, 23);
			this.m_oOKButton.TabIndex = 2;
			this.m_oOKButton.Text = "OK";
			this.m_oOKButton.Click += new System.EventHandler(this.m_oOKButton_Click);
			// 
			// m_oCancelButton
			// 
			this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_oCancelButton.Location = new System.Drawing.Point(158, 48);
			this.m_oCancelButton.Name = "m_oCancelButton";
			this.m_oCancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_oCancelButton.TabIndex = 3;
			this.m_oCancelButton.Text = "Cancel";
			// 
			// m_oHelpButton
			// 
			this.m_oHelpButton.Location = new System.Drawing.Point(239, 48);
			this.m_oHelpButton.Name = "m_oHelpButton";
			this.m_oHelpButton.Size = new System.Drawing.Size(75, 23);
			this.m_oHelpButton.TabIndex = 4;
			this.m_oHelpButton.Text = "Help";
			this.m_oHelpButton.Click += new System.EventHandler(this.m_oHelpButton_Click);
			// 
			// ServerConfigForm
			// 
			this.AcceptButton = this.m_oOKButton;
			this.CancelButton = this.m_oCancelButton;
			this.ClientSize = new System.Drawing.Size(326, 83);
			this.Controls.Add(this.m_oServerLabel);
			this.Controls.Add(this.m_oServerTextBox);
			this.Controls.Add(this.m_oOKButton);
			this.Controls.Add(this.m_oCancelButton);
			this.Controls.Add(this.m_oHelpButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServerConfigForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Server Configuration";
			this.HelpRequested += new HelpEventHandler(this.ServerConfigForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The OK button has no DialogResult, so the dialog closes only when this handler sets one;
		/// both the warning path and a failed save rely on that to keep it open.
		/// </summary>
		private void m_oOKButton_Click (object sender, EventArgs e)
		{
			try
			{
				string strServer = m_oServerTextBox.Text.Trim();
				if (strServer.Length == 0)
				{
					MessageBox.Show(this, LicenseUtilityRes.LoadString("SERVER_NAME_REQUIRED"), LicenseUtilityRes.LicenseUtility,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				m_oSALicenseConn.SaveConfiguredServer(strServer);
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception caught)
			{
				LicenseUtilityForm.HandleException(this, this.Name + ".Save", SALicErrorCodes.SA_LIC_ERROR_FUNCTION_GUI, caught, false);
			}
		}

		private void ServerConfigForm_HelpRequested (object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
			hlpevent.Handled = true;
		}

		private void m_oHelpButton_Click (object sender, EventArgs e)
		{
			ShowHelp();
		}
	}
}
