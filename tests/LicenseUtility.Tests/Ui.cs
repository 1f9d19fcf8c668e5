using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Galtarix.SAL.Client.LicenseUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LicenseUtility.Tests
{
	/// <summary>
	/// Runs the program in this process against servers of its own, and drives its windows from a
	/// timer on the UI thread, as a user would.
	/// </summary>
	internal static class Ui
	{
		public const string RegistryKey = "ᒼᒸᒯᒽᓀᒪᒻᒮᓅᒴᓘᓏᓊᓡᓅᒼᒪᒵᓒᓌᒾᓝᓒᓕᓒᓝᓢ";
		private const BindingFlags cm_flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>
		/// A new server folder for the stand-in, holding the sample server "localhost" as edited.
		/// </summary>
		public static string Servers(Action<XElement> edit = null)
		{
			string folder = Path.Combine(Path.GetTempPath(), "lu-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("LICENSE_SERVER_DATA", folder);
			Registry(null);
			Server("localhost", edit ?? (data => { }));
			return folder;
		}

		/// <summary>
		/// Writes a server of the given name: the sample server as edited.
		/// </summary>
		public static void Server(string name, Action<XElement> edit)
		{
			XElement data = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers", "localhost.xml"));
			edit(data);
			data.Save(Path.Combine(Environment.GetEnvironmentVariable("LICENSE_SERVER_DATA"), name + ".xml"));
		}

		/// <summary>
		/// Holds back the answers of the server "localhost", as a slow server would: its data file
		/// becomes a pipe, which a read waits on. The action given back lets the server answer: a
		/// shell, outside this process's own file sharing, puts the data file back and feeds the
		/// waiting read.
		/// </summary>
		public static Action Hold(string folder)
		{
			string path = Path.Combine(folder, "localhost.xml");
			File.Move(path, path + ".held");
			System.Diagnostics.Process.Start("mkfifo", "\"" + path + "\"").WaitForExit();
			return () => System.Diagnostics.Process.Start("sh", "-c 'exec 3>\"$0\"; mv \"$0.held\" \"$0\"; cat \"$0\" >&3' \"" + path + "\"");
		}

		/// <summary>
		/// Sets the saved refresh rate in seconds, or removes it.
		/// </summary>
		public static void Registry(string seconds)
		{
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(RegistryKey, false);
			if (seconds != null)
			{
				using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistryKey))
				{
					key.SetValue("ᒻᓎᓏᓛᓎᓜᓑᒻᓊᓝᓎ", seconds);
				}
			}
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, cm_flags).GetValue(owner);
		}

		public static T Open<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
		}

		/// <summary>
		/// The text of the message box that is open, or null.
		/// </summary>
		public static string Message()
		{
			Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
			return box == null ? null : Field<string>(box, "msgbox_text");
		}

		public static void CloseMessage()
		{
			Application.OpenForms.Cast<Form>().First(f => f.Visible && f.GetType().Name == "MessageBoxForm").Close();
		}

		/// <summary>
		/// Clicks after the current step has returned, so that a dialog it opens runs its own loop.
		/// </summary>
		public static void Click(Form form, string name)
		{
			object target = Field<object>(form, name);
			form.BeginInvoke((Action)(() =>
			{
				if (target is MenuItem item) item.PerformClick(); else ((Button)target).PerformClick();
			}));
		}

		public static string[] Rows(LicenseUtilityForm form, string list)
		{
			return Field<ListView>(form, list).Items.Cast<ListViewItem>()
				.Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
		}

		/// <summary>
		/// The main window once it has shown what the server answered.
		/// </summary>
		public static LicenseUtilityForm Listed()
		{
			LicenseUtilityForm form = Open<LicenseUtilityForm>();
			return form != null && Field<object>(form, "m_CachedLicState") != null && Field<object>(form, "m_oPausedTimers") == null ? form : null;
		}

		/// <summary>
		/// Runs Main with the given switches while the steps run one after the other, each until it
		/// answers true; gives the exit code.
		/// </summary>
		public static int Main(string[] args, params Func<bool>[] steps)
		{
			typeof(LicenseUtilityForm).GetField("s_bCommandNoGUI", cm_flags).SetValue(null, false);
			typeof(LicenseUtilityForm).GetField("s_strCommandLogFile", cm_flags).SetValue(null, "");
			Environment.ExitCode = 0;
			var queue = new Queue<Func<bool>>(steps);
			Exception failure = null;
			DateTime deadline = DateTime.Now.AddSeconds(60);
			var timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				try
				{
					while (queue.Count > 0 && queue.Peek()())
					{
						queue.Dequeue();
					}
					if (queue.Count > 0 && DateTime.Now > deadline)
					{
						throw new TimeoutException(queue.Count + " steps left");
					}
				}
				catch (Exception ex)
				{
					failure = failure ?? ex;
					queue.Clear();
					foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
					{
						form.Close();
					}
					Application.ExitThread();
				}
			};
			timer.Start();
			try
			{
				typeof(LicenseUtilityForm).GetMethod("Main", cm_flags).Invoke(null, new object[] { args });
			}
			finally
			{
				timer.Dispose();
			}
			if (failure != null)
			{
				throw new Exception("step failed", failure);
			}
			Assert.Empty(queue);
			int exitCode = Environment.ExitCode;
			Environment.ExitCode = 0;
			return exitCode;
		}

		/// <summary>
		/// Starts the program in a process of its own, as a user would.
		/// </summary>
		public static System.Diagnostics.Process Start()
		{
			return System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono",
				"\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseUtility.exe") + "\"") { UseShellExecute = false });
		}

		/// <summary>
		/// Runs xdotool on the display; gives what it prints, or null when it fails.
		/// </summary>
		public static string Xdotool(string args)
		{
			var xdotool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("timeout", "20 xdotool " + args)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			});
			string output = xdotool.StandardOutput.ReadToEnd();
			xdotool.WaitForExit();
			return xdotool.ExitCode == 0 ? output : null;
		}

		/// <summary>
		/// A step that acts once.
		/// </summary>
		public static Func<bool> Do(Action action)
		{
			return () => { action(); return true; };
		}
	}
}
