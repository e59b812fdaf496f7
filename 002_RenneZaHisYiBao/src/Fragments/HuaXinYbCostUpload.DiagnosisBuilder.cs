/*
 * Turns one dynamic diagnosis record into a YBDiagnosis on the builder's diagnoses list, taking
 * its type from diagtype and falling back to disease fields when diagnosis fields are empty. A
 * record without diagcode is still added and also appends an HTML line to zdError.
 */
using System;
using Newtonsoft.Json;
using RenneZa.His.Common;
using System.Runtime;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed partial class DiagnosisBuilder
        {
            /// <summary>
            /// 添加诊断明细
            /// </summary>
            /// <param name="dynamic"></param>
            internal void BuildDiagnoses(dynamic dynamic)
            {
                // Any diagtype not matched below keeps the NM type.
                string t = YBConstant.DIAGNOSIS_TYPE_NM;
                // The checks run in order, so a diagtype equal to the TNB constant maps to XY
                // here.
                if ("1".Equals(dynamic.diagtype) || YBConstant.DIAGNOSIS_TYPE_TNB.Equals(dynamic.diagtype))
                {
                    t = YBConstant.DIAGNOSIS_TYPE_XY;
                }
                else if ("2".Equals(dynamic.diagtype) || "3".Equals(dynamic.diagtype))
                {
                    t = YBConstant.DIAGNOSIS_TYPE_TNB;
                }

                // Adding an empty string makes Id a string, empty when doc_id is null.
                diagnoses.Add(new YBDiagnosis()
                {
                    Id = dynamic.doc_id + "",
                    Type = t,
                    Name = !string.IsNullOrEmpty(dynamic.diagname) ? dynamic.diagname : dynamic.diseasename,
                    ICDCode = !string.IsNullOrEmpty(dynamic.diagcode) ? dynamic.diagcode : dynamic.diseasecode,
                    InStatus = dynamic.selres,
                    DischargedStatus = dynamic.endres,
                    Date = dynamic.mrTime
                });
                // Only diagcode is checked, so the message is added even when ICDCode fell back to
                // diseasecode.
                if (string.IsNullOrEmpty(dynamic.diagcode))
                {
                    string x = zdError;
                    zdError = x + string.Format("医疗总费用明细:病历首页诊断表诊断为空;疾病编码:{0},主键id:{1}<br/>", dynamic.diseasename, dynamic.diseasecode);
                }
            }
        }
    }
}
