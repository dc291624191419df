using System;
using System.IO;
using System.Linq;
using Lorrivex.Controls;
using Lorrivex.Controls.Model;
using Xunit;
using static Lorrivex.Controls.OpenDialogViewModelBase;

namespace ZalraVo.Tests
{
    public class OpenDialogTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("opendialog").FullName;

        public OpenDialogTests()
        {
            File.WriteAllText(Path.Combine(_folder, "b.tpl"), "");
            File.WriteAllText(Path.Combine(_folder, "a.tpl"), "");
            File.WriteAllText(Path.Combine(_folder, "notes.txt"), "");
        }

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void OpenDialog_ListsFilteredFilesAndReturnsTheChosenPath()
        {
            var dialog = new OpenDialogViewModelBase();
            dialog.AddFileFilterExtension("Template Files (*.tpl)");
            dialog.AddFileFilterExtension("All Files (*.*)");
            dialog.SelectedFileFilterExtension = "Template Files (*.tpl)";
            dialog.SelectedFolder = new OpenFolderItem(_folder);

            Assert.Equal(new[] { "a.tpl", "b.tpl" }, dialog.Files.Select(f => f.Name));

            dialog.SelectedFileName = "missing.tpl";
            Assert.False(dialog.Confirm(FileDialogResult.Yes));
            Assert.Null(dialog.DialogResult);

            dialog.SelectedFile = dialog.Files[1];
            Assert.True(dialog.Confirm(FileDialogResult.Yes));
            Assert.Equal(FileDialogResult.Open_SelectedChart, dialog.DialogResult);
            Assert.Equal(Path.Combine(_folder, "b.tpl"), dialog.GetDialogResultFilePath());
        }

        [Fact]
        public void SaveDialog_AddsTheExtensionAndAsksBeforeOverwriting()
        {
            var answer = false;
            var closed = 0;
            var dialog = new OpenDialogViewModelBase
            {
                IsSaveDialog = true,
                MandatoryFileExtension = ".tpl",
                SelectedFolder = new OpenFolderItem(_folder),
                ConfirmOverwritingFileCallback = () => answer
            };
            dialog.CloseRequested += () => closed++;

            dialog.SelectedFileName = "a";
            Assert.False(dialog.Confirm(FileDialogResult.Yes));
            Assert.Equal(0, closed);

            answer = true;
            Assert.True(dialog.Confirm(FileDialogResult.Yes));
            Assert.Equal(1, closed);
            Assert.Equal(Path.Combine(_folder, "a.tpl"), dialog.GetDialogResultFilePath());
        }
    }
}
