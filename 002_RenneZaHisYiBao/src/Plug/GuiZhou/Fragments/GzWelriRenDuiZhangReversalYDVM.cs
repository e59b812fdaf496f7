/*
 * Drives a modal that reverses nonlocal reconciliation records. Init loads the hospital's
 * insurance types, picks the first as the default and sets today's date. When system parameter
 * SYS_PA_100166 is 是, Init also builds a context panel into Fragment.ybPanel. Search resolves an
 * insurance interface from YBType and fills YiDiList from GetYiDiDuiZhangData. Reversal sends the
 * selected YiDiDuiZhangItem to YiDiReversal for the same type, and errors from either call surface
 * as alerts.
 */
using System;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using System.Threading.Tasks;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using System.Linq;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Constant;
using RenneZa.Common.Command;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments
{
    using His = RenneZa.His.Common.His;
    public class GzWelriRenDuiZhangReversalYDVM : ModalViewModel
    {

        /// <summary>
        /// Must be set before Init runs, because Init places the panel into this fragment's
        /// ybPanel.
        /// </summary>
        public GzWelriRenDuiZhangReversalYD Fragment;

        /// <summary>
        /// Set only when Init builds the panel, otherwise it stays null.
        /// </summary>
        private YBContextVM YBPanelVM;

        public GzWelriRenDuiZhangReversalYDVM() : base()
        {
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            CommandReversal = new ActionCommand(OnCommandReversal, 500);
        }

        public async void Init()
        {
            var ybTypes = await YbDictSubApi.GetUseMap(His.his.HospitalCode);//医保类型
            if (ybTypes == null || ybTypes.Count == 0)
            {
                WdWinUtils.Alert("医保类型不存在！"); return;
            }

            // Copies the pairs into an object-keyed map to match the YBTypeMap property type.
            Dictionary<object, object> map = new Dictionary<object, object>();
            foreach (var item in ybTypes)
            {
                map[item.Key] = item.Value;
            }
            YBTypeMap = map;
            // Init has already returned on an empty result, so First cannot fail here.
            YBType = ybTypes.First().Key;
            // Date part only, so the time of day does not reach the query.
            QueryDate = DateTime.Now.Date;
            if (string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100166,""),"是"))
            {
                // int.Parse throws when the first key is not numeric.
                var ids = new List<int>() { int.Parse(YBType) };
                // Creating the panel and editing Children are WPF element operations, so they are
                // marshalled synchronously to the dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var ybPanel = YBService.CreateYbContextPanel(ids);

                    YBPanelVM = ybPanel.Model;

                    // Clearing first keeps a single panel if Init runs again.
                    Fragment.ybPanel.Children.Clear();
                    Fragment.ybPanel.Children.Add(ybPanel);
                });
            }
            // Defaults to month-based querying.
            IsUseBaseLine = true;
        }

        public ICommand SearchCommand {
            get => (ICommand)GetValue(nameof(SearchCommand));
            set => SetValue(value, nameof(SearchCommand));
        }
        public ICommand CommandReversal {
            get => (ICommand)GetValue(nameof(CommandReversal));
            set => SetValue(value, nameof(CommandReversal));
        }
        public bool IsUseBaseLine {
            get => GetBool(nameof(IsUseBaseLine));
            set => SetValue(value, nameof(IsUseBaseLine));
        }

        public dynamic YiDiDuiZhangItem {
            get => GetValue(nameof(YiDiDuiZhangItem));
            set { SetValue(value, nameof(YiDiDuiZhangItem)); }
        }

        public string YBType {
            get => GetString(nameof(YBType));
            set => SetValue(value, nameof(YBType));
        }
        public List<dynamic> YiDiList {
            get => (List<dynamic>)GetValue(nameof(YiDiList));
            set => SetValue(value, nameof(YiDiList));
        }

        public DateTime QueryDate {
            get => GetDateTime(nameof(QueryDate));
            set => SetValue(value, nameof(QueryDate));
        }

        public Dictionary<object, object> YBTypeMap {
            get => (Dictionary<object, object>)GetValue(nameof(YBTypeMap));
            set => SetValue(value, nameof(YBTypeMap));
        }

        private async void OnSearchCommand(object obj)
        {
            try
            {
                // Rejects a missing, non-numeric, zero or negative type, such as "" or "0", before
                // the loading indicator appears.
                if (!int.TryParse(YBType, out int type) || type <= 0)
                {
                    ShowErrorMsg("您选择的医保类型错误！", IconType.Warning);
                    return;
                }
                Loading?.Show("正在查询...");
                await Task.Delay(500);
                // With IsUseBaseLine true, only year and month are sent; otherwise the short date
                // format is used. The same flag is passed as useYibaoQueryType.
                IDictionary<string, object> args = new Dictionary<string, object>
                {
                    [nameof(QueryDate)] = (IsUseBaseLine ? QueryDate.ToString("yyyy-MM") : QueryDate.ToString(DateTimeUtil.DateFormatShort)),
                ["useYibaoQueryType"] = IsUseBaseLine,
                };
                // Resolved on every search from the current YBType, so changing the type between
                // searches switches interfaces.
                var yb = YBService.NewStatic(int.Parse(YBType)) as IYBInterface;

                //查询异地报销信息
                YiDiList = yb.GetYiDiDuiZhangData(args);

            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
            finally
            {
                // The early validation return is inside the try, so Hide also runs when Show never
                // did.
                Loading?.Hide();
            }
        }

        private void OnCommandReversal(object obj)
        {
            // Reversal needs a row selected from YiDiList.
            if (YiDiDuiZhangItem == null)
            {
                ShowErrorMsg("请选择需要冲正异地的数据", IconType.Warning);
                return;
            }
            try
            {
                // Unlike search, YBType is not validated here. A non-numeric value makes int.Parse
                // throw, and the catch shows that as an alert.
                IYBInterface yb = YBService.NewStatic(int.Parse(YBType)) as IYBInterface;
                //执行异地冲正
                yb.YiDiReversal(YiDiDuiZhangItem);
                // Reached only if YiDiReversal returns without throwing. YiDiList is not refreshed
                // afterwards.
                WdWinUtils.Alert("冲正成功！");


            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message);
            }
        }
    }
}
