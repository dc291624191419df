/*
 * Keeps, for each asset type key, the set of asset names seen so far, and saves it to its own file
 * apart from the main config. AssetLogosConfig guards an AssetsStorageConfig with one lock and
 * recreates it whenever it is null. Callers add names with UpdateAssets and read independent
 * copies with GetAssetsByType. Loading swaps in a newly read storage object, and saving writes a
 * copy taken under the lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using ZalraVo.Terminal.Common.Xml;
using ZalraVo.Terminal.Logger;

namespace ZalraVo.Terminal.Settings.Configs
{
    [DataContract(Namespace = "ZalraVo.Terminal")]
    public class AssetLogosConfig : BaseConfig
    {
        /// <summary>
        /// Static, so all AssetLogosConfig instances share this lock.
        /// </summary>
        private static readonly object _sync = new object();

        /// <summary>
        /// Not a DataMember; this is persisted only through LoadAssetsStorage and
        /// SaveAssetsStorage.
        /// </summary>
        private AssetsStorageConfig _assetsStorage;

        public AssetLogosConfig()
        {
            _assetsStorage = new AssetsStorageConfig();
        }

        internal override void LoadDefaults()
        {
            lock (_sync)
            {
                if (_assetsStorage == null)
                {
                    _assetsStorage = new AssetsStorageConfig();
                }

                _assetsStorage.LoadDefaults();
            }
        }

        /// <summary>
        /// Merges the input into the stored sets and never removes anything. It returns true if a
        /// type key was new or any name was added. Example: stored {"stock": {"A"}} and input
        /// {"stock": ["A","B"], "fx": []} adds "B" and an empty "fx" set, so the result is true;
        /// sending the same input again returns false.
        /// </summary>
        public bool UpdateAssets(IReadOnlyDictionary<string, IEnumerable<string>> assetsByType)
        {
            var isAnythingChanged = false;
            lock (_sync)
            {
                if (_assetsStorage == null)
                {
                    _assetsStorage = new AssetsStorageConfig();
                }

                var configAssetsPerTypeStorage = _assetsStorage.AssetsByType;
                foreach (var assetsByTypeKeyValue in assetsByType)
                {
                    if (!configAssetsPerTypeStorage.TryGetValue(assetsByTypeKeyValue.Key, out var currentStoredAssets))
                    {
                        // A new key counts as a change even when its input sequence is empty. The
                        // set uses the default case-sensitive comparer.
                        configAssetsPerTypeStorage[assetsByTypeKeyValue.Key] = new HashSet<string>(assetsByTypeKeyValue.Value);
                        isAnythingChanged = true;
                    }
                    else
                    {
                        foreach (var inputAssetValue in assetsByTypeKeyValue.Value)
                        {
                            // HashSet.Add returns false for a name that is already present, so
                            // only genuinely new names set the flag.
                            if (currentStoredAssets.Add(inputAssetValue))
                            {
                                isAnythingChanged = true;
                            }
                        }
                    }
                }
            }

            return isAnythingChanged;
        }

        /// <summary>
        /// Each set is rebuilt with a case-insensitive comparer, so stored names that differ only
        /// in case, such as "abc" and "ABC", appear as a single entry in the result. The dictionary
        /// keys keep the default comparer.
        /// </summary>
        public Dictionary<string, HashSet<string>> GetAssetsByType()
        {
            var toReturn = new Dictionary<string, HashSet<string>>();
            lock (_sync)
            {
                if (_assetsStorage == null)
                {
                    _assetsStorage = new AssetsStorageConfig();
                }

                foreach (var assetsByTypeValue in _assetsStorage.AssetsByType)
                {
                    toReturn[assetsByTypeValue.Key] = new HashSet<string>(assetsByTypeValue.Value, StringComparer.InvariantCultureIgnoreCase);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// A missing file, a null result or an exception keeps the current storage. Errors are only
        /// logged at Debug level.
        /// </summary>
        public void LoadAssetsStorage(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    var newAssetsStorage =
                        DataContractXmlSerializer<AssetsStorageConfig>.Deserialize(file);
                    if (newAssetsStorage != null)
                    {
                        lock (_sync)
                        {
                            _assetsStorage = newAssetsStorage;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }

        public void SaveAssetsStorage(string file)
        {
            try
            {
                AssetsStorageConfig data;
                lock (_sync)
                {
                    // Copies under the lock so serialization works on a snapshot and the file
                    // write happens outside the lock.
                    data = _assetsStorage?.Copy();
                }

                DataContractXmlSerializer<AssetsStorageConfig>.Serialize(data, file);
            }
            catch (Exception ex)
            {
                LoggerClass.Instance.Debug(LogSource.Config, ex.ToString());
            }
        }
    }

    /// <summary>
    /// The serialized store: one dictionary from type key to a set of names, written under the
    /// member name "AssetsByTypes".
    /// </summary>
    [DataContract(Namespace = "ZalraVo.Terminal")]
    internal class AssetsStorageConfig : BaseConfig
    {
        [DataMember(Name = "AssetsByTypes")]
        private Dictionary<string, HashSet<string>> _assetsByType;

        /// <summary>
        /// Recreates an empty dictionary when the field is null, for example after deserialization
        /// found no member.
        /// </summary>
        public Dictionary<string, HashSet<string>> AssetsByType => _assetsByType ?? (_assetsByType = CreateDefaultAssetsByTypeCollection());

        public AssetsStorageConfig()
        {
            _assetsByType = CreateDefaultAssetsByTypeCollection();
        }

        internal override void LoadDefaults()
        {
            if (_assetsByType == null)
            {
                _assetsByType = CreateDefaultAssetsByTypeCollection();
            }
        }

        private Dictionary<string, HashSet<string>> CreateDefaultAssetsByTypeCollection()
        {
            return new Dictionary<string, HashSet<string>>();
        }

        /// <summary>
        /// Builds new sets for every key. Because strings are immutable, the copy shares no mutable
        /// state with the original.
        /// </summary>
        public AssetsStorageConfig Copy()
        {
            var newAssetByTypeCollection = CreateDefaultAssetsByTypeCollection();
            foreach (var itSet in this.AssetsByType)
            {
                newAssetByTypeCollection[itSet.Key] = new HashSet<string>(itSet.Value);
            }

            return new AssetsStorageConfig()
            {
                _assetsByType = newAssetByTypeCollection
            };
        }
    }
}
