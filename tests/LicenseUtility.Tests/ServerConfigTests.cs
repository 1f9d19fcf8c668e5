/*
 * Checks how the server configuration dialog chooses the license server, both from the menu of a
 * running window and from a switch given alone. In the first test the second server, "other",
 * carries a renamed first licence, so the lists show which server answered. A name with no data
 * file tests the failing case.
 */
using System.Linq;
using System.Windows.Forms;
using Galtarix.SAL.Client.LicenseUtility;
using Xunit;

namespace LicenseUtility.Tests
{
	public class ServerConfigTests
	{
		[Fact]
		public void FileMenuSwitchesTheWindowToTheSavedServer()
		{
			Ui.Servers();
			Ui.Server("other", data =>
			{
				// A boot GUID of its own and a renamed first licence set this server apart from
				// localhost.
				data.SetAttributeValue("bootGuid", "other");
				data.Elements("license").First().SetAttributeValue("name", "Sheets");
			});
			LicenseUtilityForm form = null;
			ServerConfigForm dialog = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() => Ui.Click(form, "menuItemServerConfig")),
				() => (dialog = Ui.Open<ServerConfigForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("localhost", Ui.Field<TextBox>(dialog, "m_oServerTextBox").Text);
					Ui.Field<TextBox>(dialog, "m_oServerTextBox").Text = "other";
					Ui.Click(dialog, "m_oOKButton");
				}),
				() => Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text == "Server: other:2424",
				Ui.Do(() =>
				{
					Assert.Contains(Ui.Rows(form, "volumeListView"), r => r.StartsWith("Sheets (monthly)"));
					Ui.Click(form, "menuItemServerConfig");
				}),
				() => (dialog = Ui.Open<ServerConfigForm>()) != null,
				Ui.Do(() =>
				{
					// A server with no data file fails to connect, and the window then shows no
					// server rather than keeping the previous one.
					Ui.Field<TextBox>(dialog, "m_oServerTextBox").Text = "missing";
					Ui.Click(dialog, "m_oOKButton");
				}),
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					Assert.Contains("Cannot connect to the license server missing.", Ui.Message());
					Ui.CloseMessage();
				}),
				() => Ui.Listed() != null,
				Ui.Do(() =>
				{
					Assert.Equal("No license server", Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text);
					form.Close();
				}));
		}

		[Fact]
		public void ConfigSwitchAloneSavesTheServerForTheNextStart()
		{
			Ui.Servers();
			Ui.Server("other", data => { });
			ServerConfigForm dialog = null;
			// With this switch alone only the dialog opens. A blank name is refused with a
			// message, and the dialog stays open.
			Ui.Main(new[] { "ᒖᓌᓘᓗᓏᓒᓐ" },
				() => (dialog = Ui.Open<ServerConfigForm>()) != null,
				Ui.Do(() =>
				{
					Assert.Null(Ui.Open<LicenseUtilityForm>());
					Ui.Field<TextBox>(dialog, "m_oServerTextBox").Text = " ";
					Ui.Click(dialog, "m_oOKButton");
				}),
				() => Ui.Message() == "Enter the name of the license server.",
				Ui.Do(Ui.CloseMessage),
				() => Ui.Message() == null,
				Ui.Do(() =>
				{
					Assert.True(dialog.Visible);
					Ui.Field<TextBox>(dialog, "m_oServerTextBox").Text = "other";
					Ui.Click(dialog, "m_oOKButton");
				}));
			// A second run without switches connects to the server the dialog saved.
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("Server: other:2424", Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text);
					form.Close();
				}));
		}
	}
}
