using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.His.YiBao.Service;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase
    {
#if false // another version: a filing dialog with a hospital list (Hospitals, SelectedHospital, TTJHTYBXD_OF, Load, Fgm) and a MakeCall helper that stand nowhere; the built OnEditZhuanYuanBeiAn (RaldaVioYbPlug.Support.cs) opens the dialog through EditZhuanYuanBeiAnState/EditFragmentHolder
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnEditZhuanYuanBeiAn(YBCommandParameter parameter)
        {
            dynamic data = null;
            // Only ExpandoObject data is accepted. Any other type leaves data null and is reported
            // as an input error inside the try, so the callback still fires.
            if (parameter.Data is ExpandoObject)
            {
                data = parameter.Data;
            }


            var callback = new YBCallbackObject()
            {
                IsOk = true
            };
            try
            {
                if (data == null) throw new Exception("入参错误！");

                var fgm = new EditRaldaVioZhuanYuanBeiAnFgm();
                // Handlers are attached before Load and ShowDialog so that any event raised from
                // then on reaches them.
                fgm.Model.OnQueryHospitalEvent += (vm) =>
                {
                    var dic = new Dictionary<string, object>();
                    dic["type"] = "ZSYY";
                    dic["keyword"] = "";
                    var list = this.MakeCall(context, "3201", "定点机构列表查询", dic) as List<Dictionary<string, object>>;
                    vm.Hospitals.AddRange(list);
                    // The first returned hospital is preselected. An empty list leaves
                    // SelectedHospital null.
                    vm.SelectedHospital = vm.Hospitals.FirstOrDefault();
                };
                fgm.Model.OnUploadEvent += (vm) =>
                {
                    var dic = new Dictionary<string, object>()
                    {
                        ["ipt_no"] = data.住院号.ToString().PadLeft(8, '0'),
                        ["clr_type"] = data.病人性质,
                        ["beds"] = data.床号,
                        ["adm_diag_name"] = data.入院诊断,
                        ["ill_waste_memo"] = "",
                        ["geihua_pricetype"] = "",
                        ["YlptzzzylcrymDesc"] = "",
                        ["ds_Y1Z"] = "",
                        ["ds_ZL"] = "",
                        ["ds_Z2SS"] = "",
                        ["ds_Z2SXZL"] = "",
                        ["ds_Z3"] = "",
                        ["ds_Z4"] = "",
                        ["ds_Z5"] = "",
                        ["ds_Z6"] = "",
                        ["ds_Z7"] = "",
                        ["ittcmOtherCheckInfo"] = "",
                        ["all_outp_psn_prov_flag"] = "",
                        ["ipt_optins_flex_reason"] = "",
                        ["tditmFlg"] = "0",
                        ["TTJHTYBXD_OF"] = vm.TTJHTYBXD_OF ? "1" : "0",
                        ["gj_yppc_flag"] = vm.Gj_yppc_flag
                    };
                    var diseinfo = new List<object>();
                    if (vm.TTJHTYBXD_OF)
                    {
                        // These three keys are not in the initializer above, so Add cannot collide
                        // here. If one is later added there, Add throws ArgumentException. They
                        // are only sent when TTJHTYBXD_OF is set.
                        dic.Add("ylptzzzylcrym", vm.Ylptzzzylcrym);
                        dic.Add("sqdjhzy", vm.Sqdjhzy);
                        // The requested day count must parse as an Int32. Empty or non-numeric
                        // text throws FormatException.
                        dic.Add("sqddlrql", Int32.Parse(vm.Sqddlrql));
                    }
                    var param = new Dictionary<string, object>()
                    {
                        ["medicalrecord"] = dic,
                        ["diseinfo"] = diseinfo
                    };
                    var result = this.MakeCall(context, "1341", "医院医师上传医院信息接口", param) as JObject;
                    MessageBox.Show("提交成功！");
                    // The view model is re-queried after the success message so the dialog shows
                    // the state after upload.
                    vm.Fgm.Query(vm);
                };
                fgm.Model.Load(data.Patient, data);
                var dlg = new FragmentDialogWindow(fgm, null);
                dlg.ShowDialog();
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                // Non-YBException failures are recorded on the context and wrapped, and the
                // plug-in is marked as the source. A YBException is passed on without wrapping.
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
                callback.Source = this;
            }
            finally
            {
                // The callback runs exactly once on every path, after the dialog closes or after a
                // failure. IsOk stays true only when nothing threw.
                parameter.Callback?.Invoke(callback);
            }
        }
#endif
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnQuerySpecialFlag(YBCommandParameter parameter)
        {
            YBZhuYuanPatient patient = null;
            // Only a YBZhuYuanPatient is accepted. Anything else, including null, ends as an input
            // error through the general catch.
            if (parameter.Data is YBZhuYuanPatient)
            {
                patient = parameter.Data as YBZhuYuanPatient;
            }

            var callback = new YBCallbackObject()
            {
                IsOk = true
            };
            try
            {
                if (patient == null) throw new Exception("入参错误！");

                var param = new Dictionary<string, object>();
                var jbxx = new Dictionary<string, object>();
                // This is one page of up to 999 rows, filtered only by the patient's YiBaoId. All
                // other filters are sent empty.
                jbxx["pageNo"] = 0;
                jbxx["pageSize"] = 999;
                jbxx["isDesc"] = "";
                jbxx["akc190"] = patient.YiBaoId;
                jbxx["aac001"] = "";
                jbxx["psn_cert_type"] = "";
                jbxx["certno"] = "";
                jbxx["aac003"] = "";
                jbxx["aac004"] = "";
                jbxx["aac005"] = "";
                jbxx["aac006"] = "";
                jbxx["aac011"] = "";
                jbxx["akc021"] = "";
                jbxx["AREA_CODE"] = "";
                param["medicalrecord"] = jbxx;
                YBException ex = null;
                string result = null;
                string type = "0";
                ex = CallService(context, type, "1341", param, ref result, "");
                if (ex != null) throw ex;
                // A response without a deselect array yields null here. The foreach then throws,
                // and the general catch reports it as a failed command.
                var json = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("deselect");
                List<List<YBProperty>> lists = new List<List<YBProperty>>();
                // Each returned row becomes its own property list under the same group id and
                // name. Every value is read as a string.
                foreach (JObject item in json)
                {
                    var group = new YBPropertyGroup<YBProperty>();
                    group.Id = "deselect";
                    group.Name = "7-患者特殊标记";
                    foreach (KeyValuePair<string, JToken> pair in item)
                    {
                        AddGroupProperty<YBProperty>(group, pair.Key, pair.Value.Value<string>());
                    }
                    lists.Add(group.Properties);
                }
                var fgm = new YBInfoShowFgm2();
                fgm.Model.Title = "1341";
                var groupInfo = fgm.Model.BuildPropertiesGroupShowInfo("7-患者特殊标记", lists);
                fgm.Model.ShowPropertiesGroup = new List<YBPropertyGroupShowInfo>() { groupInfo };
                var dlg = new FragmentDialogWindow(fgm, null);
                dlg.ShowDialog();
            }
            catch (YBException ex)
            {
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = ex;
                callback.IsOk = false;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                callback.Event = YBCallbackEvent.EndCommand;
                callback.Exception = new YBException(ex.Message, context);
                callback.IsOk = false;
                callback.Source = this;
            }
            finally
            {
                parameter.Callback?.Invoke(callback);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void OnUploadSpecialFlag(YBCommandParameter parameter)
        {
            // Data that is not an ExpandoObject is ignored. No callback is invoked on any path of
            // this handler.
            if (parameter.Data is ExpandoObject)
            {
                dynamic dynamic = parameter.Data;
                // aka130 from the inpatient diagnosis is reused below as dise_no on every fee row.
                var YiBaoId = dynamic.住院诊断.medicalrecord.aka130;
                var fei = dynamic.医药机构费用结算单据信息.settleinfo;
                // The settlement block holds exactly one setlList entry. Rows appended later
                // always go into index 0.
                var cost = new Dictionary<string, object>()
                {
                    ["ipt_end_time"] = dynamic.住院诊断.medicalrecord.HOSP_END_DATE,
                    ["acct_used_flag"] = dynamic.医药机构费用结算单据信息.setldetail.acct_used_flag,
                    ["inscp_scp_amt"] = dynamic.医药机构费用结算单据信息.setlinfo.inscp_scp_amt,
                    ["balc"] = fei.balc,
                    ["refd_setl_flag"] = fei.refd_setl_flag,
                    ["hifp_pay"] = fei.hifp_pay,
                    ["pool_hifes_ratio_ennt"] = fei.pool_hifes_ratio_ennt??0,
                    ["pool_hifes_ratio_idet"] = fei.pool_hifes_ratio_idet,
                    ["feydelemt"] = fei.feydelemt,
                    ["pool_hifes_pay"] = fei.pool_hifes_pay,
                    ["setlList"] = new List<Dictionary<string, object>>()
                                    {
                                        new Dictionary<string, object>()
                                        {
                                            ["INVONO"] = "",
                                            // The settlement id registerInfo sends below too.
                                            ["setl_id"] = dynamic.医药机构费用结算单据信息.setldetail.setl_id,
                                            ["usrtstp_olt"] = 0,
                                            ["to_be_tranl_amt"] = 0,
                                            ["tditm_usrtstp_flag"] = false,
                                            ["clr_optins"] = "",
                                            ["hsdr"] = dynamic.医药机构费用结算单据信息.setldetail.hosp_lv,
                                            ["oth_assidsubj_pasr_amt"] = 0,
                                            ["ycmd"] = "",
                                            ["clr_way"] = "",
                                            ["ceas_inscp_amt"] = 0,
                                            ["med_type"] = 2,
                                            ["cash_payamt"] = fei.cash_payamt,
                                            ["cnt"] = 2,
                                            ["dise_codg"] = dynamic.住院诊断.diseinfo[0].diag_code,
                                            ["d"] = "2022-08-09 00:00:00",
                                            ["flxempe_hifp_pay"] = 0,
                                            ["mid_setl_flag"] = "",
                                            ["pernt_flxempe_age12_up_ehosp_inpay"] = fei.pernt_flxempe_age12_up_ehosp_inpay,
                                            ["addupItemDetails"] = JToken.FromObject(fei.acct_pay ?? 0),
                                            ["JMGZYLFZXM"] = 0,
                                            ["psn_name"] = dynamic.住院诊断.medicalrecord.aac003,
                                            ["title_comp_pay"] = 0,
                                            ["psn_no"] = dynamic.住院诊断.medicalrecord.aac001,
                                            ["certno"] = dynamic.基本信息.aac002,
                                            ["hifob_pay_trailer_prpn"] = fei.hifob_pay_trailer_prpn,
                                            ["pool_hifmi_ratio_ennt"] = fei.pool_hifmi_ratio_ennt,
                                            ["clrOptins"] = "",
                                            ["medpre_hifp_pay"] = fei.medpre_hifp_pay,
                                            ["exempt_age_up_flag"] = fei.exempt_age_up_flag,
                                            ["JZLBM"] = 0,
                                            ["exempted_item_amt"] = 0,
                                            ["flxemp_ratio"] = 100,
                                            ["urban_type_cisp_pay"] = 0,
                                            ["assisbt_pasr_amt"] = 0,
                                            ["pool_hifes_bala"] = fei.pool_hifes_bala,
                                            ["psn_insu_type"] = 310,
                                            ["urban_colr_not_insupr_hifes"] = 0,
                                            ["pricemg_stas"] = "",
                                            ["psn_type"] = "1102",
                                            ["upchrg_price_ennt"] = 0,
                                            ["hifob_pay"] = fei.hifob_pay,
                                            ["exempt_age_und6"] = false,
                                            ["hifogb_pay_trailer_prpn"] = 0,
                                            ["hifmi_pay"] = fei.hifmi_pay,
                                            ["usrtstp_olt_pay"] = 0,
                                            ["mid_setl_memo"] = "",
                                            ["emp_name"] = "",
                                            ["hifogb_pay"] = fei.hifogb_pay,
                                            ["fix_blng_admdvs"] = fei.fix_blng_admdvs,
                                            ["last_setl_cnt"] = "",
                                            ["clr_type"] = 391,
                                            ["oth_hifp"] = 0,
                                            ["cvlserv_pay"] = fei.cvlserv_pay,
                                            ["pool_hifes_ratio_toec"] = fei.pool_hifes_ratio_toec,
                                            ["insu_optins"] = dynamic.住院诊断.medicalrecord.clr_optins,
                                            ["prct_upper_age_flag"] = false,
                                            ["flxempe_futr_year_endamt"] = 0,
                                            ["stlPath"] = "40",
                                            ["fulamt_ownpay_amt"] = fei.fulamt_ownpay_amt,
                                            ["urban_colr_insupr_hifes"] = 0,
                                            ["exempt_pay"] = 0,
                                            ["reinsu_pool_hifes_pay"] = 0,
                                            ["name"] = dynamic.住院诊断.medicalrecord.aac003,
                                            ["act_hsp_email_adr"] = "",
                                            ["crt_dt"] = "2022-08-09 00:00:00",
                                            ["hifogbe_bod_ownpay_jnf"] = 0,
                                            ["pool_hifes_ratio_othec"] = fei.pool_hifes_ratio_othec,
                                            ["dean_name"] = "",
                                            ["connectdocCode"] = dynamic.住院诊断.medicalrecord.JYDYGH,
                                            ["left_hifp_pool_balc"] = 0,
                                            ["gsp_gpf_age10e"] = 0,
                                            ["dise_name"] = dynamic.住院诊断.diseinfo[0].diag_name,
                                            ["spldise_pay"] = 0,
                                            ["dclara_time"] = "2022-08-09 09:02:59",
                                            ["urban_clga_cace_ownpay_amt"] = 0,
                                            ["notinsu_brinsu_psn_type"] = 0,
                                            ["fulamt_owpay_amt"] = fei.fulamt_owpay_amt,
                                            ["hifes"] = fei.hifes,
                                            ["onepay_out_scop"] = 0,
                                            ["vali_flag"] = "1",
                                            ["pool_hifes_ratio_idet_archive_flag"] = "1",
                                            ["psn_cert_type"] = "01",
                                            ["age10_die_m3_locl_hifp"] = fei.age10_die_m3_locl_hifp,
                                            ["addupItemDetails1970Flow"] = new List<JObject>(),
                                            ["divp_fee_sum_amt"] = fei.divp_fee_sum_amt,
                                            ["die_prem_csup"] = 0,
                                            ["upchrg_price_toec"] = 0,
                                            ["hifp_pay_totl"] = fei.hifp_pay_totl,
                                            ["flag"] = "00",
                                            ["recuper_flag"] = 0,
                                            ["ospd_fee"] = 0,
                                            ["gsp_gpf_age10u"] = 0,
                                            ["acct_pay"] = fei.acct_pay,
                                            ["pool_hifmi_ratio_subtotec"] = fei.pool_hifmi_ratio_subtotec,
                                            ["pool_hifes_ratio_othec_archive_flag"] = "1",
                                            ["upchrg_price_flag"] = "",
                                            ["hifogbe_pay_trailer_prpn"] = 0,
                                            ["ownpay_amt"] = fei.ownpay_amt,
                                            ["exempt_coun23"] = fei.exempt_coun23,
                                            ["health_insu_mdcn_acmlt_pay"] = fei.health_insu_mdcn_acmlt_pay,
                                            ["blance"] = fei.blance,
                                            ["urban_clga_upadj_amt"] = 0,
                                            ["cgn_sialnss_hchro_prov_avg_base_age012_syg"] = 20209.396,
                                            ["urban_colr_supp_amt"] = 0,
                                            ["gsp_gpf_age20e60"] = 0,
                                            ["chld_hifob_pay"] = 0,
                                            ["cash_rfnd"] = 0,
                                            ["regpay_out_scop"] = 0
                                        }
                                    }
                };
                var detail = dynamic.医药机构费用结算单据信息.jsbzlist;
                // Each jsbzlist row becomes one entry in addupItemDetails1970Flow of the single
                // setlList entry built above. The casts on the append only hold because that entry
                // and its list are created as List<Dictionary<string, object>> and List<JObject>.
                // Each element must convert to Amanotest05.
                foreach (Amanotest05 item in detail)
                {
                    var dic = new Dictionary<string, object>();
                    // Every row needs a non-empty med_use_list, and its first entry needs a
                    // non-empty items list. Both g and med_use_list[0] read that same first entry.
                    // With an empty list, g is null and the indexers throw.
                    var g = item.med_use_list.FirstOrDefault();
                    dic.Add("yljg", "00000000");
                    dic.Add("mscldetno", g.med_use_no);
                    dic.Add("mscldetbegndt", g.med_iss_date);
                    dic.Add("yzmc", g.med_use_docd_name);
                    dic.Add("dcradvlno", g.med_sersp_certno);
                    dic.Add("dept", "");
                    dic.Add("begntime", g.med_iss_date);
                    dic.Add("endtime", "");
                    dic.Add("hilistcode", item.hilistcode);
                    dic.Add("cnt", item.cnt);
                    dic.Add("pric", item.pric);
                    dic.Add("det_item_fee_sumamt", item.det_item_fee_sumamt);
                    // This is the product of the row's own quantity and unit price, for example
                    // cnt 2 and pric 3.5 give 7.0. It can differ from det_item_fee_sumamt when the
                    // source totals differ.
                    dic.Add("med_fulamt", item.cnt * item.pric);
                    dic.Add("dise_no", YiBaoId);
                    dic.Add("spcs_no", "1");
                    dic.Add("med_type", item.med_type);
                    dic.Add("hilist_name", item.hilist_name);
                    dic.Add("med_chrgitm_lv", item.med_chrgitm_lv);
                    dic.Add("med_list_codg", item.med_use_list[0].med_mdtrt_mtaf_subj_code);
                    dic.Add("medins_list_codg", item.hilistcode);
                    dic.Add("exct_docd", item.med_use_list[0].med_exct_dr_code);
                    dic.Add("exct_docd_name", item.med_use_list[0].med_exct_dr_code);
                    dic.Add("bilg_dr_name", item.med_use_list[0].items[0].med_chrgitm_oprtr_name);
                    dic.Add("pric_uplmt_amt", item.med_use_list[0].med_seroprtsp_totlamt);
                    dic.Add("selfpay_prop", item.med_use_list[0].exempt_ownpay_ratio);
                    dic.Add("overlmt_amt", item.med_use_list[0].aprpro_lmt_lefuamt);
                    dic.Add("fund_pay_sumamt", item.med_use_list[0].fund_pay_sumamt);
                    dic.Add("spdrgcnditn_pay_amt", item.med_use_list[0].spdrgcnditn_pay_amt);
                    dic.Add("over_set_count_fee", item.med_use_list[0].over_set_count_fee);
                    dic.Add("med_eqp_spls", item.med_use_list[0].med_eqp_spls);
                    dic.Add("vali_flag", item.med_use_list[0].vali_flag);
                    dic.Add("fum_exempt_flag", item.med_use_list[0].fum_exempt_flag);
                    dic.Add("itm_memo", item.med_use_list[0].itm_memo);
                    dic.Add("init_flag", item.med_use_list[0].init_flag);
                    ((List<JObject>)((List<Dictionary<string, object>>)cost["setlList"])[0]["addupItemDetails1970Flow"]).Add(JObject.FromObject(dic));
                }
                var 病例 = new Dictionary<string, object>()
                {
                    ["hosp_treat_flag"] = dynamic.病例信息.mdtrt_info.hosp_treat_flag,
                    ["hc"] = dynamic.病例信息.mdtrt_info.hc,
                    ["hc_maindep"] = dynamic.病例信息.mdtrt_info.hc_maindep,
                    ["mr_quaty"] = dynamic.病例信息.mdtrt_info.mr_quaty,
                    ["technican"] = dynamic.病例信息.mdtrt_info.dcjqzrght,
                    ["charge"] = dynamic.病例信息.mdtrt_info.zrzdept,
                    ["therapeutic_group"] = dynamic.病例信息.mdtrt_info.med_grp,
                    ["head_doctor"] = dynamic.病例信息.mdtrt_info.med_grp_leader,
                    ["draft_doctor"] = dynamic.病例信息.mdtrt_info.srg_drcpt_dr,
                    ["remain_hospit_reason"] = dynamic.病例信息.mdtrt_info.rhtrs_resn,
                    ["organ_diag_code"] = dynamic.病例信息.mdtrt_info.trt_meet_diag,
                    ["organ_diag_name"] = dynamic.病例信息.mdtrt_info.trt_meet_diag_name,
                    ["special_diag_flag"] = dynamic.病例信息.mdtrt_info.sdi_flag,
                    ["special_diag_type"] = dynamic.病例信息.mdtrt_info.sdi_type,
                    ["shift_standard_time"] = dynamic.病例信息.mdtrt_info.shift_stt_time,
                    ["rht_resn"] = dynamic.病例信息.mdtrt_info.rht_resn,
                    ["risk_level"] = dynamic.病例信息.mdtrt_info.ind_danger_lv,
                    ["risk_reason"] = dynamic.病例信息.mdtrt_info.dngs_rsn,
                    ["advice_rslt"] = dynamic.病例信息.mdtrt_info.advc_rslt
                };
                var 手术记录 = new Dictionary<string, object>()
                {
                    ["op_start_time"] = dynamic.病例信息.mdtrt_info.opt_stt_time,
                    ["op_end_time"] = dynamic.病例信息.mdtrt_info.opt_end_time,
                    ["op_auxiliary"] = dynamic.病例信息.mdtrt_info.oprn_aidtype,
                    ["op_blood_type"] = dynamic.病例信息.mdtrt_info.opt_bld_type,
                    ["op_RH_blood_type"] = dynamic.病例信息.mdtrt_info.opt_rh_bld_type,
                    ["op_blood_dosage"] = dynamic.病例信息.mdtrt_info.opt_blood_dosage,
                    ["op_blood_unit"] = dynamic.病例信息.mdtrt_info.opt_blood_unt,
                    ["op_blood_organ_blood_station"] = dynamic.病例信息.mdtrt_info.opt_blood_organ_blood_station,
                    ["op_blood_reaction"] = dynamic.病例信息.mdtrt_info.opt_blood_reaction,
                    ["op_anes_type"] = dynamic.病例信息.mdtrt_info.opt_anst_type,
                    ["op_anes_method"] = dynamic.病例信息.mdtrt_info.opt_anst_way,
                    ["op_anes_effect"] = dynamic.病例信息.mdtrt_info.opt_anst_efft,
                    ["op_anes_asa_level"] = dynamic.病例信息.mdtrt_info.opt_asa_level,
                    ["op_anes_vital_sign_code"] = dynamic.病例信息.mdtrt_info.opt_vst_icu_wayc,
                    ["op_anes_period"] = dynamic.病例信息.mdtrt_info.opt_stt_time,
                    ["operation_num"] = dynamic.病例信息.mdtrt_info.oprn_occr_time,
                    ["op_foreign_item_left"] = dynamic.病例信息.mdtrt_info.opt_forn_itm_fetus,
                    ["op_complication"] = dynamic.病例信息.mdtrt_info.opt_countereffect,
                    ["op_opt_type"] = dynamic.病例信息.mdtrt_info.opt_type
                };
                // One dictionary is built per surgery row in feedetail order. Each element must
                // convert to Amanotest03.
                var 手术操作列表 = new List<Dictionary<string, object>>();

                foreach (Amanotest03 item in dynamic.手术操作信息.feedetail)
                {

                    var dic = new Dictionary<string, object>();
                    dic.Add("fkop_psn_name", "");
                    dic.Add("oprn_oprt_sn", item.oprn_oprt_sn);
                    dic.Add("fkop_psn_no", "");
                    dic.Add("oprn_oprt_code", item.oprn_oprt_code);
                    dic.Add("oprn_oprt_name", item.oprn_oprt_name);
                    dic.Add("anst_way", item.anst_way);
                    dic.Add("anst_way_name", item.anst_way_name);
                    dic.Add("oprn_oprt_acny_part", item.oprn_oprt_acny_part);
                    dic.Add("oprn_oprt_coner_code", item.oprn_oprt_coner_code);
                    dic.Add("oprn_oprt_coner_name", item.oprn_oprt_coner_name);
                    dic.Add("oprn_oprt_type", item.oprn_oprt_type);
                    dic.Add("oprn_oprt_date", item.oprn_oprt_date);
                    dic.Add("opter_name", item.opter);
                    dic.Add("asst_name", item.asstdr_1);
                    dic.Add("anst_name", item.anst);
                    dic.Add("atdr_name", item.drorcp);
                    dic.Add("opr_name", item.cpd_dr_rois_1);
                    dic.Add("opt_cpd_flag", "0");
                    dic.Add("opt_site", "");
                    dic.Add("opt_site_name", "");
                    dic.Add("bfsu_mend_scr", "");
                    dic.Add("bfsu_bfhe", "");
                    dic.Add("agch_code", "");
                    dic.Add("agch_name", "");
                    dic.Add("agch_kind_code", "");
                    dic.Add("agch_kind_name", "");
                    dic.Add("agch_inout_type", "");
                    dic.Add("op_clnc_diag_name", "");
                    dic.Add("op_clnc_diag_code", "");
                    dic.Add("op_main_diag_name", "");
                    dic.Add("op_main_diag_code", "");
                    dic.Add("afplcure_tag_name", "");
                    dic.Add("afplcure_tag_code", "");
                    dic.Add("scub_entr_eye_conerate_grd_code", "");
                    dic.Add("scub_entr_eye_conerate_grd_name", "");
                    dic.Add("maj_oprn_cut_type_code", "");
                    dic.Add("maj_oprn_cut_type_name", "");
                    dic.Add("scub_eye_cnt", "");
                    dic.Add("op_maj_flag", item.oprn_oprt_type);
                    dic.Add("chrt_eye_mybe_cnt", "");
                    dic.Add("op_rank", item.oprn_oprt_type);
                    dic.Add("trma_flag", false);
                    dic.Add("trma_name", "");
                    dic.Add("trma_code", "");
                    dic.Add("opbg_oprn_oprt_sn", item.opbg_oprn_oprt_sn);
                    dic.Add("fstn_inexdt", item.fstn_inexdt);
                    dic.Add("mrisc_stype", "");
                    dic.Add("rnal_tag", "");
                    dic.Add("ccry_evt_tag", "");
                    dic.Add("caop_flag", false);
                    // A surgery type of "1" maps to level "3", and every other value, including
                    // null, maps to "2". op_maj_flag and op_rank carry the raw type unchanged.
                    dic.Add("oper_level", item.oprn_oprt_type == "1" ? "3" : "2");
                    dic.Add("mdtrtown_flag", false);
                    手术操作列表.Add(dic);
                    // These assignments change the caller's feedetail items after their dictionary
                    // was added. They do not appear in this payload and stay on the source objects
                    // afterwards. oprn_time uses the current culture's date format.
                    item.eiin_object_flag = false;
                    item.oprn_time = DateTime.Now.ToString();
                    item.mdtrtown_flag = false;
                    item.reusmatl_tag = false;
                    item.fstn_inrm_insulpc_tag = false;
                    item.mtrbdy_match_tag = false;
                }
                var 序列表号 = new List<JObject>();
                // This walks the same jsbzlist as the fee loop above, now converting each element
                // to Amanotest050. Every row again needs a non-empty med_use_list.
                foreach (Amanotest050 item in dynamic.医药机构费用结算单据信息.jsbzlist)
                {
                    var dic = new Dictionary<string, object>();
                    dic.Add("oprn_chrgitm_sn", item.med_use_list[0].oprn_chrgitm_sn);
                    dic.Add("INVO_BLNO", item.med_use_list[0].INVO_BLNO);
                    dic.Add("psn_no", item.med_use_list[0].med_mdtrt_mtaf_subj_code);
                    dic.Add("med_type", item.med_use_list[0].med_type);
                    dic.Add("med_list_codg", item.med_use_list[0].med_mdtrt_mtaf_subj_code);
                    dic.Add("medins_list_codg", item.hilistcode);
                    dic.Add("hilist_name", item.hilist_name);
                    dic.Add("cnt", item.cnt);
                    dic.Add("pric_uplmt_amt", item.med_use_list[0].med_seroprtsp_totlamt);
                    dic.Add("selfpay_prop", item.med_use_list[0].exempt_ownpay_ratio);
                    dic.Add("overlmt_amt", item.med_use_list[0].aprpro_lmt_lefuamt);
                    dic.Add("fund_pay_sumamt", item.med_use_list[0].fund_pay_sumamt);
                    dic.Add("spdrgcnditn_pay_amt", item.med_use_list[0].spdrgcnditn_pay_amt);
                    dic.Add("over_set_count_fee", item.med_use_list[0].over_set_count_fee);
                    dic.Add("med_eqp_spls", item.med_use_list[0].med_eqp_spls);
                    dic.Add("vali_flag", item.med_use_list[0].vali_flag);
                    dic.Add("fum_exempt_flag", item.med_use_list[0].fum_exempt_flag);
                    dic.Add("itm_memo", item.med_use_list[0].itm_memo);
                    dic.Add("init_flag", item.med_use_list[0].init_flag);
                    // This takes the first jsbzlist row whose first charge entry has the same
                    // oprn_chrgitm_sn. The current row always matches itself, so ret is not null.
                    // When serial numbers repeat, every duplicate gets the price of the earliest
                    // row.
                    var ret = ((IEnumerable<Amanotest050>)dynamic.医药机构费用结算单据信息.jsbzlist).FirstOrDefault(x => x.med_use_list.FirstOrDefault().oprn_chrgitm_sn == item.med_use_list.FirstOrDefault().oprn_chrgitm_sn);
                    dic.Add("pric", ret.pric);
                    dic.Add("exct_docd", item.med_use_list[0].med_exct_dr_code);
                    序列表号.Add(JObject.FromObject(dic));
                }
                // The register block mixes caller values with fixed codes. The caller's data must
                // contain 基本信息, 住院诊断, 病例信息, 医药机构费用结算单据信息 and 手术操作信息, or the dynamic member access
                // throws.
                var param = new Dictionary<string, object>()
                {
                    ["registerInfo"] = new Dictionary<string, object>()
                    {
                        ["mdtrt_cert_type"] = "01",
                        ["mdtrt_cert_no"] = dynamic.住院诊断.medicalrecord.akc193,
                        ["disa"] = dynamic.病例信息.mdtrt_info.refldisa,
                        ["psn_no"] = dynamic.基本信息.aac001,
                        ["psn_cert_type"] = "01",
                        ["clr_optins"] = dynamic.基本信息.medicalrecord.clr_optins,
                        ["clr_way"] = dynamic.基本信息.medicalrecord.clr_way,
                        ["name"] = dynamic.基本信息.aac003,
                        ["ipt_no"] = dynamic.基本信息.aae010,
                        ["med_type"] = dynamic.基本信息.med_type,
                        ["balc"] = dynamic.住院诊断.medicalrecord.balc,
                        ["chrg_bchno"] = dynamic.病例信息.mdtrt_info.chrg_bchno,
                        ["setl_id"] = dynamic.医药机构费用结算单据信息.setldetail.setl_id,
                        ["opsp_diag_caty"] = "",
                        ["preinfosetls"] = new List<object>(),
                        ["psn_type"] = "1102",
                        ["atddr_no"] = "",
                        ["ipt_med_type"] = "31",
                        ["dscg_dept_code"] = dynamic.病例信息.mdtrt_info.dscg_caty,
                        ["nwb_age"] = dynamic.基本信息.dcimoanum,
                        ["chld_medc_flag"] = "0",
                        ["matn_type"] = "",
                        ["diag"] = "",
                        ["delv_flag"] = "",
                        ["weight"] = dynamic.基本信息.fetts
                    },
                    ["setlinfo"] = cost,
                    ["caseinfo"] = new Dictionary<string, object>()
                    {
                        ["病例信息"] = 病例,
                        ["手术记录"] = 手术记录,
                        ["手术操作列表"] = 手术操作列表,
                        ["诊断列表"] = 序列表号
                    }

                };
                // The whole payload is serialized to JSON and shown to the user.
                MessageBox.Show(JsonConvert.SerializeObject(param));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call1901(Call1901Args args)
        {
            try
            {
                var dic = new Dictionary<string, object>();
                dic["type"] = args.type;
                dic["parentValue"] = args.parentValue;//父级值
                dic["AREA_CODE"] = AREA_CODE;
                // A null date is sent as null. Otherwise it is formatted with DateFormat.
                dic["date"] = args.date?.ToString(DateFormat);
                // The boolean is sent as "1" when set and "0" when not.
                dic["vali_flag"] = args.valiFlag ? "1" : "0";

                var param = new Dictionary<string, object>()
                {
                    ["medicalrecord"] = dic
                };
                YBException ex = null;

                string result = null;
                string infno = "1901";
                string method = "字典信息";
                ex = CallService(context, infno, method, param, ref result, "");
                if (ex != null) throw ex;
                // Each dictionary entry gets a readable text for its vali_flag. args.list is only
                // assigned when the whole call succeeds.
                var json = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("daccinfoarry");
                foreach (var item in json)
                {
                    item["text"] = GetFieldValueByKey("vali_flag", item.Value<string>("vali_flag"));
                }
                args.list = json;
            }
            catch (YBException)
            {
                // A YBException, including one returned by CallService, is rethrown as is.
                // Anything else is recorded on the context and wrapped.
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call5101(Call5101Args args)
        {
            try
            {
                Exception ex = null;
                string result = null;
                string call = "5102";
                string method = "就医登记目录查询";
                // The directory query sends an empty medicalrecord, so no filter is applied.
                var param = new Dictionary<string, object>()
                {
                    ["medicalrecord"] = new Dictionary<string, object>()
                };
                // ex is typed as Exception, but a YBException thrown from here still matches the
                // first catch and passes through unwrapped.
                ex = CallService(context, call, method, param, ref result, "");
                if (ex != null) throw ex;
                // Each row gets a readable name for its ylxmdj code. args.feedetail stays
                // untouched when any step fails.
                var json = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("druglist");
                foreach (var item in json)
                {
                    item["ylxmdj_name"] = GetFieldValueByKey("ylxmdj", item.Value<string>("ylxmdj"));
                }
                args.feedetail = json;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Call5102(Call5102Args args)
        {
            try
            {
                // Filter values are sent as given, so a null argument is sent as null.
                var dic = new Dictionary<string, object>();
                dic["prac_psn_type"] = args.prac_psn_type;
                dic["psn_cert_type"] = args.psn_cert_type;
                dic["certno"] = args.certno;
                dic["prac_psn_name"] = args.prac_psn_name;
                dic["prac_psn_code"] = args.prac_psn_code;
                var param = new Dictionary<string, object>()
                {
                    ["medicalrecord"] = dic
                };
                Exception ex = null;

                string result = null;
                string infno = "5102";
                string method = "医师信息查询";
                ex = CallService(context, infno, method, param, ref result, "");
                if (ex != null) throw ex;
                var json = JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("druglist");
                foreach (var item in json)
                {
                    // Two display names are added per practitioner row. Codes missing from the
                    // lookup produce whatever GetFieldValueByKey returns for them.
                    item["psn_cert_type_name"] = GetFieldValueByKey("prac_psn_type", item.Value<string>("prac_psn_type"));
                    item["prac_psn_status_name"] = GetFieldValueByKey("prac_psn_zt", item.Value<string>("prac_psn_zt"));
                }
                args.feedetail = json;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
