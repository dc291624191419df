// Stand-in for the ZalraVo update service, which is not part of this commit: it publishes the versions found in a folder and hands out their files as zips.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using ZalraVo.Update.UpdateServiceContract;
using ZalraVo.Update.UpdateServiceContract.Entities;

namespace ZalraVo.Update.UpdateService
{
    /// <summary>
    /// Serves the folder &lt;root&gt;/&lt;application type&gt;/&lt;version&gt;/...: every file of a
    /// version goes out as a zip of its own, named &lt;type&gt;/&lt;version&gt;/&lt;relative path&gt;.zip.
    /// A version whose folder holds the marker file "forced" is a forced one; the marker is not an
    /// update file.
    /// </summary>
    public class UpdateService : IUpdateService
    {
        private const string ForcedMarker = "forced";

        private readonly string _root;
        private readonly ConcurrentDictionary<string, Lazy<List<FileDescriptor>>> _versions = new ConcurrentDictionary<string, Lazy<List<FileDescriptor>>>();
        private readonly ConcurrentDictionary<string, byte[]> _zips = new ConcurrentDictionary<string, byte[]>();
        private readonly ConcurrentDictionary<string, Task> _preparing = new ConcurrentDictionary<string, Task>();

        public UpdateService(string root)
        {
            _root = root;
        }

        public string GetServiceVersion() => "2";

        public string GetLastVersion(string applicationType) => GetLastVersionInfo(applicationType)?.Version;

        public VersionInfo GetLastVersionInfo(string applicationType) => GetLastVersions(applicationType, 1).FirstOrDefault();

        public List<VersionInfo> GetLastVersions(string applicationType, int versionsCount) => Versions(applicationType).Take(versionsCount).ToList();

        public string GetLastForcedVersion(string applicationType) => GetLastForcedVersionInfo(applicationType)?.Version;

        public VersionInfo GetLastForcedVersionInfo(string applicationType) => Versions(applicationType).FirstOrDefault(version => version.IsForced);

        public bool IsUpdateReady(string applicationType, string version)
        {
            return _versions.TryGetValue(Key(applicationType, version), out var files) && files.IsValueCreated;
        }

        public string StartPreparingUpdateFiles(string applicationType, string version)
        {
            var ticket = Guid.NewGuid().ToString("N");
            _preparing[ticket] = Task.Run(() => Prepare(applicationType, version));
            return ticket;
        }

        public AsyncProcessResult GetPreparingUpdateStatus(string ticket)
        {
            if (!_preparing.TryGetValue(ticket, out var task))
                return new AsyncProcessResult("Unknown ticket " + ticket);
            if (task.IsFaulted)
                return new AsyncProcessResult(task.Exception.GetBaseException().Message);
            return new AsyncProcessResult(task.IsCompleted ? "Prepared" : "Preparing", task.IsCompleted);
        }

        public void ClearPreparingUpdateStatus(string ticket)
        {
            _preparing.TryRemove(ticket, out _);
        }

        public List<FileDescriptor> GetApplicationFiles(string applicationType, string version) => Prepare(applicationType, version);

        public byte[] GetFilePart(string fileName, int position, int length)
        {
            if (!_zips.TryGetValue(fileName, out var zip))
                throw new FileNotFoundException("No such file: " + fileName);
            var start = Math.Min(position, zip.Length);
            return zip.AsSpan(start, Math.Min(length, zip.Length - start)).ToArray();
        }

        private List<FileDescriptor> Prepare(string applicationType, string version)
        {
            var folder = Path.Combine(_root, applicationType, version);
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException($"No version {version} of {applicationType}");
            return _versions.GetOrAdd(Key(applicationType, version), _ => new Lazy<List<FileDescriptor>>(() =>
                Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                    .Where(file => Path.GetRelativePath(folder, file) != ForcedMarker)
                    .Select(file => Pack(applicationType, version, folder, file)).ToList())).Value;
        }

        /// <summary>
        /// The published versions of the type, the newest first.
        /// </summary>
        private IEnumerable<VersionInfo> Versions(string applicationType)
        {
            var folder = Path.Combine(_root, applicationType);
            if (!Directory.Exists(folder))
                return Enumerable.Empty<VersionInfo>();
            return Directory.GetDirectories(folder)
                .Select(path => (Path: path, Version: Version.TryParse(Path.GetFileName(path), out var version) ? version : null))
                .Where(entry => entry.Version != null)
                .OrderByDescending(entry => entry.Version)
                .Select(entry => new VersionInfo(applicationType, Path.GetFileName(entry.Path), Directory.GetLastWriteTimeUtc(entry.Path), true,
                    File.Exists(Path.Combine(entry.Path, ForcedMarker)), null));
        }

        private FileDescriptor Pack(string applicationType, string version, string folder, string file)
        {
            var relativePath = Path.GetRelativePath(folder, file);
            var serverPath = $"{applicationType}/{version}/{relativePath.Replace('\\', '/')}.zip";
            using (var stream = new MemoryStream())
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    archive.CreateEntryFromFile(file, relativePath.Replace('\\', '/'));
                _zips[serverPath] = stream.ToArray();
            }
            return new FileDescriptor(relativePath, new FileInfo(file).Length, CommonMethods.CalculateFileHash(file), serverPath, _zips[serverPath].Length);
        }

        private static string Key(string applicationType, string version) => applicationType + "/" + version;
    }
}
