/*
 * Builds a DRG cost request from the rows in Collection and submits it through drg_tj_api_logic.
 * Each row is copied with its keys renamed through DRG_COST_INPUT_MAP, its job title translated
 * when JOB_TITLE_MAP knows it, and the given id stored as the in-charge doctor. YB-prefixed values
 * from all rows are gathered into a label-to-amount map for the payload. On any exception,
 * IsCostDisable is reset and the message is shown.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Collections;

using RenneZa.Api.V2;
using RenneZa.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM
    {
        void ICostDRGDlg(string id)
        {
            //dat_order_item_drg
            var dat_order_item_drgs = new List<Dictionary<string, object>>();
            var ybPayMap = new Dictionary<string, string>();

            foreach (IDictionary<string, object> c in Collection)
            {
                var new_obj = new Dictionary<string, object>();
                foreach(var kvp in c)
                {
                    // Keys are upper-cased before lookup, so a row key in any case reaches the
                    // same mapped name.
                    new_obj[DRG_COST_INPUT_MAP[kvp.Key.ToUpper()]] = kvp.Value;
                }

                dat_order_item_drgs.Add(new_obj);

                // The as cast yields null for a non-string value, and the mapping is then skipped,
                // so the raw value copied above stays.
                var job_title = c[JOB_TITLE_FIELD] as string;
                if (!string.IsNullOrEmpty(job_title) && JOB_TITLE_MAP.ContainsKey(job_title))
                    new_obj[DRG_COST_INPUT_MAP[JOB_TITLE_FIELD]] = JOB_TITLE_MAP[job_title];

                //主治医师工号
                new_obj[DRG_COST_INPUT_MAP["INCHARGE_DOCTOR"]] = id;
            }

            try
            {
                Dictionary<string, string> ybCostProperties = new Dictionary<string, string>();
                //医保费用各项属性转换
                foreach (IDictionary<string, object> item in Collection)
                {
                    // All rows write into one dictionary, so for a repeated YB key the last row's
                    // value wins.
                    foreach(var kvp in item)
                        if (kvp.Key.StartsWith("YB"))
                            ybCostProperties[kvp.Key] = kvp.Value?.ToString();
                }

                void __pay_data(string code, string name)
                {
                    // Codes that are absent or hold a null or empty string add no label to
                    // ybPayMap.
                    if (ybCostProperties.ContainsKey(code) && !string.IsNullOrEmpty(ybCostProperties[code]))
                    {
                        ybPayMap[name] = ybCostProperties[code];
                    }
                }
                __pay_data("YBZCSUM_TJ", "总体检费");
                __pay_data("YBBLZDF_TJ", "病历诊断费");
                __pay_data("YBSXKSTZSF_TJ", "实现客室特征费");
                __pay_data("YBYYFY_TJ", "治疗费");
                __pay_data("YBYXXZL_TJ", "医学信诊疗");
                __pay_data("YBLCYXSSZCTJ_TJ", "临床医学诊查费");
                __pay_data("YBYYJCF_TJ", "医学检查费");
                __pay_data("YBJCF_TJ", "检验费");
                __pay_data("YBYYSPF_TJ", "医学视频费");
                __pay_data("YBBRYXJF_TJ", "病人医学检查费");
                __pay_data("YBYSJCF_TJ", "医疗用品费");

                ybStartDate();
                var timestamp = DateTime.Now;

                __pay_data("YBYYYSJCZF_TJ", "医用医疗技术诊疗费");


                var drg_data = YBHelper.CreateData(timestamp);
                drg_data["DAT_ORDER_ITEM"] = YBHelper.GetFieldsExcept(ybPayMap, "ERRMSG", "ERRID");

                __pay_data("YBCYFWZLF_TJ", "床位费");
                __pay_data("YBZHZLL_TJ", "综合诊疗费");
                // Both codes share one label, so when both are non-empty the value from YBZHZLF_TJ
                // replaces the one from YBZHZLL_TJ.
                __pay_data("YBZHZLF_TJ", "综合诊疗费");

                drg_data["DAT_ORDER_ITEM_DRG"] = dat_order_item_drgs.ToArray();

                drg_tj_api_logic(drg_data);

            }
            catch (MsgException e)
            {
                // Both catch branches set IsCostDisable to false; only MsgException also writes
                // the message to the status string.
                IsCostDisable = false;

                System2.Instance.StatusString = e.Message;
                System.Windows.MessageBox.Show(e.Message, "提示");
            }
            catch (Exception e)
            {
                IsCostDisable = false;
                System.Windows.MessageBox.Show(e.Message, "提示");

            }
        }

    }
}
