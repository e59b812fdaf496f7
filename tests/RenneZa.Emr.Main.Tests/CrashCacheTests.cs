using System.IO;
using RenneZa.Emr.Main.Fragments.BingLi;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>
    /// The crash cache of unsaved records. Writing it (BingLiMgrVM.CacheDocument, which Mono can't even compile: it names
    /// the workstation's WPF tabs and editor pages) and finding it (the editor view model's open callback, raised by a
    /// view model whose base holds the WPF editor) can't run under Mono; what can: discarding a backup that was found.
    /// </summary>
    public class CrashCacheTests
    {
        [Fact]
        public void DiscardingAFoundBackupDeletesItAndHidesThePrompt()
        {
            string backup = Path.GetTempFileName();
            var vm = new EditPatientBLDocFgmVM { RestoreErrPath = backup, IsShowRestoreErr = true, RestoreErrMessage = "检查到…是否要进行恢复？" };

            vm.CancelErrCommand.Execute(null);

            Assert.False(File.Exists(backup));
            Assert.False(vm.IsShowRestoreErr);
            Assert.Equal("", vm.RestoreErrPath);
        }
    }
}
