using System;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public class ZiFeiToYiBaoFgmVM : ModalViewModel
    {
        public ZiFeiToYiBaoFgmVM()
        {
            this.Title = "部分进入医保";
        }
        /// <summary>
        /// 入院类别列表
        /// </summary>
        public List<BaseDjlx> RuYuanTypeList
        {
            // Store keys differ in casing from the property names, for example "RuyuanTypeList".
            // Keep each getter and setter on the same key.
            get { return (List<BaseDjlx>)GetValue("RuyuanTypeList"); }
            set { this.SetValue(value, "RuyuanTypeList"); }
        }

        public String PatientName
        {
            get { return GetString("PatientName"); }
            set { this.SetValue(value, "PatientName"); }
        }

        public String ZhuYuanNo
        {
            get { return GetString("ZhuyuanNo"); }
            set { this.SetValue(value, "ZhuyuanNo"); }
        }


        /// <summary>
        /// Checked on every assignment. A null or empty value records the error under the
        /// "RuyuanType" key.
        /// </summary>
        [Validate]
        public String RuYuanType
        {
            get { return GetString("RuyuanType"); }
            set
            {
                this.SetValue(value, "RuyuanType");
                Validate(() => !String.IsNullOrEmpty(value), "请选择入院类别", "RuyuanType");
            }
        }

        public String PatientIDNo
        {
            get { return GetString("PatientIdNo"); }
            set { this.SetValue(value, "PatientIdNo"); }
        }

        public String ZyCode
        {
            get { return GetString("ZyCode"); }
            set { this.SetValue(value, "ZyCode"); }
        }
    }
}
