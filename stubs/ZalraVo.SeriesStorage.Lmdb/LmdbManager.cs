// Stand-in for the ZalraVo series storage (ZalraVo.SeriesStorage.Lmdb), which is not part of this commit: keyed binary records per named collection, one file each in a folder, in place of LMDB databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZalraVo.SeriesStorage
{
    /// <summary>
    /// Named collections of binary records ordered by a 64-bit key (a time in ticks for series).
    /// </summary>
    public interface IBinaryStorageManager : IDisposable
    {
        string Folder { get; }

        IEnumerable<string> GetCollections();

        IReadOnlyList<KeyValuePair<long, byte[]>> Read(string collection);

        /// <summary>
        /// Adds the records, replacing those of the same key.
        /// </summary>
        void Write(string collection, IEnumerable<KeyValuePair<long, byte[]>> records);

        bool Drop(string collection);

        long GetSize(string collection);
    }
}

namespace ZalraVo.SeriesStorage.Lmdb
{
    public class LmdbManager : IBinaryStorageManager
    {
        private const string Extension = ".series";
        private readonly bool _readOnly;
        private readonly object _sync = new object();

        public LmdbManager(string folder, bool readOnly)
        {
            Folder = folder;
            _readOnly = readOnly;
            if (!readOnly)
                Directory.CreateDirectory(folder);
        }

        public string Folder { get; }

        public IEnumerable<string> GetCollections()
        {
            if (!Directory.Exists(Folder))
                return Array.Empty<string>();
            return Directory.GetFiles(Folder, "*" + Extension).Select(f => Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(f))).ToArray();
        }

        public IReadOnlyList<KeyValuePair<long, byte[]>> Read(string collection)
        {
            lock (_sync)
                return Load(collection).ToList();
        }

        public void Write(string collection, IEnumerable<KeyValuePair<long, byte[]>> records)
        {
            if (_readOnly)
                throw new InvalidOperationException($"Storage '{Folder}' is open read-only");
            lock (_sync)
            {
                var all = new SortedDictionary<long, byte[]>(Load(collection).ToDictionary(p => p.Key, p => p.Value));
                foreach (var record in records)
                    all[record.Key] = record.Value;

                var path = GetPath(collection);
                using (var writer = new BinaryWriter(File.Create(path + ".tmp")))
                {
                    foreach (var record in all)
                    {
                        writer.Write(record.Key);
                        writer.Write(record.Value.Length);
                        writer.Write(record.Value);
                    }
                }
                File.Move(path + ".tmp", path, true);
            }
        }

        public bool Drop(string collection)
        {
            if (_readOnly)
                return false;
            lock (_sync)
            {
                var path = GetPath(collection);
                if (!File.Exists(path))
                    return false;
                File.Delete(path);
                return true;
            }
        }

        public long GetSize(string collection)
        {
            var file = new FileInfo(GetPath(collection));
            return file.Exists ? file.Length : 0;
        }

        public void Dispose()
        {
        }

        private IEnumerable<KeyValuePair<long, byte[]>> Load(string collection)
        {
            var path = GetPath(collection);
            if (!File.Exists(path))
                yield break;
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    var key = reader.ReadInt64();
                    var value = reader.ReadBytes(reader.ReadInt32());
                    yield return new KeyValuePair<long, byte[]>(key, value);
                }
            }
        }

        private string GetPath(string collection)
        {
            return Path.Combine(Folder, Uri.EscapeDataString(collection) + Extension);
        }
    }
}
