using System.Collections.Generic;
using Xunit;
using ZalraVo.Terminal.WindowsManager.ViewModels;

namespace ZalraVo.Tests
{
    public class WindowsManagerTests
    {
        private class Windows : WindowsManagerViewModelBase<string>
        {
            public readonly List<string> Open = new List<string> { "a", "b", "c" };

            public Windows()
            {
                Refresh();
            }

            protected override IEnumerable<string> GetWindows() => Open.ToArray();
            protected override void Activate(string item) { }
            protected override void Close(string item) => Open.Remove(item);
        }

        [Fact]
        public void WindowsManager_ClosesMarkedWindowsOnlyOnSave()
        {
            var vm = new Windows();

            vm.Select(new[] { "b" });
            vm.CloseSelectedCommand.Execute(null);
            Assert.Equal(new[] { "a", "c" }, vm.Items);
            Assert.Contains("b", vm.Open);

            // Cancel lists the window again; nothing was closed.
            vm.CloseSignalCommand.Execute(null);
            Assert.Equal(new[] { "a", "b", "c" }, vm.Items);

            vm.Select(new[] { "a", "c" });
            vm.CloseSelectedCommand.Execute(null);
            vm.SaveLayoutCommand.Execute(null);
            Assert.Equal(new[] { "b" }, vm.Open);
            Assert.Equal(new[] { "b" }, vm.Items);
        }
    }
}
