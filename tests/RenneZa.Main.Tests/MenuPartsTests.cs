using System;
using System.Linq;
using RenneZa.Main.Commons;
using Xunit;

namespace RenneZa.Main.Tests
{
    public class MenuPartsTests
    {
        [Fact]
        public void PartsBesideTheExeAreLoadedForTheMenuTypeLookup()
        {
            // The drug-store and maintenance parts: nothing in the start touches their types.
            PartAssemblies.LoadFromFolder(AppDomain.CurrentDomain.BaseDirectory);
            var names = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name).ToList();
            Assert.Contains("RenneZa.His.YaoKu", names);
            Assert.Contains("RenneZa.His.WeiHu", names);
            Assert.Contains("RenneZa.BribeFen", names);
        }
    }
}
