/*
 * Wraps the utility's string resources so each lookup is passed through
 * ProductBranding.ApplyBranding before it is returned. Instance lookups go through the
 * SAResourceManager base built on LicenseUtilityResource, while static LoadString reads
 * LicenseUtilityResource.ResourceManager directly with its Culture. It also holds registry names
 * and forwards error logging to SAEventLogger.
 */
using System.Resources;
using System.Windows.Forms;

using Galtarix.SAL.Common;

namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// The utility's string resources, branded on lookup.
	/// </summary>
	public class LicenseUtilityRes: SAResourceManager
	{

        public LicenseUtilityRes(): base(typeof(LicenseUtilityResource))
		{
		}

        public const string cm_strAppRegistryKey = @"SOFTWARE\Galtarix\SALicUtility";
        public const string cm_strAppRefreshRate = "RefreshRate";


        //Using symbols for better language support
        static public string LicenseUtility
        {
            get
            {
                // The resource key is decoded first and then resolved through LoadString, so the
                // returned text is already branded.
                return LoadString(Galtarix.Licensing.LicenseStrings.Decode("ᒹᓛᓘᓍᓞᓌᓝᒷᓊᓖᓎ"));
            }
        }


		//Error logging.
        public static void LogError(int nErr, int nInnerErr, string strSourceFile, string strErrorMessage, string strDetails, string strCallStack)
        {
            SAEventLogger.LogError(nErr, nInnerErr, strSourceFile, strErrorMessage, strDetails, strCallStack); 
        }


        /// <summary>
        /// Branding is applied to the base result, so every string fetched through an instance gets
        /// it.
        /// </summary>
        public override string GetString(string name)
        {
            return Galtarix.Licensing.ProductBranding.ApplyBranding(base.GetString(name));
        }

        public static string LoadString(string str) 
        {
            return Galtarix.Licensing.ProductBranding.ApplyBranding(LicenseUtilityResource.ResourceManager.GetString(str, LicenseUtilityResource.Culture));
        }
    }
}
