using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.His.YiBao.Interface;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #if false // repeat: context is built from WelriRenYbPlug.cs
        private YBContext context;
        #endif

        /// <summary>
        /// 医保验证
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Validate(YBValidateType type, object data)
        {
            // A false result from the base checks is returned as is, skipping the diagnosis check.
            bool ret = base.Validate(type, data);
            if (!ret)
            {
                return ret;
            }
            if (type == YBValidateType.ZhuYuanDengJi)
            {
                //data是YBZhuYuanPatient，住院登记时用
                YBZhuYuanPatient inPatient = data as YBZhuYuanPatient;
                // A null or empty admission diagnosis code stops registration with an exception
                // rather than a false result.
                if (string.IsNullOrEmpty(inPatient.RuYuanZhenDuanCode))
                {
                    throw new YBException("检查：是否有入院诊断", context);
                }
            }
            else
            {
                // Only inpatient registration is checked here; any other type throws.
                throw new ArgumentOutOfRangeException("此验证类型不支持", type, null);
            }
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YBInputPropertyGroup> InputParameters(List<YBInputPropertyConfGroup> groups)
        {
            return base.InputParameters(groups);
        }

        /// <summary>
        /// 将平台数据传递给医保插件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnSetContextData(YBDataProperty key, object data)
        {
            switch (key)
            {
                // Patient-list and input-parameter data are accepted without action; unknown keys
                // throw.
                case YBDataProperty.Patients:
                    break;
                case YBDataProperty.Patient:
                    {
                        //医保患者，那么必须存在“医保自定义的组”
                        YBPatient patient = data as YBPatient;
                        // The insurance's own group is the locked group with catalog type "医保".
                        YBPatientGroup custGroup = patient.Groups.Find(x => x.CatalogType == "医保" && x.Locked == true);

                        //得到组“民族”（存在重复则报错）
                        List<YBPatientGroup> nationgroupList = patient.Groups.FindAll(x => x.Name == "广西民族");
                        int indx = 0;
                        // More than one "广西民族" group throws, so the ethnicity properties are added
                        // to the insurance group from a single source only.
                        if (nationgroupList.Count > 1)
                        {
                            throw new YBException("病人属性组“广西民族”有重复，请联系医院管理员！", context);
                        }
                        if (nationgroupList.Count == 0)
                        {
                            break;
                        }
                        // Ethnicity properties are marked editable before they are added to the
                        // locked insurance group.
                        nationgroupList[indx].Properties.ForEach(x => x.Editable = true);
                        custGroup.Add(nationgroupList[indx].Properties);
                        break;
                    }
                case YBDataProperty.YBInputParameters:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("数据类型不支持", key, null);
            }
        }
    }
}
