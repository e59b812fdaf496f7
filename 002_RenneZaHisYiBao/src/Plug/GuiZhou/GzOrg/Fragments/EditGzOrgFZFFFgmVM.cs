using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    /// <summary>
    /// View model of the settlement-application (DRG exit) filing dialog EditGzOrgFZFFFgm, written from its
    /// caller Mgr360XVM: SetData takes the row of the list, GetData gives it back with the edited fields.
    /// </summary>
    public class EditGzOrgFZFFFgmVM : ModalViewModel
    {
        private IDictionary<string, object> row = new Dictionary<string, object>();

        public EditGzOrgFZFFFgmVM()
        {
            Title = "结算申请";
        }

        public bool IsEdit { get => GetValue() is bool b && b; set => SetValue(value); }

        public string APPY_CHK_SETL_LIST_ID { get => GetString(); set => SetValue(value); }

        public string VALI_FLAG { get => GetString(); set => SetValue(value); }

        public string FIXMEDINS_CODE { get => GetString(); set => SetValue(value); }

        public string FIXMEDINS_NAME { get => GetString(); set => SetValue(value); }

        public void SetData(dynamic data)
        {
            row = new Dictionary<string, object>();
            if (data is IDictionary<string, object> dict)
                foreach (var kv in dict) row[kv.Key] = kv.Value;
            APPY_CHK_SETL_LIST_ID = Field("APPY_CHK_SETL_LIST_ID");
            VALI_FLAG = Field("VALI_FLAG");
            FIXMEDINS_CODE = Field("FIXMEDINS_CODE");
            FIXMEDINS_NAME = Field("FIXMEDINS_NAME");
        }

        public dynamic GetData()
        {
            IDictionary<string, object> result = new ExpandoObject();
            foreach (var kv in row) result[kv.Key] = kv.Value;
            result["APPY_CHK_SETL_LIST_ID"] = APPY_CHK_SETL_LIST_ID;
            result["VALI_FLAG"] = VALI_FLAG;
            result["FIXMEDINS_CODE"] = FIXMEDINS_CODE;
            result["FIXMEDINS_NAME"] = FIXMEDINS_NAME;
            return result;
        }

        private string Field(string key) => row.TryGetValue(key, out var v) ? Convert.ToString(v) : null;
    }
}
