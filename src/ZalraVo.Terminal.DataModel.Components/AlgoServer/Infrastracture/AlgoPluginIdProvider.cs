/*
 * Builds plugin IDs from a plugin's display name and tracks which IDs are taken so new ones do not
 * collide. A generated ID is the name stripped of everything but ASCII letters, digits and spaces,
 * cut short so that it plus a space and a numeric suffix fits in 30 characters. GeneratePluginId
 * tries suffixes 1, 2, 3 and so on until one is not registered; it does not add the result, so
 * callers register it with RegisterPlugin. Each operation on the set holds a lock on it.
 */
using System.Linq;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Interfaces;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZalraVo.Terminal.DataModel.Components.AlgoServer.Infrastracture
{
    /// <summary>
    /// This class uniquely encapsulates managing algo plugin IDs.
    /// </summary>
    internal class AlgoPluginIdProvider : IAlgoPluginIdProvider
    {
        private const int MaxLength = 30;
        private const string Pattern = "[^A-Za-z0-9 ]";
        private HashSet<string> _plugins = new HashSet<string>();


        private string GenerateId(string pluginName, string suffix = "")
        {
            var sb = new StringBuilder(Regex.Replace(pluginName, Pattern, ""));
            // Trims only when name, space and suffix exceed MaxLength: "My Bot!" becomes "My Bot",
            // 6+1+1-30 is negative so nothing is cut, giving "My Bot 1"; a 35-character name with
            // suffix "12" loses 35+2+1-30=8 characters, ending at exactly 30.
            sb.Length -= Math.Max(0, sb.Length + suffix.Length + 1 - MaxLength);
            sb.Append(" ").Append(suffix);
            return sb.ToString();
        }

        private bool ValidateId(string id)
        {
            // Uses the same character class as GenerateId, so every generated ID passes the
            // character and length rules.
            return !string.IsNullOrWhiteSpace(id) && id.Length <= MaxLength && !Regex.IsMatch(id, Pattern);
        }

        public string GeneratePluginId(string pluginName)
        {
            lock (_plugins)
            {
                // No upper bound; the loop ends at the first suffix whose ID is not in the set.
                for (int i = 1; ; i++)
                {
                    string id = GenerateId(pluginName, $"{i}");
                    if (!_plugins.Contains(id))
                        return id;
                }
            }
        }

        public void RegisterPlugin(string pluginId)
        {
            lock (_plugins)
                _plugins.Add(pluginId);
        }

        public void UnregisterPlugin(string pluginId)
        {
            lock (_plugins)
                _plugins.Remove(pluginId);
        }

        public void Reset()
        {
            lock (_plugins)
                _plugins.Clear();
        }

        #region IAlgoPluginIdProvider implementation

        string IAlgoPluginIdProvider.GeneratePluginId(AlgoPluginDescriptor descriptor)
        {
            // The empty string returned here fails IsValidPluginId because it is blank.
            if (descriptor == null)
                return string.Empty;
            return GeneratePluginId(descriptor.DisplayName);
        }

        bool IAlgoPluginIdProvider.IsValidPluginId(string pluginId)
        {
            // A well-formed ID that is already registered is also rejected, so an accepted ID is
            // both well formed and unused.
            if (pluginId == null || !ValidateId(pluginId))
                return false;
            lock (_plugins)
                return !_plugins.Contains(pluginId);
        }

        #endregion
    }
}
