/*
 * Converts a dynamic collection of diagnosis rows into a list of ZDXX records, reading one of two
 * row shapes depending on the business type. Each row's category code drives every derived flag,
 * and a failure mid-way shows a message box instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.His.Common;
using RenneZa.His.Models;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using RenneZa.His.Common;
    using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;

    public partial class WnMCPlug : MCBase
    {
        /// <summary>
        /// A buzType of 1 reads rows with string fields ZDLBDM, YSZDDM and YSZDMC. Any other value
        /// reads rows with numeric LOGIC_TYPE, ICD and DIAGNOSE_NAME.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX> getZDXX(dynamic diagnosis, int buzType = 0)
        {
            List<RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX> list = new List<RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX>();
            // A null input yields an empty list, so callers never receive null.
            if (diagnosis == null)
            {
                return list;
            }
            try
            {
                if (buzType == 1)
                {
                    foreach (dynamic obj in ((IEnumerable) diagnosis))
                    {
                        RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX item = new RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX();
                        // Codes "1" and "2" give ZDLXDM "1" and ZDLBDM "2". Any other code,
                        // including unknown ones, gives "2" and "1". For example, code "3" gives
                        // ZDLXDM "2", ZDLBDM "1", ZYZDBZ "1" and YSZDBZ "0".
                        item.ZDLXDM = (obj.ZDLBDM == "1" || obj.ZDLBDM == "2") ? "1" : "2";
                        item.ZDDM = obj.YSZDDM;
                        item.ZDMC = obj.YSZDMC;
                        item.YNZDDM = obj.YSZDDM;
                        item.YNZDMC = obj.YSZDMC;
                        item.ZDLBDM = (obj.ZDLBDM == "1" || obj.ZDLBDM == "2") ? "2" : "1";
                        // The two flags are set independently, so code "5" leaves both at "0".
                        item.ZYZDBZ = (obj.ZDLBDM == "1" || obj.ZDLBDM == "3") ? "1" : "0";
                        item.YSZDBZ = (obj.ZDLBDM == "2" || obj.ZDLBDM == "4") ? "1" : "0";
                        list.Add(item);
                    }
                }
                else
                {
                    foreach (dynamic diagnosisRow in ((IEnumerable) diagnosis))
                    {
                        RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX entry = new RenneZa.ThirdParty.Interface.MedicalCommunity.Model.ZDXX();
                        // LOGIC_TYPE is compared with integers here, while the other branch
                        // compares strings. The same mapping as the string branch applies.
                        entry.ZDLXDM = (diagnosisRow.LOGIC_TYPE == 1 || diagnosisRow.LOGIC_TYPE == 2) ? "1" : "2";
                        entry.ZDDM = diagnosisRow.ICD;
                        entry.ZDMC = diagnosisRow.DIAGNOSE_NAME;
                        entry.YNZDDM = diagnosisRow.ICD;
                        entry.YNZDMC = diagnosisRow.DIAGNOSE_NAME;
                        entry.ZDLBDM = (diagnosisRow.LOGIC_TYPE == 1 || diagnosisRow.LOGIC_TYPE == 2) ? "2" : "1";
                        entry.ZYZDBZ = (diagnosisRow.LOGIC_TYPE == 1 || diagnosisRow.LOGIC_TYPE == 3) ? "1" : "0";
                        entry.YSZDBZ = (diagnosisRow.LOGIC_TYPE == 2 || diagnosisRow.LOGIC_TYPE == 4) ? "1" : "0";
                        list.Add(entry);
                    }
                }
                return list;
            }
            catch (Exception otherException)
            {
                // The list returned after this still holds every row converted before the failing
                // one.
                WdWinUtils.WinConfirm("获取诊断信息失败:" + otherException.Message, "提示");
            }
            return list;
        }
    }
}
