/*
 * Computes a file's SHA-512 digest as a lowercase hex string, reading it through a read-only
 * stream that still lets other readers open the file.
 */
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace ZalraVo.Update.UpdateServiceContract
{
	public static class CommonMethods
	{
		public static string CalculateFileHash(string file)
		{
			using var sha512Hash = SHA512.Create();
			using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
			byte[] bytes = sha512Hash.ComputeHash(stream);

			StringBuilder builder = new StringBuilder();
			foreach (byte t in bytes)
			{
				// "x2" gives two lowercase digits per byte, so the 64-byte digest becomes 128
				// characters; for example the byte 0x0A becomes "0a".
				builder.Append(t.ToString("x2"));
			}
			return builder.ToString();
		}
	}
}
