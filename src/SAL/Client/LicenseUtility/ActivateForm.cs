/*
 * Dialog that activates a license either by software, from serial number, product code and machine
 * ID, or by hardware, from a PIN taken from the cached server state. The constructor fills the
 * fields from CachedLicServerState and the connection. SetDefaultHardActState sets
 * m_bHardActAvailable, which SetMenuStates combines with the radio buttons and text lengths to
 * enable fields and the OK button. OK runs AutoActivate, which tries each cached machine ID until
 * an activation code comes back and passes it to the connection. Manual hands the same values to
 * ManualActivationForm. Either success closes the dialog with DialogResult.OK, and failures go
 * through HandleActivationException.
 */
#region Using

using System;
using System.ComponentModel;
using System.Windows.Forms;

using ACLicInf;
using KSALicClnt;
using Galtarix.SAL.Client.Constants;

#endregion

namespace Galtarix.SAL.Client.LicenseUtility
{
	public class ActivateForm : LicenseForm
	{
		#region Form Elements

		private System.Windows.Forms.Button m_oOKButton;
		private System.Windows.Forms.Button m_oHelpButton;
		private System.Windows.Forms.Button m_oCancelButton;
		private System.Windows.Forms.Button m_oManualButton;
		private System.Windows.Forms.RadioButton m_oSoftwareRadioButton;
		private System.Windows.Forms.TextBox m_oProductCodeTextBox;
		private System.Windows.Forms.TextBox m_oMachineIDTextBox;
		private System.Windows.Forms.GroupBox m_oSoftActGroupBox;
		private System.Windows.Forms.Label m_oProductCodeLabel;
		private System.Windows.Forms.TextBox m_oSerialNumberTextBox;
		private System.Windows.Forms.Label m_oSerialNumberLabel;
		private System.Windows.Forms.Label m_oMachineIDLabel;
		private System.Windows.Forms.Label m_oSoftwareLabel;
		private System.Windows.Forms.Label m_oHardwareLabel;
		private System.Windows.Forms.GroupBox m_oHardActGroupBox;
		private System.Windows.Forms.TextBox m_oHardwarePINTextBox;
		private System.Windows.Forms.RadioButton m_oHardwareRadioButton;
		private System.Windows.Forms.TextBox m_oActCodeVersionTextBox;
		private System.Windows.Forms.Label m_oActCodeVersionLabel;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Member Variables

		private CachedLicServerState m_oServerState;
		private SALicClientConnection m_oSALicenseConn;
		/// <summary>
		/// True when GetHardwarePIN found a PIN. SetDefaultHardActState refreshes it; the
		/// constructor reads it to preselect hardware, and SetMenuStates reads it to allow OK in
		/// hardware mode.
		/// </summary>
		private bool m_bHardActAvailable;

		#endregion

		protected override string OldHelpResourceName
		{
			get
			{
				return "ACTIVATE_MENU_HELP_OLD";
			}
		}

		protected override string HelpResourceName
		{
			get
			{
				return "SALU_ACTIVATE_HELP";
			}
		}

