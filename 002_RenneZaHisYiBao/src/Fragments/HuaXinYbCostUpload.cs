/*
 * Turns one dynamic diagnosis record into a YBDiagnosis for the upload context. It maps the
 * record's UploadType to a diagnosis type, falls back to the plain diagnosis name and id when the
 * ICD fields are empty, and adds the result to diagnoses. A missing ICD code also adds a message
 * to zdError.
 */
using System;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
        private sealed partial class CostUploadContext
        {
            //诊断上传模型赋值
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddDiagnosis(dynamic zd)
            {
                // Default type, kept when none of the checks below match UploadType.
                string type = StringTable.StringLookup.Lookup(125596);
                // Checks whether UploadType occurs as a substring of the looked-up text; the
                // checks run in order and the first match wins.
                if (StringTable.StringLookup.Lookup(125178).Contains(zd.UploadType))
                {
                    type = StringTable.StringLookup.Lookup(125652);
                }
                else if (StringTable.StringLookup.Lookup(127738).Contains(zd.UploadType))
                {
                    type = StringTable.StringLookup.Lookup(125668);
                }
                else if (StringTable.StringLookup.Lookup(804).Contains(zd.UploadType))
                {
                    // Here the matched text itself becomes the type.
                    type = StringTable.StringLookup.Lookup(804);
                }
                diagnoses.Add(new YBDiagnosis
                {
                    Type = type,
                    Name = !string.IsNullOrEmpty(zd.ICDNAME) ? zd.ICDNAME : zd.DIAGNOSISNAME,//诊断名称
                    ICDCode = !string.IsNullOrEmpty(zd.ICD) ? zd.ICD : zd.DIAGNOSISID,//诊断名称编码
                    InStatus = zd.ADMISSIONSITUATION,//入院病情
                    DischargedStatus = zd.DISCHARGESITUATION,//出院情况
                    Date = (DateTime)zd.ADDTIME//诊断日期
                });
                // The diagnosis was still added above, with DIAGNOSISID as its code; an empty ICD
                // only adds a message.
                if (string.IsNullOrEmpty(zd.ICD))
                {
                    // Appends rather than replaces, so messages from each diagnosis accumulate.
                    zdError += string.Format(StringTable.StringLookup.Lookup(434336), zd.DIAGNOSISNAME, zd.DIAGNOSISID);
                }
            }
        }
    }
}
