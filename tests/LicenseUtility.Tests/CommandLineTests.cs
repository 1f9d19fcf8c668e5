/*
 * Runs the program with command-line switches and checks the exit code it leaves and what it
 * shows. Each case first prepares its own server folder, where it edits the sample server or
 * deletes its file, and then expects a given status. The switch texts and the log path are passed
 * exactly as they stand.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using Galtarix.SAL.Client.LicenseUtility;
using Xunit;

namespace LicenseUtility.Tests
{
	public class CommandLineTests
	{
		private const string SerialNumber = "ᒘᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒦSN-1";
		private const string ProductCode = "ᒘᒹᓛᓘᓍᓞᓌᓝᒬᓘᓍᓎᒦPC-1";

		[Theory]
		[InlineData("", 7002, "ᒘᓊ", SerialNumber, ProductCode)]
		[InlineData("", 7002, "ᒖᓊ", "ᒘᓚ")]
		[InlineData("", 5008, "ᒘᓊ", SerialNumber)]
		[InlineData("", 5007, "ᒘᓊ", ProductCode)]
		[InlineData("no data", 5001, "ᒘᓊ", SerialNumber, ProductCode)]
		[InlineData("no machine ID", 5006, "ᒘᓊ", SerialNumber, ProductCode)]
		[InlineData("bad version", 5004, "ᒘᓊ", SerialNumber, ProductCode)]
		public void UnattendedActivationExitsWithItsStatusAndLogsIt(string server, int status, params string[] args)
		{
			// Depending on the case, the edit removes the machine ID or spoils the activation code
			// version of the sample server, while the other cases leave it as is.
			string folder = Ui.Servers(data =>
			{
				if (server == "no machine ID") data.Elements("machineId").Remove();
				if (server == "bad version") data.SetAttributeValue("activationCodeVersion", "three");
			});
			if (server == "no data")
			{
				File.Delete(Path.Combine(folder, "localhost.xml"));
			}
			string log = Path.Combine(folder, "status.log");
			Assert.Equal(status, Ui.Main(args.Concat(new[] { "ᒘᒵᓘᓐᒯᓒᓕᓎᒦ" + log }).ToArray()));
			// Whatever the status, the log file named by the last switch must hold exactly three
			// lines.
			Assert.Equal(3, File.ReadAllLines(log).Length);
		}

		[Fact]
		public void ActivationWithoutValuesShowsTheDialogAndCancelExits6014()
		{
			// With no licences in the server data, the dialog shows no hardware PIN, and no main
			// window is open while the dialog is up.
			Ui.Servers(data => data.Elements("license").Remove());
			ActivateForm dialog = null;
			int status = Ui.Main(new[] { "ᒘᓊ", "ᒘᓑᓠᓗᓍᒦ12345" },
				() => (dialog = Ui.Open<ActivateForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("No hardware PIN", Ui.Field<TextBox>(dialog, "m_oHardwarePINTextBox").Text);
					Assert.Null(Ui.Open<LicenseUtilityForm>());
					Ui.Click(dialog, "m_oCancelButton");
				}));
			// Cancelling the dialog ends Main with 6014 as its exit code.
			Assert.Equal(6014, status);
		}

		[Fact]
		public void LastUnlockCodeOfTheNamedServerThenTheMainWindow()
		{
			Ui.Servers();
			// The second server gets an unlock code of its own, so the message shows which server
			// was asked.
			Ui.Server("other", data => data.SetAttributeValue("lastUnlockCode", 99));
			LicenseUtilityForm form = null;
			Ui.Main(new[] { "ᒘᓞ", "ᒘᓜ", "other" },
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					Assert.Equal("Last unlock code: 99", Ui.Message());
					Ui.CloseMessage();
				}),
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("Server: other:2424", Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text);
					form.Close();
				}));
		}

		[Fact]
		public void ServerSwitchWithoutValueShowsTheMissingParameterAndExits()
		{
			Ui.Servers();
			Ui.Main(new[] { "ᒘᓜ" },
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					// A switch given without its value stops the run before any main window opens.
					Assert.Equal("The switch ᒘᓜ needs a value.", Ui.Message());
					Assert.Null(Ui.Open<LicenseUtilityForm>());
					Ui.CloseMessage();
				}));
		}
	}
}
