using System;
using System.Windows.Forms;

namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// Stops a timer for its lifetime; Dispose starts it again only if it was running.
	/// </summary>
	internal class TimerWatcher : IDisposable
	{
		private Timer m_oTimer;
		private bool m_bWasEnabled;

		public TimerWatcher(Timer oTimer)
		{
			this.m_oTimer = oTimer;
			this.m_bWasEnabled = oTimer.Enabled;
			oTimer.Stop();
		}

		public void Dispose()
		{
			if (this.m_bWasEnabled)
			{
				this.m_oTimer.Start();
			}
		}
	}
}
