// Stand-in for the licence types of the licence server's client library, which can't be had:
// plain carriers of the values in a stand-in server's data file (see SALicClientConnection.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Galtarix.SAL.Common;

namespace KSALicClnt
{
	/// <summary>
	/// One licence of the server: a &lt;license&gt; element, whose kind is volume, system or feature.
	/// </summary>
	public class SALicClientInfo
	{
		public enum LicensePeriods
		{
			nonperiodic,
			monthly,
			anually
		}

		private readonly string m_strKind;

		internal SALicClientInfo(XElement oLicense)
		{
			m_strKind = (string)oLicense.Attribute("kind");
			ID = (int)oLicense.Attribute("id");
			Name = (string)oLicense.Attribute("name");
			PeriodicVolumeTime = (LicensePeriods)Enum.Parse(typeof(LicensePeriods), (string)oLicense.Attribute("period") ?? "nonperiodic");
			PeriodStart = ServerFile.Date(oLicense, "periodStart");
			Expires = ServerFile.Date(oLicense, "expires");
			PeriodicVolumeMax = ServerFile.Number(oLicense, "periodicMax");
			PeriodicVolumeCurrent = ServerFile.Number(oLicense, "periodicCurrent");
			AbsoluteVolumeMax = ServerFile.Number(oLicense, "absoluteMax");
			NonExpirableAbsoluteVolumeMax = ServerFile.Number(oLicense, "nonExpiringMax");
			NonExpirableAbsoluteVolumeCurrent = ServerFile.Number(oLicense, "nonExpiringCurrent");
			FeatureCountMax = ServerFile.Number(oLicense, "featureMax");
			FeatureCountCurrent = ServerFile.Number(oLicense, "featureCurrent");
			TermOnly = (bool?)oLicense.Attribute("termOnly") ?? false;
			ReserveFeatures = SALicClientReserveFeature.Read(oLicense);
			TermLicenses = oLicense.Elements().Where(e => e.Name != "reserve")
				.Select(e => e.Name == "term" ? (ISALicClientTermLicense)new SALicClientTermLicense(e) : new SALicClientOneTimeLicense(e))
				.ToList();
		}

		public int ID { get; }
		public string Name { get; }
		public LicensePeriods PeriodicVolumeTime { get; }
		public DateTime PeriodStart { get; }
		public DateTime Expires { get; }
		public long PeriodicVolumeMax { get; }
		public long PeriodicVolumeCurrent { get; }
		public long AbsoluteVolumeMax { get; }
		public long NonExpirableAbsoluteVolumeMax { get; }
		public long NonExpirableAbsoluteVolumeCurrent { get; }
		public long FeatureCountMax { get; }
		public long FeatureCountCurrent { get; }
		public bool TermOnly { get; }
		public List<SALicClientReserveFeature> ReserveFeatures { get; }
		public List<ISALicClientTermLicense> TermLicenses { get; }

		public bool IsVolumeLicense()
		{
			return m_strKind == "volume";
		}

		public bool IsSystemLicense()
		{
			return m_strKind == "system";
		}
	}

	public interface ISALicClientTermLicense
	{
		DateTime StartDate { get; }
		DateTime EndDate { get; }
		long Units { get; }
		long Usages { get; }
		bool IsExpired { get; }
		List<SALicClientReserveFeature> ReserveFeatures { get; }
	}

	/// <summary>
	/// A licence for a span of time (a &lt;term&gt; or &lt;oneTimeUse&gt; element of a licence).
	/// </summary>
	public abstract class SALicClientTimedLicense : ISALicClientTermLicense
	{
		internal SALicClientTimedLicense(XElement oTerm)
		{
			StartDate = ServerFile.Date(oTerm, "start");
			EndDate = ServerFile.Date(oTerm, "end");
			Units = ServerFile.Number(oTerm, "units");
			Usages = ServerFile.Number(oTerm, "usages");
			ReserveFeatures = SALicClientReserveFeature.Read(oTerm);
		}

		public DateTime StartDate { get; }
		public DateTime EndDate { get; }
		public long Units { get; }
		public long Usages { get; }
		public List<SALicClientReserveFeature> ReserveFeatures { get; }

		public bool IsExpired
		{
			get { return EndDate < DateTime.Today; }
		}
	}

	public class SALicClientTermLicense : SALicClientTimedLicense
	{
		internal SALicClientTermLicense(XElement oTerm) : base(oTerm)
		{
		}
	}

	public class SALicClientOneTimeLicense : SALicClientTimedLicense
	{
		internal SALicClientOneTimeLicense(XElement oTerm) : base(oTerm)
		{
		}
	}

	public class SALicClientReserveFeature
	{
		internal SALicClientReserveFeature(XElement oReserve)
		{
			FeatureCountCurrent = ServerFile.Number(oReserve, "current");
			Expires = ServerFile.Date(oReserve, "expires");
		}

		public long FeatureCountCurrent { get; }
		public DateTime Expires { get; }

		internal static List<SALicClientReserveFeature> Read(XElement oParent)
		{
			return oParent.Elements("reserve").Select(e => new SALicClientReserveFeature(e)).ToList();
		}
	}
}
