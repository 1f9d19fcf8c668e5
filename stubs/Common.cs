// Stand-in for the maker's common library (Galtarix.SAL.Common), which can't be had: only the
// members that the License Utility calls.
using System;
using System.Resources;

namespace Galtarix.SAL.Common
{
	/// <summary>
	/// An error with the ID of the module that raised it and its number.
	/// </summary>
	public class SAException : Exception
	{
		public SAException(string strModuleID, int nError, string strMessage, string strDetails, Exception oInner)
			: base(strMessage, oInner)
		{
			ModuleID = strModuleID;
			Error = nError;
		}

		public string ModuleID { get; }

		public int Error { get; }

		public string MessageWithNumber
		{
			get { return string.Format("{0} ({1} {2})", Message, ModuleID, Error); }
		}
	}

	/// <summary>
	/// Resource manager over the resources named after the given type.
	/// </summary>
	public class SAResourceManager : ResourceManager
	{
		public SAResourceManager(Type oResourceSource) : base(oResourceSource)
		{
		}
	}

	/// <summary>
	/// Writes error entries to standard error in place of the system event log.
	/// </summary>
	public static class SAEventLogger
	{
		public static void LogError(int nErr, int nInnerErr, string strSourceFile, string strErrorMessage, string strDetails, string strCallStack)
		{
			Console.Error.WriteLine("Error {0} ({1}) in {2}: {3} {4}{5}{6}", nErr, nInnerErr, strSourceFile, strErrorMessage, strDetails, Environment.NewLine, strCallStack);
		}
	}

	public static class DateUtility
	{
		/// <summary>
		/// The date that stands for "no date".
		/// </summary>
		public static readonly DateTime UninitializedDate = DateTime.MinValue;
	}
}
