/*
 * Validates the selected prescription record, fetches its upload details from the Guizhou
 * medical-insurance API for outpatient ("MZ") records, and then opens a text input panel whose
 * submitted code is handed to QueryAsync along with the record, the patient's hisCode and any
 * fetched list. Every failure on the way is reported to the user as a warning instead of being
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using RenneZa.Controls.Component;
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Api.V2.His;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        // 小票追溯码
        public async Task RunOn3505()
        {
            try
            {
                dynamic patient = Patient;
                dynamic rec = SelectedRec;

                // A null selection and a record whose upload_flag is 1 are rejected the same way.
                if (rec == null || rec.upload_flag == 1)
                {
                    throw new Exception("请先选择需要上传追溯码的处方笺");
                }

                // A null trace_codes becomes an empty list. A non-null value that is not a
                // List<object> throws on the cast and is reported through the catch.
                var list = (List<object>)rec.trace_codes ?? new List<object>();
                
                
                // For example, with quantity 3, two stored codes pass this check and three stop
                // it.
                if (list.Count >= rec.quantity)
                {
                    throw new Exception("小票追溯信息为空，无法上传");
                }

                string mzOrZy = patient.hisCode;
                // Stays null for records whose hisCode is not "MZ", and QueryAsync then receives
                // null.
                List<object> resultList = null;

                if ("MZ".Equals(rec.hisCode))
                {
                    var parms = new Dictionary<string, object>();
                    parms["hospitalCode"] = RenneZa.His.Common.His.his.HospitalCode; // 定点医药机构编号
                    parms["mdtrtId"] = rec.mdtrt_id;  //就诊ID	true	string
                    parms["psnNo"] = rec.psn_no;   //人员编号 true string
                    parms["detailsList"] = rec.fzd_id; // true Object Array[VO]
                    parms["purchaseId"] = rec.ffbh; // 配药清单号
                    // The patient's hisCode decides whether prescription_no or order_no is sent.
                    parms["orgPurchaseId"] = StringTable.StringLookup.Lookup(804).Equals(mzOrZy) ? rec.prescription_no : rec.order_no;
                    parms[StringTable.StringLookup.Lookup(411480)] = mzOrZy;
                    parms["purchaseStatus"] = "1";
                    parms[StringTable.StringLookup.Lookup(411508)] = rec.prescription_no;
                    parms[StringTable.StringLookup.Lookup(403272)] = rec.operator_id;
                    resultList = await RenneZa.Api.V2.His.Api.GzOrgYbApi.ListYbUploadXiaoShouTracingCode(parms);

                    if (resultList == null || !resultList.Any())
                    {
                        throw new Exception(StringTable.StringLookup.Lookup(411530));
                    }

                    // Only entries that pass IsZeroCode are kept. An empty result is handled as
                    // its own error below.
                    resultList = resultList.FindAll(IsZeroCode);

                    if (!resultList.Any())
                    {
                        throw new Exception(StringTable.StringLookup.Lookup(411562));
                    }
                }

                var panel = new TextInputPanel(StringTable.StringLookup.Lookup(411592), StringTable.StringLookup.Lookup(411604), "");
                // Runs only when the user submits the panel, after this method has returned.
                panel.Task = code => QueryAsync(code, rec, mzOrZy, resultList);
                MgrPanelVm.Fragment.FragmentStackPush(new FragmentHolder(panel, false), -1);
            }
            catch (Exception ex)
            {
                // Exception text, including the validation messages above, is appended to a fixed
                // prefix.
                this.ShowErrorMsg("小票追溯码上传失败：" + ex.Message, IconType.Warning);

            }
        }
    }
}
