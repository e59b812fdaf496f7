/*
 * Runs inpatient discharge settlement against the medical insurance service, and reverses it.
 * ChuYuanJieSuan builds request dictionaries from the patient and the shared context. For a real
 * settlement it also uses the first record returned by GetPatients. It sends each request through
 * CallService and maps the returned setlinfo and detailinfo JSON onto a YBZhuYuanJieSuan, with
 * amount and code arrays and a property group. ZhuYuanJieSuanUndo needs a settlement id already
 * stored in the shared context and removes it once the reversal succeeds. Both methods pass
 * YBException through unchanged and wrap any other exception in a YBException that carries the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common;
using System.Windows.Controls;
using System.Windows;
using Newtonsoft.Json;
using System.Reflection.Emit;
using System.IO.Pipes;
using System.Data.SqlClient;
using RenneZa.Common.Util;
using RenneZa.Common;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Util;
using System.Security.Cryptography;
using Microsoft.Win32;
using NPOI.SS.Formula;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2;
using System.Data.SqlTypes;
using RenneZa.Emr.Models;
using Renneza.Service.Client;
using static NPOI.HSSF.Util.HSSFColor;
using System.Web.UI.WebControls;
using System.Security.Policy;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using BribeFen;
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
        }

        /// <summary>
        /// Reverses a discharge settlement. It uses the settlement id held in the shared context,
        /// so it can only run after that id has been stored there.
        /// </summary>
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                string jsid = context[YBConstant.CHU_YUAN_JIE_SUAN_ID]?.ToString();
                // A missing or empty id stops the reversal before any request is sent, with a
                // message asking for settlement to be done first.
                if (string.IsNullOrEmpty(jsid))
                {
                    throw new Exception("请先进行结算操作");
                }

                // The settlement id goes in med_fix_no, and isSave carries the settlement URL
                // constant. The request body is nested under an "input" key.
                Dictionary<string, object> input2 = new Dictionary<string, object>
                {
                    {
                        "psn_no",
                        patient.YiBaoPatientId
                    },
                    {
                        "med_fix_no",
                        jsid
                    },
                    {
                        "isSave",
                        YBUrls.ZY_JIE_SUAN
                    }
                };
                Dictionary<string, object> data2 = new Dictionary<string, object>
                {
                    { "input", input2 }
                };

                YBException exception;
                string error = null;
                string url = YBUrls.ZY_JIE_SUAN_FAN_JIE;
                // A non-null result from CallService is the failure for this call and is thrown as
                // is.
                exception = CallService(context, url, "医保结算撤销", data2, ref error, patient[YBConstant.YI_BAO_PERSON_ID].ToString(), false, "", false);
                if (exception != null) throw exception;

                // The id is removed only after the service accepted the reversal. A second undo
                // then fails the empty-id check instead of sending the same reversal again.
                context.Remove(YBConstant.CHU_YUAN_JIE_SUAN_ID);
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is recorded on the context before it is wrapped, so callers can
                // inspect the original exception.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }

        }

        /// <summary>
        /// isYuJieSuan true runs a pre-settlement that only calculates the amounts. false runs the
        /// real settlement: it first queries special treatment, then settles and marks the context
        /// as settled.
        /// </summary>
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            try
            {
                // The discharge diagnosis from the context is sent as med_fix_no, saved as
                // RCArray[0] and stored as the med_type property. It is cast directly, so the
                // context entry must be a string or null.
                string chuyuanzhenduan = (string)this.context[YBConstant.CHU_YUAN_ZHENDUAN];
                bool isUseGeRen = (bool)context.GetInput(InputProperty.IsUseGeRen);
                Dictionary<string, object> input;
                YBException exception;
                string error = null;
                string url;
                Dictionary<string, object> data;
                JObject resultObject;

                // Defaults used by a pre-settlement: no person number, the patient's own ID number
                // and no poor-object marker.
                string personNumber = "";
                string idNumber = patient.IDNumber;
                string PoorObject = "";
                if (!isYuJieSuan)
                {
                    // Only the first patient returned is used. Its fields fill the
                    // special-treatment query and later replace personNumber and idNumber.
                    List<YBPatient> patients = GetPatients();
                    YBPatient patient2 = patients?.FirstOrDefault();

                    input = new Dictionary<string, object>
                    {
                        {
                            "psn_no",
                            patient2["psn_no"]
                        },
                        {
                            "age",
                            patient2["age"]
                        },
                        {
                            "ipt_otp_no",
                            patient2["ipt_otp_no"]
                        },
                        {
                            "insu_type",
                            patient2["insu_type"]
                        },
                        {
                            "certno",
                            patient2["certno"]
                        },
                        {
                            "certno_poor",
                            patient2["certno_poor"]
                        },
                        {
                            "certno_begntime",
                            patient2["certno"]
                        },
                        {
                            "certno_begntime_poor",
                            patient2["certno_poor"]
                        },
                        {
                            "certno_poor_id",
                            patient2["certno_poor_id"]
                        }
                    };
                    
                    // This query sends the dictionary directly, without the "input" wrapper that
                    // the settlement and reversal requests use.
                    data = input;

				    url = YBUrls.ZY_GET_INSURE_INFO;
                    exception = CallService(context, url, "医保查询特殊待遇", data, ref error, patient[YBConstant.YI_BAO_PERSON_ID].ToString(), false, "", true);
                    if (exception != null) throw exception;

                    // A null person number or certificate number becomes an empty string, so the
                    // settlement request never carries null for these keys.
                    personNumber = patient2["psn_no"]?.ToString() ?? "";
                    idNumber = patient2["certno"]?.ToString() ?? "";

                    PoorObject = patient2.PoorObject;
                }
                // Settlement request. isVoucher is "1" when the personal account is used and "0"
                // otherwise. The diag_* and oprn_oprt_type_code fields are always sent with these
                // fixed values.
                input = new Dictionary<string, object>
                {
                    {
                        "psn_no",
                        patient.YiBaoPatientId
                    },
                    {
                        "psn_cert_no",
                        personNumber
                    },
                    {
                        "certno",
                        idNumber
                    },
                    {
                        "fix_med_insu_overall_amt_sett_amt",
                        patient.Cost
                    },
                    {
                        "med_fix_no",
                        chuyuanzhenduan
                    },
                    {
                        "medf_intp_rzorg_no",
                        patient.YiBaoId
                    },
                    {
                        "isVoucher",
                        isUseGeRen ? "1" : "0"
                    },
                    {
                        "insu_type",
                        patient.InsureType
                    },
                    {
                        "diag_aic_assi_diag_code",
                        ""
                    },
                    {
                        "diag_aic_chrc_aoe_code",
                        "0"
                    },
                    {
                        "diag_cvla_srgy_code",
                        "0"
                    },
                    {
                        "diag_the_dise_trt_hosp_code",
                        "0"
                    },
                    {
                        "diag_scec_rbui_hsptl_code",
                        "0"
                    },
                    {
                        "oprn_oprt_type_code",
                        "0"
                    }
                };
                // A pre-settlement sends the discharge date as setl_time. A real settlement sends
                // the drug and consumable trace counts instead.
                if (isYuJieSuan)
                {
                    input["setl_time"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                }
                else
                {
                    input["minpacunt_drug_trac_cnt"] = patient.minpacunt_drug_trac_cnt;
                    input["mcs_trac_cnt"] = patient.mcs_trac_cnt;
                }
                data = new Dictionary<string, object>
                {
                    { "input", input }
                };

                // error is reset because the earlier special-treatment call also wrote into it. On
                // success it returns the response text, which is parsed below.
                error = null;
                // The URL and the operation label both follow isYuJieSuan, so pre-settlement and
                // settlement share one request body.
                url = isYuJieSuan ? YBUrls.ZY_YU_JIE_SUAN : YBUrls.ZY_JIE_SUAN;
                exception = CallService(context, url, isYuJieSuan ? "医保预结算" : "医保结算", data, ref error, patient[YBConstant.YI_BAO_PERSON_ID].ToString(), false, "", false);
                if (exception != null) throw exception;
                resultObject = JsonConvert.DeserializeObject<JObject>(error);
                // setlinfo holds the settlement totals. Most result fields, and most of the RN and
                // RC array slots, are read from it by key.
                JObject jieSuanObject = resultObject.Value<JObject>("setlinfo");

                YBZhuYuanJieSuan jieSuanResult = new YBZhuYuanJieSuan();
                jieSuanResult.ZhuYuanNo = patient.ZhuYuanNo;
                jieSuanResult.YiBaoId = jieSuanObject.Value<string>("fix_med_insu_code");
                jieSuanResult.Id = jieSuanObject.Value<string>("fix_blng_admdvs");
                jieSuanResult.Name = jieSuanObject.Value<string>("med_mdtrt_cert_no");
                jieSuanResult.IDType = jieSuanObject.Value<string>("certno");
                jieSuanResult.IDNo = jieSuanObject.Value<string>("med_charg_posi_no");
                jieSuanResult.InsureType = jieSuanObject.Value<string>("insu_type");
                jieSuanResult.XianZhong = jieSuanObject.Value<string>("iptotp_no");
                jieSuanResult.JieSuanTime = jieSuanObject.Value<DateTime?>("setl_time");
                jieSuanResult.YBPayType = jieSuanObject.Value<string>("fund_pay_type");
                jieSuanResult.Cost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("fix_med_insu_overall_amt_sett_amt"));
                jieSuanResult.YBTongChouCost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("fund_pay_sumamt"));
                // YBBigCost adds two fund payments. For example, hifdm_pay 150 and hifmi_pay 50
                // give 200.
                jieSuanResult.YBBigCost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifdm_pay")) + NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifmi_pay"));
                jieSuanResult.YBOtherCost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("oth_pay"));
                jieSuanResult.YBGeRenCost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("acct_pay"));
                jieSuanResult.GeRenCash = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("psn_cash_pay"));
                jieSuanResult.YBGeRenBalance = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("balc"));
                jieSuanResult.BingZhongType = patient.BingZhongType;
                jieSuanResult.BingZhong = patient.BingZhongName;
                jieSuanResult.BingZhongCode = patient.BingZhongCode;
                // RNArray slots 0 to 16 hold settlement amounts in a fixed order. Every slot is
                // filled below from setlinfo, except slot 7, which comes from the fund detail
                // list.
                jieSuanResult.RNArray[0] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifp_pay"));
                jieSuanResult.RNArray[1] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("pool_prop_selfpay"));
                jieSuanResult.RNArray[2] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("cvlserv_pay"));
                jieSuanResult.RNArray[3] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifmi_pay"));
                jieSuanResult.RNArray[4] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifdm_pay"));
                jieSuanResult.RNArray[5] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hifob_pay"));
                jieSuanResult.RNArray[6] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("maf_pay"));
                JArray fundTotalArray = resultObject.Value<JArray>("detailinfo");
                // Each detail entry whose fund_pay_typecode is "323" is checked and the loop does
                // not break. If several entries match, slot 7 holds the fund_pay of the last one.
                if (fundTotalArray != null && fundTotalArray.Count > 0)
                {
                    foreach (var item in fundTotalArray)
                    {
                        if (string.Equals(item.Value<string>("fund_pay_typecode"), "323"))
                        {
                            jieSuanResult.RNArray[7] = NumberUtil.ToDecimal(item.Value<decimal?>("fund_pay"));
                        }
                    }
                }
                jieSuanResult.RNArray[8] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("oth_pay"));
                jieSuanResult.RNArray[9] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("oth_kc21"));
                jieSuanResult.RNArray[10] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("acct_pay"));
                jieSuanResult.RNArray[11] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("oth_kc22"));
                jieSuanResult.RNArray[12] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("balc"));
                jieSuanResult.RNArray[13] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("hosp_part_amt"));
                jieSuanResult.RNArray[14] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("psn_cash_pay"));
                jieSuanResult.RNArray[15] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("rn_amt_15"));
                jieSuanResult.RNArray[16] = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("rn_amt_16"));
                // RCArray holds string values by position. Slots 11 and 12 are not set here. Slot
                // 7 repeats the personal-account flag as "1" or "0".
                jieSuanResult.RCArray[0] = chuyuanzhenduan;
                jieSuanResult.RCArray[1] = jieSuanObject.Value<string>("fix_blng_admdvs");
                jieSuanResult.RCArray[2] = jieSuanObject.Value<string>("fund_pay_type");
                jieSuanResult.RCArray[3] = jieSuanObject.Value<string>("iptotp_no");
                jieSuanResult.RCArray[4] = jieSuanObject.Value<string>("fix_med_insu_code");
                jieSuanResult.RCArray[5] = jieSuanObject.Value<string>("pool_prop_selfpay");
                jieSuanResult.RCArray[6] = jieSuanObject.Value<string>("fund_pay_sumamt");
                jieSuanResult.RCArray[7] = isUseGeRen ? "1" : "0";
                jieSuanResult.RCArray[8] = jieSuanObject.Value<string>("hosp_lv");
                // These two slots read psn_no and insu_type through the inpatient object's
                // indexer. A null value becomes an empty string.
                jieSuanResult.RCArray[9] = patient["psn_no"]?.ToString() ?? "";
                jieSuanResult.RCArray[10] = patient["insu_type"]?.ToString() ?? "";
                jieSuanResult.RCArray[14] = patient.AreaType.ToString() ?? "";
                jieSuanResult.RCArray[15] = patient.InsuplcAdmdvs;
                jieSuanResult.FundPaymentCost = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("pool_prop_selfpay"));
                jieSuanResult.HospitalPay = NumberUtil.ToDecimal(jieSuanObject.Value<decimal?>("acct_pay"));
                // YBTotalPay is everything the patient did not pay in cash. For example, a Cost of
                // 1000 with psn_cash_pay of 200 gives 800.
                jieSuanResult.YBTotalPay = jieSuanResult.Cost - jieSuanResult.GeRenCash;
                if (!isYuJieSuan)
                {
                    // A settlement id is only returned by a real settlement, so a pre-settlement
                    // result leaves JieSuanId unset.
                    jieSuanResult.JieSuanId = jieSuanObject.Value<string>("setl_id");
                }

                // The property group is keyed by the inpatient number. It collects request values
                // and every setlinfo field as name/value pairs.
                YBJieSuanPropertyGroup group = new YBJieSuanPropertyGroup();
                group.Id = patient.ZhuYuanNo;
                AddGroupProperty(group, "med_type", chuyuanzhenduan);
                AddGroupProperty(group, "isVoucher", input["isVoucher"]?.ToString());
                AddGroupProperty(group, "certno", idNumber);
                // The "psn_no" property stores PoorObject, which is empty for a pre-settlement.
                AddGroupProperty(group, "psn_no", PoorObject);
                AddGroupProperty(group, "minpacunt_drug_trac_cnt", patient.minpacunt_drug_trac_cnt.ToString());
                AddGroupProperty(group, "mcs_trac_cnt", patient.mcs_trac_cnt.ToString());
                foreach (var item in jieSuanObject)
                {
                    // Keys that occur as a substring of the literal "setinfoOb" are skipped. Every
                    // other setlinfo field is added with its value read as a string.
                    if (!"setinfoOb".Contains(item.Key)) 
                    {
					    AddGroupProperty(group, item.Key, item.Value.Value<string>());
                    }
                }
                // The fund detail list is stored as JSON text both in RCArray[13] and as the
                // fundinfo property.
                JArray yiBaoJiJin = resultObject.Value<JArray>("detailinfo");
                jieSuanResult.RCArray[13] = yiBaoJiJin.ToString();
                AddGroupProperty(group, "fundinfo", yiBaoJiJin.ToString());
                // Unlike the RNArray[7] loop above, this loop stops at the first "323" entry. With
                // several matching entries, fundinfo_acct_pay can differ from slot 7.
                foreach (var item in yiBaoJiJin)
                {
                    if (string.Equals(item.Value<string>("fund_pay_typecode"), "323"))
                    {
                        AddGroupProperty(group, "fundinfo_acct_pay", item.Value<string>("fund_pay"));
                        break;
                    }
                }

                List<YBJieSuanPropertyGroup> properties = new List<YBJieSuanPropertyGroup>();
                properties.Add(group);
                jieSuanResult.Properties = properties;
                jieSuanResult.Jsxx01List = new List<YbZyJsxx01>();
                // GetZyJs01 receives the instance ID, the fund payment type and the filled result.
                // Its record is the only entry in Jsxx01List.
                YbZyJsxx01 jieSuanInfo = YBCommUtil.GetZyJs01(ID.ToString(), jieSuanResult.YBPayType, jieSuanResult);
                jieSuanResult.Jsxx01List.Add(jieSuanInfo);
                jieSuanResult.PoorObject = PoorObject;
                // The personal-account flag that was sent is copied to the context output for
                // callers.
                context.SetOutput(OutputProperty.IsUseGeRen, isUseGeRen);
                // Only a real settlement moves the context status to discharge-settled.
                // Pre-settlement can be repeated without changing that state.
                if (!isYuJieSuan) 
                {
					this.context.YBStatus = YBStatus.ChuYuanJieSuan;
                }
                return jieSuanResult;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Non-insurance errors show their stack trace in an alert first. They are then
                // recorded on the context and wrapped as YBException, like in the reversal method.
                WdWinUtils.Alert(ex.StackTrace, "出院结算错误");
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
