/*
 * Converts each entry of EMR_VoucherShareForm into a dictionary of operation fields, collects
 * these in one list, and wraps the list in a KConclusion document. The export runs only inside the
 * callback given to NoHosQuery for the same id, which passes that document and the callback's
 * value to BLHomeExport.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 病历首页-病历管理导出
    /// </summary>
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        /// <summary>
        /// 导出-健康医疗大数据结构化3.2.1.2-福建格式-2023年4月
        /// </summary>
        private void KConclusion_3_2_1_2_FJ_2023(string id, string mdtrt_sn)
        {
            // Holds one dictionary per entry, in the order ForEach visits EMR_VoucherShareForm.
            var oprninfo = new List<Dictionary<string, object>>();
            // 1-based counter captured by the lambda and raised after each entry, so it tracks the
            // entry's position.
            var i = 1;
            EMR_VoucherShareForm.ForEach(s =>
            {
                var param = new Dictionary<string, object>();
                param["pkid"] = s.id;//+

                param["seqno"] = s.rec_no;//+
                param["oprnoprtno"] = s.oprn_oprt_no;
                // Position as text, e.g. the third entry gets "3".
                param["oprninfoord"] = i.ToString();
                param["oprnoprtname"] = s.oprn_oprt_name;
                param["oprncode"] = s.oprn_code;
                param["oprnname"] = s.oprn_name;
                param["oprnbegntime"] = s.oprn_begntime;
                param["oprnendtime"] = s.oprn_endtime;
                param["oprndr"] = s.oprn_dr_name;
                param["oprndrdept"] = s.oprn_dr_dept;
                param["oprnasstdr1"] = s.asst_dr1;
                param["oprnasstdr2"] = s.asst_dr2;
                param["oprnnarcdr"] = s.narc_dr_name;
                //"101-科室出院31天(含)内计划外再住院", "302-1年(含)内重复住院","501-24小时内入院、出院、死亡"
                param["oprnopratmdsecode"] = "";
                param["oprnoplandatetime1"] = "";
                param["oprnrankcode1"] = "";
                param["oprnrankcode2"] = "";
                param["oprnincitype"] = "";
                param["oprnoperclass"] = "";
                param["oprnMethDrgcode"] = "";

                // Only the first entry visited (i == 1) is the main operation; with three entries
                // the codes are "1", "2", "2".
                param["oprntype"] = i == 1 ? "1" : "2";// 手术类型代码  "1-主手术", "2-其他手术"
                param["oprnasetccode"] = "";
                param["oprnnarccode"] = "";
                param["oprnasstdr3"] = "";
                param["oprnasstdr4"] = "";
                param["oprnnoro"] = "";
                param["oprnwoundcode"] = "";
                param["oprnhealcode"] = "";
                param["oprnasalvcode"] = "";
                param["oprnnnislvcode"] = "";
                param["oprnreoprflag"] = "";
                param["oprninfectflag"] = "";
                param["oprnnarcbegntime"] = "";
                param["oprnnarcendtime"] = "";
                param["oprnmemo"] = "";

                param["fixmedins_code"] = "1";
                // id and mdtrt_sn are repeated in every entry.
                param["fvsrcpkid"] = id;
                param["mdtrt_sn"] = mdtrt_sn;
                oprninfo.Add(param);
                i++;
            });

            // The whole list is exposed as Data.oprninfo on the document.
            HCView.Entities.KConclusion kcon = new HCView.Entities.KConclusion()
            {
                title = "RENNEZA",
                creator = "RENNEZA",
                subject = "PatientBLHome",
                HDType = 2,
                DocType = 2,
                Data = new
                {
                    oprninfo = oprninfo,
                },
            };

            // kcon is built before this call so the callback can capture it; BLHomeExport runs
            // only if NoHosQuery invokes the callback.
            NoHosQuery(id, s =>
            {
                BLHomeExport(kcon, s);
            });
        }
    }
}
