/*
 * Shows the serial number, product code and machine ID that an activation code was requested for,
 * all read-only, beside the connection's activation code version, and passes the code the user
 * types to the licence connection. The constructor stores the connection before building the
 * controls, because its last step reads the code version from it. OK is enabled only while the
 * trimmed code is non-empty. A successful Activate closes the dialog with OK, while an exception
 * goes to LicenseUtilityForm.HandleException and leaves the dialog open for another try.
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
	/// Shows what an activation code is requested for and activates with the code that the user
	/// received.
	/// </summary>
	public class ManualActivationForm : LicenseForm
	{
		#region Form Elements

		private System.Windows.Forms.Label m_oSerialNumberLabel;
		private System.Windows.Forms.TextBox m_oSerialNumberTextBox;
		private System.Windows.Forms.Label m_oProductCodeLabel;
		private System.Windows.Forms.TextBox m_oProductCodeTextBox;
		private System.Windows.Forms.Label m_oMachineIDLabel;
		private System.Windows.Forms.TextBox m_oMachineIDTextBox;
		private System.Windows.Forms.Label m_oActCodeVersionLabel;
		private System.Windows.Forms.TextBox m_oActCodeVersionTextBox;
		private System.Windows.Forms.Label m_oActivationCodeLabel;
		private System.Windows.Forms.TextBox m_oActivationCodeTextBox;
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
				return "SALU_MANUAL_ACTIVATION_HELP";
			}
		}

		public ManualActivationForm (SALicClientConnection conn, bool bIsSoftware, string strSerialNumber, string strProductCode, string strMachineID)
		{
			m_oSALicenseConn = conn;

			InitializeComponent();
			ReplaceProductTokens();

			m_oSerialNumberTextBox.Text = strSerialNumber;
			m_oProductCodeTextBox.Text = strProductCode;
			m_oMachineIDTextBox.Text = strMachineID;
			// For hardware, the serial number row is relabelled as the PIN and the product code
			// and machine ID rows are hidden. Their boxes are still filled, and the space they
			// took stays empty.
			if (!bIsSoftware)
			{
				//	Hardware activation is requested for the PIN alone
				m_oSerialNumberLabel.Text = "Hardware PIN:";
				m_oProductCodeLabel.Visible = false;
				m_oProductCodeTextBox.Visible = false;
				m_oMachineIDLabel.Visible = false;
				m_oMachineIDTextBox.Visible = false;
			}
			// If the connection throws here, the exception leaves the constructor and no form is
			// made.
			m_oActCodeVersionTextBox.Text = m_oSALicenseConn.GetActivationCodeVersion();
		}

		/// <summary>
		/// Lays out one row, with the label at x 12 and the box at x 158; the label sits 3 pixels
		/// lower than the box, so for nTop 38 it is at y 41. The label takes nTabIndex and the box
		/// nTabIndex + 1, so the rows passed 0, 2, 4, 6 and 8 fill tab stops 0 to 9, ahead of the
		/// buttons' 10 to 12. Every box is made read-only here.
		/// </summary>
		private static void Place(Label oLabel, TextBox oTextBox, string strName, string strText, int nTop, int nTabIndex)
		{
			oLabel.Location = new System.Drawing.Point(12, nTop + 3);
			oLabel.Name = strName + "Label";
			oLabel.Size = new System.Drawing.Size(140, 20);
			oLabel.TabIndex = nTabIndex;
			oLabel.Text = strText;
			oTextBox.Location = new System.Drawing.Point(158, nTop);
			oTextBox.Name = strName + "TextBox";
			oTextBox.ReadOnly = true;
			oTextBox.Size = new System.Drawing.Size(230, 20);
			oTextBox.TabIndex = nTabIndex + 1;
		}

		private void InitializeComponent()
		{
			this.m_oSerialNumberLabel = new System.Windows.Forms.Label();
			this.m_oSerialNumberTextBox = new System.Windows.Forms.TextBox();
			this.m_oProductCodeLabel = new System.Windows.Forms.Label();
			this.m_oProductCodeTextBox = new System.Windows.Forms.TextBox();
			this.m_oMachineIDLabel = new System.Windows.Forms.Label();
			this.m_oMachineIDTextBox = new System.Windows.Forms.TextBox();
			this.m_oActCodeVersionLabel = new System.Windows.Forms.Label();
			this.m_oActCodeVersionTextBox = new System.Windows.Forms.TextBox();
			this.m_oActivationCodeLabel = new System.Windows.Forms.Label();
			this.m_oActivationCodeTextBox = new System.Windows.Forms.TextBox();
			this.m_oOKButton = new System.Windows.Forms.Button();
			this.m_oCancelButton = new System.Windows.Forms.Button();
			this.m_oHelpButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// the requested values, read-only, and the code box
			// 
			Place(this.m_oSerialNumberLabel, this.m_oSerialNumberTextBox, "m_oSerialNumber", "Serial number:", 12, 0);
			Place(this.m_oProductCodeLabel, this.m_oProductCodeTextBox, "m_oProductCode", "Product code:", 38, 2);
			Place(this.m_oMachineIDLabel, this.m_oMachineIDTextBox, "m_oMachineID", "Machine ID:", 64, 4);
			Place(this.m_oActCodeVersionLabel, this.m_oActCodeVersionTextBox, "m_oActCodeVersion", "Activation code version:", 90, 6);
			Place(this.m_oActivationCodeLabel, this.m_oActivationCodeTextBox, "m_oActivationCode", "Activation code:", 126, 8);
			this.m_oActivationCodeTextBox.ReadOnly = false;
			this.m_oActivationCodeTextBox.TextChanged += new System.EventHandler(this.m_oActivationCodeTextBox_TextChanged);
			// 
			// m_oOKButton
			// 
			this.m_oOKButton.Enabled = false;
			this.m_oOKButton.Location = new System.Drawing.Point(151, 164);
			this.m_oOKButton.Name = "m_oOKButton";
			this.m_oOKButton.Size = new System.Drawing.Size(75, 23);
			this.m_oOKButton.TabIndex = 10;
			this.m_oOKButton.Text = "OK";
			this.m_oOKButton.Click += new System.EventHandler(this.m_oOKButton_Click);
			// 
			// m_oCancelButton
			// 
			this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_oCancelButton.Location = new System.Drawing.Point(232, 164);
			this.m_oCancelButton.Name = "m_oCancelButton";
			this.m_oCancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_oCancelButton.TabIndex = 11;
			this.m_oCancelButton.Text = "Cancel";
			// 
			// m_oHelpButton
			// 
			this.m_oHelpButton.Location = new System.Drawing.Point(313, 164);
			this.m_oHelpButton.Name = "m_oHelpButton";
			this.m_oHelpButton.Size = new System.Drawing.Size(75, 23);
			this.m_oHelpButton.TabIndex = 12;
			this.m_oHelpButton.Text = "Help";
			this.m_oHelpButton.Click += new System.EventHandler(this.m_oHelpButton_Click);
			// 
			// ManualActivationForm
			// 
			this.AcceptButton = this.m_oOKButton;
			this.CancelButton = this.m_oCancelButton;
			this.ClientSize = new System.Drawing.Size(400, 199);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.m_oSerialNumberLabel, this.m_oSerialNumberTextBox,
				this.m_oProductCodeLabel, this.m_oProductCodeTextBox,
				this.m_oMachineIDLabel, this.m_oMachineIDTextBox,
				this.m_oActCodeVersionLabel, this.m_oActCodeVersionTextBox,
				this.m_oActivationCodeLabel, this.m_oActivationCodeTextBox,
				this.m_oOKButton, this.m_oCancelButton, this.m_oHelpButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManualActivationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Manual Activation";
			this.HelpRequested += new HelpEventHandler(this.ManualActivationForm_HelpRequested);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void m_oActivationCodeTextBox_TextChanged (object sender, EventArgs e)
		{
			// A code of whitespace alone counts as empty, matching the Trim that the OK handler
			// applies before activating.
			m_oOKButton.Enabled = m_oActivationCodeTextBox.Text.Trim().Length > 0;
		}

		private void m_oOKButton_Click (object sender, EventArgs e)
		{
			try
			{
				m_oSALicenseConn.Activate(m_oActivationCodeTextBox.Text.Trim());
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception caught)
			{
				LicenseUtilityForm.HandleException(this, Strings.MANUAL_ACTIVATION, SALicErrorCodes.SA_LIC_ERROR_CLIENT, caught, false);
			}
		}

		private void ManualActivationForm_HelpRequested (object sender, HelpEventArgs hlpevent)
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
