using System.Drawing;
using System.IO;
using System.Reflection;

namespace Galtarix.Licensing
{
	/// <summary>
	/// Replaces the product token in texts with the product name that the entry assembly declares,
	/// and gives the branded icon and logo that the entry assembly carries, if any.
	/// </summary>
	public static class ProductBranding
	{
		public const string ProductToken = "%PRODUCT%";
		private const string cm_strIconResource = "ProductBranding.ico";
		private const string cm_strLogoResource = "ProductBranding.png";

		private static Assembly BrandedAssembly
		{
			get { return Assembly.GetEntryAssembly() ?? typeof(ProductBranding).Assembly; }
		}

		public static string ApplyBranding(string strText)
		{
			if (strText == null)
			{
				return null;
			}
			AssemblyProductAttribute oProduct = BrandedAssembly.GetCustomAttribute<AssemblyProductAttribute>();
			return strText.Replace(ProductToken, oProduct == null ? string.Empty : oProduct.Product);
		}

		/// <summary>
		/// The branded window icon, or null when the program carries none.
		/// </summary>
		public static Icon GetIcon()
		{
			Stream oStream = BrandedAssembly.GetManifestResourceStream(cm_strIconResource);
			return oStream == null ? null : new Icon(oStream);
		}

		/// <summary>
		/// The branded logo at the given size, or null when the program carries none.
		/// </summary>
		public static Image GetLogo(int nWidth, int nHeight)
		{
			Stream oStream = BrandedAssembly.GetManifestResourceStream(cm_strLogoResource);
			return oStream == null ? null : new Bitmap(Image.FromStream(oStream), nWidth, nHeight);
		}
	}
}
