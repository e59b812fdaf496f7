/*
 * Queries settlement records for one month through HuaXinYbPlug.Call3605, and pages the result
 * using the base list model's page index and page size. The returned array replaces RecList as a
 * whole, and the list view binds to it.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Service;

using System.Windows.Input;



namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class SettlementListVm : ListViewModel<object>
    {
        HuaXinMgrPanelVM gsp;
        public SettlementListVm()
        {
            // Seeds the month before first use, so the getter's DateTime cast has a stored value
            // to unbox. Only the year and month of this value are sent.
            setl_ym =  DateTime.Now.Date;
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
        }

        public HuaXinMgrPanelVM MgrPanelVm { get => gsp; set => gsp = value; }

        public System.DateTime setl_ym { get => (DateTime)GetValue("setl_ym"); set => SetValue(value, "setl_ym"); }
        public System.String setl_id { get=>GetString("setl_id");set=> SetValue(value,"setl_id"); }
        public ICommand SearchCommand
        {
            get => (ICommand)GetValue("SearchCommand");
            set => SetValue(value, "SearchCommand");
        }

        public Newtonsoft.Json.Linq.JArray RecList
        {
            get => (Newtonsoft.Json.Linq.JArray)GetValue("RecList");
            set => SetValue(value, "RecList");
        }

        public dynamic SelectedRec
        {
            get => GetValue("SelectedRec");
            set => SetValue(value, "SelectedRec");
        }
        /// <summary>
        /// Builds the request from the current filters on every run, so changing setl_ym, setl_id
        /// or the page before searching affects the next query.
        /// </summary>
        private async void OnSearchCommand(object obj)
        {
            try
            {
                var input = new Dictionary<string, object>
                {
                    { "setl_ym", this.setl_ym.ToString("yyyyMM") },
                    { "PageNumber", this.PageIndex + 1 },
                    { "PageSize", this.PageSize },
                    { "setl_id", this.setl_id },
                };
                var yb = YBService.New(HuaXinYbPlug.ID, true);
                var result = ((HuaXinYbPlug)yb.Interface).Call3605(input);
                RecList =  result;
            }
            catch (Exception e)
            {
                // On failure RecList is left as it was, so the previous page stays on screen
                // beside the error.
                this.ShowErrorMsg("操作失败:" + e.Message, IconType.Error);
            }
        }
    }
}
