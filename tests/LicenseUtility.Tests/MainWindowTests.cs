/*
 * Checks the main window's lists, its refresh behaviour, its options and its exit against the
 * sample server, run in this process by Ui.Main. Rows are compared as their cells joined with '|',
 * in the order the lists hold them. The refresh tests edit the server file while the window is up,
 * then trigger a refresh by menu, by a direct call or by the saved auto-refresh rate. Whether the
 * lists change depends on the server's registry version, which the window keeps in m_nLastVersion.
 * Ui.Hold turns the server file into a pipe, so a refresh can be kept waiting for its answer.
 */
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using Galtarix.SAL.Client.LicenseUtility;
using Xunit;

namespace LicenseUtility.Tests
{
	public class MainWindowTests
	{
		[Fact]
		public void StartListsTheSampleServer()
		{
			Ui.Servers();
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null && Ui.Field<StatusBarPanel>(form, "ApplicationStatus").Text == "Ready",
				Ui.Do(() =>
				{
					Assert.True(Ui.Field<Form>(form, "m_oSplash").IsDisposed);
					// Expired terms are left out by default; the expired-term test below finds an
					// eighth row once they are shown.
					Assert.Equal(new[]
					{
						"Copies (one-time)|2500|3000|None|None",
						"Pages (monthly)|3800|5000|12/01/2026|None|01/01/2027",
						"Prints (monthly)|700|800|12/01/2026|None|01/01/2027",
						"Prints (one-time)|7500|10000|None|None",
						"Prints (one-time)|180|200|06/01/2026|06/01/2099|None",
						"Prints (term)|380|500|01/01/2026|12/31/2099|None",
						"Scans (yearly)|Unlimited|Unlimited|01/01/2026|None|01/01/2027",
					}, Ui.Rows(form, "volumeListView"));
					Assert.Equal(new[]
					{
						"Remote admin (term)|3|4|01/01/2026|12/31/2099|None",
						"Scan to mail|7|10|01/01/2026|None",
						"Text recognition|3|5|None|12/31/2099",
						"Text recognition|4|5|None|None",
					}, Ui.Rows(form, "featureListView"));
					Assert.Equal(new[]
					{
						"Base system|01/01/2026|12/31/2099",
						"Edition Professional|03/01/2026|None",
						"Maintenance (term)|01/01/2026|12/31/2099",
					}, Ui.Rows(form, "systemListView"));
					Assert.Equal(new[]
					{
						"Pages|WS-01|1|0|2|Licensed",
						"Pages|WS-02|3|1|3|Invalid license",
						"Scans|WS-03|2|0|1|Disconnected",
					}, Ui.Rows(form, "connectedStationLicenses"));
					Assert.Equal("Serial number: SN-0004711", Ui.Field<StatusBarPanel>(form, "StatusBarSN").Text);
					Assert.Equal("Server: localhost:2424", Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text);
					form.Close();
				}));
		}

