/*
 * Hands out ids that are unique among those currently registered, locking the set for each call so
 * concurrent callers never receive the same id.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
	internal class IndicatorIdProvider
	{
		private static readonly char[] _idChars;
		static IndicatorIdProvider()
		{
			_idChars = "abcdefghijkmnopqrstuvwxyz1234567890".ToCharArray();
		}

		private HashSet<string> _plugins = new HashSet<string>();

		private static string GenerateUniqueString(int size)
		{
			Span<byte> bytes = stackalloc byte[size];
			RandomNumberGenerator.Fill(bytes);
			StringBuilder builder = new StringBuilder(size);
			foreach (byte b in bytes)
			{
				builder.Append(_idChars[b % _idChars.Length]);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Joins the trimmed plugin name, a slash and six random characters, so " MA " gives "MA/"
		/// followed by six characters; a null name leaves only the slash and the suffix.
		/// </summary>
		private string GenerateId(string pluginName)
		{
			var id = GenerateUniqueString(6);
			return (pluginName?.Trim() + "/" + id);
		}

		public void RegisterUniqueId(string defaultId, string pluginName, out string uniqueId)
		{
			lock (_plugins)
			{
				// A non-blank defaultId is tried first. When it, or a generated id, is already
				// taken, new random ids are drawn until a free one is found and registered.
				uniqueId = (string.IsNullOrWhiteSpace(defaultId) ? GenerateId(pluginName) : defaultId);
				while (true)
				{
					if (!_plugins.Contains(uniqueId))
					{
						_plugins.Add(uniqueId);
						return;
					}

					uniqueId = GenerateId(pluginName);
				}
			}
		}

		public void UnregisterId(string pluginId)
		{
			lock (_plugins)
			{
				_plugins.Remove(pluginId);
			}
		}

		public void Reset()
		{
			lock (_plugins)
			{
				_plugins.Clear();
			}
		}
	}
}
