/*
 * Holds a TimerWatcher for each of two WinForms timers, created in the constructor; disposing the
 * pair disposes both watchers, first then second.
 */
using Galtarix.SAL.Client.LicenseUtility;
using System;
using System.Windows.Forms;

namespace Galtarix.Licensing
{
    internal class TimerPair : IDisposable
    {
      private TimerWatcher m_oFirstWatcher;
      private TimerWatcher m_oSecondWatcher;

      public TimerPair(Timer oTimer1, Timer oTimer2)
      {
        this.m_oFirstWatcher = new TimerWatcher(oTimer1);
        this.m_oSecondWatcher = new TimerWatcher(oTimer2);
      }

      public void Dispose()
      {
        this.m_oFirstWatcher.Dispose();
        this.m_oSecondWatcher.Dispose();
      }
    }
}
