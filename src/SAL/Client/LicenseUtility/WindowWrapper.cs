using System;
using System.Windows.Forms;

namespace Galtarix.SAL.Client.LicenseUtility
{
	/// <summary>
	/// A window of another process, given by its handle, as the owner of the utility's dialogs.
	/// </summary>
	public class WindowWrapper : IWin32Window
	{
		private IntPtr m_hWnd;

		public WindowWrapper(IntPtr hWnd)
		{
			m_hWnd = hWnd;
		}

		public IntPtr Handle
		{
			get { return m_hWnd; }
		}
	}
}
