/*
 * Sends one inpatient discharge transaction to the medical-insurance service. ChuYuan first builds
 * the control message with GetAstrJyctlXml. It then assembles the request body from the patient
 * record, operator details held in context and the answer to a confirmation dialog, and adds one
 * diagnosis block picked by the patient's medical type and area flag. The body is wrapped with the
 * inputFormatA format string, sent through CallSvr, and logged together with the reply. On success
 * the account choice and the ChuYuan status are written back to context, and every failure leaves
 * the method as a YBException.
 */
using System;

using System.Linq;

using System.Text;
using System.Web.Services;

using System.Windows;
using System.Windows.Controls;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.Common;
using System.Xml.Serialization;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        
		/// <summary>
		/// Returns nothing; its results are the side effects on context and the class members
		/// astr_jyctl_xml and astr_jysr_xml, which are overwritten on each call.
		/// </summary>
		public override void ChuYuan(YBZhuYuanPatient patient)
		{
			try
			{
				// The null check sits inside the try, so this plain Exception is caught below and
				// rethrown as a YBException.
				if (patient == null)
				{
					throw new Exception("参数(patient)不能为null");
				}
				var inputData = context.Input;

				// The control message is stored on the instance and later passed unchanged to
				// CallSvr as the control argument.
				astr_jyctl_xml = GetAstrJyctlXml(context, inputData);
				//生成交易输入报文

				StringBuilder StrTransData = new StringBuilder(500);

				// StrTransData holds the part of the body sent for every patient. Append(object)
				// adds nothing for null, so a missing property gives an empty element rather than
				// an exception.
				StrTransData.Append("<yiBaoId>").Append(patient.YiBaoId).Append("</yiBaoId>");
				//医保编号
				StrTransData.Append("<yiBaoPatientId>").Append(patient.YiBaoPatientId).Append("</yiBaoPatientId>");
				//医保中个人唯一标识
				StrTransData.Append("<chuyuanStatus>").Append(patient.ChuYuanStatus).Append("</chuyuanStatus>");
				//出院状态

				StrTransData.Append("<outputInfo>").Append("</outputInfo>");
				// The operator id and operation time come from the context input, not from the
				// patient record.
				StrTransData.Append("<OptPersonId>").Append(context.GetInput(InputProperty.UserId)).Append("</OptPersonId>");
				//经办人id
				StrTransData.Append("<OptTime>").Append(context.GetInput(InputProperty.OptDate)).Append("</OptTime>");
				//经办时间
				StrTransData.Append("<ChuYuanDate>").Append(GetStrDate(patient.ChuYuanDate)).Append("</ChuYuanDate>");
				//出院日期
				StrTransData.Append("<ChuYuanStatus>").Append(patient.ChuYuanStatus).Append("</ChuYuanStatus>");
				//出院状态
				StrTransData.Append(StringTable.StringLookup.Lookup(372600)).Append(StringTable.StringLookup.Lookup(798)).Append(StringTable.StringLookup.Lookup(372620));
				// The patient's Cost is sent as the hospitalization total.
				StrTransData.Append("<HospitalizedStatistics>").Append(patient.Cost).Append("</HospitalizedStatistics>");
				//住院总费用


				int c = 0;
				// This blocks on a modal dialog. Answering Yes leaves c at 0, and answering No
				// sets c to 1; the same value is sent as jycode and reported as IsUseGeRen.
				if (!WdWinUtils.AlertConfirm("患者是否选择退休人员个人账户划账？点击退休人员个人账户划账选择是,点击医保个人账户划账选择否。", "退休人员个人账户划账"))
				{
					c = 1;
				}

				StrTransData.Append("<jycode>").Append(c).Append("</jycode>");

				// Only one of these three builders gets content in a given call. The other two
				// stay empty, so adding them to the body later contributes nothing.
				StringBuilder inputXmlFormat = new StringBuilder(500);
				StringBuilder outputXml = new StringBuilder(500);
				StringBuilder phr = new StringBuilder(500);
				string yiLiaoType = patient.YiLiaoType;

				// Writing the literal first keeps a null YiLiaoType from throwing. Because type
				// "1" is tested first, it takes this branch whatever the IsAreaSN flag says.
				if ("1".Equals(patient.YiLiaoType))
				{
					StrTransData.Append("<CBDInfos>").Append(StringTable.StringLookup.Lookup(804)).Append("</CBDInfos>");
					StrTransData.Append("<CBDInfo>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDInfo>");
					StrTransData.Append("<CBDCode>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDCode>");

					inputXmlFormat.Append("<diseinfo>");
					// In this branch dise_codg carries the medical type itself, and both pric and
					// diag_icdcode repeat the admission diagnosis code.
					inputXmlFormat.Append("<dise_codg>").Append(patient.YiLiaoType).Append("</dise_codg>");
					inputXmlFormat.Append("<dise_name>").Append("").Append("</dise_name>");
					inputXmlFormat.Append("<dise_type>").Append("").Append("</dise_type>");
					inputXmlFormat.Append("<pric>").Append(patient.RuYuanZhenDuanCode).Append("</pric>");
					inputXmlFormat.Append("<diag_icdcode>").Append(patient.RuYuanZhenDuanCode).Append("</diag_icdcode>");
					inputXmlFormat.Append("<diag_time>").Append("").Append("</diag_time>");
					inputXmlFormat.Append("<int_diag_time>").Append("").Append("</int_diag_time>");
					inputXmlFormat.Append("<coop_flag>").Append("").Append("</coop_flag>");
					inputXmlFormat.Append("<fpsc_no>").Append("").Append("</fpsc_no>");
					inputXmlFormat.Append("<trt_cons>").Append("").Append("</trt_cons>");
					inputXmlFormat.Append(StringTable.StringLookup.Lookup(370420)).Append(StringTable.StringLookup.Lookup(370440));
					inputXmlFormat.Append("<exp_amt>").Append("").Append("</exp_amt>");
					inputXmlFormat.Append("<mdtrt_doctor_id>").Append(patient.ZhuYuanDoctorId).Append("</mdtrt_doctor_id>");
					inputXmlFormat.Append("<mdtrt_doctor_name>").Append(patient.ZhuYuanDoctor).Append("</mdtrt_doctor_name>");
					inputXmlFormat.Append("<inpt_bed_no>").Append(patient.BedNo).Append("</inpt_bed_no>");
					// This branch sends the department name as inpt_area_code, while both area
					// branches below send RuYuanKeShi.
					inputXmlFormat.Append("<inpt_area_code>").Append(patient.RuYuanKeShiName).Append("</inpt_area_code>");
					inputXmlFormat.Append("<licensed_operator>").Append(StringTable.StringLookup.Lookup(798)).Append("</licensed_operator>");
					inputXmlFormat.Append("<insu_handle>").Append("").Append("</insu_handle>");
					inputXmlFormat.Append("<remark>").Append("").Append("</remark>");
					inputXmlFormat.Append("<emer_contact_name>").Append("").Append("</emer_contact_name>");
					inputXmlFormat.Append("<emer_contact_tel>").Append("").Append("</emer_contact_tel>");
					inputXmlFormat.Append("<emer_contact_memo>").Append("").Append("</emer_contact_memo>");
					inputXmlFormat.Append("<oeid>").Append(StringTable.StringLookup.Lookup(798)).Append("</oeid>");
					inputXmlFormat.Append("<ordr_name>").Append("").Append("</ordr_name>");
					inputXmlFormat.Append("<ordr_no>").Append("").Append("</ordr_no>");
					inputXmlFormat.Append("<ordr_time>").Append("").Append("</ordr_time>");
					inputXmlFormat.Append("<ordr_exec_name>").Append("").Append("</ordr_exec_name>");
					inputXmlFormat.Append("<bspc_prod_name>").Append(patient.RuYuanKeShi).Append("</bspc_prod_name>");
					inputXmlFormat.Append("</diseinfo>");


				}
				else if ("1".Equals(patient["IsAreaSN"]))
				{
					// Type "102" writes into outputXml. Its block is the longest: after the shared
					// elements it also carries the adt, agnter and acdt elements and several
					// looked-up fragment pairs.
					if ("102".Equals(yiLiaoType))
					{
						StrTransData.Append("<CBDInfos>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDInfos>");
						StrTransData.Append("<CBDInfo>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDInfo>");
						StrTransData.Append("<CBDCode>").Append(StringTable.StringLookup.Lookup(804)).Append("</CBDCode>");

						outputXml.Append("<diseinfo>");
						// Both area branches send the fixed code "52" here, not the patient's
						// medical type as the type "1" branch does.
						outputXml.Append("<dise_codg>").Append("52").Append("</dise_codg>");//单病种编码
						outputXml.Append("<dise_name>").Append("").Append("</dise_name>");//单病种名称
						outputXml.Append("<dise_type>").Append("").Append("</dise_type>");//单病种类型
						outputXml.Append("<pric>").Append(patient.RuYuanZhenDuanCode).Append("</pric>");
						outputXml.Append("<diag_icdcode>").Append(patient.RuYuanZhenDuanCode).Append("</diag_icdcode>");
						outputXml.Append("<diag_time>").Append("").Append("</diag_time>");
						outputXml.Append("<int_diag_time>").Append("").Append("</int_diag_time>");
						outputXml.Append("<coop_flag>").Append("").Append("</coop_flag>");
						outputXml.Append("<fpsc_no>").Append("").Append("</fpsc_no>");
						outputXml.Append("<trt_cons>").Append("").Append("</trt_cons>");
						outputXml.Append(StringTable.StringLookup.Lookup(370420)).Append("").Append(StringTable.StringLookup.Lookup(370440));
						outputXml.Append("<exp_amt>").Append("").Append("</exp_amt>");
						outputXml.Append("<mdtrt_doctor_id>").Append(patient.ZhuYuanDoctorId).Append("</mdtrt_doctor_id>");//主治(经治)医师编码
						outputXml.Append("<mdtrt_doctor_name>").Append(patient.ZhuYuanDoctor).Append("</mdtrt_doctor_name>");//主治(经治)医师姓名
						outputXml.Append("<inpt_bed_no>").Append(patient.BedNo).Append("</inpt_bed_no>");//病床号
						outputXml.Append("<inpt_area_code>").Append(patient.RuYuanKeShi).Append("</inpt_area_code>");
						outputXml.Append("<licensed_operator>").Append("").Append("</licensed_operator>");
						outputXml.Append("<insu_handle>").Append("").Append("</insu_handle>");
						// Unlike the type "1" branch, the area branches fill remark and the
						// emergency-contact elements from the patient's address, participant name,
						// phone and remark.
						outputXml.Append("<remark>").Append(patient.Address).Append("</remark>");
						outputXml.Append("<emer_contact_name>").Append(patient.ParticipantName).Append("</emer_contact_name>");
						outputXml.Append("<emer_contact_tel>").Append(patient.ParticipantTelecom).Append("</emer_contact_tel>");
						outputXml.Append("<emer_contact_memo>").Append(patient.Remark).Append("</emer_contact_memo>");
						outputXml.Append("<oeid>").Append("").Append("</oeid>");
						outputXml.Append("<ordr_name>").Append("").Append("</ordr_name>");
						outputXml.Append("<ordr_no>").Append("").Append("</ordr_no>");
						outputXml.Append("<ordr_time>").Append("").Append("</ordr_time>");
						outputXml.Append("<ordr_exec_name>").Append("").Append("</ordr_exec_name>");
						outputXml.Append("<bspc_prod_name>").Append(patient.RuYuanKeShi).Append("</bspc_prod_name>");
						outputXml.Append("<adt_orga_name>").Append("").Append("</adt_orga_name>");
						outputXml.Append("<adtor_name>").Append("").Append("</adtor_name>");
						outputXml.Append("<adtor_cert_type>").Append("").Append("</adtor_cert_type>");
						outputXml.Append("<adtor_cert_no>").Append("").Append("</adtor_cert_no>");
						outputXml.Append("<agnter_prod_name>").Append("").Append("</agnter_prod_name>");
						outputXml.Append("<agnter_orga_name>").Append("").Append("</agnter_orga_name>");
						outputXml.Append("<acdt_time>").Append("").Append("</acdt_time>");
						outputXml.Append("<acdnt_handl_info>").Append("").Append("</acdnt_handl_info>");
						outputXml.Append(StringTable.StringLookup.Lookup(371512)).Append("").Append(StringTable.StringLookup.Lookup(371532));
						outputXml.Append(StringTable.StringLookup.Lookup(371554)).Append("").Append(StringTable.StringLookup.Lookup(371574));
						outputXml.Append(StringTable.StringLookup.Lookup(371596)).Append("").Append(StringTable.StringLookup.Lookup(371616));
						outputXml.Append(StringTable.StringLookup.Lookup(371638)).Append("").Append(StringTable.StringLookup.Lookup(371658));
						outputXml.Append(StringTable.StringLookup.Lookup(371680)).Append("").Append(StringTable.StringLookup.Lookup(371700));
						outputXml.Append(StringTable.StringLookup.Lookup(371722)).Append("").Append(StringTable.StringLookup.Lookup(371742));
						outputXml.Append(StringTable.StringLookup.Lookup(371764)).Append("").Append(StringTable.StringLookup.Lookup(371784));
						outputXml.Append("</diseinfo>");

					}
					else if ("101".Equals(yiLiaoType))
					{
						// Type "101" writes into phr. Its diseinfo block matches the "102" one up
						// to ordr_exec_name, but it has no bspc_prod_name and none of the trailing
						// adt, agnter or acdt elements.
						StrTransData.Append("<CBDInfos>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDInfos>");
						StrTransData.Append("<CBDInfo>").Append(StringTable.StringLookup.Lookup(804)).Append("</CBDInfo>");
						StrTransData.Append("<CBDCode>").Append(StringTable.StringLookup.Lookup(798)).Append("</CBDCode>");

						phr.Append("<diseinfo>");
						phr.Append("<dise_codg>").Append("52").Append("</dise_codg>");//单病种编码
						phr.Append("<dise_name>").Append("").Append("</dise_name>");//单病种名称
						phr.Append("<dise_type>").Append("").Append("</dise_type>");//单病种类型
						phr.Append("<pric>").Append(patient.RuYuanZhenDuanCode).Append("</pric>");
						phr.Append("<diag_icdcode>").Append(patient.RuYuanZhenDuanCode).Append("</diag_icdcode>");
						phr.Append("<diag_time>").Append("").Append("</diag_time>");
						phr.Append("<int_diag_time>").Append("").Append("</int_diag_time>");
						phr.Append("<coop_flag>").Append("").Append("</coop_flag>");
						phr.Append("<fpsc_no>").Append("").Append("</fpsc_no>");
						phr.Append("<trt_cons>").Append("").Append("</trt_cons>");
						phr.Append(StringTable.StringLookup.Lookup(370420)).Append("").Append(StringTable.StringLookup.Lookup(370440));
						phr.Append("<exp_amt>").Append("").Append("</exp_amt>");
						phr.Append("<mdtrt_doctor_id>").Append(patient.ZhuYuanDoctorId).Append("</mdtrt_doctor_id>");//主治(经治)医师编码
						phr.Append("<mdtrt_doctor_name>").Append(patient.ZhuYuanDoctor).Append("</mdtrt_doctor_name>");//主治(经治)医师姓名
						phr.Append("<inpt_bed_no>").Append(patient.BedNo).Append("</inpt_bed_no>");//病床号
						phr.Append("<inpt_area_code>").Append(patient.RuYuanKeShi).Append("</inpt_area_code>");
						phr.Append("<licensed_operator>").Append("").Append("</licensed_operator>");
						phr.Append("<insu_handle>").Append("").Append("</insu_handle>");
						phr.Append("<remark>").Append(patient.Address).Append("</remark>");
						phr.Append("<emer_contact_name>").Append(patient.ParticipantName).Append("</emer_contact_name>");
						phr.Append("<emer_contact_tel>").Append(patient.ParticipantTelecom).Append("</emer_contact_tel>");
						phr.Append("<emer_contact_memo>").Append(patient.Remark).Append("</emer_contact_memo>");
						phr.Append("<oeid>").Append("").Append("</oeid>");
						phr.Append("<ordr_name>").Append("").Append("</ordr_name>");
						phr.Append("<ordr_no>").Append("").Append("</ordr_no>");
						phr.Append("<ordr_time>").Append("").Append("</ordr_time>");
						phr.Append("<ordr_exec_name>").Append("").Append("</ordr_exec_name>");
						phr.Append("</diseinfo>");


					}
					else
					{
						// Any other medical type under the area flag is rejected before anything
						// is sent, so neither the log nor the context status is touched.
						throw new YBException("未知请求医保报文", context);
					}


				}
				else
				{

					// A patient that is neither type "1" nor flagged by area is rejected in the
					// same way, before the service is called.
					throw new YBException("未知请求医保报文", context);
				}
				// The body always places the shared elements first and then the single diagnosis
				// block that was filled.
				astr_jysr_xml = StrTransData.ToString() + inputXmlFormat.ToString() + outputXml.ToString() + phr.ToString();




				// inputFormatA wraps the body through a format placeholder. Unmatched braces in
				// its text would make string.Format throw a FormatException, which the general
				// catch converts.
				astr_jysr_xml = string.Format(inputFormatA, astr_jysr_xml);
				//带入交易代码得到最终的交易信息
				
				string strReturnXml = "";

				// CallSvr reports failure by returning a YBException instead of throwing, and
				// passes the service reply back through strReturnXml.
				YBException ex = CallSvr(context, "11810301", "22", astr_jyctl_xml, astr_jysr_xml, ref strReturnXml);

				// Logging comes before the error check, so failed exchanges are recorded with
				// whatever reply came back.
				YBLogger.Log(ID, "出院医保交易输入", astr_jysr_xml, strReturnXml);
				if (ex != null)
				{
					throw ex;
				}

				// IsUseGeRen is true exactly when the user answered No in the dialog, that is when
				// c is 1.
				context.SetOutput(OutputProperty.IsUseGeRen, c == 1);
				// The status moves to ChuYuan only after a call without error; any throw above
				// leaves the earlier status in place.
				context.YBStatus = YBStatus.ChuYuan;
			}
			catch (YBException)
			{
				// A YBException is rethrown as is, so its context and stack trace are kept.
				throw;
			}
			catch (Exception ex)
			{
				// The original exception is kept on context, because the wrapping YBException
				// carries only its message.
				context.Exception = ex;
				throw new YBException(ex.Message, context);
			}
		}
	}
}
