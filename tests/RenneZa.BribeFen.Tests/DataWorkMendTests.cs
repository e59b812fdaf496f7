using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BribeFen.TDataWork;
using Renneza.Service.Client.Network;
using RenneZa.BribeFen.Fragments.TDataWork.Loader;
using RenneZa.BribeFen.Utils;
using RenneZa.Common.Model;
using Xunit;

namespace RenneZa.BribeFen.Tests
{
    [Collection("api server")]
    public class DataWorkMendTests
    {
        [Fact]
        public void SaveLeavesNoCopyOfTheTextInTheTempFolder()
        {
            var text = "save-" + Guid.NewGuid();
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            try
            {
                FileUtils.Save(file, text);

                Assert.Equal(text, File.ReadAllText(file));
                Assert.DoesNotContain(Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp"), f => new FileInfo(f).Length == text.Length && File.ReadAllText(f) == text);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
