using log4net;
using System;
using System.Collections.Generic;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private UploadCostDetailToYBMgrFgm boundFragment;

#if false // repeat: CaseUploadApi is built from UploadCostDetailToYBMgrFgmVM.Commands.cs
        public CaseUploadApi CaseUploadApi { get; set; }
#endif

        /// <summary>
        /// 业务-使用时的病人信息
        /// </summary>
        public dynamic Patient
        {
            // Kept under the "Node" key rather than under the property's own name.
            get { return GetValue("Node"); }
            set
            {
                SetValue(value, "Node");
                // For hospitals whose code starts with "M0512", the referral-filing flag is never
                // changed here and keeps its previous value.
                if (!Common.His.his.HospitalCode.StartsWith("M0512"))
                {
                    if (value == null)
                    {
                        // With no patient selected, the referral-filing option stays visible.
                        ShowZhuanYuanBeiAn = true;
                    }
                    else
                    {
                        // value is dynamic, so HospitalYBStyle must exist and convert to int, or
                        // this throws at run time.
                        if (YBCommUtil.IsYbPatient((int)value.HospitalYBStyle))
                        {
                            // An insurance patient sees the option only when the service for their
                            // insurance style allows referral filing.
                            ShowZhuanYuanBeiAn = YBService.NewStatic((int)value.HospitalYBStyle).CheckFlag(YBFlagCheck.CanZhuanYuanBeiAn, value);
                        }
                        else
                        {
                            ShowZhuanYuanBeiAn = false;
                        }
                    }
                }
                // This runs on every patient change, including null, and is skipped when
                // CaseUploadApi is unset. A null patient sends null name and card numbers but an
                // empty ID, since null + "" is "". An ID of 1024 is sent as "1024".
                CaseUploadApi?.SetPatient(value?.ID + "", value?.ID + "", null, null);
                this.InitPage(value);
            }
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }

        public UploadCostDetailToYBMgrFgm Fragment
        {
            get
            {
                return boundFragment;
            }

            set
            {
                boundFragment = value;
            }
        }

        public Dictionary<object, object> CostTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("CostTypeMap"); }
            set { SetValue(value, "CostTypeMap"); }
        }

        public string CostType
        {
            get { return GetString("CostType"); }
            set
            {
                SetValue(value, "CostType");

                // The value is stored before the panel is rebuilt. Null or empty passes no cost
                // type. Any other text must parse as an integer, or int.Parse throws
                // FormatException.
                InitYbPanel(!string.IsNullOrEmpty(value) ? int.Parse(value) : new int?());
            }
        }

        public Dictionary<object, object> DoctorMap
        {
            get { return (Dictionary<object, object>)GetValue("DoctorMap"); }
            set { SetValue(value, "DoctorMap"); }
        }

        public Dictionary<object, object> SexMap
        {
            get { return (Dictionary<object, object>)GetValue("SexMap"); }
            set { SetValue(value, "SexMap"); }
        }

        public Dictionary<object, object> TypeMap
        {
            get { return (Dictionary<object, object>)GetValue("TypeMap"); }
            set { SetValue(value, "TypeMap"); }
        }

        public string Type
        {
            get { return GetString("Type"); }
            set
            {
                SetValue(value, "Type");
            }
        }

        public Dictionary<object, object> UpdateStatusMap
        {
            get { return (Dictionary<object, object>)GetValue("UpdateStatusMap"); }
            set { SetValue(value, "UpdateStatusMap"); }
        }
        public string UpdateStatus
        {
            get { return GetString("UpdateStatus"); }
            set { SetValue(value, "UpdateStatus"); }
        }
        public string Key
        {
            get { return GetString("Key"); }
            set { SetValue(value, "Key"); }
        }

        public Dictionary<object, object> ZhuanYuanBeiAnMap
        {
            get { return (Dictionary<object, object>)GetValue("ZhuanYuanBeiAnMap"); }
            set { SetValue(value, "ZhuanYuanBeiAnMap"); }
        }

        public string ZhuanYuanBeiAn
        {
            get { return GetString("ZhuanYuanBeiAn"); }
            set { SetValue(value, "ZhuanYuanBeiAn"); }
        }

        public bool ShowZhuanYuanBeiAn
        {
            get { return GetBool("ShowZhuanYuanBeiAn"); }
            set { SetValue(value, "ShowZhuanYuanBeiAn"); }
        }
    }
}
