using RenneZa.Controls.Component;
using RenneZa.DocView.Fragments;
using Xunit;

namespace RenneZa.DocView.Tests
{
    public class FragmentVMTests
    {
        [Fact]
        public void FolderUnderDepartmentRootKeepsItsIdAndIsDepartment()
        {
            var vm = new SaveAsBLTemplateElementFgmVM();
            var dept = new WDTreeItem { ID = "-3", PID = "-99" };
            var folder = new WDTreeItem { ID = "1" };
            dept.AddChild(folder);

            vm.SelectedItem = folder;
            Assert.Equal("1", vm.GetSelectedTypeId());
            Assert.True(vm.IsKeShi());

            vm.SelectedItem = dept;
            Assert.Equal("0", vm.GetSelectedTypeId());
        }

        [Fact]
        public void SearchBeforeLoadDoesNotThrow()
        {
            var vm = new DataElementListFragmentVM { Keywords = "血压" };
            vm.FindDateElement();
            Assert.Null(vm.SelectedElement);
        }
    }
}
