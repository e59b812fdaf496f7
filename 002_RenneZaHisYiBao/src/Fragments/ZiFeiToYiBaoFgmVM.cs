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
            // Store keys are the property names, so the change notice reaches the page's bindings.
            get { return (List<BaseDjlx>)GetValue("RuYuanTypeList"); }
            set { this.SetValue(value, "RuYuanTypeList"); }
        }

        public String PatientName
        {
            get { return GetString("PatientName"); }
            set { this.SetValue(value, "PatientName"); }
        }

        public String ZhuYuanNo
        {
            get { return GetString("ZhuYuanNo"); }
            set { this.SetValue(value, "ZhuYuanNo"); }
        }


        /// <summary>
        /// Checked on every assignment. A null or empty value records the error under the
        /// "RuYuanType" key.
        /// </summary>
        [Validate]
        public String RuYuanType
        {
            get { return GetString("RuYuanType"); }
            set
            {
                this.SetValue(value, "RuYuanType");
                Validate(() => !String.IsNullOrEmpty(value), "请选择入院类别", "RuYuanType");
            }
        }

        public String PatientIDNo
        {
            get { return GetString("PatientIDNo"); }
            set { this.SetValue(value, "PatientIDNo"); }
        }

        public String ZyCode
        {
            get { return GetString("ZyCode"); }
            set { this.SetValue(value, "ZyCode"); }
        }
    }
}
