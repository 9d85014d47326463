using System.Security.Cryptography;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	public partial class ScriptingService
	{
		/// <summary>
		/// SHA-1 of the UTF-8 text as 40 lowercase hex characters.
		/// </summary>
		private static string CalculateSha1Hash(string text)
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
