/*
 * Backs a modal fragment that queries patient costs. The constructor loads the XAML, then stamps
 * the shared Model with this module's id and a reference back to this fragment, and then attaches
 * seven resource context menus beneath their split buttons. Closing runs the base close logic
 * first and then an optional callback that the caller can assign.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
    }

    /// <summary>
    /// PatientCostQueryFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PatientCostQueryFgm : FragmentModal
	{
        public PatientCostQueryFgm()
        {
            // Must run before SetupSplitButton, because it creates the named spb buttons that the
            // menus are attached to.
            InitializeComponent();
            // MODULE_ID is a static, non-readonly field, so an instance built after MODULE_ID has
            // been reassigned takes the new value.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            SetupSplitButton();
        }
        public static int MODULE_ID = 801003;
        /// <summary>
        /// Each menu is looked up by resource key with "as", so a missing key or a resource that is
        /// not a ContextMenu leaves the variable null, and the next line throws
        /// NullReferenceException.
        /// </summary>
        public void SetupSplitButton()
        {
            //沁丹接口
            var cmQinDan = this.Resources["mnuQinDan"] as System.Windows.Controls.ContextMenu;
            cmQinDan.PlacementTarget = spbQinDan;
            cmQinDan.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            // A ContextMenu opens in its own popup outside the visual tree, so setting DataContext
            // to the button lets bindings inside the menu resolve against that button.
            cmQinDan.DataContext = spbQinDan;
            //处方笺
            var cmPresc = this.Resources["mnuPrescriptionPrint"] as System.Windows.Controls.ContextMenu;
            cmPresc.PlacementTarget = spbChuFangJian;
            cmPresc.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmPresc.DataContext = spbChuFangJian;
            //记费单
            var cmJiFei = this.Resources["mnuJiFeiDan"] as System.Windows.Controls.ContextMenu;
            cmJiFei.PlacementTarget = spbJiFeiDan;
            cmJiFei.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmJiFei.DataContext = spbJiFeiDan;
            //汇总单
            var cmHuiZong = this.Resources["mnuHuiZongDan"] as System.Windows.Controls.ContextMenu;
            cmHuiZong.PlacementTarget = spbHuiZongDan;
            cmHuiZong.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmHuiZong.DataContext = spbHuiZongDan;

            // 结算发票打印
            var cmJieSuanFaPiao = this.Resources["mnuJieSuanFaPiaoPrint"] as System.Windows.Controls.ContextMenu;
            cmJieSuanFaPiao.PlacementTarget = spbJieSuanFaPiaoPrint;
            cmJieSuanFaPiao.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmJieSuanFaPiao.DataContext = spbJieSuanFaPiaoPrint;
            //费用发票打印
            var cmCostTypeFaPiao = this.Resources["mnuCostTypeFaPiaoPrint"] as System.Windows.Controls.ContextMenu;
            cmCostTypeFaPiao.PlacementTarget = spbCostTypeFaPiaoPrint;
            cmCostTypeFaPiao.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmCostTypeFaPiao.DataContext = spbCostTypeFaPiaoPrint;
            //财务发票打印
            var cmCaiWuFaPiao = this.Resources["mnuCaiWuFaPiaoPrint"] as System.Windows.Controls.ContextMenu;
            cmCaiWuFaPiao.PlacementTarget = spbCaiWuFaPiaoPrint;
            cmCaiWuFaPiao.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmCaiWuFaPiao.DataContext = spbCaiWuFaPiaoPrint;
            //医保插件
            var cmYiBao = this.Resources["mnuYiBao"] as System.Windows.Controls.ContextMenu;
            cmYiBao.PlacementTarget = spbYiBao;
            cmYiBao.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            cmYiBao.DataContext = spbYiBao;

        }

        /// <summary>
        /// Optional callback run on close; if it is left null, closing does nothing extra.
        /// </summary>
        public Action ClosedEventAction;

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="e"></param>
        public override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The callback runs only after base.OnClosed has finished.
            if (ClosedEventAction != null)
            {
                ClosedEventAction();
            }
        }

    }

}
