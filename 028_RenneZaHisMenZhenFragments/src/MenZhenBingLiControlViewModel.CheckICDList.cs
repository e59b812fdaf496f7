/*
 * Checks the outpatient record's diagnosis list before saving. The save handler runs CheckICDList
 * and goes on to CheckCRBIDList only when it returns true. The check finds the last index of four
 * diagnosis types and warns when a required Western entry is missing.
 */
using System;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
    {
        private void SaveCommandExec(object param)
        {
            // A false result stops the save before the second check runs.
            if (!CheckICDList()) return;
            CheckCRBIDList();
        }

        /// <summary>
        /// 检查ICD列表是否合规
        /// </summary>
        internal bool CheckICDList()
        {
            try
            {
                int spILI = ICDList.ToList().FindLastIndex(o => o.EnumMzDiagType == Enum_MzDiagType.西医主诊断及手术);
                int zILI = ICDList.ToList().FindLastIndex(o => o.EnumMzDiagType == Enum_MzDiagType.中医主诊断);
                int spCYILI = ICDList.ToList().FindLastIndex(o => o.EnumMzDiagType == Enum_MzDiagType.西医手术及操作);
                int zZDICD = ICDList.ToList().FindLastIndex(o => o.EnumMzDiagType == Enum_MzDiagType.中医手术及操作);

                // For example, a TCM main diagnosis at index 2 with no Western main diagnosis
                // gives zILI 2 and spILI -1, so the warning fires.
                if ((zILI > -1 && spILI < 0))
                {
                    Fragment.Messager.Warning("请添加西医主诊断");
                    return false;
                }
                if ((zZDICD > -1 && spCYILI < 0))
                {
                    Fragment.Messager.Warning("请添加西医手术及操作");
                    return false;
                }

                // An empty list fails here, since both indexes are -1.
                if (spILI < 0 && spCYILI < 0)
                {
                    Fragment.Messager.Warning("请添加中医主诊断");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // After an exception the method still returns true, so the save continues.
                ShowErrorMsg("保存病历前检查其余诊断时出错" + ex.Message);
            }

            return true;
        }

        public MenZhenBingLiControlViewModel()
        {
        }
    }
}
