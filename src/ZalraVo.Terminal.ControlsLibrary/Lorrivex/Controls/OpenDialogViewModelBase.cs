using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

using Lorrivex.Controls.Model;
using ZalraVo.Terminal.Misc.ViewModels;

namespace Lorrivex.Controls
{
    /// <summary>
    /// State and rules of the open/save dialog: the files of the selected folder that match the
    /// selected filter, the chosen file name and the path it gives, and the checks made before the
    /// dialog closes with a result.
    /// </summary>
    public class OpenDialogViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The chart template dialogs name the two results after what they do with the file, so
        /// Open_SelectedChart is Yes and Open_AllCharts is OpenAll.
        /// </summary>
        public enum FileDialogResult
        {
            Undefined,
            Yes,
            OpenAll,
            Open_SelectedChart = Yes,
            Open_AllCharts = OpenAll
        }

        private OpenFolderItem _selectedFolder;
        private FileItem _selectedFile;
        private string _selectedFileName;
        private string _selectedFileFilterExtension;

        /// <summary>
        /// Raised when a result is chosen or the dialog is cancelled; the view closes then.
        /// </summary>
        public event Action CloseRequested;

        public string Caption { get; set; }

        public bool IsSaveDialog { get; set; }

        public string OpenText { get; set; }

        public string SaveText { get; set; }

        public string CancelText { get; set; }

        public string OpenAllText { get; set; }

        public string FileNameText { get; set; }

        public string FileFilterText { get; set; }

        public bool OpenAllVisibility { get; set; }

        /// <summary>
        /// Extension a saved file must have, e.g. ".tpl"; it is added to a name that lacks it.
        /// </summary>
        public string MandatoryFileExtension { get; set; }

        /// <summary>
        /// Asked before an existing file is saved over; false keeps the dialog open. Without it the
        /// file is overwritten.
        /// </summary>
        public Func<bool> ConfirmOverwritingFileCallback { get; set; }

        /// <summary>
        /// Null until the dialog closes with a result; a cancelled dialog leaves it null.
        /// </summary>
        public FileDialogResult? DialogResult { get; private set; }

        /// <summary>
        /// Filters as the dialog shows them, e.g. "Template Files (*.tpl)"; the patterns are the
        /// text in the last parentheses, separated by ';'.
        /// </summary>
        public ObservableCollection<string> FileFilterExtensions { get; } = new ObservableCollection<string>();

        public ObservableCollection<FileItem> Files { get; } = new ObservableCollection<FileItem>();

        public OpenFolderItem SelectedFolder
        {
            get { return _selectedFolder; }
            set
            {
                _selectedFolder = value;
                RaisePropertyChanged(nameof(SelectedFolder));
                UpdateFiles();
            }
        }

        public string SelectedFileFilterExtension
        {
            get { return _selectedFileFilterExtension; }
            set
            {
                _selectedFileFilterExtension = value;
                RaisePropertyChanged(nameof(SelectedFileFilterExtension));
                UpdateFiles();
            }
        }

        /// <summary>
        /// Choosing a file puts its name in SelectedFileName.
        /// </summary>
        public FileItem SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                _selectedFile = value;
                RaisePropertyChanged(nameof(SelectedFile));
                if (value != null)
                    SelectedFileName = value.Name;
            }
        }

        public string SelectedFileName
        {
            get { return _selectedFileName; }
            set
            {
                _selectedFileName = value;
                RaisePropertyChanged(nameof(SelectedFileName));
            }
        }

        public void AddFileFilterExtension(string filter)
        {
            if (!FileFilterExtensions.Contains(filter))
                FileFilterExtensions.Add(filter);
        }

        /// <summary>
        /// The chosen name in the selected folder (a rooted name stands as it is), with the
        /// mandatory extension added when it is missing; empty while no name is chosen.
        /// </summary>
        public string GetDialogResultFilePath()
        {
            if (string.IsNullOrWhiteSpace(SelectedFileName))
                return string.Empty;

            var path = Path.IsPathRooted(SelectedFileName)
                ? SelectedFileName
                : Path.Combine(SelectedFolder?.Path ?? string.Empty, SelectedFileName.Trim());

            if (!string.IsNullOrEmpty(MandatoryFileExtension) && !path.EndsWith(MandatoryFileExtension, StringComparison.OrdinalIgnoreCase))
                path += MandatoryFileExtension;

            return path;
        }

        /// <summary>
        /// Closes the dialog with the result when the chosen file can be used: a file to open must
        /// exist, and an existing file to save over must be confirmed. Returns false and keeps the
        /// dialog open otherwise.
        /// </summary>
        public bool Confirm(FileDialogResult result)
        {
            var path = GetDialogResultFilePath();
            if (string.IsNullOrEmpty(path))
                return false;

            if (IsSaveDialog)
            {
                if (File.Exists(path) && ConfirmOverwritingFileCallback != null && !ConfirmOverwritingFileCallback())
                    return false;
            }
            else if (!File.Exists(path))
            {
                return false;
            }

            DialogResult = result;
            CloseRequested?.Invoke();
            return true;
        }

        public void Cancel()
        {
            DialogResult = null;
            CloseRequested?.Invoke();
        }

        /// <summary>
        /// Lists the files of the selected folder that match the selected filter, by name. A
        /// folder that is missing or denied lists nothing.
        /// </summary>
        protected virtual void UpdateFiles()
        {
            Files.Clear();

            var folder = SelectedFolder?.Path;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return;

            try
            {
                var files = GetFilterPatterns(SelectedFileFilterExtension)
                    .SelectMany(pattern => new DirectoryInfo(folder).GetFiles(pattern))
                    .GroupBy(file => file.FullName)
                    .Select(group => group.First())
                    .OrderBy(file => file.Name, StringComparer.OrdinalIgnoreCase);

                foreach (var file in files)
                {
                    Files.Add(new FileItem
                    {
                        Name = file.Name,
                        Path = file.FullName,
                        Type = file.Extension.TrimStart('.').ToUpperInvariant(),
                        Date = file.LastWriteTime.ToString("g", CultureInfo.CurrentCulture),
                        Size = string.Format(CultureInfo.CurrentCulture, "{0:N0} KB", (file.Length + 1023) / 1024)
                    });
                }
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// "Template Files (*.tpl)" gives "*.tpl"; a filter with no parentheses, or none, gives
        /// "*.*".
        /// </summary>
        private static IEnumerable<string> GetFilterPatterns(string filter)
        {
            var open = filter?.LastIndexOf('(') ?? -1;
            var close = filter?.LastIndexOf(')') ?? -1;
            if (open < 0 || close < open)
                return new[] { "*.*" };

            var patterns = filter.Substring(open + 1, close - open - 1)
                .Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(pattern => pattern.Trim())
                .Where(pattern => pattern.Length > 0)
                .ToList();

            return patterns.Count > 0 ? patterns : new List<string> { "*.*" };
        }
    }
}
