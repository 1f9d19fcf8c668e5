/*
 * Plain holder of license server values as public mutable fields, filled elsewhere and read by
 * ActivateForm. String and array fields start empty, not null, so Length checks work before any
 * assignment. ConnectedStationLicenses and the two exception fields start null.
 */
#region Using
using System.Collections.Generic;
using KSALicClnt;

#endregion

namespace Galtarix.SAL.Client.LicenseUtility
{
	public class CachedLicServerState
	{
		#region Member Variables

		public int LicenseCount = 0;
		public int Version = 0;
		
		public long ProductSerialNumber = 0;
		public bool HasSoftwareLicense = false;
		public ACLicInf.IConnectedStationLicense[] ConnectedStationLicenses;
		
		
		
		public int LastUnlockCode = 0;

		public System.Exception ThreadConnectionException = null;

		public System.Exception ThreadBackgroundException = null;

		#endregion
		#region Read/Write Properties

		/// <summary>
		/// Returns MachineIDs[0], or an empty string when no IDs are cached. It reads MachineIDs
		/// directly, so assigning null to that field makes this getter throw.
		/// </summary>
		public string FirstMachineID
		{
			get
			{
				if (MachineIDs.Length > 0)
				{
					return MachineIDs[0];
				}

				return string.Empty;
			}
		}

		public string RealDisplayProductSerialNumber = string.Empty;
		public string DisplayProductSerialNumber = string.Empty;
		public string ExpireSoonWarning = string.Empty;
		public string ServerName = string.Empty;
		public string ServerPort = string.Empty;
		public string ServerBootGuid = string.Empty;
		public List<SALicClientInfo> ClientInfo = new List<SALicClientInfo>();
		public string ProductCode = string.Empty;
		public string[] Hosts = new string[0];
		public string[] MachineIDs = new string[0];
		#endregion
	}
}
