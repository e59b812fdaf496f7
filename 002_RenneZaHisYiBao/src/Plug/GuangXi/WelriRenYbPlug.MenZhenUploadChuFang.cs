using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        #region 基础

        #if false // repeat: ID is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 医保类型
        /// </summary>
        public static readonly int ID;
        #endif

        #if false // repeat: context is built from WelriRenYbPlug.cs
        /// <summary>
        /// 医保环境
        /// </summary>
        private YBContext context = null;
        #endif

        #if false // repeat: astr_jyctl_xml is built from WelriRenYbPlug.cs
        private static string astr_jyctl_xml = "";
        #endif
        #if false // repeat: astr_jysr_xml is built from WelriRenYbPlug.cs
        /// <summary>
        /// 公用发送数据格式
        /// </summary>
        private static string astr_jysr_xml = "";
        #endif
        #if false // repeat: inputFormatA is built from WelriRenYbPlug.FieldMaps.cs
        /// <summary>
        /// 格式控制
        /// </summary>
        private static string inputFormatA =
@"<data>{0}</data>";
        #endif


        #endregion

        #region 门诊挂号上传处方信息
        /// <summary>
        /// 门诊处方上传
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="chuFangList"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> chuFangList)
        {
            // Builds one request for all prescriptions of the visit, sends it, and maps the reply.
            // Nothing is sent until every prescription and item has passed the checks below.
            try
            {
                Dictionary<string, object> input = this.context.Input;
                Dictionary<string, object> output = this.context.Output;

                // Patient data comes from two places: the visit fields from the argument, and the
                // registration code and insurance id from the context's stored patient.
                YBPatient ybPatient = this.context.GetData<YBPatient>(YBDataProperty.Patient);

                // The control part is rebuilt on every call and sent next to the body, not inside
                // it.
                astr_jyctl_xml = GetAstrJyctlXml(context, input);


                StringBuilder sb = new StringBuilder(500);

#region 二级输入节点


                sb.Append(@"<mngr_no>" + "" + @"</mngr_no>");//-医疗保障经办机构代码
                sb.Append(@"<optins_no>" + "" + @"</optins_no>");//-经办机构代码(上传处方，输入匹配此字段)

                sb.Append(@"<psn_no>" + patient.MenZhenNo + @"</psn_no>");//-人员编号
                sb.Append(@"<dise_name>" + patient.ZhenDuanName + @"</dise_name>");//-疾病名称
                sb.Append(@"<day>" + patient.YBPayType + @"</day>");//-医保支付类型
                sb.Append(@"<dise_code>" + patient.ZhenDuanCode + @"</dise_code>");//-疾病编码
                sb.Append(@"<fixmedins_pres_no>" + ybPatient[YBPatientProperty.RegistrationCode] + @"</fixmedins_pres_no>");//-定点医药机构处方号

                sb.Append(@"<items>");
                int orderIndex = 1;
                foreach (YBMenZhenChuFang chuFang in chuFangList)
                {
                    // Added, not assigned, so any amount already on the patient carries in. It
                    // also runs before the checks below, so a later throw leaves earlier
                    // prescriptions already counted.
                    patient.TotalAmount += chuFang.TotalAmount;

                    sb.Append(@"<item>");
                    sb.Append(@"<master>");
                    sb.Append(@"<bill_no>" + chuFang.ChuFangNo + @"</bill_no>");//-处方号
                    sb.Append(@"<bill_tran_no>" + orderIndex + @"</bill_tran_no>");//-单据流水号
                    sb.Append(@"<bill_type>" + DateToStr(chuFang.KaiDanDate) + @"</bill_type>");//-开出日期
                    sb.Append(@"<optins>" + chuFang.KaiDanDeptId + @"</optins>");//-开单科室编号
                    sb.Append(@"<opter>" + chuFang.KaiDanDeptName + @"</opter>");//-开单科室名称
                    sb.Append(@"<opter_no>" + chuFang.KaiDanDoctorId + @"</opter_no>");//-开单医师编号
                    sb.Append(@"<opter_name>" + chuFang.KaiDanDoctorName + @"</opter_name>");//-开单医师姓名
                    sb.Append(@"<bilg_rgst_no>" + chuFang.JieDanDeptId + @"</bilg_rgst_no>");//-登记科室
                    sb.Append(@"<bilg_dept_name>" + chuFang.JieDanDeptName + @"</bilg_dept_name>");//-登记科室
                    sb.Append(@"<bilg_dr_no>" + chuFang.JieDanDoctorId + @"</bilg_dr_no>");//-登记医师编号
                    sb.Append(@"<bilg_dr_name>" + chuFang.JieDanDoctorName + @"</bilg_dr_name>");//-登记医师姓名
                    sb.Append(@"<bill_date>" + DateToStr(chuFang.ShouFeiDate) + @"</bill_date>");//-收费日期
                    sb.Append(@"<bill_pres_date>" + DateToStr(chuFang.ChuFangYouXiaoDate) + @"</bill_pres_date>");//-处方有效期
                    sb.Append(@"<memo>" + chuFang.Remarks + @"</memo>");//-备注
                    sb.Append(@"<borlt_totlamt>" + chuFang.TotalAmount + @"</borlt_totlamt>");//-
                    // Every prescription carries the same insurance id from the context patient.
                    sb.Append(@"<hi_ordr_sn>" + ybPatient[YBPatientProperty.YiBaoId] + @"</hi_ordr_sn>");//-医保订单流水号
                    sb.Append(@"</master>");

                    sb.Append(@"<details>");
                    // A null or empty detail list stops the whole upload, naming the prescription
                    // number.
                    if (chuFang.ChuFangItemDetails == null || chuFang.ChuFangItemDetails.Count == 0)
                    {
                        throw new YBException("处方号：" + chuFang.ChuFangNo + "处方里没有明细,请检查", context);
                    }
                    foreach (YBMenZhenChuFangDetails item in chuFang.ChuFangItemDetails)
                    {
                        sb.Append(@"<detail>");

                        // The opening detail tag is already appended, but the builder is dropped
                        // on throw, so no partial request leaves.
                        if (string.IsNullOrWhiteSpace(item.YBItemCode))
                        {
                            throw new YBException("项目：" + item.HisItemName + "没有维护医保编码，请先进行维护！", context);
                        }

                        sb.Append(@"<item_seq>" + item.ItemSerialNumber + @"</item_seq>");//-项目序号
                        sb.Append(@"<hosp_code>" + item.HisItemCode + @"</hosp_code>");//-医院项目代码
                        sb.Append(@"<hosp_name>" + item.HisItemName + @"</hosp_name>");//-医院项目名称
                        sb.Append(@"<item_no>" + item.YBItemCode + @"</item_no>");//-医保项目代码
                        sb.Append(@"<item_name>" + item.YBItemName + @"</item_name>");//-医保项目名称
                        sb.Append(@"<cnt>" + item.Quantity + @"</cnt>");// -数量
                        sb.Append(@"<pric>" + item.UnitPrice + @"</pric>");//-单价
                        sb.Append(@"<item_totlamt>" + item.TotalAmount + @"</item_totlamt>");//-总金额
                        sb.Append(@"<item_selflamt>" + item.DiscountedPrice + @"</item_selflamt>");//-自费金额
                        sb.Append(@"<spcz>" + item.GuiGe + @"</spcz>");//-规格
                        sb.Append(@"<dosform>" + "" + @"</dosform>");//-剂型
                        sb.Append(@"<fmdl_lmt>" + item.JiXing + @"</fmdl_lmt>");//-剂量限制
                        sb.Append(@"<phar_need_flag>" + item.ZhongYaoUseMode + @"</phar_need_flag>");//-药房领取标志
                        sb.Append(@"<bill_mtch_flag>" + item.ShenPiFalg + @"</bill_mtch_flag>");//-处方匹配标志
                        sb.Append(@"<item_labc>" + item.Company + @"</item_labc>");//-生产企业
                        sb.Append(@"<item_prod_lotnum>" + item.PiHao + @"</item_prod_lotnum>");//-生产批号
                        sb.Append(@"<item_expy_ed_date>" + DateToStr(item.YouXiaoQi) + @"</item_expy_ed_date>");//-有效截止日期
                        sb.Append(@"<item_invono>" + item.PiHao + @"</item_invono>");//-批次号
                        sb.Append(@"<memo>" + item.BaoZhuang + @"</memo>");//-备注
                        sb.Append(@"<mtpp_spec_code>" + item.CaiZhi + @"</mtpp_spec_code>");//-材质代码
                        sb.Append(@"<mtpp_spec_name>" + item.YongFa + @"</mtpp_spec_name>");//-材质名称
                        sb.Append(@"<bill_fee_itm_cnt>" + item.YongLiang + @"</bill_fee_itm_cnt>");//-单据费用项目数量
                        sb.Append(@"<bae_inf_code>" + item.DianZiJianGuanMa + @"</bae_inf_code>");//-医院诊疗分类编码
                        sb.Append(@"<cmns_inf_ctnt>" + item.BenWenMa + @"</cmns_inf_ctnt>");//-医院诊疗分类名称
                        sb.Append(@"<bae_inf_name>" + item.TiaoXingMa + @"</bae_inf_name>");//-条形码
                        sb.Append(@"<ext1>" + item.WaiJianFlag + @"</ext1>");//-外检标志
                        sb.Append(@"<ext2>" + "" + @"</ext2>");//-扩展字段2
                        sb.Append(@"<ext3>" + "" + @"</ext3>");//-扩展字段3
                        sb.Append(@"<cmns_inf_id_ln>" + "" + @"</cmns_inf_id_ln>");//-上级医院诊疗分类编码
                        sb.Append(@"<bae_inf_name_ln>" + "" + @"</bae_inf_name_ln>");//-上级医院诊疗分类名称

                        sb.Append(@"</detail>");
                    }
                    sb.Append(@"</details>");

                    sb.Append(@"</item>");
                }
                sb.Append(@"</items>");


#endregion
                
                
                // Wraps the body as "<data><mngr_no></mngr_no>...<items>...</items></data>".
                astr_jysr_xml =  string.Format(inputFormatA, sb.ToString());
                

                YBException e = null;
                string rev = "";

                
                // Transaction "2311". CallSvr hands back its error instead of throwing and fills
                // rev by reference.
                e = CallSvr(this.context, @"2311", "门诊处方信息上传", astr_jyctl_xml, astr_jysr_xml, ref rev);

                // Logged before the error check, so failed calls are still recorded with request
                // and reply.
                YBLogger.Log(ID, "门诊处方信息上传", astr_jysr_xml, rev);

                if (e != null)
                {
                    throw e;
                }

                YBMenZhenUploadCostReturn ret = new YBMenZhenUploadCostReturn();


                // A malformed reply throws here and ends up in the general catch below.
                XElement msgout = XElement.Parse(rev.ToString());


                // Element(...) returns null for a missing tag, so any absent field raises
                // NullReferenceException, which is wrapped as an upload error.
                ret.YiBaoId = msgout.Element("charge_sn").Value;//就诊ID
                ret.InsureType = msgout.Element("ipt_otp_no").Value;
                ret.YBPayType = msgout.Element("InsuType").Value;//按病种收费标识
                ret.Id = msgout.Element("InMedicalMasterID").Value;
                ret.IDNo = msgout.Element("IDCode").Value;//送去Id更新
                ret.PatientName = msgout.Element("Name").Value;


                // Each child of cWSAccounts becomes one cost group tied to the charge_sn
                // settlement id. An empty list gives an empty CostItems, not null.
                IEnumerable<XElement> itemLs = msgout.Element("cWSAccounts").Elements();
                ret.CostItems = new List<YBOutputPropertyGroup>();

                foreach (XElement item in itemLs)
                {
                    YBOutputPropertyGroup itemInfo = new YBOutputPropertyGroup();
                    itemInfo.Id = ret.YiBaoId;
                    itemInfo.Name = "cWSAccounts";
                    itemInfo.Add("OutMedicalItemID", "医保医疗项目内部编码", item.Element("OutMedicalItemID").Value);//医保 结算内部ID
                    itemInfo.Add("OutPatID", "住院号", item.Element("OutPatID").Value);
                    itemInfo.Add("ApplyID", "医嘱ID", item.Element("ApplyID").Value);
                    itemInfo.Add("PatID", "病人ID", item.Element("PatID").Value);
                    itemInfo.Add("MedicalinsureitemCode", "HIS项目编码", item.Element("MedicalinsureitemCode").Value);
                    itemInfo.Add("MedicalinsureitemName", "HIS项目名称", item.Element("MedicalinsureitemName").Value);
                    itemInfo.Add("PriceOrder", "医保项目编码", item.Element("PriceOrder").Value);
                    itemInfo.Add("Name", "医保项目名称", item.Element("Name").Value);
                    itemInfo.Add("Spec", "规格", item.Element("Spec").Value);
                    ret.CostItems.Add(itemInfo);
                }

                return ret;
            }
            catch (YBException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context, because the wrapped one carries
                // only its message.
                this.context.Exception = ex;
                throw new YBException("本次上传异常:" + ex.Message, context);
            }
        }

#endregion

    }
}
