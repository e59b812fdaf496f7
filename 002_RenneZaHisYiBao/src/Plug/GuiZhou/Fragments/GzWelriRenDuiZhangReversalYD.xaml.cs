/*
 * Builds the modal's view and hands it to its Model before Model.Init runs. Also defines a
 * parameter panel view model whose nonlocal flag is stored under the same key that NewContext
 * later overwrites with text.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments
{
    /// <summary>
    /// GzWelriRenDuiZhangReversalYD.xaml 的交互逻辑
    /// </summary>
    public partial class GzWelriRenDuiZhangReversalYD : FragmentModal
    {

        public GzWelriRenDuiZhangReversalYD() : base()
        {
            InitializeComponent();
            // Assigned before Init so that Init already sees this fragment.
            Model.Fragment = this;
            Model.Init();
        }
    }


    public class GzWelriRenParamsPanelVM : YBContextVM
    {

        public GzWelriRenParamsPanelVM() : base()
        {
            Title = "医保个人参数";
        }

        public bool IsNonlocalYb
        {
            get => GetBool("is_nonlocal_yb");
            set => SetValue(value, "is_nonlocal_yb");
        }

        public bool IsShowNonlocalYb
        {
            get => GetBool(nameof(IsShowNonlocalYb));
            set => SetValue(value, nameof(IsShowNonlocalYb));
        }


        public void Init()
        {
            IsShowNonlocalYb = true;
        }

        public override YBContext NewContext(YBContext userContext = null)
        {
            var context = base.NewContext(userContext);
            // Replaces the stored boolean under the same key with the string 是 or 否, so context
            // readers get text. For example, IsNonlocalYb true gives 是.
            context["is_nonlocal_yb"] = IsNonlocalYb ? ("是") : ("否");

            return context;
        }
    }
}
