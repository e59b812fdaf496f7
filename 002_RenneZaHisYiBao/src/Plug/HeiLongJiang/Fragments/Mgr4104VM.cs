/*
 * Queries callback results for uploaded files by month, settlement number, person number, error
 * level and return flag, one page at a time, through the RaldaVioYbPlug plug's Call4104.
 * SearchCommand and CommandPage both end in OnSearchCommand, so a new search and a page change
 * send the same filters. Only PageIndex from the ListViewModel<object> base decides which page
 * comes back. Results land in PageTotal and RecList, and a null reply empties them.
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
    public class Mgr4104VM : ListViewModel<object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mgr4104VM()
        {
            // This keeps the current time as well as the date, but the request formats it as
            // yyyyMM, so the time is never sent.
            setl_ym = DateTime.Now;
            // The text filters start as empty strings, so a filter the user never touched goes
            // into the request as "".
            setl_id = "";
            psn_no = "";
            err_lv = "";
            retn_flag = "";

            // SearchCommand is a get-only auto-property, so this constructor is the only place it
            // can be assigned. CommandPage goes through SetValue instead and could be replaced
            // later.
            SearchCommand = new ActionCommand(OnSearchCommand, 500, null);
            CommandPage = new ActionCommand(OnCommandPage, 500, null);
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

        public string psn_no
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("psn_no"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "psn_no"); }
        }

        public string err_lv
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("err_lv"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "err_lv"); }
        }

        public string retn_flag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return GetString("retn_flag"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "retn_flag"); }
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
        /// 查询命令
        /// </summary>
        public ICommand SearchCommand { get; }

        /// <summary>
        /// 点击分页发送的命令
        /// </summary>
        public ICommand CommandPage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ICommand)GetValue("CommandPage"); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(value, "CommandPage"); }
        }

        /// <summary>
        /// 查询文件上传后回调结果信息
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSearchCommand(object obj)
        {
            try
            {
                // page_num is one more than PageIndex; for example, PageIndex 2 requests page 3.
                // page_size passes PageSize unchanged, and the five filters are sent exactly as
                // entered.
                var data = new Dictionary<string, object>
                {
                    { "setl_ym", setl_ym.ToString("yyyyMM") },
                    { "setl_id", setl_id },
                    { "psn_no", psn_no },
                    { "err_lv", err_lv },
                    { "retn_flag", retn_flag },
                    { "page_num", PageIndex + 1 },
                    { "page_size", PageSize }
                };
                // If the plug interface is not a RaldaVioYbPlug, this cast throws and the catch
                // below reports it.
                var resultObj = ((RaldaVioYbPlug)YBService.New(RaldaVioYbPlug.ID, true).Interface).Call4104(data);
                // A null result sets the total to 0 and clears the list, so the previous page's
                // rows do not linger.
                if (resultObj != null)
                {
                    // TotalCount drives the pager's total, and RecList replaces the previous
                    // page's rows as a whole.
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
                // The message carries the exception text. PageTotal and RecList keep whatever they
                // held before the failure.
                ShowErrorMsg("查询文件上传后回调结果信息获取失败，原因：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// 点击分页执行方法
        /// </summary>
        /// <param name="parameter"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCommandPage(object parameter)
        {
            // The pager's parameter is ignored. The query reruns with the filters as they stand
            // and whatever PageIndex the base class holds at that moment.
            OnSearchCommand(null);
        }
    }
}
