using System;
using System.Linq;
using System.Collections.Generic;
using RenneZa.His.Models.Model;
using System.Windows.Controls;
using RenneZa.Common.Constant;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Calling.Core;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.DocView;
using RenneZa.Common.Util;
using RenneZa.His.MenZhen.Fragments.DoctorWorkstation;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Emr.View;
using System.Net.Http;
using System.Net.Http.Headers;
using RenneZa.Controls;
using RenneZa.Controls.Component;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Calling;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Opens an order row for editing. Long-term rows go to the prescription window, and all
        /// other rows are prepared for in-place editing. Because this is async void, the outer
        /// catch is the only place its errors get reported.
        /// </summary>
#if false // another version's edit button: nothing calls it; IsOwnSave exists nowhere
        async void EditButtonClick(object obj)
        {
            try
            {
                var value = obj as PanelOpeningEventArgs;
                //判断是编辑还是新增,传值是不一样的
                var oldItem = value?.Box.DataContext;
                var item = oldItem as MzYzRecViewModel;
                // Falls back to the selected row when there are no event args or the panel's
                // DataContext is not an order row.
                item = item ?? SelectedYiZhuItem;
                if (item == null) return;
                var typeName = RowTypeName(item);
                // 长期西草编辑
                if (typeName.Contains("长期"))
                {
                    //针对上级存在传值未解控件绑定
                    if (IsChildYz(item))
                    {
                        // A child order is swapped for its parent, so the window gets the whole
                        // group keyed by the parent's YzCode.
                        SelectedYiZhuItem = GetParentYz(item.FyzCode);
                        item = SelectedYiZhuItem;
                    }
                    // If the parent lookup finds nothing, no window opens.
                    if (item == null) return;
                    //通过组号获取医嘱列表
                    List<MzYzRecViewModel> zyYzSelLst = GetGroupYz(item.YzCode, false);
                    List<MzYzCostRecViewModel> yzFySelLst = new List<MzYzCostRecViewModel>();
                    ZyCfWindow cfWsWindow = new ZyCfWindow(_jieDanDeptList, IsMbEdit, ZsCode, SelectJiuZhenPatient);
                    // An empty group still opens the window, just with no orders loaded.
                    if (zyYzSelLst != null && zyYzSelLst.Count > 0)
                    {
                        //置为编辑模式
                        zyYzSelLst.ForEach(yz => yz.IsOwnSave = false);
                        cfWsWindow.SetYzInfo(zyYzSelLst, yzFySelLst);
                    }
                    cfWsWindow.ActionFragmentClosed += (yzRecLst, yzFyLst) =>
                    {
                    };
                    Fragment.FragmentStackPush(new FragmentHolder(cfWsWindow, false), -1);
                    // Returning here means ContinueOpen is never called, so the in-place panel
                    // stays closed for long-term rows.
                    return;
                }
                try
                {
                    Fragment?.Loading?.Show();
                    //判断本地缓存是否有字典加载完成,未完成则在后台等待
                    await HisLocalCacheUtil.WaitRefreshed();
                    //判断类型---第二组数据
                    SearchBoxColumnStyleUtils.YzNameItemStyle(item, typeName, IsShowCountryYbInfo, ModuleId);
                    //行类型过滤数据
                    FilterYiZhuDataSource(item.YzTypeCode);
                }
                catch (Exception) { }
                finally
                {
                    Fragment?.Loading?.Hide();
                    // This runs in finally, so the panel opens even if the cache wait or styling
                    // throws. Those errors are swallowed and never reach the messager.
                    value?.ContinueOpen();
                }
            }
            catch (Exception e)
            {
                Fragment.ParentFragment?.Messager?.Send(e.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }
#endif
    }

}
