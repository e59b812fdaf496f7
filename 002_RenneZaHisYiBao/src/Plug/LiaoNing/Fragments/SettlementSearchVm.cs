/*
 * Searches settlement records through HuaXinYbPlug.Call4104, filtered by month, settlement id,
 * person number, error level and return flag, with paging taken from the base list model. Each
 * search replaces RecList with the returned array. The search command is held in a readonly field
 * rather than in the value store used by the other bound properties.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

using System.Windows.Input;



namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class SettlementSearchVm : ListViewModel<object>
    {
        HuaXinMgrPanelVM gsv;
        private readonly ICommand _searchCommand;
        public HuaXinMgrPanelVM MgrPanelVm { get => gsv; set => gsv = value; }
        public SettlementSearchVm()
        {

            // Initial filter values are set here. The month includes the current time of day, but
            // only year and month are ever sent. The text filters start as empty strings, so an
            // untouched filter is sent as "".
            setl_ym = DateTime.Now;
            setl_id = "";
            PersonNo = "";
            err_lv = "";
            retn_flag = "";


            _searchCommand = new ActionCommand(OnSearchCommand, 500);
        }

        public System.DateTime setl_ym { get => (DateTime)GetValue("setl_ym"); set => SetValue(value, "setl_ym"); }
        public System.String setl_id { get => GetString("setl_id"); set => SetValue(value, "setl_id"); }
        /// <summary>
        /// Exposed as PersonNo but stored under "psn_no", the same key the search request uses.
        /// </summary>
        public System.String PersonNo { get => GetString("psn_no"); set => SetValue(value, "psn_no"); }
        public System.String err_lv { get => GetString("err_lv"); set => SetValue(value, "err_lv"); }
        public System.String retn_flag { get => GetString("retn_flag"); set => SetValue(value, "retn_flag"); }

        public Newtonsoft.Json.Linq.JArray RecList { get => (Newtonsoft.Json.Linq.JArray)GetValue("RecList"); set => SetValue(value, "RecList"); }
        public dynamic SelectedRec { get => GetValue("SelectedRec"); set => SetValue(value, "SelectedRec"); }

        /// <summary>
        /// Getter-only, so the command created in the constructor cannot be replaced by a binding.
        /// </summary>
        public ICommand SearchCommand => _searchCommand;
        
        private void OnSearchCommand(object obj)
        {
            try
            {

                var param = new Dictionary<string, object>()
                {
                    { "setl_ym",setl_ym.ToString("yyyyMM")},
                    { "setl_id",setl_id},
                    { "psn_no",PersonNo},
                    { "err_lv",err_lv},
                    { "retn_flag",retn_flag},
                     { "PageNumber", PageIndex+1 },
                    { "PageSize", PageSize }
                };
                var hxyb = YBService.New(HuaXinYbPlug.ID, true);
                // A cast or call failure skips this assignment, and the catch shows the message
                // while the old records stay in RecList.
                RecList = ((HuaXinYbPlug)hxyb.Interface).Call4104(param);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("操作失败" + e.Message, IconType.Error);
            }
        }
    }
}
