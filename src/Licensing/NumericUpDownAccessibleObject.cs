/*
 * Supplies accessibility information for a NumericUpDownWithSelect. The name comes from the
 * owner's AccessibleName when one is set, otherwise from a decoded default, and the role falls
 * back to List when the owner leaves it at Default.
 */
using System.Windows.Forms;

using Galtarix.SAL.Common;
using Galtarix.SAL.Client.LicenseUtility;

namespace Galtarix.Licensing
{
	/// <summary>
	/// Accessible object of a NumericUpDownWithSelect: reports its name and role.
	/// </summary>
	class NumericUpDownAccessibleObject: System.Windows.Forms.Control.ControlAccessibleObject
	{

        public NumericUpDownAccessibleObject(NumericUpDownWithSelect owner) : base(owner)
        {
        }


        public override string Name
        {
            get
            {
                string name = LicenseStrings.Decode("");

                // Only a null AccessibleName keeps the decoded default; an empty string still
                // replaces it.
                if (Owner.AccessibleName != null)
                {
                    name = Owner.AccessibleName;
                }

                return name;
            }

            set
            {
                base.Name = value;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                AccessibleRole role = ((NumericUpDownWithSelect)Owner).AccessibleRole;

                // Mapping Default to List means a control with no explicit role is still reported
                // as a list.
                if (role == AccessibleRole.Default)
                {
                    role = AccessibleRole.List;
                }

                return role;
            }
        }
    
    }
}
