using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Common;
using System.Net.Http;

namespace RenneZa.ThirdParty.Interface.Soldevex.Fragments
{
    public partial class TraceCodeToAliViewModel : ListViewModel<dynamic> 
    {
#if false // another version's trace-code loads (GlobalClass.His_DB over the tables o_mrecipedetail/s_med_tracing_code, VmRoot, GetTraceCodeList/TracingMedicineInfo, SysPublicInfo, an HTTP helper 'hu', LoadTraceCodeRelation: none exists in the program); a selected row's codes load through TraceCodeToAli (.11)
        /// <summary>
        /// 载入药品追溯码
        /// </summary>
        /// <param name="mzOrZy"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        private static async Task LoadTracingCode(string mzOrZy , object rec)
        {
            try
            {
                #region 取得商品定位库存

                string specialCode = "";

                if (mzOrZy == null)
                    mzOrZy = "";


                #endregion

                List<s_med_tracing_code> listC = new List<s_med_tracing_code>();

                // rec must expose FIntID as an int; only detail rows of the current recipe group
                // are matched.
                var jylbpd = GlobalClass.His_DB.Queryable<o_mrecipedetail>().Where(z => z.recipecode == VmRoot.VcRecGroupNo && z.childid == (int)rec.GetType().GetProperty("FIntID").GetValue(rec)).ToList();
                
                specialCode = rec.GetType().GetProperty("FStrMedCode").GetValue(rec) as string;
                // Only the first matching detail row's jylb is used; with no match the indexer
                // throws and the catch ends the load.
                TracingMedicineInfo cThirdPartyMed = await GetTraceCodeList(specialCode, jylbpd[0].jylb);
                //获取最新返回的数据
                var result = cThirdPartyMed.Result;
                #region 追溯码信息
                // Only a result of "0" reads the codes; any other value leaves the list empty.
                if (result == "0")
                        {

                    if (cThirdPartyMed.TraceCodeInfo.Length > 0)
                    {//存在追溯信息
                        foreach (RenneZa.His.Common.Sdks.TraceCodeInfo tci in cThirdPartyMed.TraceCodeInfo)
                        {
                            s_med_tracing_code smtc = new s_med_tracing_code();
                            // A trace ID listed twice in the relation throws here; no match leaves
                            // fint_id null.
                            smtc.fint_id = cThirdPartyMed.TraceCodeRelation.SingleOrDefault(z => z.FTraceID == tci.TraceCode)?.FIntID;

                            smtc.fnum_quantity = tci.FQuantity;
                            smtc.fstr_medcode = tci.FMedCode;
                            smtc.fstr_medtype = tci.FMedType;
                            smtc.fstr_packagingunit = tci.FPackagingUnit;
                            smtc.fstr_prdbatch = tci.FPrdBatch;
                            smtc.fstr_traceid = tci.TraceCode;
                            listC.Add(smtc);
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        /// <summary>
        /// 载入阿里药品追溯码
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        private async static Task LoadAliTracingCode(object rec)
        {
            try
            {
                #region 取得商品定位库存


                string specialCode = rec.GetType().GetProperty("FStrMedCode").GetValue(rec) as string;
                #endregion

                var jylbpd = GlobalClass.His_DB.Queryable<o_mrecipedetail>().Where(z => z.recipecode == VmRoot.VcRecGroupNo && z.childid == (int)rec.GetType().GetProperty("FIntID").GetValue(rec)).ToList();

                TracingMedicineInfo cThirdPartyMed = await GetTraceCodeList(specialCode, jylbpd[0].jylb);
                if (cThirdPartyMed.Result == "0")
                {
                    if (cThirdPartyMed.TraceCodeInfo.Length > 0)
                    {//存在追溯信息
                        // Only the first trace code is bound; it cannot be null here because the
                        // length was checked above.
                        var traceRec = cThirdPartyMed.TraceCodeInfo.FirstOrDefault();

                            HttpResponseMessage response;
                            SysPublicInfo SysPubInfo = new SysPublicInfo();
                            RootDataReturn rdt1 = await SysPubInfo.GetSysParam("jjmf", "jjmf");
                            string yljgdm = rdt1.datas.fstr_value;
                            string yb_medical_no = System.Configuration.ConfigurationManager.AppSettings["yb_Medical_Code"]; ;
                            string Url = System.Configuration.ConfigurationManager.AppSettings["edm_url"];
                            // rec must expose FIntProductedAreaID as an int and FStrProductedArea
                            // as a string, both read by name.
                            object smtc = new { bzllsh =VmRoot.VM_PatUser.billno,ypcd= (int)rec.GetType().GetProperty("FIntProductedAreaID").GetValue(rec), ypsccj= rec.GetType().GetProperty("FStrProductedArea").GetValue(rec) as string,ypzt=3,jybh= traceRec.FTraceID ,jyllx=1,yb_medical_no=yb_medical_no };
                            // The path is appended directly to edm_url, so that setting should
                            // have no trailing slash.
                            response = await hu.PostJsonResult(smtc, Url + "/ThrParty/BindTracePub");
                            var responseString =await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
        }

        /// <summary>
        /// 装载追溯码信息
        /// </summary>
        /// <param name="rec"></param>
        /// <returns></returns>
        private async Task LoadTracingCode(object rec)
        {
            // Trace codes are loaded only when isSingleMed is not "1"; any other value, including
            // null, lets the load run.
            if (GlobalClass.currentCliectPubInfo.isSingleMed != "1")
            {
                // FbolTracingCount must hold a bool, or this cast throws here, outside any catch.
                if ((bool)rec.GetType().GetProperty("FbolTracingCount").GetValue(rec))
                {
                    // The code relation is loaded for every traced line before either branch below
                    // runs.
                    await LoadTraceCodeRelation(rec, rec.GetType().GetProperty("FStrMedCode").GetValue(rec) as string);

                    // Both flags must equal "1" exactly; otherwise the line goes to the local load
                    // with "ZY".
                    if (GlobalClass.currentOperationLicence.ybms_clinic_listed == "1" && GlobalClass.currentOperationLicence.fint_uploadtoprov == "1")
                    {
                        //开启了药品追溯
                        await LoadAliTracingCode(rec);
                    }
                    else await LoadTracingCode("ZY", rec); 
                }
            }

        }
#endif
    }
}
