using System;
using System.Collections.Generic;
using System.Dynamic;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    /// <summary>
    /// The settlement-list (DRG exit) filing dialog Mgr360XVM opens, written from its caller in its
    /// plainest form.
    /// </summary>
    public partial class EditRaldaVioFZFFFgm : DialogFragmentModal
    {
        public EditRaldaVioFZFFFgm()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// View model of EditRaldaVioFZFFFgm: SetModel takes the list row, GetData gives it back with
    /// the edited fields.
    /// </summary>
    public class EditRaldaVioFZFFFgmVM : ModalViewModel
    {
        private IDictionary<string, object> row = new Dictionary<string, object>();

        public EditRaldaVioFZFFFgmVM()
        {
            Title = "结算清单";
        }

        public bool IsEdit { get => GetValue() is bool b && b; set => SetValue(value); }

        public string APPY_CHK_SETL_LIST_ID { get => GetString(); set => SetValue(value); }

        public string VALI_FLAG { get => GetString(); set => SetValue(value); }

        public string EXIT_TYPE { get => GetString(); set => SetValue(value); }

        public string FIXMEDINS_CODE { get => GetString(); set => SetValue(value); }

        public string FIXMEDINS_NAME { get => GetString(); set => SetValue(value); }

        /// <summary>The exit types offered (code, text).</summary>
        public Dictionary<object, object> EXIT_TYPEMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        public void SetModel(object data)
        {
            row = new Dictionary<string, object>();
            if (data is IDictionary<string, object> dict)
            {
                foreach (var kv in dict) row[kv.Key] = kv.Value;
            }
            APPY_CHK_SETL_LIST_ID = Field("APPY_CHK_SETL_LIST_ID");
            VALI_FLAG = Field("VALI_FLAG");
            EXIT_TYPE = Field("EXIT_TYPE");
            FIXMEDINS_CODE = Field("FIXMEDINS_CODE");
            FIXMEDINS_NAME = Field("FIXMEDINS_NAME");
        }

        public dynamic GetData()
        {
            IDictionary<string, object> result = new ExpandoObject();
            foreach (var kv in row) result[kv.Key] = kv.Value;
            result["APPY_CHK_SETL_LIST_ID"] = APPY_CHK_SETL_LIST_ID;
            result["VALI_FLAG"] = VALI_FLAG;
            result["EXIT_TYPE"] = EXIT_TYPE;
            result["FIXMEDINS_CODE"] = FIXMEDINS_CODE;
            result["FIXMEDINS_NAME"] = FIXMEDINS_NAME;
            return result;
        }

        private string Field(string key) => row.TryGetValue(key, out var v) ? Convert.ToString(v) : null;
    }
}