		public ActivateForm (CachedLicServerState serverState, SALicClientConnection conn)
		{
			m_oServerState = serverState;
			m_oSALicenseConn = conn;

			InitializeComponent();
			ReplaceProductTokens();

			// Must run before the branch below, which reads the m_bHardActAvailable value this
			// call sets.
			SetDefaultHardActState();

			if (serverState.HasSoftwareLicense)
			{
				// Setting these texts fires their TextChanged handlers, so SetMenuStates
				// re-evaluates with the new values without moving focus.
				m_oSerialNumberTextBox.Text = serverState.DisplayProductSerialNumber;
				m_oProductCodeTextBox.Text = serverState.ProductCode;
				m_oSoftwareRadioButton.Select();
			}
			else
			{
				if (m_bHardActAvailable)
				{
					m_oHardwareRadioButton.Select();
				}
			}

			m_oMachineIDTextBox.Text = serverState.FirstMachineID;
			// AutoActivate parses this text with System.Version, so it has to be a version string
			// such as "2.1". A value that fails to parse throws there and is reported as
			// SA_LIC_ERROR_CLIENT.
			m_oActCodeVersionTextBox.Text = m_oSALicenseConn.GetActivationCodeVersion();

			//	Initial focus
			if (m_oOKButton.Enabled)
			{
				m_oOKButton.Focus();
			}
			else
			{
				m_oManualButton.Focus();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateForm));
			this.m_oOKButton = new System.Windows.Forms.Button();
			this.m_oHelpButton = new System.Windows.Forms.Button();
			this.m_oCancelButton = new System.Windows.Forms.Button();
			this.m_oManualButton = new System.Windows.Forms.Button();
			this.m_oSoftwareRadioButton = new System.Windows.Forms.RadioButton();
			this.m_oSoftActGroupBox = new System.Windows.Forms.GroupBox();
			this.m_oActCodeVersionTextBox = new System.Windows.Forms.TextBox();
			this.m_oActCodeVersionLabel = new System.Windows.Forms.Label();
			this.m_oMachineIDTextBox = new System.Windows.Forms.TextBox();
			this.m_oMachineIDLabel = new System.Windows.Forms.Label();
			this.m_oProductCodeTextBox = new System.Windows.Forms.TextBox();
			this.m_oProductCodeLabel = new System.Windows.Forms.Label();
			this.m_oSerialNumberTextBox = new System.Windows.Forms.TextBox();
			this.m_oSerialNumberLabel = new System.Windows.Forms.Label();
			this.m_oSoftwareLabel = new System.Windows.Forms.Label();
			this.m_oHardActGroupBox = new System.Windows.Forms.GroupBox();
			this.m_oHardwarePINTextBox = new System.Windows.Forms.TextBox();
			this.m_oHardwareLabel = new System.Windows.Forms.Label();
			this.m_oHardwareRadioButton = new System.Windows.Forms.RadioButton();
			this.m_oSoftActGroupBox.SuspendLayout();
			this.m_oHardActGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_oOKButton
			// 
			resources.ApplyResources(this.m_oOKButton, "m_oOKButton");
			this.m_oOKButton.Name = "m_oOKButton";
			this.m_oOKButton.Click += new System.EventHandler(this.m_oOKButton_Click);
			// 
			// m_oHelpButton
			// 
			resources.ApplyResources(this.m_oHelpButton, "m_oHelpButton");
			this.m_oHelpButton.Name = "m_oHelpButton";
			this.m_oHelpButton.Click += new System.EventHandler(this.m_oHelpButton_Click);
			// 
			// m_oCancelButton
			// 
			this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.m_oCancelButton, "m_oCancelButton");
			this.m_oCancelButton.Name = "m_oCancelButton";
			// 
			// m_oManualButton
			// 
			resources.ApplyResources(this.m_oManualButton, "m_oManualButton");
			this.m_oManualButton.Name = "m_oManualButton";
			this.m_oManualButton.Click += new System.EventHandler(this.m_oManualButton_Click);
			// 
			// m_oSoftwareRadioButton
			// 
			this.m_oSoftwareRadioButton.Checked = true;
			resources.ApplyResources(this.m_oSoftwareRadioButton, "m_oSoftwareRadioButton");
			this.m_oSoftwareRadioButton.Name = "m_oSoftwareRadioButton";
			this.m_oSoftwareRadioButton.TabStop = true;
			this.m_oSoftwareRadioButton.CheckedChanged += new System.EventHandler(this.SoftwareRadioButton_CheckedChanged);
			// 
			// m_oSoftActGroupBox
			// 
			resources.ApplyResources(this.m_oSoftActGroupBox, "m_oSoftActGroupBox");
			this.m_oSoftActGroupBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_oSoftActGroupBox.Controls.Add(this.m_oActCodeVersionTextBox);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oActCodeVersionLabel);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oMachineIDTextBox);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oMachineIDLabel);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oProductCodeTextBox);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oProductCodeLabel);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oSerialNumberTextBox);
			this.m_oSoftActGroupBox.Controls.Add(this.m_oSerialNumberLabel);
			this.m_oSoftActGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_oSoftActGroupBox.Name = "m_oSoftActGroupBox";
			this.m_oSoftActGroupBox.TabStop = false;
			// 
			// m_oActCodeVersionTextBox
			// 
			this.m_oActCodeVersionTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.m_oActCodeVersionTextBox, "m_oActCodeVersionTextBox");
			this.m_oActCodeVersionTextBox.Name = "m_oActCodeVersionTextBox";
			this.m_oActCodeVersionTextBox.ReadOnly = true;
			// 
			// m_oActCodeVersionLabel
			// 
			resources.ApplyResources(this.m_oActCodeVersionLabel, "m_oActCodeVersionLabel");
			this.m_oActCodeVersionLabel.Name = "m_oActCodeVersionLabel";
			// 
			// m_oMachineIDTextBox
			// 
			resources.ApplyResources(this.m_oMachineIDTextBox, "m_oMachineIDTextBox");
			this.m_oMachineIDTextBox.Name = "m_oMachineIDTextBox";
			this.m_oMachineIDTextBox.ReadOnly = true;
			// 
			// m_oMachineIDLabel
			// 
			resources.ApplyResources(this.m_oMachineIDLabel, "m_oMachineIDLabel");
			this.m_oMachineIDLabel.Name = "m_oMachineIDLabel";
			// 
			// m_oProductCodeTextBox
			// 
			this.m_oProductCodeTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.m_oProductCodeTextBox, "m_oProductCodeTextBox");
			this.m_oProductCodeTextBox.Name = "m_oProductCodeTextBox";
			this.m_oProductCodeTextBox.TextChanged += new System.EventHandler(this.ProductCodeTextBox_TextChanged);
			this.m_oProductCodeTextBox.Leave += new System.EventHandler(this.m_oProductCodeTextBox_Leave);
			// 
			// m_oProductCodeLabel
			// 
			resources.ApplyResources(this.m_oProductCodeLabel, "m_oProductCodeLabel");
			this.m_oProductCodeLabel.Name = "m_oProductCodeLabel";
			// 
			// m_oSerialNumberTextBox
			// 
			this.m_oSerialNumberTextBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.m_oSerialNumberTextBox, "m_oSerialNumberTextBox");
			this.m_oSerialNumberTextBox.Name = "m_oSerialNumberTextBox";
			this.m_oSerialNumberTextBox.TextChanged += new System.EventHandler(this.SoftwareTextBox_TextChanged);
			this.m_oSerialNumberTextBox.Leave += new System.EventHandler(this.m_oSerialNumberTextBox_Leave);
			// 
			// m_oSerialNumberLabel
			// 
			resources.ApplyResources(this.m_oSerialNumberLabel, "m_oSerialNumberLabel");
			this.m_oSerialNumberLabel.Name = "m_oSerialNumberLabel";
			// 
			// m_oSoftwareLabel
			// 
			this.m_oSoftwareLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_oSoftwareLabel, "m_oSoftwareLabel");
			this.m_oSoftwareLabel.Name = "m_oSoftwareLabel";
			// 
			// m_oHardActGroupBox
			// 
			resources.ApplyResources(this.m_oHardActGroupBox, "m_oHardActGroupBox");
			this.m_oHardActGroupBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this.m_oHardActGroupBox.Controls.Add(this.m_oHardwarePINTextBox);
			this.m_oHardActGroupBox.Controls.Add(this.m_oHardwareLabel);
			this.m_oHardActGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_oHardActGroupBox.Name = "m_oHardActGroupBox";
			this.m_oHardActGroupBox.TabStop = false;
			// 
			// m_oHardwarePINTextBox
			// 
			resources.ApplyResources(this.m_oHardwarePINTextBox, "m_oHardwarePINTextBox");
			this.m_oHardwarePINTextBox.Name = "m_oHardwarePINTextBox";
			this.m_oHardwarePINTextBox.ReadOnly = true;
			// 
			// m_oHardwareLabel
			// 
			resources.ApplyResources(this.m_oHardwareLabel, "m_oHardwareLabel");
			this.m_oHardwareLabel.Name = "m_oHardwareLabel";
			// 
			// m_oHardwareRadioButton
			// 
			resources.ApplyResources(this.m_oHardwareRadioButton, "m_oHardwareRadioButton");
			this.m_oHardwareRadioButton.Name = "m_oHardwareRadioButton";
			this.m_oHardwareRadioButton.CheckedChanged += new System.EventHandler(this.m_oHardwareRadioButton_CheckedChanged);
			// 
			// ActivateForm
			// 
			this.AcceptButton = this.m_oOKButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.m_oCancelButton;
			this.Controls.Add(this.m_oSoftwareLabel);
			this.Controls.Add(this.m_oSoftActGroupBox);
			this.Controls.Add(this.m_oSoftwareRadioButton);
			this.Controls.Add(this.m_oHardActGroupBox);
			this.Controls.Add(this.m_oHardwareRadioButton);
			this.Controls.Add(this.m_oManualButton);
			this.Controls.Add(this.m_oCancelButton);
			this.Controls.Add(this.m_oHelpButton);
			this.Controls.Add(this.m_oOKButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivateForm";
			this.ShowInTaskbar = false;
			this.HelpRequested += new HelpEventHandler(this.ActivateForm_HelpRequested);
			this.m_oSoftActGroupBox.ResumeLayout(false);
			this.m_oSoftActGroupBox.PerformLayout();
			this.m_oHardActGroupBox.ResumeLayout(false);
			this.m_oHardActGroupBox.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Returns true only when m_oSALicenseConn.Activate completes without throwing; every
		/// failure path returns false after logging, reporting, or both. The wait cursor is set
		/// here, and the saved cursor is restored in finally on every path.
		/// </summary>
		public bool AutoActivate (bool bSilent, string strSerialNumber, string strProductCode, bool bIsHardware)
		{
			Cursor oSavedCursor = Cursor.Current;
			this.Cursor = Cursors.WaitCursor;

			try
			{
				// Software requests with no cached machine ID stop here, only logging
				// SA_LIC_ERROR_SERVER_NO_MACHINE_ID whatever bSilent is. Hardware requests pass an
				// empty product code and skip this check.
				if ((strSerialNumber.Length > 0) && (strProductCode.Length > 0) && (m_oServerState.MachineIDs.Length == 0))
				{
					int hresult = (int) SALicErrorCodes.SA_LIC_ERROR_SERVER_NO_MACHINE_ID;
					string caption = LicenseUtilityForm.GetExceptionText(hresult);
					LicenseUtilityForm.LogStatusToLogFile(hresult, caption);
					return false;
				}

				//	Multiple machineids may be found due to duplicate NIC addresses
				string actCode = string.Empty;
				Exception activationCodeGenerationException = null;
				System.Version version = new System.Version(m_oActCodeVersionTextBox.Text);
				// Each request is made with 3 retries and a TimeBetweenRetries of 1000.
				SALicAutoActivator actObj = new SALicAutoActivator()
				{
					Retries = 3,
					TimeBetweenRetries = 1000
				};
				// The first success wins and earlier errors are dropped. With IDs {A, B}, if A
				// throws and B returns a code, B's code is used; if every ID throws, the last
				// exception is kept.
				foreach (string machineid in m_oServerState.MachineIDs)
				{
					try
					{
						actCode = actObj.RequestActivationCode2(strSerialNumber, strProductCode, machineid, bIsHardware, version);
						break;
					}
					catch (Exception ex)
					{
						activationCodeGenerationException = ex;
					}
				}

				// Only the last exception is rethrown, and only when no code was obtained. With no
				// machine IDs the loop never runs, so Activate is called with an empty code.
				if ((actCode == string.Empty) && (activationCodeGenerationException != null))
				{
					throw activationCodeGenerationException;
				}

				m_oSALicenseConn.Retry = false;
				m_oSALicenseConn.Activate(actCode);

				return true;
			}
			catch (SALicClientException ep)
			{
				// Client exceptions keep their own error code and are logged to file in silent
				// mode before being handled. This catch must stay ahead of the general one, which
				// maps anything else to SA_LIC_ERROR_CLIENT.
				string caption = this.Name + Strings.GET_ACTIVATION_CODE;

				if (bSilent)
				{
					LicenseUtilityForm.LogStatusToLogFile(ep.Error, ep.Message);
				}

				HandleActivationException(caption, (SALicErrorCodes)ep.Error, ep, bSilent);

				return false;
			}
			catch (Exception ex)
			{
				string caption = this.Name + Strings.GET_ACTIVATION_CODE;
				HandleActivationException(caption, SALicErrorCodes.SA_LIC_ERROR_CLIENT, ex, bSilent);
				return false;
			}
			finally
			{
				this.Cursor = oSavedCursor;
			}
		}

		/// <summary>
		/// Software mode passes the serial number, product code and machine ID; hardware mode
		/// passes only the PIN, as the serial number. An OK result from the manual dialog closes
		/// this one with OK, and any other result refreshes the PIN and control state.
		/// </summary>
		private void m_oManualButton_Click (object sender, EventArgs e)
		{
			try
			{
				bool bIsSoftware = false;
				string strSerialNumber = string.Empty;
				string strProductCode = string.Empty;
				string strMachineID = string.Empty;

				if (m_oSoftwareRadioButton.Checked)
				{
					bIsSoftware = true;
					strSerialNumber = m_oSerialNumberTextBox.Text;
					strProductCode = m_oProductCodeTextBox.Text;
					strMachineID = m_oMachineIDTextBox.Text;
				}
				else
				{
					strSerialNumber = m_oHardwarePINTextBox.Text;
				}

				ManualActivationForm oForm = new ManualActivationForm(m_oSALicenseConn, bIsSoftware, strSerialNumber, strProductCode, strMachineID);

				if (oForm.ShowDialog(this) == DialogResult.OK)
				{
					oForm.Dispose();

					// Make sure we close the form sending an
					// legal message to the CALLING process
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					SetDefaultHardActState();
					oForm.Dispose();
				}
			}
			catch (Exception ex)
			{
				HandleActivationException(Strings.MANUAL_ACTIVATION,
					SALicErrorCodes.SA_LIC_ERROR_FUNCTION_GUI, ex, false);
			}
		}

		/// <summary>
		/// Hardware mode sends the PIN as the serial number, with an empty product code and
		/// bIsHardware true.
		/// </summary>
		private void m_oOKButton_Click (object sender, EventArgs e)
		{
			try
			{
				bool bSilentMode = false;
				string strSerialNumber = string.Empty;
				string strProductCode = string.Empty;

				if (m_oSoftwareRadioButton.Checked)
				{
					strSerialNumber = m_oSerialNumberTextBox.Text;
					strProductCode = m_oProductCodeTextBox.Text;
				}
				else
				{
					strSerialNumber = m_oHardwarePINTextBox.Text;
					strProductCode = string.Empty;
				}

				if (AutoActivate(bSilentMode, strSerialNumber, strProductCode, !m_oSoftwareRadioButton.Checked))
				{
					DialogResult = DialogResult.OK;
					Close();
				}

				// Runs after either outcome, including after a successful Close, re-reading the
				// PIN and re-applying the control states.
				SetDefaultHardActState();
			}
			catch (Exception caught)
			{
				HandleActivationException(Strings.MANUAL_ACTIVATION, SALicErrorCodes.SA_LIC_ERROR_FUNCTION_GUI, caught, false);
			}
		}

		/// <summary>
		/// When no PIN exists, the box shows the NO_HARDPIN resource text. The false flag keeps OK
		/// disabled in hardware mode, so OK never sends that text. SetMenuStates(true) may then
		/// move focus to Manual.
		/// </summary>
		private void SetDefaultHardActState ()
		{
			string strHardPIN = GetHardwarePIN();

			if (strHardPIN.Length == 0)
			{
				m_oHardwarePINTextBox.Text = LicenseUtilityRes.LoadString("NO_HARDPIN");
				m_bHardActAvailable = false;
			}
			else
			{
				m_oHardwarePINTextBox.Text = strHardPIN;
				m_bHardActAvailable = true;
			}

			SetMenuStates(true);
		}

		/// <summary>
		/// Uses RealDisplayProductSerialNumber, falling back to DisplayProductSerialNumber only
		/// when there is no software license, the real value is empty and LicenseCount &gt; 0. For
		/// example, HasSoftwareLicense false, real "" and LicenseCount 2 yields the display number,
		/// while LicenseCount 0 yields "".
		/// </summary>
		private string GetHardwarePIN ()
		{
			string hardPIN = string.Empty;
			bool bHardLicensePresent = false;

			if (this.m_oServerState.HasSoftwareLicense)
			{
				bHardLicensePresent = true;
			}

			hardPIN = this.m_oServerState.RealDisplayProductSerialNumber;

			// If hard lic NOT present and RealDisplayProdSN is empty
			// and LicCount > 0, this is a modular leaf component, grab DisplayProdSN			
			if (!bHardLicensePresent && (hardPIN.Length == 0) && (this.m_oServerState.LicenseCount > 0))
			{
				hardPIN = this.m_oServerState.DisplayProductSerialNumber;
			}

			return hardPIN;
		}

		private void ActivateForm_HelpRequested (object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
			// Marks the request handled so the help event is not passed on to parent controls.
			hlpevent.Handled = true;
		}

		private void m_oHelpButton_Click (object sender, EventArgs e)
		{
			ShowHelp();
		}

		private void SoftwareRadioButton_CheckedChanged (object sender, EventArgs e)
		{
			SetMenuStates(true);
		}

		private void m_oHardwareRadioButton_CheckedChanged (object sender, EventArgs e)
		{
			SetMenuStates(true);
		}

		private void SoftwareTextBox_TextChanged (object sender, EventArgs e)
		{
			// Passes false so typing never moves focus to the Manual button while OK is disabled.
			SetMenuStates(false);
		}

		private void ProductCodeTextBox_TextChanged(object sender, EventArgs e)
		{
			SetMenuStates(false);
		}

		private void m_oSerialNumberTextBox_Leave (object sender, EventArgs e)
		{
			// Assigning the trimmed text fires TextChanged, so a whitespace-only entry leaves the
			// box empty and OK disabled in software mode.
			m_oSerialNumberTextBox.Text = m_oSerialNumberTextBox.Text.Trim();
		}

		private void m_oProductCodeTextBox_Leave (object sender, EventArgs e)
		{
			m_oProductCodeTextBox.Text = m_oProductCodeTextBox.Text.Trim();
		}

		private void HandleActivationException (string caption, SALicErrorCodes error, Exception caught, bool bSilent)
		{
			// Resets the wait cursor set by AutoActivate before the error is shown; AutoActivate's
			// finally later restores the cursor saved on entry.
			this.Cursor = Cursors.Default;
			LicenseUtilityForm.HandleException(this, caption, error, caught, bSilent);
		}

		/// <summary>
		/// For example, software mode with serial "ABC", product code "" and any machine ID leaves
		/// OK disabled. Hardware mode ignores the text boxes and uses only m_bHardActAvailable.
		/// </summary>
		private void SetMenuStates (bool bProvideInitialFocus)
		{
			//	Set fields to read/write based on the software/hardware radio button
			bool bIsSoftware = m_oSoftwareRadioButton.Checked;

			m_oHardwareLabel.Enabled = !bIsSoftware;
			m_oHardwarePINTextBox.Enabled = !bIsSoftware;
			m_oSerialNumberLabel.Enabled = bIsSoftware;
			m_oProductCodeLabel.Enabled = bIsSoftware;
			m_oMachineIDLabel.Enabled = bIsSoftware;
			m_oSerialNumberTextBox.Enabled = bIsSoftware;
			m_oProductCodeTextBox.Enabled = bIsSoftware;
			m_oMachineIDTextBox.Enabled = bIsSoftware;

			// OK button may be enabled in various condition
			// 1. Hardware activation, and it is available
			// 2. Software activation, all text boxes have text
			// 3. Software activation, serial number and product code boxes have text and
			//    server has a cached machine iD.
			m_oOKButton.Enabled = (!bIsSoftware && m_bHardActAvailable)
				|| (bIsSoftware && m_oSerialNumberTextBox.Text.Length > 0 && m_oProductCodeTextBox.Text.Length > 0 && m_oMachineIDTextBox.Text.Length > 0);

			// Focus goes to Manual only when focus is requested and OK is off, leaving the user
			// the remaining path.
			if (bProvideInitialFocus && !m_oOKButton.Enabled)
			{
				m_oManualButton.Focus();
			}
		}

	}
}
