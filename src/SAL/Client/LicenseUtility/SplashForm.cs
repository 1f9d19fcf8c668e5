/*
 * A borderless, centred splash whose label starts as ProductBranding.ProductToken; the constructor
 * calls ReplaceProductTokens after building it. ShowSplash hooks the owner's Shown event before
 * showing the splash, so the splash closes itself the first time the owner appears.
 */
#region Using

using System;
using System.Windows.Forms;

#endregion

namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// Borderless window with the product name, shown over the main window while it loads.
	/// </summary>
	public class SplashForm : LicenseForm
	{
		#region Form Elements

		private System.Windows.Forms.Label m_oProductLabel;

		#endregion

		public SplashForm()
		{
			InitializeComponent();
			ReplaceProductTokens();
		}

		private void InitializeComponent()
		{
			this.m_oProductLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_oProductLabel
			// 
			this.m_oProductLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_oProductLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
			this.m_oProductLabel.Name = "m_oProductLabel";
			this.m_oProductLabel.Text = Galtarix.Licensing.ProductBranding.ProductToken;
			this.m_oProductLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SplashForm
			// 
			this.ClientSize = new System.Drawing.Size(360, 120);
			this.Controls.Add(this.m_oProductLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows the splash over the owner until the owner is shown.
		/// </summary>
		public void ShowSplash(Form oOwner)
		{
			oOwner.Shown += new EventHandler(this.Owner_Shown);
			Show(oOwner);
			// Refresh paints the splash at once instead of waiting for the message loop to handle
			// the paint.
			Refresh();
		}

		private void Owner_Shown(object sender, EventArgs e)
		{
			((Form)sender).Shown -= new EventHandler(this.Owner_Shown);
			Close();
		}
	}
}
