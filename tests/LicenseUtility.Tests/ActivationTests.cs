/*
 * Walks the activation dialogs of the main window against the sample server, one step at a time on
 * the UI timer of Ui.Main. Each test opens the Activate dialog from the menu and goes through it
 * or the manual dialog it opens. It then cancels back out. Later steps use the form variables that
 * earlier wait conditions filled in.
 */
using System.Windows.Forms;
using Galtarix.SAL.Client.LicenseUtility;
using Xunit;

namespace LicenseUtility.Tests
{
	public class ActivationTests
	{
		[Fact]
		public void ActivateDialogShowsTheServerAndEndsInTheRefusal()
		{
			Ui.Servers();
			LicenseUtilityForm form = null;
			ActivateForm dialog = null;
			ManualActivationForm manual = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() => Ui.Click(form, "menuItemActivate")),
				() => (dialog = Ui.Open<ActivateForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("MID-7F3A-21C9", Ui.Field<TextBox>(dialog, "m_oMachineIDTextBox").Text);
					Assert.Equal("3.2", Ui.Field<TextBox>(dialog, "m_oActCodeVersionTextBox").Text);
					Assert.Equal("SN-0004711", Ui.Field<TextBox>(dialog, "m_oHardwarePINTextBox").Text);
					// With the PIN already filled in from the server, choosing hardware disables
					// the serial number box and enables OK.
					Ui.Field<RadioButton>(dialog, "m_oHardwareRadioButton").Checked = true;
					Assert.False(Ui.Field<TextBox>(dialog, "m_oSerialNumberTextBox").Enabled);
					Assert.True(Ui.Field<TextBox>(dialog, "m_oHardwarePINTextBox").Enabled);
					Assert.True(Ui.Field<Button>(dialog, "m_oOKButton").Enabled);
					// Under software, OK is disabled while the serial number and product code are
					// empty, and enabled once both are typed.
					Ui.Field<RadioButton>(dialog, "m_oSoftwareRadioButton").Checked = true;
					Assert.True(Ui.Field<TextBox>(dialog, "m_oSerialNumberTextBox").Enabled);
					Assert.False(Ui.Field<Button>(dialog, "m_oOKButton").Enabled);
					Ui.Field<TextBox>(dialog, "m_oSerialNumberTextBox").Text = "SN-1";
					Ui.Field<TextBox>(dialog, "m_oProductCodeTextBox").Text = "PC-1";
					Assert.True(Ui.Field<Button>(dialog, "m_oOKButton").Enabled);
					Ui.Click(dialog, "m_oOKButton");
				}),
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					Assert.StartsWith("The license server refused the activation.", Ui.Message());
					// The refusal quotes the typed values, but its machine ID is expected to
					// differ from the one the dialog shows.
					Assert.Contains("serial number 'SN-1', product code 'PC-1', machine ID 'MID-0B44-9E10'", Ui.Message());
					Ui.CloseMessage();
					// The refusal leaves the Activate dialog open, and the manual dialog it opens
					// takes over the typed values and the shown machine ID.
					Ui.Click(dialog, "m_oManualButton");
				}),
				() => (manual = Ui.Open<ManualActivationForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("SN-1", Ui.Field<TextBox>(manual, "m_oSerialNumberTextBox").Text);
					Assert.Equal("PC-1", Ui.Field<TextBox>(manual, "m_oProductCodeTextBox").Text);
					Assert.Equal("MID-7F3A-21C9", Ui.Field<TextBox>(manual, "m_oMachineIDTextBox").Text);
					Ui.Click(manual, "m_oCancelButton");
				}),
				() => Ui.Open<ManualActivationForm>() == null,
				Ui.Do(() =>
				{
					Assert.True(dialog.Visible);
					Ui.Click(dialog, "m_oCancelButton");
				}),
				// The main window closes only once the dialog's own loop has ended and disposed it.
				() => dialog.IsDisposed,
				Ui.Do(() => form.Close()));
		}

		[Fact]
		public void ManualActivationSendsTheTypedCode()
		{
			Ui.Servers();
			LicenseUtilityForm form = null;
			ActivateForm dialog = null;
			ManualActivationForm manual = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() => Ui.Click(form, "menuItemActivate")),
				() => (dialog = Ui.Open<ActivateForm>()) != null,
				Ui.Do(() => Ui.Click(dialog, "m_oManualButton")),
				() => (manual = Ui.Open<ManualActivationForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("3.2", Ui.Field<TextBox>(manual, "m_oActCodeVersionTextBox").Text);
					Assert.False(Ui.Field<Button>(manual, "m_oOKButton").Enabled);
					// The code is typed with spaces around it, and the expected message quotes it
					// without them.
					Ui.Field<TextBox>(manual, "m_oActivationCodeTextBox").Text = " ACT-42 ";
					Assert.True(Ui.Field<Button>(manual, "m_oOKButton").Enabled);
					Ui.Click(manual, "m_oOKButton");
				}),
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					Assert.Equal("The activation failed.ᑳᑳThe license server refused the activation code 'ACT-42'.", Ui.Message());
					Ui.CloseMessage();
				}),
				() => Ui.Message() == null,
				Ui.Do(() =>
				{
					// The failure leaves the manual dialog open for another try. It is cancelled,
					// and the next step waits for it to close before cancelling the Activate
					// dialog.
					Assert.True(manual.Visible);
					Ui.Click(manual, "m_oCancelButton");
				}),
				() => Ui.Open<ManualActivationForm>() == null,
				Ui.Do(() => Ui.Click(dialog, "m_oCancelButton")),
				// The main window closes only once the dialog's own loop has ended and disposed it.
				() => dialog.IsDisposed,
				Ui.Do(() => form.Close()));
		}
	}
}