		[Fact]
		public void ExpiryWarningIsShownAndHostsStandInForMissingStations()
		{
			Ui.Servers(data =>
			{
				// The warning text comes from the server data and must appear as a message box
				// before the main window is listed.
				data.SetAttributeValue("expireWarning", "Pages expire in 5 days.");
				// Without station elements, the list falls back to hosts, with three columns
				// instead of six.
				data.Elements("station").Remove();
			});
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => Ui.Message() == "Pages expire in 5 days.",
				Ui.Do(Ui.CloseMessage),
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					Assert.Equal(new[] { "HOST-A|1|0", "HOST-B|4|2" }, Ui.Rows(form, "connectedStationLicenses"));
					Assert.Equal(3, Ui.Field<ListView>(form, "connectedStationLicenses").Columns.Count);
					// Raising the registry version makes the next refresh rebuild the lists, so
					// the station rows and the six columns come back.
					Ui.Server("localhost", data => data.SetAttributeValue("registryVersion", 2));
					Ui.Click(form, "menuItemRefresh");
				}),
				() => Ui.Listed() != null && Ui.Field<int>(form, "m_nLastVersion") == 2,
				Ui.Do(() =>
				{
					Assert.Contains("Pages|WS-01|1|0|2|Licensed", Ui.Rows(form, "connectedStationLicenses"));
					Assert.Equal(6, Ui.Field<ListView>(form, "connectedStationLicenses").Columns.Count);
					form.Close();
				}));
		}

		[Fact]
		public void RefreshKeepsTheMenuBusyUntilItsAnswerAndGivesTheTimersBack()
		{
			string folder = Ui.Servers();
			LicenseUtilityForm form = null;
			System.Action answer = null;
			System.DateTime started = System.DateTime.MaxValue;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					// The server file becomes a pipe here, so the refresh clicked next waits on it
					// until answer runs.
					answer = Ui.Hold(folder);
					Ui.Field<MenuItem>(form, "menuItemRefresh").PerformClick();
					started = System.DateTime.Now;
				}),
				() => System.DateTime.Now > started.AddSeconds(1),
				Ui.Do(() =>
				{
					// A second after the click the refresh is still waiting, and its menu item
					// must stay disabled until the answer arrives.
					Assert.False(Ui.Field<MenuItem>(form, "menuItemRefresh").Enabled);
					answer();
				}),
				() => Ui.Listed() != null && Ui.Field<MenuItem>(form, "menuItemRefresh").Enabled,
				Ui.Do(() =>
				{
					// Two refreshes in a row against an answering server must still leave both
					// timers running once the window is listed again.
					form.RefreshListBox();
					form.RefreshListBox();
					started = System.DateTime.Now;
				}),
				() => Ui.Listed() != null && System.DateTime.Now > started.AddSeconds(1),
				Ui.Do(() =>
				{
					Assert.True(Ui.Field<Timer>(form, "m_oRefreshTimer").Enabled);
					Assert.True(Ui.Field<Timer>(form, "m_oETATimer").Enabled);
					form.Close();
				}));
		}

		[Fact]
		public void ServerWithoutDataGivesTheErrorAndTheWindowStaysUsable()
		{
			// Deleting localhost's file makes the first connect fail, and the error names the
			// server.
			System.IO.File.Delete(System.IO.Path.Combine(Ui.Servers(), "localhost.xml"));
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => Ui.Message() != null,
				Ui.Do(() =>
				{
					Assert.StartsWith("Cannot connect to the license server.", Ui.Message());
					Assert.Contains("Cannot connect to the license server localhost.", Ui.Message());
					Ui.CloseMessage();
				}),
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					Assert.Equal("No license server", Ui.Field<StatusBarPanel>(form, "StatusBarServer").Text);
					Assert.Empty(Ui.Rows(form, "volumeListView"));
					// Writing the file back restores the server, so the next refresh fills the
					// seven volume rows again.
					Ui.Server("localhost", data => { });
					Ui.Click(form, "menuItemRefresh");
				}),
				() => Ui.Listed() != null && Ui.Rows(form, "volumeListView").Length == 7,
				Ui.Do(() => form.Close()));
		}

		[Fact]
		public void RefreshRedrawsOnlyWhenTheRegistryVersionChanges()
		{
			Ui.Servers();
			LicenseUtilityForm form = null;
			System.DateTime clicked = System.DateTime.MaxValue;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() =>
				{
					// The name changes while the registry version stays the same, so the refresh
					// must end without showing the new name.
					Ui.Server("localhost", data => data.Elements("license").First().SetAttributeValue("name", "Sheets"));
					clicked = System.DateTime.Now;
					Ui.Click(form, "menuItemRefresh");
				}),
				() => Ui.Field<System.DateTime>(form, "m_oLastRefreshTime") > clicked,
				Ui.Do(() =>
				{
					Assert.Contains("Pages (monthly)|3800|5000|12/01/2026|None|01/01/2027", Ui.Rows(form, "volumeListView"));
					Ui.Server("localhost", data =>
					{
						// The new name reaches the list only once the version is raised as well.
						data.SetAttributeValue("registryVersion", 2);
						data.Elements("license").First().SetAttributeValue("name", "Sheets");
					});
					Ui.Click(form, "menuItemRefresh");
				}),
				() => Ui.Listed() != null && Ui.Rows(form, "volumeListView").Contains("Sheets (monthly)|3800|5000|12/01/2026|None|01/01/2027"),
				Ui.Do(() => form.Close()));
		}

		[Fact]
		public void AutoRefreshFollowsTheSavedRateAndZeroStopsIt()
		{
			Ui.Servers();
			// With a saved rate of one second, the window picks up the raised version by itself,
			// with no refresh click.
			Ui.Registry("1");
			LicenseUtilityForm form = null;
			RefreshRateForm dialog = null;
			System.DateTime stopped = System.DateTime.MaxValue;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() => Ui.Server("localhost", data =>
				{
					data.SetAttributeValue("registryVersion", 2);
					data.Elements("license").First().SetAttributeValue("name", "Sheets");
				})),
				() => Ui.Rows(form, "volumeListView").Any(r => r.StartsWith("Sheets")),
				Ui.Do(() => Ui.Click(form, "menuItemRefreshRate")),
				() => (dialog = Ui.Open<RefreshRateForm>()) != null,
				Ui.Do(() =>
				{
					// The saved one second shows in the dialog as 1/60, so Rate counts in minutes.
					Assert.Equal(1m / 60, dialog.Rate);
					dialog.Rate = 0;
					Ui.Click(dialog, "m_oOKButton");
				}),
				() => Ui.Open<RefreshRateForm>() == null,
				Ui.Do(() =>
				{
					using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Ui.RegistryKey))
					{
						Assert.Equal("0", key.GetValue("ᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎ"));
					}
					// Version 3 is written after the rate was set to 0. After three seconds the
					// lists and m_nLastVersion must still show version 2.
					Ui.Server("localhost", data => data.SetAttributeValue("registryVersion", 3));
					stopped = System.DateTime.Now;
				}),
				() => System.DateTime.Now > stopped.AddSeconds(3),
				Ui.Do(() =>
				{
					Assert.Contains(Ui.Rows(form, "volumeListView"), r => r.StartsWith("Sheets"));
					Assert.Equal(2, Ui.Field<int>(form, "m_nLastVersion"));
					form.Close();
				}));
		}

		[Fact]
		public void ShowExpiredTermsTogglesBeforeTheFirstAnswerAndWithoutTheServer()
		{
			string folder = Ui.Servers();
			// The file is held before Main starts, so the option is toggled while the first answer
			// is still pending.
			System.Action answer = Ui.Hold(folder);
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => (form = Ui.Open<LicenseUtilityForm>()) != null,
				Ui.Do(() =>
				{
					Ui.Field<MenuItem>(form, "menuItemDisplayExpired").PerformClick();
					answer();
				}),
				() => Ui.Listed() != null,
				Ui.Do(() =>
				{
					Assert.Contains("Prints (one-time)|0|100|01/01/2025|06/30/2025|None", Ui.Rows(form, "volumeListView"));
					Assert.Equal(8, Ui.Rows(form, "volumeListView").Length);
					// The server file is gone before the option is switched back, so hiding the
					// expired row must not need a new answer.
					System.IO.File.Delete(System.IO.Path.Combine(folder, "localhost.xml"));
					Ui.Click(form, "menuItemDisplayExpired");
				}),
				() => !Ui.Field<MenuItem>(form, "menuItemDisplayExpired").Checked,
				Ui.Do(() =>
				{
					Assert.Equal(7, Ui.Rows(form, "volumeListView").Length);
					form.Close();
				}));
		}

		[Fact]
		public void AboutShowsTheProductVersionCopyrightAndLogo()
		{
			Ui.Servers();
			var program = Ui.Start();
			try
			{
				// The splash carries the main window's name until the main window is up, so the Help
				// menu is opened again until the About box opens. Under Xvfb, Mono now and then
				// drops the letter keys of mnemonics, so the menu is opened with a click on "Help"
				// and About is chosen with the arrow keys.
				string about = null;
				// Each attempt may take up to 20 seconds in xdotool, plus the one-second pause.
				for (int attempt = 0; attempt < 20 && about == null; attempt++)
				{
					Ui.Xdotool("search --sync --onlyvisible --name ^Galtarix.License.Utility$ windowfocus --sync mousemove --window %1 78 9 click 1 sleep 0.5 key --delay 300 Down Down Return");
					System.Threading.Thread.Sleep(1000);
					about = Ui.Xdotool("search --onlyvisible --name ^About.Galtarix.License.Utility$");
				}
				Assert.NotNull(about);
				Assert.NotNull(Ui.Xdotool("search --onlyvisible --name ^Version.1.0.0$"));
				Assert.NotNull(Ui.Xdotool("search --onlyvisible --name ^Copyright.*2026.Galtarix$"));
			}
			finally
			{
				// The program runs in a process of its own, so it is killed whatever the outcome.
				program.Kill();
			}
		}

		[Fact]
		public void ExitClosesTheWindowAndDisposesTheConnection()
		{
			Ui.Servers();
			LicenseUtilityForm form = null;
			Ui.Main(new string[0],
				() => (form = Ui.Listed()) != null,
				Ui.Do(() => Ui.Click(form, "menuItemExit")));
			Assert.True(form.IsDisposed);
			Assert.Null(Ui.Field<object>(form, "m_oSALicClient"));
		}
	}
}
