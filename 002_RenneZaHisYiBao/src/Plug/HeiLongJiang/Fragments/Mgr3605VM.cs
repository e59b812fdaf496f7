/*
 * Builds a settlement-list query from a month and an optional settlement number, sends it with the
 * current page position to the RaldaVioYbPlug plug's Call3605, and publishes the returned total
 * and record array for binding. SearchCommand is created in the constructor and runs
 * OnSearchCommand. PageIndex, PageSize and PageTotal come from the ListViewModel<object> base, so
 * the page that base points at when the command fires is the page that is fetched.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// View model for the settlement list query by month and settlement number, one page at a time
    /// through the RaldaVioYbPlug service.
    /// </summary>
    public class Mgr3605VM : ListViewModel<object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mgr3605VM()
        {
            // Only the date part is kept. The request formats this value as yyyyMM, so just the
            // year and month are ever sent.
            setl_ym = DateTime.Now.Date;
            SearchCommand = new ActionCommand(OnSearchCommand, 500, null);
        }

        /// <summary>
        /// Held in a plain field, unlike the other properties here, which go through the base
        /// class's GetValue/SetValue store.
        /// </summary>
        private RaldaVioMgrPanelVM _mgrPanelVm;

        public RaldaVioMgrPanelVM MgrPanelVm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _mgrPanelVm; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _mgrPanelVm = value; }
        }

        /// <summary>
        /// The getter casts the stored value to DateTime, so it relies on the constructor having
        /// set it before any read.
        /// </summary>
        public DateTime setl_ym
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (DateTime)GetValue("setl_ym"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "setl_ym"); }
        }

        public string setl_id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("setl_id"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "setl_id"); }
        }

        /// <summary>
        /// 查询命令
        /// </summary>
        public ICommand SearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue("SearchCommand"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SearchCommand"); }
        }

        /// <summary>
        /// 查询结果列表
        /// </summary>
        public JArray RecList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (JArray)GetValue("RecList"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "RecList"); }
        }

        /// <summary>
        /// 选中的记录
        /// </summary>
        public dynamic SelectedRec
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetValue("SelectedRec"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "SelectedRec"); }
        }

        /// <summary>
        /// 单独统筹区结算清单信息查询
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand(object obj)
        {
            try
            {
                // Keys are the request field names. page_num is PageIndex + 1, so a PageIndex of 0
                // asks for page 1; setl_ym is cut down to six digits, year then month.
                var data = new Dictionary<string, object>
                {
                    { "setl_ym", setl_ym.ToString("yyyyMM") },
                    { "page_num", PageIndex + 1 },
                    { "page_size", PageSize },
                    { "setl_id", setl_id }
                };
                // If the plug interface is not a RaldaVioYbPlug, the cast throws and the catch
                // below reports it.
                var resultObj = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call3605(data);
                // A null result sets the total to 0 and clears the list, so rows from an earlier
                // query do not stay on screen.
                if (resultObj != null)
                {
                    // TotalCount feeds the pager, and RecList replaces the bound list as a whole
                    // rather than being merged into it.
                    PageTotal = resultObj.Value<int>("TotalCount");
                    RecList = resultObj.Value<JArray>("RecList");
                }
                else
                {
                    PageTotal = 0;
                    RecList = null;
                }
            }
            catch (Exception ex)
            {
                // On any failure, including a failed cast of the plug interface, PageTotal and
                // RecList keep their previous values and only the message is shown.
                ShowErrorMsg("单独统筹区结算清单信息查询获取失败，原因：" + ex.Message, IconType.Error);
            }
        }
    }
}
