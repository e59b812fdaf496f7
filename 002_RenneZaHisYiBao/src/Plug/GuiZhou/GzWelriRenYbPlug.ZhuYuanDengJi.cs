/*
 * Sends hospital admission requests to an external medical-insurance service: validating an
 * admission patient, editing the admission, registering it, undoing it and deleting its cost
 * details. Each operation appends one tag per field onto a fragment and places it into the shared
 * `inputFormat` template. The result goes into the shared field `astr_jysr_xml`, which `CallSvr`
 * then sends with a pair of transaction codes. `CallSvr` returns its failure as a `YBException`
 * instead of throwing it, so every operation throws that value itself. Any other exception is
 * stored on `context.Exception` and rethrown as a `YBException` carrying only its message. Only
 * registration reads the service's reply, turning it into an output group and context outputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using System.Xml.Linq;
using System.Windows;
using RenneZa.His.YiBao.Interface;
using System.Windows.Forms;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州银海医保插件
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 验证

        /// <summary>
        /// 验证参数
        /// </summary>
        /// <param name="type">验证类型</param>
        /// <param name="data">验证数据</param>
        /// <returns>true 验证通过，否则将抛出异常</returns>
        public override bool Validate(YBValidateType type, object data)
        {
            // The base checks run first, and a false result from them is returned as is, before
            // any plugin-specific check runs.
            if (!base.Validate(type, data))
            {
                return false;
            }

            switch (type)
            {
                // This is the only validation type handled here; every other type reaches the
                // default branch and throws.
                case YBValidateType.ZhuYuanDengJi:
                    // `data` must be a `YBZhuYuanPatient`; with the `as` cast, anything else gives
                    // null, and reading the diagnosis code below then throws a
                    // `NullReferenceException`.
                    YBZhuYuanPatient yBZhuYuanPatientType = data as YBZhuYuanPatient;

                    // A null or empty admission diagnosis code fails validation with a
                    // `YBException` built from dictionary messages plus the diagnosis field name,
                    // carrying the current context.
                    if (string.IsNullOrEmpty(yBZhuYuanPatientType.RuYuanZhenDuanCode))
                    {
                        throw new YBException($"{SysDictionary.YiBao[YiBaoList.YBParameterErrorLeiBieI]}[{YBNameConst.入院诊断ICD}]{SysDictionary.YiBao[YiBaoList.YBParameterErrorICDEncode]}", context);
                    }
                    break;
                default:
                    // The message joins two dictionary texts with the rejected type, and the type
                    // value is also passed as the exception's actual value.
                    throw new ArgumentOutOfRangeException($"{SysDictionary.YiBao[YiBaoList.YBParameterErrorLeiBieI]}{SysDictionary.YiBao[YiBaoList.YBParameterErrorType]}{type}", type, null);
            }

            // Reached only when the base check passed and the admission patient has a diagnosis
            // code, so false is never returned from this point.
            return true;
        }

        #endregion



        #region 配置


        /// <summary>
        /// 取医保入参配置
        /// </summary>
        /// <param name="groups">医保入参属性分组配置</param>
        /// <returns></returns>
        public override List<YBInputPropertyGroup> InputParameters(List<YBInputPropertyConfGroup> groups)
        {
            // No plugin-specific grouping; the base configuration is returned unchanged.
            return base.InputParameters(groups);
        }

        #endregion

        #region 公共部分



        /// <summary>
        /// 当设置系统/患者上下文数据
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="data">值</param>
        public override void OnSetContextData(YBDataProperty key, object data)
        {
            // Only these three keys are accepted, and none of them triggers any work here; any
            // other key throws `ArgumentOutOfRangeException`, which aborts the caller's context
            // update.
            switch (key)
            {
                case YBDataProperty.Patient:
                    break;
                case YBDataProperty.Patients:
                    break;
                case YBDataProperty.YBInputParameters:
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"{SysDictionary.YiBao[YiBaoList.YBStringSenIntT]}{SysDictionary.YiBao[YiBaoList.YBContextKey]}{SysDictionary.YiBao[YiBaoList.YBUndefined]}", key, null);
            }
        }

        /// <summary>
        /// 是否允许编辑住院患者信息
        /// </summary>
        /// <returns></returns>
        public override bool CanEditZhuYuanPatientInfo()
        {
            // Editing is allowed unconditionally, so callers may always go on to
            // `EditZhuYuanPatientInfo`.
            return true;
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="patient"></param>
        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            try
            {
                StringBuilder astr_ybkh_xml = new StringBuilder(500);
                // The `AKC020` tag is added only when the `isNonlocal` flag is set and the context
                // also holds a "NONLOCAL" key; it then comes first, followed by a line break.
                if (isNonlocal && context.ContainsKey("NONLOCAL"))
                {
                    astr_ybkh_xml.Append("<AKC020>").Append(patient[YBNameConst.医保医院编码]).Append("</AKC020>").AppendLine();
                }
                // Unlike registration, the doctor code and name come from `His.his`, not from the
                // context inputs. `LRSJ` is the current time in `DateFormatLong`. `BZ` falls back
                // to "手术前诊断" when the remark is null or empty. The hospital code and settlement
                // time are read from the patient's own indexer.
                astr_ybkh_xml.Append("<AKC190>").Append(patient.YiBaoId).Append("</AKC190>")
                        .Append("<AAE140>").Append(patient.YiLiaoType).Append("</AAE140>")
                        .Append("<AKA120>").Append(patient.ZhuYuanNo).Append("</AKA120>")
                        .Append("<RYSJ>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, patient.RuYuanDateTime)).Append("</RYSJ>")
                        .Append("<RYZDSM>").Append(patient.RuYuanZhenDuan).Append("</RYZDSM>")
                        .Append("<RYZD>").Append(patient.RuYuanZhenDuanCode).Append("</RYZD>")
                        .Append("<CWH>").Append(patient.BedNo).Append("</CWH>")
                        .Append("<KSMC>").Append(patient.RuYuanKeShiName).Append("</KSMC>")
                        .Append("<YSCODE>").Append(RenneZa.His.Common.His.his.UserId).Append("</YSCODE>")
                        .Append("<YSNAME>").Append(RenneZa.His.Common.His.his.UserName).Append("</YSNAME>")
                        .Append("<LRSJ>").Append(DateTime.Now.ToString(DateTimeUtil.DateFormatLong)).Append("</LRSJ>")
                        .Append("<BLH>").Append(patient.BingLiNo).Append("</BLH>")
                        .Append("<BZ>").Append(string.IsNullOrEmpty(patient.Remark) ? "手术前诊断" : patient.Remark).Append("</BZ>")
                        .Append("<DATACENTERCODE>").Append(patient[YBNameConst.医院编码]).Append("</DATACENTERCODE>")
                        .Append("<YLJGBM>").Append(patient.YiBaoPatientId).Append("</YLJGBM>")
                        .Append("<ZXSJ>").Append(patient[YBNameConst.结算时间]).Append("</ZXSJ>");

                // `inputFormat` receives the fragment as its `{0}` argument; the result overwrites
                // the shared `astr_jysr_xml` field that the previous operation left behind.
                astr_jysr_xml = string.Format(inputFormat, astr_ybkh_xml.ToString());  //组入库格式的入参数据

                string outputFormat = "";
                YBException exResult = null;

                // The reply is written into `outputFormat` through `ref` but is not read by this
                // edit operation.
                exResult = CallSvr(context, "1310", "TranB030", astr_jysr_xml, ref outputFormat, false);
                if (exResult != null)
                    throw exResult;
            }
            catch (YBException)
            {
                // A `YBException`, whether from `CallSvr` or from validation, is rethrown as is so
                // its context and message survive.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context before being replaced by a
                // `YBException` that carries only its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }



        /// <summary>
        /// 办理住院登记
        /// </summary>
        /// <param name="patient"></param>
        /// <returns>返回子操作信息</returns>
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            try
            {
                var input = context.Input;
                var output = context.Output;
                // The insurance patient stored under `YBDataProperty.Patient` supplies the
                // `YLJGBM` id, the settlement time and, for non-local requests, the insurance
                // hospital code.
                YBPatient ybPatients = context.GetData<YBPatient>(YBDataProperty.Patient);

                StringBuilder astr_ybkh_xml = new StringBuilder(500);
                if (isNonlocal && context.ContainsKey("NONLOCAL"))
                {
                    astr_ybkh_xml.Append("<AKC020>").Append(ybPatients[YBNameConst.医保医院编码]).Append("</AKC020>").AppendLine();
                }
                // Operator id, name and operation date come from the context inputs, and the
                // data-center code comes from `hisCode`. `BZ` gets the remark with no default,
                // unlike the edit request.
                astr_ybkh_xml.Append("<AKA120>").Append(patient.ZhuYuanNo).Append("</AKA120>")
                        .Append("<YLJGBM>").Append(ybPatients.Id).Append("</YLJGBM>")
                        .Append("<RYSJ>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, patient.RuYuanDateTime)).Append("</RYSJ>")
                        .Append("<RYZDSM>").Append(patient.RuYuanZhenDuan).Append("</RYZDSM>")
                        .Append("<RYZD>").Append(patient.RuYuanZhenDuanCode).Append("</RYZD>")
                        .Append("<CWH>").Append(patient.BedNo).Append("</CWH>")
                        .Append("<KSMC>").Append(patient.RuYuanKeShiName).Append("</KSMC>")
                        .Append("<YSCODE>").Append(context.GetInput(InputProperty.UserId)).Append("</YSCODE>")
                        .Append("<YSNAME>").Append(context.GetInput(InputProperty.UserName)).Append("</YSNAME>")
                        .Append("<LRSJ>").Append(context.GetInput(InputProperty.OptDate)).Append("</LRSJ>")
                        .Append("<BLH>").Append(patient.BingLiNo).Append("</BLH>")
                        .Append("<BZ>").Append(patient.Remark).Append("</BZ>")
                        .Append("<DATACENTERCODE>").Append(hisCode).Append("</DATACENTERCODE>")
                        .Append("<AKC263>").Append(SysConfig.XiTongBieShi).Append("</AKC263>")
                        .Append("<ZXSJ>").Append(ybPatients[YBNameConst.结算时间]).Append("</ZXSJ>");

                astr_jysr_xml = string.Format(inputFormat, astr_ybkh_xml.ToString());

                string outputFormat = "";
                YBException exResult = null;

                // The last argument is true here, whereas the edit and cost-deletion calls pass
                // false.
                exResult = CallSvr(context, "2707", "TranB010", astr_jysr_xml, ref outputFormat, true);
                if (exResult != null)
                    throw exResult;

                // The reply must be one well-formed XML element; a parse failure is an ordinary
                // exception, wrapped into a `YBException` in the catch below.
                XElement output_XML = XElement.Parse(outputFormat.ToString());  // 更新医保患者基本信息

                // A single group is returned, keyed by the admission number, so callers can match
                // the output to this admission.
                YBOutputPropertyGroup group = new YBOutputPropertyGroup { Id = patient.ZhuYuanNo, Name = "YBOutPut" };
                List<YBOutputPropertyGroup> groups = new List<YBOutputPropertyGroup> { group };
                // Each call hands the group one property name together with the parsed reply.
                AddGroupProperty(group, YBOutputProperty.时间, output_XML);             // 医保的时间
                AddGroupProperty(group, YBOutputProperty.医院编码, output_XML);             // 医院编码
                AddGroupProperty(group, YBOutputProperty.医院名称, output_XML);             // 医院名称
                AddGroupProperty(group, YBOutputProperty.统筹区编码, output_XML);         // 统筹区编码	
                AddGroupProperty(group, YBOutputProperty.统筹区名称, output_XML);           //统筹区名称	
                AddGroupProperty(group, YBOutputProperty.医院等级, output_XML);             //医院等级
                AddGroupProperty(group, YBOutputProperty.医保医院级别, output_XML);         //医保医院级别	
                AddGroupProperty(group, YBOutputProperty.经办机构编码, output_XML);         //经办机构编号	
                AddGroupProperty(group, YBOutputProperty.经办机构名称, output_XML);         //经办机构名称	
                AddGroupProperty(group, YBOutputProperty.经办人编码, output_XML);           //经办人编码	
                AddGroupProperty(group, YBOutputProperty.经办人名称, output_XML);           //经办人名称	
                // The settlement time uses the `YBNameConst` name rather than a `YBOutputProperty`
                // one; it is also the value that later undo and deletion requests send as `ZXSJ`.
                AddGroupProperty(group, YBNameConst.结算时间, output_XML);                  //结算时间

                // The insurance id output is taken from the element named by the time property,
                // and the data-center code from the hospital-code element. With `?.Value`, a
                // missing element sets null instead of throwing.
                context.SetOutput(OutputProperty.YiBaoId, output_XML.Element(YBOutputProperty.时间)?.Value)
                    .SetOutput(OutputProperty.DataCenterCode, output_XML.Element(YBOutputProperty.医院编码)?.Value);
                return groups;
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



        /// <summary>
        /// 取消住院处理
        /// </summary>
        /// <param name="patient"></param>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {
                // When no patient is passed and the context holds both query keys, the stored
                // query patient stands in. Its `YBCenterCode` is copied into the hospital-code
                // entry first. A null patient without those keys makes the `patient.YiBaoId` read
                // throw, which is wrapped below.
                if (context.ContainsKey("ZhuYuanQueryPatient") && patient == null && context.ContainsKey("ZhuYuanQueryNoSetIdPatient"))
                {
                    YBZhuYuanPatientQueryPatient queryPatient = (YBZhuYuanPatientQueryPatient)context["ZhuYuanQueryNoSetIdPatient"];
                    queryPatient[YBNameConst.医院编码] = queryPatient.YBCenterCode;
                    patient = queryPatient;
                }

                StringBuilder astr_ybkh_xml = new StringBuilder(500);
                // The data-center code and settlement time come from the context patient, not from
                // the `patient` argument.
                YBPatient ybPatients = context.GetData<YBPatient>(YBDataProperty.Patient);
                if (isNonlocal && context.ContainsKey("NONLOCAL"))
                {
                    astr_ybkh_xml.Append("<AKC020>").Append(ybPatients[YBNameConst.医保医院编码]).Append("</AKC020>").AppendLine();
                }
                // Each tag is followed by a line break, unlike the registration fragment.
                astr_ybkh_xml.Append("<AKC190>").Append(patient.YiBaoId).Append("</AKC190>").AppendLine()
                        .Append("<YLJGBM>").Append(patient.YiBaoPatientId).Append("</YLJGBM>").AppendLine()
                        .Append("<AAE140>").Append(patient.YiLiaoType).Append("</AAE140>").AppendLine()
                        .Append("<DATACENTERCODE>").Append(ybPatients[YBNameConst.医院编码]).Append("</DATACENTERCODE>").AppendLine() //医保区划
                        .Append("<ZXSJ>").Append(ybPatients[YBNameConst.结算时间]).Append("</ZXSJ>").AppendLine();
                astr_jysr_xml = string.Format(inputFormat, astr_ybkh_xml.ToString());

                string outputFormat = "";
                YBException exResult = null;

                // The undo call passes true as its last argument, like registration; any failure
                // returned is thrown.
                exResult = CallSvr(context, "2708", "TranB084", astr_jysr_xml, ref outputFormat, true);
                if (exResult != null)
                    throw exResult;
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

        /// <summary>
        /// 删除费用明细
        /// </summary>
        /// <param name="patient"></param>
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                var input = context.Input;

                StringBuilder astr_bahc_xml = new StringBuilder(500);
                // The hospital code and settlement time are read from the `patient` argument's
                // indexer, so the caller's patient must already carry them.
                astr_bahc_xml.Append("<AKC190>").Append(patient.YiBaoId).Append("</AKC190>").AppendLine()
                        .Append("<AAE140>").Append(patient.YiLiaoType).Append("</AAE140>").AppendLine()
                        .Append("<DATACENTERCODE>").Append(patient[YBNameConst.医院编码]).Append("</DATACENTERCODE>").AppendLine() //医保区划
                        .Append("<ZXSJ>").Append(patient[YBNameConst.结算时间]).Append("</ZXSJ>").AppendLine();
                // Here the non-local `AKC020` tag is appended after the other tags, and its value
                // comes from the `patient` argument rather than from the context patient.
                if (isNonlocal && context.ContainsKey("NONLOCAL"))
                {
                    astr_bahc_xml.Append("<AKC020>").Append(patient[YBNameConst.医保医院编码]).Append("</AKC020>").AppendLine();
                }
                astr_jysr_xml = string.Format(inputFormat, astr_bahc_xml.ToString());

                string outputFormat = "";

                // The reply is not read; only a returned failure matters.
                YBException exResult = CallSvr(context, "2711", "TranB144", astr_jysr_xml, ref outputFormat, false);
                if (exResult != null)
                    throw exResult;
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



        #endregion
    }
}
