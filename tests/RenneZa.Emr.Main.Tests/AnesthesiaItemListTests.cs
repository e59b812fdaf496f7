using System.Collections.Generic;
using System.Linq;
using RenneZa.Emr.Main.Fragments.BingLi;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>The anaesthesia procedure list dialog: entries listed, the selected one removed.</summary>
    public class AnesthesiaItemListTests
    {
        [Fact]
        public void DeleteRemovesTheSelectedEntryOnly()
        {
            var vm = new AnesthesiaItemMgrFgmVM();
            vm.Init(new HashSet<string> { "36.1001", "81.5101" });
            Assert.Equal(2, vm.Items.Count);

            // Nothing selected: delete leaves the list as it is.
            vm.DeleteCommand.Execute(null);
            Assert.Equal(2, vm.Items.Count);

            vm.SelectedItem = vm.Items.Cast<IDictionary<string, object>>().First(i => (string)i["item"] == "36.1001");
            System.Threading.Thread.Sleep(600);
            vm.DeleteCommand.Execute(null);
            Assert.Equal("81.5101", ((IDictionary<string, object>)vm.Items.Single())["item"]);
        }

        [Fact]
        public void AnEventWithANameAndWholeMinutesCanBeSaved()
        {
            var vm = new EditAnesthesiaItemFgmVM { Name = "插管", Minutes = 5, Seconds = 0 };
            Assert.True(vm.Validate());
        }
    }
}
