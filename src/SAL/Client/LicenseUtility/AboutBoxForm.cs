using Galtarix.Licensing;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Galtarix.SAL.Client.LicenseUtility
{
    /// <summary>
    /// Dialog control definitions for a LicenseUtility About Box.
    /// </summary>
    public class AboutBoxForm : LicenseForm
    {
        private Button okButton;
        private Label productNameLabel;
        private Label versionLabel;
        private Label copyrightLabel;
        private PictureBox logoPictureBox;
        private System.ComponentModel.Container components;

        public AboutBoxForm()
        {
            this.InitializeComponent();
            FileVersionInfo exeFileInfo = GetEntryAssemblyVersionInfo();
            // The resource-loaded label text serves as a format string that receives the product
            // version.
            this.versionLabel.Text = string.Format(this.versionLabel.Text, exeFileInfo.ProductVersion);
            this.copyrightLabel.Text = exeFileInfo.LegalCopyright;
            this.ReplaceProductTokens();

            // The designer logo's size sets the requested size, so the resources must supply an
            // image; without a branded logo the designer image stays.
            Image appLogo = ProductBranding.GetLogo(this.logoPictureBox.Image.Width, this.logoPictureBox.Image.Height);
            if (appLogo != null)
            {
                this.logoPictureBox.Image = appLogo;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutBoxForm));
            this.okButton = new System.Windows.Forms.Button();
            this.productNameLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.copyrightLabel = new System.Windows.Forms.Label();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.okButton, LicenseStrings.ᐁ("ᓌᓖᓍᒸᒴ"));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = LicenseStrings.ᐁ("ᓌᓖᓍᒸᒴ");
            resources.ApplyResources(this.productNameLabel, LicenseStrings.ᐁ("ᓕᓋᓕᒹᓛᓘᓍᓞᓌᓝ"));
            this.productNameLabel.Name = LicenseStrings.ᐁ("ᓕᓋᓕᒹᓛᓘᓍᓞᓌᓝ");
            resources.ApplyResources(this.versionLabel, LicenseStrings.ᐁ("ᓕᓋᓕᒿᓎᓛᓜᓒᓘᓗ"));
            this.versionLabel.Name = LicenseStrings.ᐁ("ᓕᓋᓕᒿᓎᓛᓜᓒᓘᓗ");
            resources.ApplyResources(this.copyrightLabel, LicenseStrings.ᐁ("ᓕᓋᓕᒬᓘᓙᓢᓛᓒᓐᓑᓝ"));
            this.copyrightLabel.Name = LicenseStrings.ᐁ("ᓕᓋᓕᒬᓘᓙᓢᓛᓒᓐᓑᓝ");
            this.logoPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.logoPictureBox, LicenseStrings.ᐁ("ᓌᓝᓕᒹᓒᓌᓝᓞᓛᓎᒫᓘᓡ"));
            this.logoPictureBox.Name = LicenseStrings.ᐁ("ᓌᓝᓕᒹᓒᓌᓝᓞᓛᓎᒫᓘᓡ");
            this.logoPictureBox.TabStop = false;
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, LicenseStrings.ᐁ("ᒍᓝᓑᓒᓜ"));
            this.CancelButton = this.okButton;
            this.Controls.Add(this.logoPictureBox);
            this.Controls.Add(this.copyrightLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.productNameLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = LicenseStrings.ᐁ("ᒪᓋᓘᓞᓝᒫᓘᓡᒯᓘᓛᓖ");
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AboutBoxForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private static FileVersionInfo GetEntryAssemblyVersionInfo()
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
        }

        private void AboutBoxForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// A non-empty value makes ShowHelp retry this file in the help folder when opening the
        /// current help file throws.
        /// </summary>
        protected override string OldHelpResourceName
        {
            get { return LicenseStrings.ᐁ("ᓔᓌᓈᓕᓒᓌᓎᓗᓜᓎᓞᓝᓒᓕᓒᓝᓢᒘᓌᓈᓊᓋᓘᓞᓝᓈᓕᓒᓌᓎᓗᓜᓎᓈᓞᓝᓒᓕᓒᓝᓢᓈᓠᓒᓗᓍᓘᓠᒗᓑᓝᓖᓕ"); }
        }

        protected override string HelpResourceName
        {
            get { return LicenseStrings.ᐁ("ᒼᒪᒵᒘᓌᓈᓊᓋᓘᓞᓝᓈᓕᓒᓌᓎᓗᓜᓎᓈᓞᓝᓒᓕᓒᓝᓢᓈᓠᓒᓗᓍᓘᓠᒗᓑᓝᓖᓕ"); }
        }
    }
}
