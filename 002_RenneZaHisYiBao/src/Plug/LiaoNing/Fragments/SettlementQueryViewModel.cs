/*
 * View model for a paged query of settlement records, filtered by month and settlement id. The
 * search command packs the month, page and id into a parameter dictionary. It calls Call3607 on
 * the HuaXinYbPlug interface obtained from YBService and puts the returned Data array into RecList
 * for binding. Any exception from building the call, the call itself or the casts is caught and
 * shown as an error message instead of being thrown.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Command;
using RenneZa.His.YiBao.Service;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data;
using DataTable = System.Data.DataTable;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class SettlementQueryViewModel : ListViewModel<object>
    {
        private readonly ICommand searchCommand;

        public SettlementQueryViewModel()
        {
            // Defaults are the current month, an empty settlement id, and page 1 with 100 rows per
            // page.
            this.setl_ym = DateTime.Now;
            this.setl_id = "";
            this.PageIndex = 1;
            this.PageSize = 100;
            this.searchCommand = new ActionCommand(new Action<object>(this.OnSearchCommand), 500);
        }

        public DateTime setl_ym
        {
            get { return (DateTime)GetValue(); }
            set { SetValue(value); }
        }

        public string setl_id
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public JArray RecList
        {
            get { return (JArray)GetValue(); }
            set { SetValue(value); }
        }

        public dynamic SelectedRec
        {
            get { return GetValue(); }
            set { this.SetValue(value, nameof(SelectedRec)) ; }
        }

        public ModalViewModel MgrPanelVm
        {
            get { return (ModalViewModel)GetValue(); }
            set { this.SetValue(value); }
        }

        public ICommand SearchCommand
        {
            get
            {
                // The same command instance created in the constructor is returned on every read.
                return this.searchCommand;
            }
        }

        private void OnSearchCommand(object ojb)
        {
            try
            {
                // setl_ym is sent as text: a four-digit year followed by a two-digit month, so
                // month 5 ends in "05". The other three values pass through unchanged.
                Dictionary<string, object> param = new Dictionary<string, object>
                {
                    {"setl_ym",this.setl_ym.ToString("yyyyMM")},
                    {"PageIndex",this.PageIndex},
                    {"PageSize",this.PageSize},
                    {"setl_id",this.setl_id},
                };
                // Casting Interface to HuaXinYbPlug throws InvalidCastException when the service
                // returns another type, and that exception is handled by the catch below.
                var retdate = ((HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface).Call3607(param);
                // The whole list is replaced on each search. If Data is not a JSON array, the cast
                // throws and RecList keeps its previous value.
                this.RecList = (JArray)retdate["Data"];

            }
            catch (Exception ex)
            {
                // The exception text is appended to a fixed prefix and shown with the error icon.
                base.ShowErrorMsg("查询发生错误："+ex.Message, IconType.Error);
            }

        }
    }
}
