namespace Galtarix.Licensing
{
	/// <summary>
	/// The program's hidden strings. This build carries no decoder: both names return the text as
	/// written, so resource keys, control names, formats and switches are the text in the code.
	/// </summary>
	public static class LicenseStrings
	{
		public static string Decode(string strText)
		{
			return strText;
		}

		public static string ᐁ(string strText)
		{
			return Decode(strText);
		}
	}
}
