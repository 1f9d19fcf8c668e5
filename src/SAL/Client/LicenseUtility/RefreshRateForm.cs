/*
 * A dialog with one up-down whose value Rate reads and writes directly, so a caller sets Rate
 * before showing the dialog and reads it after OK. The up-down keeps two decimals, steps by 0.5
 * and spans 0 to 60.
 */
namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// Edits the refresh rate of the main window in minutes; 0 turns automatic refresh off.
	/// </summary>
	public class RefreshRateForm : LicenseForm
	{
		#region Form Elements

		private System.Windows.Forms.Label m_oRateLabel;
		private Galtarix.Licensing.NumericUpDownWithSelect m_oRateUpDown;
		private System.Windows.Forms.Button m_oOKButton;
		private System.Windows.Forms.Button m_oCancelButton;

		#endregion

		public RefreshRateForm()
		{
			InitializeComponent();
			ReplaceProductTokens();
		}

		/// <summary>
		/// The refresh rate in minutes.
		/// </summary>
		public decimal Rate
		{
			get { return m_oRateUpDown.Value; }
			// NumericUpDown throws ArgumentOutOfRangeException for a value below 0 or above 60.
			set { m_oRateUpDown.Value = value; }
		}

		private void InitializeComponent()
		{
			this.m_oRateLabel = new System.Windows.Forms.Label();
			this.m_oRateUpDown = new Galtarix.Licensing.NumericUpDownWithSelect();
			this.m_oOKButton = new System.Windows.Forms.Button();
			this.m_oCancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_oRateUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// m_oRateLabel
			// 
			this.m_oRateLabel.Location = new System.Drawing.Point(12, 12);
			this.m_oRateLabel.Name = "m_oRateLabel";
			this.m_oRateLabel.Size = new System.Drawing.Size(260, 20);
			this.m_oRateLabel.TabIndex = 0;
			this.m_oRateLabel.Text = "Refresh every (minutes, 0 = never):";
			// 
			// m_oRateUpDown
			// 
			this.m_oRateUpDown.AccessibleName = "Refresh rate";
			this.m_oRateUpDown.DecimalPlaces = 2;
			this.m_oRateUpDown.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.m_oRateUpDown.Location = new System.Drawing.Point(12, 36);
			this.m_oRateUpDown.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
			this.m_oRateUpDown.Name = "m_oRateUpDown";
			this.m_oRateUpDown.Size = new System.Drawing.Size(80, 20);
			this.m_oRateUpDown.TabIndex = 1;
			// 
			// m_oOKButton
			// 
			this.m_oOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_oOKButton.Location = new System.Drawing.Point(116, 72);
			this.m_oOKButton.Name = "m_oOKButton";
			this.m_oOKButton.Size = new System.Drawing.Size(75, 23);
			this.m_oOKButton.TabIndex = 2;
			this.m_oOKButton.Text = "OK";
			// 
			// m_oCancelButton
			// 
			this.m_oCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_oCancelButton.Location = new System.Drawing.Point(197, 72);
			this.m_oCancelButton.Name = "m_oCancelButton";
			this.m_oCancelButton.Size = new System.Drawing.Size(75, 23);
			this.m_oCancelButton.TabIndex = 3;
			this.m_oCancelButton.Text = "Cancel";
			// 
			// RefreshRateForm
			// 
			this.AcceptButton = this.m_oOKButton;
			this.CancelButton = this.m_oCancelButton;
			this.ClientSize = new System.Drawing.Size(284, 107);
			this.Controls.Add(this.m_oRateLabel);
			this.Controls.Add(this.m_oRateUpDown);
			this.Controls.Add(this.m_oOKButton);
			this.Controls.Add(this.m_oCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RefreshRateForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Refresh Rate";
			((System.ComponentModel.ISupportInitialize)(this.m_oRateUpDown)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
