using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    // These pages keep their view model as the root's resource "Model" (x:Key and x:Name); the
    // markup compiler makes no field for a resource, so each page reads it from its resources.

    public partial class GroupMatchFragment
    {
        internal GroupMatchModel Model => (GroupMatchModel)Resources["Model"];
    }

    public partial class BiaoBenTypeFragment
    {
        internal BiaoBenTypeModel Model => (BiaoBenTypeModel)Resources["Model"];
    }

    public partial class ExamineProjectFragment
    {
        internal ExamineProjectModel Model => (ExamineProjectModel)Resources["Model"];
    }

    public partial class GroupProjectFragment
    {
        internal GroupProjectModel Model => (GroupProjectModel)Resources["Model"];
    }

    public partial class SendTypeFragment
    {
        internal SendTypeModel Model => (SendTypeModel)Resources["Model"];
    }

    public partial class BaseEquipmenteFragment
    {
        internal BaseEquipmentModel Model => (BaseEquipmentModel)Resources["Model"];
    }

    public partial class HospitalEquipFragment
    {
        internal HospitalEquipmentModel Model => (HospitalEquipmentModel)Resources["Model"];
    }

    public partial class EquipmentGroupFragment
    {
        internal EquipmentGroupModel Model => (EquipmentGroupModel)Resources["Model"];
    }

    public partial class EquipChannelMatchFragment
    {
        internal EquipChannelMatchModel Model => (EquipChannelMatchModel)Resources["Model"];
    }

    public partial class SysParamFragment
    {
        internal SysParamModel Model => (SysParamModel)Resources["Model"];
    }

    public partial class TestGroupFragment
    {
        internal TestGrouptModel Model => (TestGrouptModel)Resources["Model"];
    }
}
