using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Galtarix.Licensing;
using Galtarix.SAL.Client.LicenseUtility;

namespace Galtarix.SAL.Client
{
    /// <summary>
    /// Extends Windows form to add Galtarix help and product token replacement.
    /// </summary>
    public partial class LicenseForm : Form
    {

        /// <summary>
        /// Replaces tokens for Galtarix Licensing branded .NET customer applications using
        /// Galtarix Licensing Library.
        /// </summary>
        protected void ReplaceProductTokens()
        {
            Text = ProductBranding.ApplyBranding(this.Text);
            if (ProductBranding.GetIcon() != null)
            {
                this.Icon = ProductBranding.GetIcon();
            }

            this.ReplaceTokensInControls(this.Controls);
        }

        /// <summary>
        /// Walks the control tree depth first, so tokens in nested panels and group boxes are
        /// replaced too.
        /// </summary>
        internal void ReplaceTokensInControls(Control.ControlCollection controls)
        {
            if (controls != null)
            {
                foreach (Control subControl in controls)
                {
                    subControl.Text = ProductBranding.ApplyBranding(subControl.Text);
                    ReplaceTokensInControls(subControl.Controls);
                }
            }
        }

        /// <summary>
        /// Returns the old IDH help file name if it is different from current file.
        /// Elsewise returns an empty string.
        /// </summary>
        protected virtual string OldHelpResourceName { get { return ""; } }

        /// <summary>
        /// Returns the help file name of the current dialog.
        /// </summary>
        protected virtual string HelpResourceName { get { return ""; } }

        /// <summary>
        /// Shows the current dialog's help topic if it is available, otherwise
        /// shows the main topic of current culture.
        /// </summary>
        protected void ShowHelp()
        {
            // The help path is built from the two-letter UI language, and that first path is kept
            // in indexHelpFile so the error message shows the localized location the user
            // expected.
            string helpFile = getCurrentCultureHelpFile(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

            // for new hosted help: default to en path if does not exist
            string indexHelpFile = helpFile;
            // Each fallback runs only when the file before it is missing: the localized copy, then
            // the English copy, then the copy with no language segment.
            if (!File.Exists(helpFile))
            {
                helpFile = getCurrentCultureHelpFile(LicenseStrings.ᐁ("ᓎᓗ"));
            }
            // for all other file locations: default to help folder
            if (!File.Exists(helpFile))
            {
                helpFile = getHelpFileInHelpFolder();
            }

            // File.Exists can still pass for a file that Help.ShowHelp cannot open, so a failure
            // here falls through to the older help file and then to a message.
            try
            {
                Help.ShowHelp(Form.ActiveForm, helpFile);
            }
            catch
            {
                // The base class returns an empty name, so only subclasses that override
                // OldHelpResourceName get the second attempt.
                if (!string.IsNullOrEmpty(OldHelpResourceName))
                {
                    string oldHelpFile = getHelpFileInHelpFolder(OldHelpResourceName);
                    try
                    {
                        Help.ShowHelp(Form.ActiveForm, oldHelpFile);
                        // Returning here skips the error message once the older file has opened.
                        return;
                    }
                    catch
                    { }
                }
                MessageBox.Show(string.Format(LicenseUtilityRes.LoadString(LicenseStrings.ᐁ("ᒱᓎᓕᓙᒯᓒᓕᓎᒷᓘᓝᒯᓘᓞᓗᓍ")), indexHelpFile));
            }
        }

        /// <summary>
        /// Get help file path in the dll's location
        /// </summary>
        private string getHelpFile(string helpFileName)
        {
            // CodeBase is a URI, so its path is unescaped before taking the directory; otherwise
            // characters such as spaces would stay percent-encoded.
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            return Path.Combine(Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)), helpFileName);
        }

        /// <summary>
        /// Get old help file path in the help folder beside the dll.
        /// </summary>
        private string getHelpFileInHelpFolder(string helpFileName)
        {
            string helpFileFullName = string.Format(LicenseStrings.ᐁ("ᓤᒙᓦᓤᒚᓦ"), LicenseUtilityRes.LoadString(LicenseStrings.ᐁ("ᒱᓎᓕᓙᒻᓘᓘᓝᒭᓒᓛ")), helpFileName);
            return getHelpFile(helpFileFullName);
        }

        /// <summary>
        /// Get the current dialog's localized help file path.
        /// Two letter ISO code is used to build the file path.
        /// </summary>
        private string getCurrentCultureHelpFile(string isoLang)
        {
            string helpFileName = string.Format(LicenseStrings.ᐁ("ᓤᒙᓦᓤᒚᓦᓤᒛᓦᓤᒜᓦ"),
                LicenseUtilityRes.LoadString(LicenseStrings.ᐁ("ᒱᓎᓕᓙᒻᓘᓘᓝᒭᓒᓛ")),
                isoLang,
                string.IsNullOrEmpty(isoLang) ? string.Empty : LicenseStrings.ᐁ("ᒘ"),
                HelpResourceName);
            return getHelpFile(helpFileName);
        }

        /// <summary>
        /// no culture info, means: get the help file with current dialog not localized.
        /// </summary>
        private string getHelpFileInHelpFolder()
        {
            // An empty language code selects the help file that sits directly in the help folder.
            return getCurrentCultureHelpFile("");
        }
    }
}
