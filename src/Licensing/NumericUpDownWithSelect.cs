using System;
using System.Windows.Forms;

namespace Galtarix.Licensing
{
	/// <summary>
	/// A NumericUpDown that selects its whole text when it gets the focus.
	/// </summary>
	public class NumericUpDownWithSelect : NumericUpDown
	{
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			Select(0, Text.Length);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new NumericUpDownAccessibleObject(this);
		}
	}
}
