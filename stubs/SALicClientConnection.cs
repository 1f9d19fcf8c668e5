// Stand-in for the licence server and its client library, which can't be had. A server is a data
// file <name>.xml in the folder that the environment variable LICENSE_SERVER_DATA names (default:
// the folder "servers" beside the program); every query reads it as it is now. Licensing always
// refuses: no licence is held and every activation is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ACLicInf;
using Galtarix.SAL.Common;
using Galtarix.SAL.Inf;

namespace KSALicClnt
{
	public class SALicClientException : SAException
	{
		public SALicClientException(int nError, string strMessage)
			: base("SALicClnt", nError, strMessage, null, null)
		{
		}
	}

	public class SALicClientOptions
	{
		public string DebugName { get; set; }
	}

	/// <summary>
	/// The servers' data files and the configured server.
	/// </summary>
	internal static class ServerFile
	{
		public const int ConnectionFailed = 7001;
		public const int ActivationRefused = 7002;

		public static string Folder
		{
			get
			{
				string strFolder = Environment.GetEnvironmentVariable("LICENSE_SERVER_DATA");
				return string.IsNullOrEmpty(strFolder) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers") : strFolder;
			}
		}

		public static string ConfiguredServerFile
		{
			get { return Path.Combine(Folder, "configured-server.txt"); }
		}

		public static XElement Load(string strServer)
		{
			string strPath = Path.Combine(Folder, strServer + ".xml");
			if (!File.Exists(strPath))
			{
				throw new SALicClientException(ConnectionFailed, string.Format("Cannot connect to the license server {0}.", strServer));
			}
			return XElement.Load(strPath);
		}

		public static long Number(XElement oElement, string strName)
		{
			return (long?)oElement.Attribute(strName) ?? 0;
		}

		public static DateTime Date(XElement oElement, string strName)
		{
			return (DateTime?)oElement.Attribute(strName) ?? DateUtility.UninitializedDate;
		}
	}

	public class SALicClientConnection : IDisposable
	{
		private const int cm_nPort = 2424;
		private SALicServerInfo m_oExplicitServer;
		private SALicServerInfo m_oServer;

		public bool Retry { get; set; } = true;

		public void SetExplicitServerInfo(SALicServerInfo oServerInfo)
		{
			m_oExplicitServer = oServerInfo;
		}

		/// <summary>
		/// Connects to the explicit server, else to the configured one.
		/// </summary>
		public void Init(SALicClientOptions oOptions)
		{
			SALicServerInfo oServer = m_oExplicitServer ?? new SALicServerInfo(ConfiguredServer, cm_nPort);
			ServerFile.Load(oServer.ServerName);
			m_oServer = oServer;
		}

		public SALicServerInfo Server
		{
			get { return m_oServer; }
		}

		public string ServerName
		{
			get { return m_oServer == null ? null : m_oServer.ServerName; }
		}

		/// <summary>
		/// The server that this machine is configured to use when none is given explicitly.
		/// </summary>
		public string ConfiguredServer
		{
			get { return File.Exists(ServerFile.ConfiguredServerFile) ? File.ReadAllText(ServerFile.ConfiguredServerFile).Trim() : "localhost"; }
		}

		/// <summary>
		/// Saves the configured server; an open connection without an explicit server moves to it at once.
		/// </summary>
		public void SaveConfiguredServer(string strServer)
		{
			Directory.CreateDirectory(ServerFile.Folder);
			File.WriteAllText(ServerFile.ConfiguredServerFile, strServer);
			if (m_oServer != null && m_oExplicitServer == null)
			{
				m_oServer = new SALicServerInfo(strServer, cm_nPort);
			}
		}

		private XElement Data
		{
			get
			{
				if (m_oServer == null)
				{
					throw new SALicClientException(ServerFile.ConnectionFailed, "Not connected to a license server.");
				}
				return ServerFile.Load(m_oServer.ServerName);
			}
		}

		public string ServerBootGuid
		{
			get { return (string)Data.Attribute("bootGuid"); }
		}

		public string[] GetMachineIDs()
		{
			return Data.Elements("machineId").Select(e => e.Value).ToArray();
		}

		public IConnectedStationLicense[] GetConnectedStations()
		{
			return Data.Elements("station").Select(e => (IConnectedStationLicense)new ConnectedStationLicense(e)).ToArray();
		}

		public string GetActivationCodeVersion()
		{
			return (string)Data.Attribute("activationCodeVersion");
		}

		public bool HasLicense(int nLicenseID)
		{
			return false;
		}

		public void Activate(string strActivationCode)
		{
			throw new SALicClientException(ServerFile.ActivationRefused, string.Format("The license server refused the activation code '{0}'.", strActivationCode));
		}

		public void GetServerInfo(out ServerData<DateTime> exceptionDate, out ServerData<int> registryVersion, out ServerData<bool> replyFromLastLicServerInstance,
			out ServerData<int> productSerialNumber, out ServerData<string> displayProductSerialNumber, out ServerData<string> realDisplayProductSerialNumber,
			out ServerData<string> strImageNumber, out ServerData<string> productCode, out ServerData<int> lutilBackupConnTime,
			out ServerData<List<SALicClientInfo>> clientInfo, out ServerData<Dictionary<int, string>> lastActivations, out Exception threadBgException,
			out ServerData<string> lutilExpireWarning, out ServerData<int> lastUnlockCode, out ServerData<List<string>> connectedSessionHosts)
		{
			XElement oData = Data;
			exceptionDate = new ServerData<DateTime>(DateUtility.UninitializedDate);
			registryVersion = new ServerData<int>((int)oData.Attribute("registryVersion"));
			replyFromLastLicServerInstance = new ServerData<bool>(true);
			productSerialNumber = new ServerData<int>((int)oData.Attribute("productSerialNumber"));
			displayProductSerialNumber = new ServerData<string>((string)oData.Attribute("displaySerialNumber") ?? "");
			realDisplayProductSerialNumber = new ServerData<string>((string)oData.Attribute("realDisplaySerialNumber") ?? "");
			strImageNumber = new ServerData<string>("");
			productCode = new ServerData<string>((string)oData.Attribute("productCode") ?? "");
			lutilBackupConnTime = new ServerData<int>(0);
			clientInfo = new ServerData<List<SALicClientInfo>>(oData.Elements("license").Select(e => new SALicClientInfo(e)).ToList());
			lastActivations = new ServerData<Dictionary<int, string>>(new Dictionary<int, string>());
			threadBgException = null;
			lutilExpireWarning = new ServerData<string>((string)oData.Attribute("expireWarning") ?? "");
			lastUnlockCode = new ServerData<int>((int)oData.Attribute("lastUnlockCode"));
			connectedSessionHosts = new ServerData<List<string>>(oData.Elements("host").Select(e => e.Value).ToList());
		}

		public void Dispose()
		{
			m_oServer = null;
		}
	}

	public class SALicAutoActivator
	{
		public int Retries { get; set; }

		public int TimeBetweenRetries { get; set; }

		public string RequestActivationCode2(string strSerialNumber, string strProductCode, string strMachineID, bool bIsHardware, Version oVersion)
		{
			throw new SALicClientException(ServerFile.ActivationRefused, string.Format(
				"The license server refused an activation code for serial number '{0}', product code '{1}', machine ID '{2}'.",
				strSerialNumber, strProductCode, strMachineID));
		}
	}
}
