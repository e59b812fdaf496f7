/*
 * Collects fields from a dynamic cost record and from the global hospital settings into a
 * dictionary, then hands it to ReportHelper to print or preview report "3900" of this module.
 * Failures are not thrown; a null return means success and any exception comes back as a message
 * string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.ZhuYuan;
using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.ZhuYuan.Fragments
{
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        public async Task<string> Print(dynamic cost, bool isPreview, int type)
        {
            try
            {
                var liItems = new Dictionary<string, object>();
                liItems["ZYSY"] = cost.zhuyuanshouyin;
                liItems["JGSY"] = cost.jiankangshouyin;
                liItems["HLF"] = cost.hulifei;
                liItems["ZLF"] = cost.zhiliaofei;
                liItems["type"] = type;
                liItems["USERNAME"] = cost.NurseRegName;
                // HOSTCODE is the WsjCode when system parameter SYS_PA_100098 equals "1"; any
                // other value falls back to HospitalCode.
                if (HisModule.HisParam(ZhuYuanCostMgrFragment.MODULE_ID, HisSysParam.SYS_PA_100098, "", false).Equals("1"))
                    liItems["HOSTCODE"] = His.Common.His.his.WsjCode;
                else
                    liItems["HOSTCODE"] = His.Common.His.his.HospitalCode;

                liItems["YBLEVEL"] = His.Common.His.his.YBLevel;
                // Checks run in order: HospitalLevel "0", then "2", then a false Iswsj; only if
                // all fail is the last label used.
                if (His.Common.His.his.HospitalLevel.Equals("0"))
                    liItems["YBLEVELNAME"] = "定点";
                else if (His.Common.His.his.HospitalLevel.Equals("2"))
                    liItems["YBLEVELNAME"] = "统筹";
                else if (!His.Common.His.his.Iswsj)
                    liItems["YBLEVELNAME"] = "自费";
                else
                    liItems["YBLEVELNAME"] = "维修基金";
                liItems["JQ"] = Domain.PatientCostTypeMap[cost.cost?.ToString()];
                var EMPNO = (cost.NurseRegName == null ? null : cost.NurseRegName.ToString()) as string;
                // This overwrites the USERNAME set earlier: the nurse name is kept only when it is
                // non-blank and not "0"; otherwise Operator is used.
                if (!string.IsNullOrWhiteSpace(EMPNO)&&!cost.NurseRegName.ToString().Equals("0"))
                {
                    liItems["USERNAME"] = cost.NurseRegName;
                }
                else
                {
                    liItems["USERNAME"] = cost.Operator;
                }
              // Awaiting here lets print errors reach the catch below.
              await  ReportHelper.PrintAsync(HisModule.HisReport(ZhuYuanCostMgrFragment.MODULE_ID, "3900", ""), liItems, isPreview);
                return null;
            }
            catch (Exception ex)
            {
                return "打印报错：" + ex.Message;
            }
            
        }
    }
}
