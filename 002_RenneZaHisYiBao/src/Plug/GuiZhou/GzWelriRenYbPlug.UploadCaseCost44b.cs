/*
 * Builds the XML request for the 44.353 case cost upload from a YBUploadCostDetail, sends it
 * through CallSvr, checks the reply and then stamps the detail with an upload id and time; the
 * same class part also holds an area-type check on a region code and the constructor. The upload
 * writes its sections into one StringBuilder in a fixed order: flat CaseInfo fields,
 * opsp_dise_info, dise_info, oprn_info, fixed empty tags, an optional gjb_flag and feedetail. That
 * text is merged into inputFormat and kept in astr_jysr_xml. The method reads context, isNonlocal
 * and inputFormat from the rest of the class, and the catch blocks turn thrown errors into
 * YBException for the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Interface;
using System.Xml.Linq;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using System.Runtime.CompilerServices;


namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 文件上传
        /// <summary>
        /// 病例费用上传
        /// </summary>
        /// <param name="uploadCostDetail"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UploadCaseCost44b(YBUploadCostDetail uploadCostDetail)
        {
            // Any exception other than YBException raised in this block is wrapped by the catch at
            // the end, including null references from missing lists or reply elements.
            try
            {
                // Flat fields read from CaseInfo, emitted in exactly this order. "totl" appears
                // several times, and each occurrence emits another <totl> element with the same
                // CaseInfo value, because the lookup key is always "TOTL".
                List<string> tags = new List<string>
                {
                    "diag_msg",
                    "opsp_cnd",
                    "dise_code",
                    "dise_name",
                    "oprn_oprt_code",
                    "oprn_oprt_name",
                    "oprn_oprt_date",
                    "vali_flag",
                    "fee_ocur_time",
                    "items_code",
                    "items_name",
                    "comp_mark",
                    "pric",
                    "cnt",
                    "det_item_fee_sum_amt",
                    "dosform",
                    "spec",
                    "unit",
                    "medc_way_code",
                    "medc_way_dscr",
                    "prod_pos",
                    "manl_code",
                    "manl_name",
                    "main_mark",
                    "mod_cont_code",
                    "medc_exem_flag",
                    "totl",
                    "cnts",
                    "sedc_medc_pric",
                    "shar_medc_pric",
                    "oletr_medc_pric",
                    "bul_medc_pric",
                    "phytr_pric",
                    "cbn_rem",
                    "othr_fmly_pric",
                    "hmdi_pric",
                    "prot_used_prod_pric",
                    "hospn_lab",
                    "hospn_oth",
                    "oth_medc",
                    "prod_shar_oth",
                    "shar_othr_fmly_prids",
                    "hosp_prep_medc_clap_cost",
                    "othr_medc",
                    "innod_medc_pric",
                    "mcs",
                    "nois_tc_elec_prod_prid",
                    "exam",
                    "exam_item_code",
                    "exam_item_name",
                    "totl",
                    "chk",
                    "chk_item_code",
                    "chk_item_name",
                    "totl",
                    "dgns",
                    "dgns_item_code",
                    "dgns_item_name",
                    "totl",
                    "ser_flt",
                    "ser_flt_item_code",
                    "ser_flt_item_name",
                    "totl",
                    "trt_oper",
                    "trt_oper_item_code",
                    "trt_oper_item_name",
                    "totl",
                    "blotr",
                    "blotr_item_code",
                    "blotr_item_name",
                    "totl",
                    "ortp_mtri_mach_agic",
                    "ortp_mtri_mach_agic_item_code",
                    "ortp_mtri_mach_agic_item_name",
                    "totl",
                    "orpc_serv_fac_serv",
                    "orpc_serv_fac_serv_item_code",
                    "orpc_serv_fac_serv_item_name",
                    "totl",
                    "anst",
                    "anst_item_code",
                    "anst_item_name",
                    "totl",
                    "ance",
                    "ance_item_code",
                    "ance_item_name",
                    "totl",
                    "suppy_supdv_use",
                    "suppy_supdv_use_item_code",
                    "suppy_supdv_use_item_name",
                    "totl",
                    "blac",
                    "blac_item_code",
                    "blac_item_name",
                    "totl",
                    "bld_circ_rand_tiem_flt_item_code",
                    "bld_circ_rand_tiem_flt_item_name",
                    "totl",
                    "dent_serv_item_code",
                    "dent_serv_item_name",
                    "totl",
                    "othr_subj_code",
                    "othr_subj_name",
                    "totl",
                    "othr_item_fee_sum_amt"
                };
                // Tags whose blank value is sent as "0" instead of empty; only opsp_cnd is in the
                // set. The check uses the lowercase tag, not the upper-case dictionary key.
                HashSet<string> zero_content = new HashSet<string>{"opsp_cnd"};

                // Holds only the inner XML; the outer envelope comes from inputFormat at the
                // format step below.
                StringBuilder requestBuilder = new StringBuilder();

                IDictionary<string, object> data = uploadCostDetail.CaseInfo;
                foreach (var tag in tags)
                {
                    // CaseInfo keys are looked up in upper case, so the dictionary must hold
                    // "OPSP_CND" rather than "opsp_cnd". A tag with no key still gets an empty
                    // element, so every tag in the list is always sent.
                    if (data.ContainsKey(tag.ToUpper()))
                    {
                        // A null value becomes an empty string instead of failing on ToString.
                        string value = data[tag.ToUpper()]?.ToString() ?? "";
                        // Example: CaseInfo["OPSP_CND"] = "  " gives <opsp_cnd>0</opsp_cnd>, while
                        // the same blank value under DISE_NAME is written unchanged as <dise_name>
                        // </dise_name>.
                        if (zero_content.Contains(tag) && string.IsNullOrWhiteSpace(value))
                        {
                            value = "0";
                        }
                        // SecurityElement.Escape turns &, <, >, quotes and apostrophes into
                        // entities, so a value "A&B" is sent as "A&amp;B"; the tag name itself is
                        // written as is.
                        requestBuilder.Append("<" + tag + ">").Append(System.Security.SecurityElement.Escape(value)).Append("</" + tag + ">").AppendLine();
                    }
                    else
                    {
                        requestBuilder.Append("<" + tag + ">").Append("").Append("</" + tag + ">").AppendLine();
                    }
                }

                // Null and empty lists both produce an empty opsp_dise_info pair, so the element
                // is never omitted.
                if (uploadCostDetail?.OpspDiseInfo == null || uploadCostDetail?.OpspDiseInfo.Count == 0)
                {
                    requestBuilder.Append("<opsp_dise_info>").Append("</opsp_dise_info>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<opsp_dise_info>").AppendLine();

                    uploadCostDetail?.OpspDiseInfo?.ForEach(odi =>
                    {
                        requestBuilder.Append("<opsp_dise_info_item>").AppendLine();
                        // Items are read through dynamic, so DiseCode, InitDiseFlag and
                        // MainDiseFlag are bound at run time, and an item lacking one throws a
                        // binder exception that the outer catch wraps. The cast back to object
                        // lets ParseToXmlString bind as an ordinary extension call, which a
                        // dynamic receiver cannot do.
                        requestBuilder.Append("<dise_code>" + ((object)((dynamic)odi).DiseCode).ParseToXmlString() + "</dise_code>").AppendLine();
                        requestBuilder.Append("<init_dise_flag>" + ((object)((dynamic)odi).InitDiseFlag).ParseToXmlString() + "</init_dise_flag>").AppendLine();
                        requestBuilder.Append("<main_dise_flag>" + ((object)((dynamic)odi).MainDiseFlag).ParseToXmlString() + "</main_dise_flag>").AppendLine();
                        requestBuilder.Append("</opsp_dise_info_item>").AppendLine();
                    });
                    requestBuilder.Append("</opsp_dise_info>").AppendLine();
                }

                //诊断信息
                var diagnoses = uploadCostDetail.Diagnoses;
                // Diagnoses is not null-checked, unlike OpspDiseInfo, so it must be a list; a null
                // value throws here and reaches the caller wrapped as YBException.
                if (diagnoses.Count > 0)
                {
                    requestBuilder.Append("<dise_info>");

                    diagnoses.ForEach(diag =>
                    {
                        requestBuilder.Append("<dise_info_item>");
                        requestBuilder.Append("<dise_code>" + diag.DiseaseCode.ParseToXmlString() + "</dise_code>").AppendLine();
                        requestBuilder.Append("<dise_name>" + diag.Name.ParseToXmlString() + "</dise_name>").AppendLine();
                        requestBuilder.Append("<dise_type>" + diag.Type.ParseToXmlString() + "</dise_type>").AppendLine();
                        requestBuilder.Append("<oprn_oprt_code>" + diag.SurgicalCode.ParseToXmlString() + "</oprn_oprt_code>").AppendLine();
                        requestBuilder.Append("<oprn_oprt_name>" + diag.SurgicalName.ParseToXmlString() + "</oprn_oprt_name>").AppendLine();
                        // StartTime is written as a 14-digit year-to-second stamp with no
                        // separators.
                        requestBuilder.Append("<oprn_oprt_date>" + diag.StartTime.ParseToXmlString("yyyyMMddHHmmss") + "</oprn_oprt_date>").AppendLine();
                        requestBuilder.Append("<biz_mark>" + diag.BizMark.ParseToXmlString() + "</biz_mark>").AppendLine();
                        requestBuilder.Append("<setl_optins>" + diag.SetlOptins.ParseToXmlString() + "</setl_optins>").AppendLine();
                        requestBuilder.Append("</dise_info_item>");

                    });
                    requestBuilder.Append("</dise_info>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<dise_info>").Append("</dise_info>").AppendLine();
                }

                //手术信息
                if (uploadCostDetail.Surgeries.Count > 0)
                {
                    // Surgeries likewise must not be null; an empty list yields an empty oprn_info
                    // pair.
                    requestBuilder.Append("<oprn_info>").AppendLine();
                    uploadCostDetail.Surgeries.ForEach(item =>
                    {
                        requestBuilder.Append("<oprn_info_item>").AppendLine();
                        requestBuilder.Append("<oprn_oprt_code>").Append(item.Code.ParseToXmlString()).Append("</oprn_oprt_code>").AppendLine();
                        requestBuilder.Append("<oprn_oprt_name>").Append(item.Name.ParseToXmlString()).Append("</oprn_oprt_name>").AppendLine();
                        requestBuilder.Append("<opt_type>").Append(item.Type.ParseToXmlString()).Append("</opt_type>").AppendLine();
                        // Same 14-digit timestamp format as the diagnosis dates.
                        requestBuilder.Append("<opt_date_time>").Append(item.Date.ParseToXmlString("yyyyMMddHHmmss")).Append("</opt_date_time>").AppendLine();
                        requestBuilder.Append("<oprt_doctor_code>").Append(item.DoctorId.ParseToXmlString()).Append("</oprt_doctor_code>").AppendLine();
                        requestBuilder.Append("<opt_doctor_name>").Append(item.DoctorName.ParseToXmlString()).Append("</opt_doctor_name>").AppendLine();
                        requestBuilder.Append("<opt_doctor_sepc>").Append(item.OprtDocSpec.ParseToXmlString()).Append("</opt_doctor_sepc>").AppendLine();
                        requestBuilder.Append("<anst_mtd_code>").Append(item.AnesthesiaType.ParseToXmlString()).Append("</anst_mtd_code>").AppendLine();
                        requestBuilder.Append("<anst_mtd_name>").Append(item.AnstMedName.ParseToXmlString()).Append("</anst_mtd_name>").AppendLine();
                        requestBuilder.Append("<anst_doctor_code>").Append(item.AnesthesiaDoctorId.ParseToXmlString()).Append("</anst_doctor_code>").AppendLine();
                        requestBuilder.Append("<anst_doctor_name>").Append(item.AnesthesiaDoctorName.ParseToXmlString()).Append("</anst_doctor_name>").AppendLine();
                        requestBuilder.Append("<anst_doctor_sepc>").Append(item.AnsDocSpec.ParseToXmlString()).Append("</anst_doctor_sepc>").AppendLine();
                        requestBuilder.Append("<anst_evalt>").Append(item.AnstEval.ParseToXmlString()).Append("</anst_evalt>").AppendLine();
                        requestBuilder.Append("<anst_cmpl_info>").Append(item.AnstCPLI.ParseToXmlString()).Append("</anst_cmpl_info>").AppendLine();
                        requestBuilder.Append("<bld_transfusion_mark>").Append(item.BldtfOpsFlag.ParseToXmlString()).Append("</bld_transfusion_mark>").AppendLine();
                        requestBuilder.Append("<bld_cnt>").Append(item.BldOpsCnt.ParseToXmlString()).Append("</bld_cnt>").AppendLine();
                        requestBuilder.Append("<exmut_mark>").Append(item.BldOpsCnt.ParseToXmlString()).Append("</exmut_mark>").AppendLine();
                        requestBuilder.Append("<oprt_oprn_lv_code>").Append(item.OprtOprnLvCode.ParseToXmlString()).Append("</oprt_oprn_lv_code>").AppendLine();
                        requestBuilder.Append("</oprn_info_item>").AppendLine();
                    });
                    requestBuilder.Append("</oprn_info>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<oprn_info>").Append("</oprn_info>").AppendLine();
                }
                //最大费用明细序号
                requestBuilder.Append("<max_feedetl_sn>").Append("</max_feedetl_sn>").AppendLine();

                // gjb_flag is written only for non-local cases when context has an "is_gjb" key,
                // whatever that key's value is; its AAZ222 value is appended directly, without
                // ParseToXmlString or escaping.
                if (isNonlocal && context.ContainsKey("is_gjb"))
                    requestBuilder.Append("<gjb_flag>").Append(uploadCostDetail.CaseInfo.AAZ222).Append("</gjb_flag>").AppendLine();

                // 费用数据
                if (uploadCostDetail.CostList == null || uploadCostDetail.CostList.Count == 0)
                {                   
                    // CostList, unlike Diagnoses and Surgeries, is null-checked, so null and empty
                    // both give an empty feedetail pair.
                    requestBuilder.Append("<feedetail>").Append("</feedetail>").AppendLine();
                }
                else
                {
                    requestBuilder.Append("<feedetail>").AppendLine();                
                    // Each cost is read through dynamic like the opsp items and must expose
                    // DetItemFeeSn, CaseNodeNum, BlockOptItemNum and ProvNodeItemNum at run time;
                    // the whole item is one chained expression inside the lambda.
                    uploadCostDetail.CostList?.ForEach(cost =>
                                      
                    requestBuilder.Append("<feedetail_item>")
                                  .Append("<det_item_fee_sn>" + ((object)((dynamic)cost).DetItemFeeSn).ParseToXmlString() + "</det_item_fee_sn>").AppendLine()
                                  .Append("<case_node_num>" + ((object)((dynamic)cost).CaseNodeNum).ParseToXmlString() + "</case_node_num>").AppendLine()
                                  .Append("<block_opt_item_num>" + ((object)((dynamic)cost).BlockOptItemNum).ParseToXmlString() + "</block_opt_item_num>").AppendLine()
                                  .Append("<prov_node_item_num>" + ((object)((dynamic)cost).ProvNodeItemNum).ParseToXmlString() + "</prov_node_item_num>").AppendLine().Append("</feedetail_item>"));

                    requestBuilder.Append("</feedetail>").AppendLine();
                }
                // Sent empty on every call, as the last inner element after feedetail.
                requestBuilder.Append("<hilist_contd_trt_flag></hilist_contd_trt_flag>").AppendLine();

                // string.Format calls ToString on the StringBuilder, so the built XML fills the
                // placeholder in inputFormat. Any other literal braces in inputFormat must be
                // doubled, or Format throws a FormatException that the catch wraps.
                astr_jysr_xml = string.Format(inputFormat,requestBuilder);
                
                string output = "";
                // CallSvr reports failure by returning an error object instead of throwing, and
                // fills output by ref. A non-null error is thrown as is and passes through the
                // YBException catch unchanged.
                YBException error = CallSvr(context, "44.353", "YOUR_AUTH_ID", astr_jysr_xml, ref output, false);
                if (error != null) throw error;
                // The reply must be well-formed XML with infcode as a direct child of the root; a
                // parse error or a missing infcode ends up as a wrapped YBException.
                XElement element = XElement.Parse(output);
                //判断状态码
                if (element.Element("infcode").Value.Equals("-1"))
                {
                    // Only infcode "-1" counts as failure here. Any other code, including other
                    // non-zero ones, falls through to marking the upload done. err_msg supplies
                    // the message.
                    throw new YBException(element.Element("err_msg").Value, context);                  

                }
                // The upload id comes from CaseInfo.NAME, not from the reply, and is set only
                // after the reply check passes.
                var item = uploadCostDetail.CaseInfo.NAME;
                uploadCostDetail.UploadId = item;
                // Local machine time, recorded after the server call succeeded.
                uploadCostDetail.UploadTime = DateTime.Now;
            }
            catch (YBException) // 特殊异常直接继续抛出
            {
                // A bare throw keeps the original stack trace and avoids wrapping a YBException a
                // second time.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on context so callers can still reach it; only
                // its message goes into the new YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        #endregion
        #region Method


        /// <summary>
        /// 获取地区类型
        /// </summary>
        /// <param name="insuplc_admdvs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetAreaType(string insuplc_admdvs)
        {
            // Stays 0 when the code is null or empty, or when it starts with "44" but is four
            // characters or shorter or shares its first four characters with the center code.
            int lerType = 0;
            // Non-empty input needs at least two characters, since Substring(0, 2) throws
            // otherwise; null and empty skip the prefix test through short-circuit evaluation.
            if (string.IsNullOrEmpty(insuplc_admdvs) || string.Equals(insuplc_admdvs.Substring(0, 2), "44"))
            {
                // Example with YBCenterCode "440100": "440300" gives 1, "440105" gives 0, "4403"
                // gives 0 because the length must exceed 4, and "520100" gives 2 through the else
                // branch. A null YBCenterCode compares against null, so any 44-prefixed code
                // longer than four characters gives 1, while a center code shorter than four
                // characters throws in Substring.
                if (insuplc_admdvs?.Length > 4)
                    if (!string.Equals(insuplc_admdvs.Substring(0, 4), RenneZa.His.Common.His.his.YBCenterCode?.Substring(0, 4)))
                        lerType = 1;
                // 地区类型	1异地		2市内
            }
            else
                lerType = 2;
            return lerType;
        }

        /// <summary>
        /// Sets serialNumber to its starting value; no other state is initialized here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public GzWelriRenYbPlug()
        {
            serialNumber = -200000;
        }
        #endregion
    }
}
