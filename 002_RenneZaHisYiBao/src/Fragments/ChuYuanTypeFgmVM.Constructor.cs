using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public class ChuYuanTypeFgmVM : ModalViewModel
    {

        public Dictionary<string, string> ChuYuanTypeMap
        {
            get { return ((Dictionary<string, string>)GetValue()); }
            set { SetValue(value); }
        }

        [Validate]
        public string ChuYuanType
        {
            get { return GetString(); }
            set
            {
                // The value is stored before validation, so an empty selection is kept and only
                // flagged with the message.
                SetValue(value);
                Validate(() => !String.IsNullOrEmpty(value), "请选择住院类型", "ChuYuanType");
            }
        }

        public ChuYuanTypeFgmVM()
        {
            this.Title = "出院类型";
        }
    }
}
