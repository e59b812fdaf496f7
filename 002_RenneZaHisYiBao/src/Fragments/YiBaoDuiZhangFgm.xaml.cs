/*
 * Queries reconciliation data for the insurance type in YBType over Begin to End and stores the
 * rows in YiDiList, showing a loading indicator meanwhile.
 */
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Service;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        /// <summary>
        /// 医保对账
        /// </summary>
        public async void Duizhang()
        {
            int ybType;
            // Text that is not a whole number, or "0" or a negative, gets the warning and no
            // request is made.
            if (!int.TryParse(YBType, out ybType) || ybType <= 0)
            {
                ShowErrorMsg("您需要对账的医保类型获取失败，无法获取医保对账信息。", IconType.Warning);
                return;
            }
            Loading?.Show("正在医保对账……");
            await Task.Delay(500);
            // The try begins after Show, so finally hides the indicator even when the call throws.
            try
            {
                var param = new Dictionary<string, object>();
                // This key holds only Begin's short-format date; the full times go in separately.
                param["ybdzdate"] = Begin.ToString(DateTimeUtil.DateFormatShort);
                param["begtime"] = Begin;
                param["endtime"] = End;
                param["buchong"] = false;
                YiDiList = YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.GetYiDiDuiZhangData(param);
            }
            catch (Exception ex)
            {
                // On failure YiDiList keeps its previous value.
                WdWinUtils.Alert(ex.Message, "异常");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
    /// <summary>
    /// YiBaoDuiZhangFgm.xaml 的交互逻辑
    /// </summary>
    public partial class YiBaoDuiZhangFgm : FragmentModal
    {
        public YiBaoDuiZhangFgm()
        {
            InitializeComponent();
            // Links the view model back to this fragment.
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Model initialisation runs after the base load handling.
            Model.Init();
        }
    }
}
