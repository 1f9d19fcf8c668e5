using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Galtarix.Licensing;

namespace Galtarix.SAL.Client
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class LicenseUtilityResource
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal LicenseUtilityResource()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager(LicenseStrings.ᐁ("ᒴᓘᓏᓊᓡᒗᒼᒪᒵᒗᒬᓕᓒᓎᓗᓝᒗᒵᓒᓌᓎᓗᓜᓎᒾᓝᓒᓕᓒᓝᓢᒻᓎᓜᓘᓞᓛᓌᓎ"), typeof(LicenseUtilityResource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string ResourceString01 => ResourceManager.GetString(LicenseStrings.ᐁ("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒼᓞᓌᓌᓎᓎᓍᓎᓍ"), resourceCulture);

        internal static string ResourceString02
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString03
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒫᓊᓌᓔᓞᓙᓀᓒᓝᓑᓘᓞᓝᒹᓛᓒᓖᓊᓛᓢ"), resourceCulture);
            }
        }

        internal static string ResourceString04
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒬᓘᓗᓏᓒᓐᓞᓛᓎᒪᓝᒵᓎᓊᓜᓝᒸᓗᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString05
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒬᓘᓗᓝᓊᓌᓝᒼᓎᓛᓟᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString06
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒯᓘᓛᒱᓎᓕᓙᒹᓛᓎᓜᓜᒯᒚ"), resourceCulture);
            }
        }

        internal static string ResourceString07
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒱᓎᓕᓙᒯᓒᓕᓎᒷᓘᓝᒯᓘᓞᓗᓍ"), resourceCulture);
            }
        }

        internal static string ResourceString08
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒱᓎᓕᓙᒻᓘᓘᓝᒭᓒᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString09
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒙ"), resourceCulture);
            }
        }

        internal static string ResourceString10
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒚ"), resourceCulture);
            }
        }

        internal static string ResourceString11
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒛ"), resourceCulture);
            }
        }

        internal static string ResourceString12
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒜ"), resourceCulture);
            }
        }

        internal static string ResourceString13
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒝ"), resourceCulture);
            }
        }

        internal static string ResourceString14
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒞ"), resourceCulture);
            }
        }

        internal static string ResourceString15
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒟ"), resourceCulture);
            }
        }

        internal static string ResourceString16
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒠ"), resourceCulture);
            }
        }

        internal static string ResourceString17
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒡ"), resourceCulture);
            }
        }

        internal static string ResourceString18
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒲᒭᒼᓈᒞᒙᒙᒢ"), resourceCulture);
            }
        }

        internal static string ResourceString19
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒴᓘᓏᓊᓡᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString20
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒵᓎᓐᓊᓌᓢᒪᓌᒬᓘᓗᓏᓒᓐᓁᓖᓕᓀᓊᓛᓗᓒᓗᓐ"), resourceCulture);
            }
        }

        internal static string ResourceString21
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒶᓒᓜᓜᓒᓗᓐᒹᓊᓛᓊᓖᓎᓝᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString22
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒷᓘᒪᓌᓝᓒᓟᓎᒼᓎᓛᓟᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString23
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒷᓘᒱᓊᓛᓍᓠᓊᓛᓎᒴᓎᓢ"), resourceCulture);
            }
        }

        internal static string ResourceString24
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒷᓘᒵᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓒᓌᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString25
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒷᓘᓗᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString26
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒸᓗᓎᒽᓒᓖᓎᒾᓜᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString27
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒹᓎᓛᓒᓘᓍᒶᓘᓗᓝᓑᓕᓢ"), resourceCulture);
            }
        }

        internal static string ResourceString28
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒹᓎᓛᓒᓘᓍᒾᓗᓔᓗᓘᓠᓗ"), resourceCulture);
            }
        }

        internal static string ResourceString29
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒹᓎᓛᓒᓘᓍᓂᓎᓊᓛᓕᓢ"), resourceCulture);
            }
        }

        internal static string ResourceString30
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒹᓛᓘᓍᓞᓌᓝᒷᓊᓖᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString31
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒻᓊᓝᓎᒮᓛᓛ"), resourceCulture);
            }
        }

        internal static string StationTypeExplicitDisconnect
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒻᓎᓖᓘᓝᓎᒼᓒᓝᓎ"), resourceCulture);
            }
        }

        internal static string StationTypeInvalidLicense
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒼᓎᓛᓟᓎᓛ"), resourceCulture);
            }
        }

        internal static string ResourceString34
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒽᓎᓛᓖ"), resourceCulture);
            }
        }

        internal static string ResourceString35
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒽᓑᓎᒵᓊᓜᓝᒾᓗᓕᓘᓌᓔᒬᓘᓍᓎ"), resourceCulture);
            }
        }

        internal static string ResourceString36
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᒾᓗᓕᓒᓖᓒᓝᓎᓍ"), resourceCulture);
            }
        }

        internal static string StationTypeValidLicense
        {
            get
            {
                return ResourceManager.GetString(LicenseStrings.ᐁ("ᓀᓘᓛᓔᓜᓝᓊᓝᓒᓘᓗ"), resourceCulture);
            }
        }
    }
}
