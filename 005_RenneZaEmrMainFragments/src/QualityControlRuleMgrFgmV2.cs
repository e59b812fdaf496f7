/*
 * Hosts the quality-control rule management modal: after building the XAML it hands its module id
 * and itself to the view model from its resources, then calls Init.
 */
using RenneZa.Common.Fragments;
namespace RenneZa.Emr.Main.Fragments
{
/// <summary>
/// QualityControlRuleMgrFgmV2.xaml 的交互逻辑
/// </summary>
public partial class QualityControlRuleMgrFgmV2 : FragmentModal
{
    public static int MODULE_ID = 907003;
    public QualityControlRuleMgrFgmV2VM Model => (QualityControlRuleMgrFgmV2VM)Resources["Model"];
    public QualityControlRuleMgrFgmV2()
    {
        InitializeComponent();
        this.Model.ModuleId = MODULE_ID;
        this.Model.Fragment = this;
        this.Model.Init();
    }
}
}
