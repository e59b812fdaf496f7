/*
 * Builds an XML request from the admission data in the patient record and context inputs, sends it
 * through CallSvr, and turns the XML reply into output property groups. The medical type input
 * picks one of three body builders (xm0014, xm0148 or xm0149); any other value throws before
 * anything is sent. The request is kept in the instance fields astr_jyctl_xml and astr_jysr_xml,
 * so they hold the latest call's values when it returns. Request and reply are logged before a
 * service error is rethrown, and any non-YBException failure is stored on the context and wrapped
 * in a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using System.Xml.Linq;
using RenneZa.Api.V2;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuangXi
{
    public sealed partial class WelriRenYbPlug : YBBase
    {
        //The MethodImpl attribute specifies that this method cannot be inlined
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            // Everything from reading inputs to parsing the reply runs in this try, so failures
            // from a missing value, a null lookup or an unparsable reply all leave as YBException.
            try
            {
                // The input dictionary is passed to GetAstrJyctlXml, which supplies the control
                // XML that goes with the business XML in CallSvr.
                Dictionary<string, object> input = this.context.Input;
                Dictionary<string, object> output = this.context.Output;

                // ybPatient is read only in the else-if test below, so it matters only when the
                // medical type is not "1"; if that data is absent there, indexing it throws and is
                // wrapped by the general catch.
                YBPatient ybPatient = context.GetData<YBPatient>(YBDataProperty.Patient);
                astr_jyctl_xml = GetAstrJyctlXml(context, input);
                // The capacity of 500 is only an initial size; the builder grows as the fixed
                // fragments and escaped values are appended.
                StringBuilder astr_jysr_brxx = new StringBuilder(500);
                astr_jysr_brxx.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                astr_jysr_brxx.Append("<业务参数>");
                astr_jysr_brxx.Append("<病人信息>").Append(StringTable.StringLookup.Lookup(302584));
                // Patient and input values go through EscapeXmlText so characters such as & or <
                // in free text become entities and cannot break the structure the service parses.
                astr_jysr_brxx.Append("<住院号>" + EscapeXmlText(patient.ZhuYuanNo) + "</住院号>");
                astr_jysr_brxx.Append(StringTable.StringLookup.Lookup(369686)).Append(StringTable.StringLookup.Lookup(369706));
                // RuYuanDateTime must have a value; reading Value on an empty nullable throws
                // InvalidOperationException, which the general catch turns into a YBException.
                astr_jysr_brxx.Append("<入院日期>" + patient.RuYuanDateTime.Value.ToString("yyyy-MM-dd") + "</入院日期>");
                astr_jysr_brxx.Append("<操作员号>" + EscapeXmlText(context.GetInput(InputProperty.UserId)) + "</操作员号>");
                astr_jysr_brxx.Append("<最后操作日期>" + EscapeXmlText(context.GetInput(InputProperty.OptDate)) + "</最后操作日期>");
                astr_jysr_brxx.Append("<门诊号>" + EscapeXmlText(patient.BingLiNo) + "</门诊号>");

                // Exactly one of these three builders is filled, by the branch chosen below; the
                // other two stay empty and add nothing when all three are concatenated.
                StringBuilder xm0014 = new StringBuilder(500);
                StringBuilder xm0148 = new StringBuilder(500);
                StringBuilder xm0149 = new StringBuilder(500);

                // yiLiaoType is an object, so "1".Equals only matches a string with that exact
                // text; a boxed number 1 would fall through to the next test.
                object yiLiaoType = context.GetInput(InputProperty.YiLiaoType);
                // Each accepted type puts string-table fragment 804 in a different header field
                // and the literal "无" in the other two: type "1" in 职工医疗证号, "11" in 门诊大病号, "13" in
                // 身份证号码.
                if ("1".Equals(yiLiaoType))
                {
                    astr_jysr_brxx.Append("<职工医疗证号>").Append(StringTable.StringLookup.Lookup(804)).Append("</职工医疗证号>");
                    astr_jysr_brxx.Append("<身份证号码>").Append("无").Append("</身份证号码>");
                    astr_jysr_brxx.Append("<门诊大病号>").Append("无").Append("</门诊大病号>");
                    // The xm0014 body opens with its own string-table fragment, and the fragments
                    // appended in pairs below wrap fixed content around the named elements.
                    xm0014.Append(StringTable.StringLookup.Lookup(370022));
                    // In this branch HZRYLBCODE echoes the raw medical type, so it carries "1",
                    // while the other two branches send a fixed 52.
                    xm0014.Append("<HZRYLBCODE>").Append(yiLiaoType).Append("</HZRYLBCODE>");
                    xm0014.Append(StringTable.StringLookup.Lookup(370042)).Append(StringTable.StringLookup.Lookup(370062));
                    xm0014.Append(StringTable.StringLookup.Lookup(370084)).Append(StringTable.StringLookup.Lookup(370104));
                    // MZZDDM and RYZDH both carry the same admission diagnosis code, and this
                    // holds in all three branches.
                    xm0014.Append("<MZZDDM>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</MZZDDM>");
                    xm0014.Append("<RYZDH>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</RYZDH>");
                    xm0014.Append(StringTable.StringLookup.Lookup(370210)).Append(StringTable.StringLookup.Lookup(370230));
                    xm0014.Append(StringTable.StringLookup.Lookup(370252)).Append(StringTable.StringLookup.Lookup(370272));
                    xm0014.Append(StringTable.StringLookup.Lookup(370294)).Append(StringTable.StringLookup.Lookup(370314));
                    xm0014.Append(StringTable.StringLookup.Lookup(370336)).Append(StringTable.StringLookup.Lookup(370356));
                    xm0014.Append(StringTable.StringLookup.Lookup(370378)).Append(StringTable.StringLookup.Lookup(370398));
                    xm0014.Append(StringTable.StringLookup.Lookup(370420)).Append(StringTable.StringLookup.Lookup(370440));
                    xm0014.Append(StringTable.StringLookup.Lookup(370462)).Append(StringTable.StringLookup.Lookup(370482));
                    // ZYH and YZDH are sent empty here, whereas the "11" and "13" branches fill
                    // them with the doctor id and doctor name.
                    xm0014.Append("<ZYH>").Append("</ZYH>");
                    xm0014.Append("<YZDH>").Append("</YZDH>");
                    xm0014.Append("<DJLSH>").Append(EscapeXmlText(patient.BedNo)).Append("</DJLSH>");
                    // GZRY takes the department name in this branch but RuYuanKeShi in the other
                    // two, so the two branches send different patient fields under the same tag.
                    xm0014.Append("<GZRY>").Append(EscapeXmlText(patient.RuYuanKeShiName)).Append("</GZRY>");
                    xm0014.Append(StringTable.StringLookup.Lookup(370672)).Append("无").Append(StringTable.StringLookup.Lookup(370692));
                    xm0014.Append(StringTable.StringLookup.Lookup(370714)).Append(StringTable.StringLookup.Lookup(370734));
                    // These four elements are sent empty for type "1"; the other branches fill
                    // them from Address, ParticipantName, ParticipantTelecom and Remark.
                    xm0014.Append("<XM0148NATIONALOGYNAME>").Append("</XM0148NATIONALOGYNAME>");
                    xm0014.Append("<PARTICIPATEMAN>").Append("</PARTICIPATEMAN>");
                    xm0014.Append("<PARTICIPATETRACTION>").Append("</PARTICIPATETRACTION>");
                    xm0014.Append("<REMARK>").Append("</REMARK>");
                    xm0014.Append(StringTable.StringLookup.Lookup(370882)).Append("无").Append(StringTable.StringLookup.Lookup(370902));
                    xm0014.Append(StringTable.StringLookup.Lookup(370924)).Append(StringTable.StringLookup.Lookup(370944));
                    xm0014.Append(StringTable.StringLookup.Lookup(370966)).Append(StringTable.StringLookup.Lookup(370986));
                    xm0014.Append(StringTable.StringLookup.Lookup(371008)).Append(StringTable.StringLookup.Lookup(371028));
                    xm0014.Append(StringTable.StringLookup.Lookup(371050)).Append(StringTable.StringLookup.Lookup(371070));
                    // The closing fragment for xm0014 differs from the ones used by the xm0148 and
                    // xm0149 bodies.
                    xm0014.Append(StringTable.StringLookup.Lookup(371092));
                }
                else if ("2".Equals(ybPatient[StringTable.StringLookup.Lookup(298460)]))
                {
                    // Reached only when the ybPatient entry read with the string-table key equals
                    // the string "2"; within it the medical type must be "11" or "13".
                    if ("11".Equals(yiLiaoType))
                    {
                        astr_jysr_brxx.Append("<职工医疗证号>").Append("无").Append("</职工医疗证号>");
                        astr_jysr_brxx.Append("<身份证号码>").Append("无").Append("</身份证号码>");
                        astr_jysr_brxx.Append("<门诊大病号>").Append(StringTable.StringLookup.Lookup(804)).Append("</门诊大病号>");
                        xm0148.Append(StringTable.StringLookup.Lookup(371114));
                        // Append(int) writes the number as the text "52", so this branch and the
                        // "13" branch send the same fixed code whatever the actual type is.
                        xm0148.Append("<HZRYLBCODE>").Append(52).Append("</HZRYLBCODE>");
                        // Append("") adds nothing, so each such element comes out empty between
                        // its opening and closing fragments.
                        xm0148.Append(StringTable.StringLookup.Lookup(370042)).Append("").Append(StringTable.StringLookup.Lookup(370062));
                        xm0148.Append(StringTable.StringLookup.Lookup(370084)).Append("").Append(StringTable.StringLookup.Lookup(370104));
                        xm0148.Append("<MZZDDM>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</MZZDDM>");
                        xm0148.Append("<RYZDH>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</RYZDH>");
                        xm0148.Append(StringTable.StringLookup.Lookup(370210)).Append("").Append(StringTable.StringLookup.Lookup(370230));
                        xm0148.Append(StringTable.StringLookup.Lookup(370252)).Append("").Append(StringTable.StringLookup.Lookup(370272));
                        xm0148.Append(StringTable.StringLookup.Lookup(370294)).Append("").Append(StringTable.StringLookup.Lookup(370314));
                        xm0148.Append(StringTable.StringLookup.Lookup(370336)).Append("").Append(StringTable.StringLookup.Lookup(370356));
                        xm0148.Append(StringTable.StringLookup.Lookup(370378)).Append("").Append(StringTable.StringLookup.Lookup(370398));
                        xm0148.Append(StringTable.StringLookup.Lookup(370420)).Append("").Append(StringTable.StringLookup.Lookup(370440));
                        xm0148.Append(StringTable.StringLookup.Lookup(370462)).Append("").Append(StringTable.StringLookup.Lookup(370482));
                        // Unlike type "1", ZYH and YZDH carry the inpatient doctor's id and name.
                        xm0148.Append("<ZYH>").Append(EscapeXmlText(patient.ZhuYuanDoctorId)).Append("</ZYH>");
                        xm0148.Append("<YZDH>").Append(EscapeXmlText(patient.ZhuYuanDoctor)).Append("</YZDH>");
                        xm0148.Append("<DJLSH>").Append(EscapeXmlText(patient.BedNo)).Append("</DJLSH>");
                        xm0148.Append("<GZRY>").Append(EscapeXmlText(patient.RuYuanKeShi)).Append("</GZRY>");
                        xm0148.Append(StringTable.StringLookup.Lookup(370672)).Append("").Append(StringTable.StringLookup.Lookup(370692));
                        xm0148.Append(StringTable.StringLookup.Lookup(370714)).Append("").Append(StringTable.StringLookup.Lookup(370734));
                        xm0148.Append("<XM0148NATIONALOGYNAME>").Append(EscapeXmlText(patient.Address)).Append("</XM0148NATIONALOGYNAME>");
                        xm0148.Append("<PARTICIPATEMAN>").Append(EscapeXmlText(patient.ParticipantName)).Append("</PARTICIPATEMAN>");
                        xm0148.Append("<PARTICIPATETRACTION>").Append(EscapeXmlText(patient.ParticipantTelecom)).Append("</PARTICIPATETRACTION>");
                        xm0148.Append("<REMARK>").Append(EscapeXmlText(patient.Remark)).Append("</REMARK>");
                        xm0148.Append(StringTable.StringLookup.Lookup(370882)).Append("").Append(StringTable.StringLookup.Lookup(370902));
                        xm0148.Append(StringTable.StringLookup.Lookup(370924)).Append("").Append(StringTable.StringLookup.Lookup(370944));
                        xm0148.Append(StringTable.StringLookup.Lookup(370966)).Append("").Append(StringTable.StringLookup.Lookup(370986));
                        xm0148.Append(StringTable.StringLookup.Lookup(371008)).Append("").Append(StringTable.StringLookup.Lookup(371028));
                        xm0148.Append(StringTable.StringLookup.Lookup(371050)).Append("").Append(StringTable.StringLookup.Lookup(371070));
                        // From here on xm0148 has extra content that xm0149 lacks: XM0149ZT,
                        // holding RuYuanKeShi again, and a further run of empty fragment pairs.
                        xm0148.Append("<XM0149ZT>").Append(EscapeXmlText(patient.RuYuanKeShi)).Append("</XM0149ZT>");
                        xm0148.Append(StringTable.StringLookup.Lookup(371176)).Append("").Append(StringTable.StringLookup.Lookup(371196));
                        xm0148.Append(StringTable.StringLookup.Lookup(371218)).Append("").Append(StringTable.StringLookup.Lookup(371238));
                        xm0148.Append(StringTable.StringLookup.Lookup(371260)).Append("").Append(StringTable.StringLookup.Lookup(371280));
                        xm0148.Append(StringTable.StringLookup.Lookup(371302)).Append("").Append(StringTable.StringLookup.Lookup(371322));
                        xm0148.Append(StringTable.StringLookup.Lookup(371344)).Append("").Append(StringTable.StringLookup.Lookup(371364));
                        xm0148.Append(StringTable.StringLookup.Lookup(371386)).Append("").Append(StringTable.StringLookup.Lookup(371406));
                        xm0148.Append(StringTable.StringLookup.Lookup(371428)).Append("").Append(StringTable.StringLookup.Lookup(371448));
                        xm0148.Append(StringTable.StringLookup.Lookup(371470)).Append("").Append(StringTable.StringLookup.Lookup(371490));
                        xm0148.Append(StringTable.StringLookup.Lookup(371512)).Append("").Append(StringTable.StringLookup.Lookup(371532));
                        xm0148.Append(StringTable.StringLookup.Lookup(371554)).Append("").Append(StringTable.StringLookup.Lookup(371574));
                        xm0148.Append(StringTable.StringLookup.Lookup(371596)).Append("").Append(StringTable.StringLookup.Lookup(371616));
                        xm0148.Append(StringTable.StringLookup.Lookup(371638)).Append("").Append(StringTable.StringLookup.Lookup(371658));
                        xm0148.Append(StringTable.StringLookup.Lookup(371680)).Append("").Append(StringTable.StringLookup.Lookup(371700));
                        xm0148.Append(StringTable.StringLookup.Lookup(371722)).Append("").Append(StringTable.StringLookup.Lookup(371742));
                        xm0148.Append(StringTable.StringLookup.Lookup(371764)).Append("").Append(StringTable.StringLookup.Lookup(371784));
                        // Closes the xm0148 body; both its opening and closing fragments differ
                        // from the xm0149 ones.
                        xm0148.Append(StringTable.StringLookup.Lookup(371806));
                    }
                    else if ("13".Equals(yiLiaoType))
                    {
                        // The "13" layout repeats the "11" layout up to the end of REMARK and the
                        // following pairs, then closes without the extra XM0149ZT block.
                        astr_jysr_brxx.Append("<职工医疗证号>").Append("无").Append("</职工医疗证号>");
                        astr_jysr_brxx.Append("<身份证号码>").Append(StringTable.StringLookup.Lookup(804)).Append("</身份证号码>");
                        astr_jysr_brxx.Append("<门诊大病号>").Append("无").Append("</门诊大病号>");
                        xm0149.Append(StringTable.StringLookup.Lookup(371828));
                        xm0149.Append("<HZRYLBCODE>").Append(52).Append("</HZRYLBCODE>");
                        xm0149.Append(StringTable.StringLookup.Lookup(370042)).Append("").Append(StringTable.StringLookup.Lookup(370062));
                        xm0149.Append(StringTable.StringLookup.Lookup(370084)).Append("").Append(StringTable.StringLookup.Lookup(370104));
                        xm0149.Append("<MZZDDM>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</MZZDDM>");
                        xm0149.Append("<RYZDH>").Append(EscapeXmlText(patient.RuYuanZhenDuanCode)).Append("</RYZDH>");
                        xm0149.Append(StringTable.StringLookup.Lookup(370210)).Append("").Append(StringTable.StringLookup.Lookup(370230));
                        xm0149.Append(StringTable.StringLookup.Lookup(370252)).Append("").Append(StringTable.StringLookup.Lookup(370272));
                        xm0149.Append(StringTable.StringLookup.Lookup(370294)).Append("").Append(StringTable.StringLookup.Lookup(370314));
                        xm0149.Append(StringTable.StringLookup.Lookup(370336)).Append("").Append(StringTable.StringLookup.Lookup(370356));
                        xm0149.Append(StringTable.StringLookup.Lookup(370378)).Append("").Append(StringTable.StringLookup.Lookup(370398));
                        xm0149.Append(StringTable.StringLookup.Lookup(370420)).Append("").Append(StringTable.StringLookup.Lookup(370440));
                        xm0149.Append(StringTable.StringLookup.Lookup(370462)).Append("").Append(StringTable.StringLookup.Lookup(370482));
                        xm0149.Append("<ZYH>").Append(EscapeXmlText(patient.ZhuYuanDoctorId)).Append("</ZYH>");
                        xm0149.Append("<YZDH>").Append(EscapeXmlText(patient.ZhuYuanDoctor)).Append("</YZDH>");
                        xm0149.Append("<DJLSH>").Append(EscapeXmlText(patient.BedNo)).Append("</DJLSH>");
                        xm0149.Append("<GZRY>").Append(EscapeXmlText(patient.RuYuanKeShi)).Append("</GZRY>");
                        xm0149.Append(StringTable.StringLookup.Lookup(370672)).Append("").Append(StringTable.StringLookup.Lookup(370692));
                        xm0149.Append(StringTable.StringLookup.Lookup(370714)).Append("").Append(StringTable.StringLookup.Lookup(370734));
                        xm0149.Append("<XM0148NATIONALOGYNAME>").Append(EscapeXmlText(patient.Address)).Append("</XM0148NATIONALOGYNAME>");
                        xm0149.Append("<PARTICIPATEMAN>").Append(EscapeXmlText(patient.ParticipantName)).Append("</PARTICIPATEMAN>");
                        xm0149.Append("<PARTICIPATETRACTION>").Append(EscapeXmlText(patient.ParticipantTelecom)).Append("</PARTICIPATETRACTION>");
                        xm0149.Append("<REMARK>").Append(EscapeXmlText(patient.Remark)).Append("</REMARK>");
                        xm0149.Append(StringTable.StringLookup.Lookup(370882)).Append("").Append(StringTable.StringLookup.Lookup(370902));
                        xm0149.Append(StringTable.StringLookup.Lookup(370924)).Append("").Append(StringTable.StringLookup.Lookup(370944));
                        xm0149.Append(StringTable.StringLookup.Lookup(370966)).Append("").Append(StringTable.StringLookup.Lookup(370986));
                        xm0149.Append(StringTable.StringLookup.Lookup(371008)).Append("").Append(StringTable.StringLookup.Lookup(371028));
                        xm0149.Append(StringTable.StringLookup.Lookup(371050)).Append("").Append(StringTable.StringLookup.Lookup(371070));
                        // Closes the xm0149 body with its own fragment.
                        xm0149.Append(StringTable.StringLookup.Lookup(371848));
                    }
                    else
                    {
                        // An unmatched type under the "2" branch throws here; the catch for
                        // YBException rethrows it unchanged, so no request is sent.
                        throw new YBException("生育病人医疗类别有误", context);
                    }
                }
                else
                {
                    // Any type other than "1" whose ybPatient entry is not "2" also ends here,
                    // with the same message as above.
                    throw new YBException("生育病人医疗类别有误", context);
                }
                // The header is always first, followed by whichever single body was filled, since
                // the other two builders are empty strings.
                astr_jysr_xml = astr_jysr_brxx.ToString() + xm0014.ToString() + xm0148.ToString() + xm0149.ToString();
                // inputFormatA wraps the assembled text at its {0} placeholder; braces inside the
                // XML are inserted verbatim because only the format string is parsed.
                astr_jysr_xml = string.Format(inputFormatA, astr_jysr_xml);

                string returnstr = "";
                YBException ybException = null;
                // CallSvr fills returnstr through the ref parameter and reports failure by
                // returning a YBException instead of throwing; "0603" and the label are passed as
                // is.
                ybException = CallSvr(context, "0603", "住院登记MZUpload", astr_jyctl_xml, astr_jysr_xml, ref returnstr);

                // The log entry is written before the error check, so request and reply are
                // recorded for failed calls too.
                YBLogger.Log(ID, "出参：", astr_jysr_xml, returnstr);
                if (ybException != null)
                {
                    throw ybException;
                }

                // The reply must be a single well-formed XML element; an empty or malformed reply
                // makes Parse throw, and that exception is wrapped by the general catch.
                XElement resultXml = XElement.Parse(returnstr.ToString());

                // The first group uses the hospital number as its Id and holds the three top-level
                // reply values; the ?. passes null to AddGroupProperty when an element is missing.
                YBOutputPropertyGroup outputPropertyGroup = new YBOutputPropertyGroup() { Id = patient.ZhuYuanNo, Name = "基本信息" };
                List<YBOutputPropertyGroup> groups = new List<YBOutputPropertyGroup>() { outputPropertyGroup };
                AddGroupProperty<YBOutputProperty>(outputPropertyGroup, "JYGKSBH", resultXml.Element("JYGKSBH")?.Value);
                AddGroupProperty<YBOutputProperty>(outputPropertyGroup, "AAC001", resultXml.Element("AAC001")?.Value);
                AddGroupProperty<YBOutputProperty>(outputPropertyGroup, "AKC021", resultXml.Element("AKC021")?.Value);
                // RESULT must exist in the reply; if it does not, Element returns null and calling
                // Elements on it throws, which ends in the general catch.
                var groupList = resultXml.Element("RESULT").Elements();
                int index = 1;
                foreach (var chargeInfoGroup in groupList)
                {
                    // Group names count from 1 in document order, so the third child of RESULT
                    // gets the name "科室男-3", and a missing XM0148ADMITWARD gives an empty Id.
                    YBOutputPropertyGroup group = new YBOutputPropertyGroup() { Id = chargeInfoGroup.Element("XM0148ADMITWARD")?.Value ?? "", Name = string.Format("科室男-{0}", index) };
                    groups.Add(group);
                    index++;
                    AddGroupProperty<YBOutputProperty>(group, "XM0148ADMITWARD", chargeInfoGroup.Element("XM0148ADMITWARD")?.Value);
                    AddGroupProperty<YBOutputProperty>(group, "KC23", chargeInfoGroup.Element("KC23")?.Value);
                }

                // The same JYGKSBH and AKC021 values stored in the first group are also written to
                // the context outputs; SetOutput returns an object that allows the second call to
                // be chained.
                context.SetOutput(OutputProperty.YiBaoId, resultXml.Element("JYGKSBH")?.Value)
                    .SetOutput(OutputProperty.DataCenterCode, resultXml.Element("AKC021")?.Value);

                // The list always starts with the base group, followed by one group for each child
                // of RESULT; an empty RESULT returns only the base group.
                return groups;
            }
            catch (YBException)
            {
                // A bare throw rethrows the YBException with its original stack and context, so it
                // is not wrapped a second time below.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context before the wrap, because the new
                // YBException carries only its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Takes object so it can accept context input values as well as patient string fields; any
        /// non-null value is turned into text with ToString before escaping.
        /// </summary>
        private static string EscapeXmlText(object value)
        {
            // SecurityElement.Escape replaces <, >, &, " and ' with entities, so for example "A&B"
            // becomes "A&amp;B". A null result appends nothing to a StringBuilder and concatenates
            // as empty, so a null field yields an empty element.
            return value == null ? null : System.Security.SecurityElement.Escape(value.ToString());
        }
    }
}
