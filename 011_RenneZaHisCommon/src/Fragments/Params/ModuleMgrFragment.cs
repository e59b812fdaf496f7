using RenneZa.Controls.Component;

namespace RenneZa.His.Common.Fragments.Params
{
    /// <summary>
    /// 诊疗配置：模块树，及所选模块的功能参数、报表与打印机
    /// </summary>
    public class ModuleMgrFragment : TreeDialogFragment
    {
        public ModuleMgrFragment() : base(new ModuleMgrFragmentVM())
        {
            var model = (ModuleMgrFragmentVM)Model;
            model.Fragment = this;
            Loaded += (s, e) => model.Init();
        }
    }
}
