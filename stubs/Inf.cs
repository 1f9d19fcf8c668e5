// Stand-in for the interface types of the licence server's client library, which can't be had:
// plain carriers of a stand-in server's data (see SALicClientConnection.cs).
using System;
using System.Xml.Linq;

namespace Galtarix.SAL.Inf
{
	public class SALicServerInfo
	{
		public SALicServerInfo(string strServerName, int nPortNumber)
		{
			ServerName = strServerName;
			PortNumber = nPortNumber;
		}

		public string ServerName { get; }

		public int PortNumber { get; }
	}

	public class ServerData<T>
	{
		public ServerData(T data)
		{
			Data = data;
		}

		public T Data { get; }
	}

	/// <summary>
	/// A station or session host as the server writes it: machine:session:instance.
	/// </summary>
	public class SALicSession
	{
		public SALicSession(string strSession)
		{
			string[] parts = strSession.Split(':');
			MachineName = parts[0];
			SessionID = parts.Length > 1 ? int.Parse(parts[1]) : 0;
			InstanceID = parts.Length > 2 ? int.Parse(parts[2]) : 0;
		}

		public string MachineName { get; }

		public int SessionID { get; }

		public int InstanceID { get; }
	}
}

namespace ACLicInf
{
	public enum ConnectedStationType
	{
		ValidLicense,
		InvalidLicense,
		ExplicitDisconnect
	}

	public interface IConnectedStationLicense
	{
		string LicenseName { get; }
		string Station { get; }
		int Units { get; }
		ConnectedStationType Type { get; }
	}

	internal class ConnectedStationLicense : IConnectedStationLicense
	{
		public ConnectedStationLicense(XElement oStation)
		{
			LicenseName = (string)oStation.Attribute("license");
			Station = (string)oStation.Attribute("station");
			Units = (int)oStation.Attribute("units");
			Type = (ConnectedStationType)Enum.Parse(typeof(ConnectedStationType), (string)oStation.Attribute("type"));
		}

		public string LicenseName { get; }
		public string Station { get; }
		public int Units { get; }
		public ConnectedStationType Type { get; }
	}
}
