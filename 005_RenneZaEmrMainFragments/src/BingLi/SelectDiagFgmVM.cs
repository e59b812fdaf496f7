/*
 * A view model for choosing a diagnosis, holding the name, ICD code, type and a parameter string.
 * Init builds the default parameter string and loads the type list. Setting ZhenDuanTypeName later
 * replaces that string with a different format. The name, ICD and type are each validated as
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Models.Db;
using RenneZa.Common.Model;
using RenneZa.Common.Helper;
using Newtonsoft.Json;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.Common.Command;
using RenneZa.His.Common.HisCache;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class SelectDiagFgmVM : ModalViewModel
    {
        /// <summary>
        /// Keeps the last non-empty ICD so that clearing the bound value does not lose it.
        /// </summary>
        private String _icd;

        public SelectDiagFgmVM()
        {
            Title = "选择诊断";
            // The default type is set so validation passes before the user picks one.
            ZhenDuanType = "1";
        }

        public void Init()
        {
            ZhenDuanParamsStr = "&xt1=" + His.Common.His.his.HospitalCode + "&xtlx=11";
            // ToDictionary throws if two entries share an Id.
            ZhenDuanTypeList = HisLocalCacheUtil.LoadBaseDict("Z005").ToDictionary(i => i.Id, v => v.Name);
        }

        [ValidateAttribute]
        public String ZhenDuanName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }

        public String ZhenDuanICD
        {
            get
            {
                // This falls back to _icd when the stored value is empty. For example, setting
                // "A01" and then "" still returns "A01", even though validation flagged the empty
                // value.
                var d = GetString();
                if (!string.IsNullOrEmpty(d)) return d;
                return _icd;
            }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value));
                if (!string.IsNullOrEmpty(value))
                {
                    _icd = value;
                }
            }
        }

        /// <summary>
        /// 1 初期诊断 2 入 3 出 4 发
        /// </summary>
        [ValidateAttribute]
        public String ZhenDuanType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }

        public String ZhenDuanTypeName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                String zdbq;
                // "发病" maps to 1, "出院" maps to 3, and any other value, including null, maps to 2.
                if ("发病".Equals(value)) zdbq = "1";
                else if ("出院".Equals(value)) zdbq = "3";
                else zdbq = "2";

                var his = (His.Common.His)His.Common.His.his;
                // This format differs from Init's. For "出院" it gives "3|" followed by WsjCode,
                // "|", HospitalCode, then "&xtlx=11".
                ZhenDuanParamsStr = zdbq + "|" + his.WsjCode + "|" + his.HospitalCode + "&xtlx=11";
            }
        }

        public Dictionary<String, String> ZhenDuanTypeList
        {
            get { return GetValue<Dictionary<String, String>>(); }
            set { SetValue(value); }
        }

        public String ZhenDuanParamsStr
        {
            get { return GetString(); }
            set { SetValue(value); }
        }


        public Object SelectedZhenDuan
        {
            get { return GetValue(); }
            set { SetValue(value); }
        }
    }
}
