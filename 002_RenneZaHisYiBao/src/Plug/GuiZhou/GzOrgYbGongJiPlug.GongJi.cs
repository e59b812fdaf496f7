/*
 * Runs one medical-insurance GongJi transaction for a YBGongJi request, as a pre-settlement pass
 * (isYuJieSuan true) or a final pass (false), and writes the ids and insurance choices it obtains
 * back onto that request object. It first resolves the electronic voucher through service
 * inf11-1540. GetAreaType then picks the route: area types 0 and 3 go through JSON requests sent
 * with CallService, and every other value goes through XML text sent with CallServiceYD. The
 * pre-settlement pass queries the person's insurance records, lets the user pick one when there
 * are several, and stores insutype, psnType and cvlservFlag on gongJi. The final pass reads those
 * stored values back, so it depends on an earlier pre-settlement pass on the same object. The
 * three helpers at the end resolve members and methods by name at run time through the C# runtime
 * binder, for the untyped diagnosis entries.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {
        /// <summary>
        /// NoInlining stops the JIT from inlining GongJi into its callers, so it always runs in a
        /// stack frame of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GongJi(YBGongJi gongJi, bool isYuJieSuan)
        {
            // Service calls report failure by returning a YBException, not by throwing. Each call
            // is followed by a check that throws it, except the first, which can turn one kind of
            // failure into an empty result.
            var exception = default(YBException);
            // Each service call fills this by reference and the next call overwrites it. GongJi
            // therefore returns the raw text of the last call made: the settlement call on the
            // JSON route, or the XML settlement call on the other route.
            string returnValue = null;
            var fun = "";
            // 获取电子凭证号
            Dictionary<string, object> mapping;
            Dictionary<string, object> req;
            // The voucher lookup sends certno taken from gongJi.UserNo together with the
            // operator's region. Both are wrapped under an "input" key, as in every JSON request
            // here except the diagnosis upload and the area-2 fee upload.
            mapping = new Dictionary<string, object>();
            mapping["certno"] = gongJi.UserNo;
            mapping["opter_admdvs"] = gongJi.UserInsuAdmdvs;
            req = new Dictionary<string, object>();
            req["input"] = mapping;
            exception = null;
            returnValue = null;
            fun = "inf11-1540";
            // This lookup is routed with gongJi.UserInsuAdmdvs. Most later calls are routed with
            // the insured region returned in this lookup's output.
            exception = CallService(context, fun, "轨迹businessid与电子凭证号查询接口", req, ref returnValue, gongJi.UserInsuAdmdvs);
            // A failure whose message contains "查询出错" ends GongJi with an empty string and leaves
            // gongJi unchanged, IsUse included. Any other failure propagates to the caller.
            if (exception != null && exception.Message.Contains("查询出错"))
                return "";
            else if (exception != null)
                throw exception;

            // The reply is read under "output". If that object is absent, GongJi also returns an
            // empty string without touching gongJi.
            var res = JsonConvert.DeserializeObject<JObject>(returnValue).Value<JObject>("output");
            if (res == null)
                return "";

            // Only the pre-settlement pass asks for confirmation. Answering No clears gongJi.IsUse
            // and returns an empty string before any region-specific call is made. The final pass
            // goes straight on.
            if (isYuJieSuan)
            {
                if (!WdWinUtils.WinConfirm("读取【电子凭证号】数据成功，请点击“是”按钮将数据回写到病历采集系统，请点击“否”按钮取消本次读卡", "采集系统数据回写"))
                {
                    gongJi.IsUse = false;
                    return "";
                }
            }


            // These output fields feed every later request. Value<string> yields null for a
            // missing key, so an absent field is sent on as null.
            var certno = res.Value<string>("certno");
            var idNo = res.Value<string>("idNo");
            var mdtrtCertType = res.Value<string>("mdtrtCertType");
            var mdtrtCertNo = res.Value<string>("mdtrtCertNo");
            var insuplc_admdvs = res.Value<string>("insuplc_admdvs");
            gongJi.AutherNo = certno;
            // AutherInsuAdmdvs receives the same region that most later calls are routed with, and
            // the area-2 fee upload reads it back from here.
            gongJi.AutherInsuAdmdvs = insuplc_admdvs;
            // GetAreaType turns the insured region into the area type that selects every branch
            // below. Types 0 and 3 take the JSON route, and 3 adds a second insurance lookup. Type
            // 2 adds a fee upload, type 1 adds the Init* fields to the XML, and any other value
            // takes the plain XML route.
            var areaType = GetAreaType(insuplc_admdvs);
            gongJi.AutherAreaType = areaType;


            var insutype = "";
            var psnType = "";
            var cvlservFlag = "";
            // admvs_type_jz is a fixed looked-up value. It is reused in the diagnosis upload, in
            // the JSON settlement request and in the XML settlement body.
            var admvs_type_jz = StringTable.StringLookup.Lookup(920);

            // psnCertType is the same looked-up constant that the XML settlement body writes
            // directly. psnCertNo and gongJi.AutherCertno both take mdtrtCertType from the voucher
            // output.
            var psnCertType = StringTable.StringLookup.Lookup(127760);
            var psnCertNo = mdtrtCertType;
            gongJi.AutherCertno = mdtrtCertType;

            // Only the pre-settlement pass queries insurance records. The final pass sends
            // whatever gongJi.AutherInsutype, AutherPsnType and AutherCvlservFlag already hold,
            // normally the values stored by an earlier pre-settlement pass.
            if (isYuJieSuan)
            {
                // Both start empty, and exactly one of the two branches below fills them. The XML
                // branch writes the same keys that the selection step after them reads.
                var baseInfo = new JObject();
                var insuInfos = new JArray();
                if (areaType == 0 || areaType == 3)
                {
                    // InitBuss runs with the area type before the person query. Area type 3 runs
                    // it again with 3 before its second lookup.
                    InitBuss(areaType, null);
                    mapping = new Dictionary<string, object>();
                    // Two of these keys are sent empty. idNo and both voucher certificate fields
                    // come from the voucher output.
                    mapping[StringTable.StringLookup.Lookup(131560)] = psnCertType;
                    mapping[StringTable.StringLookup.Lookup(192648)] = psnCertNo;
                    mapping[StringTable.StringLookup.Lookup(191236)] = "";
                    mapping[StringTable.StringLookup.Lookup(192678)] = "";
                    mapping[StringTable.StringLookup.Lookup(127676)] = idNo;
                    mapping[StringTable.StringLookup.Lookup(191304)] = mdtrtCertType;
                    mapping[StringTable.StringLookup.Lookup(191320)] = mdtrtCertNo;
                    req = new Dictionary<string, object>();
                    req["input"] = mapping;
                    exception = null;
                    returnValue = null;
                    fun = StringTable.StringLookup.Lookup(126880);
                    // Area type 0 routes the person query with an empty region, and area type 3
                    // with the insured region.
                    exception = CallService(context, fun, StringTable.StringLookup.Lookup(192698), req, ref returnValue, areaType != 0 ? insuplc_admdvs : "", false, "", false);
                    if (exception != null) throw exception;
                    var psnInfo = (JObject)JsonConvert.DeserializeObject(returnValue);
                    // The base record and the insurance array are read at the top level of this
                    // reply, not under "output" as in the voucher and registration replies.
                    baseInfo = (JObject)psnInfo[StringTable.StringLookup.Lookup(192714)];
                    insuInfos = (JArray)psnInfo[StringTable.StringLookup.Lookup(192734)];
                    // For area type 3 the insurance array from the first query is thrown away. It
                    // is replaced by a second query keyed on the baseInfo value stored under the
                    // key that the XML branch fills with psnNo. baseInfo itself is kept.
                    if (areaType == 3)
                    {
                        InitBuss(3, null);
                        mapping = new Dictionary<string, object>();
                        mapping[StringTable.StringLookup.Lookup(193098)] = (string)baseInfo[StringTable.StringLookup.Lookup(193098)];
                        req = new Dictionary<string, object>();
                        req["input"] = mapping;
                        exception = null;
                        returnValue = null;
                        fun = StringTable.StringLookup.Lookup(259914);
                        // The second lookup is routed with an empty region.
                        exception = CallService(context, fun, StringTable.StringLookup.Lookup(192698), req, ref returnValue, "", false, "", false);
                        if (exception != null) throw exception;
                        var remoteInfo = (JObject)JsonConvert.DeserializeObject(returnValue);
                        insuInfos = (JArray)remoteInfo[StringTable.StringLookup.Lookup(192734)];
                    }
                }
                else
                {
                    // Other area types query the person with an XML document built line by line:
                    // fixed opening lines, one element per value, then fixed closing lines. The
                    // XML settlement later reuses the same opening and closing lines.
                    var request = new StringBuilder();
                    request.AppendLine(StringTable.StringLookup.Lookup(259928));
                    request.AppendLine(StringTable.StringLookup.Lookup(259944));
                    request.AppendLine(StringTable.StringLookup.Lookup(259964));
                    request.Append(StringTable.StringLookup.Lookup(259982)).Append(idNo).AppendLine(StringTable.StringLookup.Lookup(260008));
                    request.Append(StringTable.StringLookup.Lookup(260036)).Append(mdtrtCertType).AppendLine(StringTable.StringLookup.Lookup(260056));
                    request.Append(StringTable.StringLookup.Lookup(260078)).Append("").AppendLine(StringTable.StringLookup.Lookup(260112));
                    request.Append(StringTable.StringLookup.Lookup(260148)).Append("").AppendLine(StringTable.StringLookup.Lookup(260168));
                    request.Append(StringTable.StringLookup.Lookup(260190)).Append(psnCertType).AppendLine(StringTable.StringLookup.Lookup(260228));
                    request.Append(StringTable.StringLookup.Lookup(260268)).Append(psnCertNo).AppendLine(StringTable.StringLookup.Lookup(260302));
                    request.Append(StringTable.StringLookup.Lookup(260338)).Append(mdtrtCertNo).AppendLine(StringTable.StringLookup.Lookup(260362));
                    request.AppendLine(StringTable.StringLookup.Lookup(260388));
                    request.AppendLine(StringTable.StringLookup.Lookup(260408));
                    request.AppendLine(StringTable.StringLookup.Lookup(260430));
                    returnValue = null;
                    fun = StringTable.StringLookup.Lookup(127066);
                    // CallServiceYD takes the XML text and a trailing headers argument, which is
                    // null here. The XML settlement call later passes a dictionary in that
                    // position.
                    exception = CallServiceYD(context, fun, StringTable.StringLookup.Lookup(260448), request.ToString(), ref returnValue, insuplc_admdvs, false, "", false, null);
                    if (exception != null) throw exception;
                    // personElements is null when the parsed reply lacks the expected child
                    // element. Otherwise each child of that element is one insurance record.
                    var personElements = XElement.Parse(returnValue).Element(StringTable.StringLookup.Lookup(258798))?.Elements();
                    baseInfo.Add(StringTable.StringLookup.Lookup(127676), idNo);
                    baseInfo.Add(StringTable.StringLookup.Lookup(128252), "");
                    var gend = "";
                    var psnNo = "";
                    var xmlCertType = "";
                    var xmlCertNo = "";
                    var birthday = "";
                    var age = "";
                    var ageUnit = 0;
                    // Each record element adds one insurance entry with the keys the selection
                    // step reads. The scalar person fields are overwritten on every pass, so
                    // baseInfo ends up with the last element's values, or with empty strings when
                    // there are no elements.
                    foreach (var element in personElements)
                    {
                        var insuInfo = new JObject();
                        insuInfo.Add(StringTable.StringLookup.Lookup(191254), GetXElementValue(element, StringTable.StringLookup.Lookup(223032), ""));
                        insuInfo.Add(StringTable.StringLookup.Lookup(260468), null);
                        insuInfo.Add(StringTable.StringLookup.Lookup(126688), GetXElementValue(element, StringTable.StringLookup.Lookup(260498), ""));
                        insuInfo.Add(StringTable.StringLookup.Lookup(197376), GetXElementValue(element, StringTable.StringLookup.Lookup(258974), ""));
                        insuInfo.Add(StringTable.StringLookup.Lookup(193214), GetXElementValue(element, StringTable.StringLookup.Lookup(218326), ""));
                        insuInfo.Add(StringTable.StringLookup.Lookup(126828), GetXElementValue(element, StringTable.StringLookup.Lookup(258816), ""));
                        // This key gets the constant 1 in every entry, whatever the XML holds.
                        insuInfo.Add(StringTable.StringLookup.Lookup(174720), 1);
                        insuInfo.Add(StringTable.StringLookup.Lookup(131102), GetXElementValue(element, StringTable.StringLookup.Lookup(205300), ""));
                        insuInfo.Add(StringTable.StringLookup.Lookup(260526), null);
                        insuInfos.Add(insuInfo);
                        gend = GetXElementValue(element, StringTable.StringLookup.Lookup(218248), "");
                        psnNo = GetXElementValue(element, StringTable.StringLookup.Lookup(204574), "");
                        xmlCertType = GetXElementValue(element, StringTable.StringLookup.Lookup(217524), "");
                        xmlCertNo = GetXElementValue(element, StringTable.StringLookup.Lookup(217474), "");
                        birthday = GetXElementValue(element, StringTable.StringLookup.Lookup(218272), "");
                        // The birthday text is cut at offsets 0–4, 4–6 and 6–8 and joined with a
                        // looked-up separator, so it must hold at least eight characters. An empty
                        // or shorter value makes Substring throw ArgumentOutOfRangeException. For
                        // 19800102 the parts are 1980, 01 and 02.
                        birthday = string.Concat(birthday.Substring(0, 4), StringTable.StringLookup.Lookup(193582), birthday.Substring(4, 2), StringTable.StringLookup.Lookup(193582), birthday.Substring(6, 2));
                        // HisUtils.GetBrAge computes the age from the rejoined birthday. Only the
                        // returned text reaches baseInfo.
                        age = HisUtils.GetBrAge(birthday, out ageUnit);
                    }
                    // These are filled once, after the loop, from the values left by the last
                    // element.
                    baseInfo.Add(StringTable.StringLookup.Lookup(128200), gend);
                    baseInfo.Add(StringTable.StringLookup.Lookup(193098), psnNo);
                    baseInfo.Add(StringTable.StringLookup.Lookup(191304), xmlCertType);
                    baseInfo.Add(StringTable.StringLookup.Lookup(191320), xmlCertNo);
                    baseInfo.Add(StringTable.StringLookup.Lookup(193114), birthday);
                    baseInfo.Add(StringTable.StringLookup.Lookup(193126), age);
                }
                // With more than one record, a selection dialog opens with the first record
                // preselected. A single record is taken directly. An empty array makes
                // insuInfos[0] throw ArgumentOutOfRangeException.
                if (insuInfos.Count > 1)
                {
                    var fgm = new GzOrgGongJiXianZhongFgm();
                    fgm.Model.INSUINFO = insuInfos;
                    fgm.Model.SelectedINSUINFO = (JObject)insuInfos[0];
                    var dialog = new FragmentDialogWindow(fgm, null);
                    // Closing the dialog without confirming, or leaving no record selected, aborts
                    // GongJi with an exception before any registration or settlement call.
                    if (!dialog.ShowDialog().GetValueOrDefault() || fgm.Model.SelectedINSUINFO == null)
                        throw new Exception(StringTable.StringLookup.Lookup(260558));
                    // The same three keys are read whether the record came from the dialog or was
                    // the only one.
                    insutype = fgm.Model.SelectedINSUINFO.Value<string>(StringTable.StringLookup.Lookup(131102));
                    psnType = fgm.Model.SelectedINSUINFO.Value<string>(StringTable.StringLookup.Lookup(126828));
                    cvlservFlag = fgm.Model.SelectedINSUINFO.Value<string>(StringTable.StringLookup.Lookup(126688));
                }
                else
                {
                    insutype = insuInfos[0].Value<string>(StringTable.StringLookup.Lookup(131102));
                    psnType = insuInfos[0].Value<string>(StringTable.StringLookup.Lookup(126828));
                    cvlservFlag = insuInfos[0].Value<string>(StringTable.StringLookup.Lookup(126688));
                }
                // These are stored so that the final pass, which skips the person query, can send
                // the same values.
                gongJi.AutherInsutype = insutype;
                gongJi.AutherPsnType = psnType;
                gongJi.AutherCvlservFlag = cvlservFlag;
            }
            else
            {
                insutype = gongJi.AutherInsutype;
                psnType = gongJi.AutherPsnType;
                cvlservFlag = gongJi.AutherCvlservFlag;
            }

            // begntime is ten minutes before now. The JSON registration and diagnosis requests
            // subtract another ten minutes, while the area-2 fee line and the XML body use
            // begntime itself. At 14:30 they send 14:10 and 14:20 respectively.
            var begntime = DateTime.Now.AddMinutes(-10d);
            var atddrNo = gongJi.AtddrNo;
            var drName = gongJi.DrName;
            var deptCode = gongJi.DeptCode;
            var deptName = gongJi.DeptName;
            var totalAmount = gongJi.TotalAmount;
            // InitBuss is called again with the area type before the registration and settlement
            // calls of either route.
            InitBuss(areaType, null);
            if (areaType == 0 || areaType == 3)
            {
                // chrgBchno is a fixed looked-up value. The pre-settlement pass stores it on
                // gongJi.ChrgBchno, and both passes send it in the settlement request.
                var chrgBchno = StringTable.StringLookup.Lookup(804);
                // Registration and diagnosis upload happen only in the pre-settlement pass. The
                // final pass relies on the gongJi.MdtrtId stored here.
                if (isYuJieSuan)
                {
                    mapping = new Dictionary<string, object>();
                    mapping[StringTable.StringLookup.Lookup(193098)] = certno;
                    mapping[StringTable.StringLookup.Lookup(131102)] = insutype;
                    mapping[StringTable.StringLookup.Lookup(192678)] = begntime.AddMinutes(-10d).ToString(DateTimeFormat);
                    mapping[StringTable.StringLookup.Lookup(131560)] = psnCertType;
                    mapping[StringTable.StringLookup.Lookup(192648)] = psnCertNo;
                    mapping[StringTable.StringLookup.Lookup(193938)] = gongJi.IptOtpNo;
                    mapping[StringTable.StringLookup.Lookup(193982)] = atddrNo;
                    mapping[StringTable.StringLookup.Lookup(200330)] = drName;
                    mapping[StringTable.StringLookup.Lookup(200348)] = deptCode;
                    mapping[StringTable.StringLookup.Lookup(200370)] = deptName;
                    // deptCode is sent under two different keys in the same request.
                    mapping[StringTable.StringLookup.Lookup(200392)] = deptCode;
                    req = new Dictionary<string, object>();
                    req["input"] = mapping;
                    exception = null;
                    returnValue = null;
                    // The operation code is GONG_JI_FLAG followed by a looked-up suffix. Every
                    // call in the settlement stage builds it this way except the area-2 fee
                    // upload.
                    fun = string.Concat(GONG_JI_FLAG, StringTable.StringLookup.Lookup(143500));
                    exception = CallService(context, fun, StringTable.StringLookup.Lookup(129776), req, ref returnValue, insuplc_admdvs, false, "", false);
                    if (exception != null) throw exception;
                    // The registration id is stored on gongJi.MdtrtId before the diagnosis upload,
                    // so it stays set even if that upload fails.
                    var mdtrtId = JsonConvert.DeserializeObject<JObject>(returnValue).Value<JObject>("output").Value<string>(StringTable.StringLookup.Lookup(193748));
                    gongJi.MdtrtId = mdtrtId;
                    var mdtrtInfo = new Dictionary<string, object>();
                    mdtrtInfo[StringTable.StringLookup.Lookup(193748)] = mdtrtId;
                    mdtrtInfo[StringTable.StringLookup.Lookup(193098)] = certno;
                    mdtrtInfo[StringTable.StringLookup.Lookup(129728)] = admvs_type_jz;
                    mdtrtInfo[StringTable.StringLookup.Lookup(192678)] = begntime.AddMinutes(-10d).ToString(DateTimeFormat);
                    mdtrtInfo[StringTable.StringLookup.Lookup(194216)] = gongJi.MainCondDscr;
                    mdtrtInfo[StringTable.StringLookup.Lookup(194248)] = gongJi.DiseCodg;
                    mdtrtInfo[StringTable.StringLookup.Lookup(194270)] = gongJi.DiseName;
                    mdtrtInfo[StringTable.StringLookup.Lookup(125974)] = "";
                    mdtrtInfo[StringTable.StringLookup.Lookup(194462)] = "";
                    var diseInfos = new List<Dictionary<string, object>>();
                    // A null DiagList sends an empty diagnosis list. Otherwise each entry is read
                    // member by member, by name, at run time, so those members must exist on the
                    // entry's runtime type or binding throws.
                    if (gongJi.DiagList != null)
                    {
                        var missing = "";
                        // All entries are converted first. For each entry where InvokeStringCheck
                        // returns true on one member, a formatted value of another member is
                        // appended to missing. A single exception listing them all is thrown after
                        // the loop, before the upload.
                        foreach (object diag in gongJi.DiagList)
                        {
                            var diseInfo = new Dictionary<string, object>();
                            diseInfo[StringTable.StringLookup.Lookup(133206)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200404));
                            diseInfo[StringTable.StringLookup.Lookup(196486)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200424));
                            diseInfo[StringTable.StringLookup.Lookup(196512)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200438));
                            diseInfo[StringTable.StringLookup.Lookup(196534)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200450));
                            // This value is not copied directly. A method of this class, found by
                            // name, is applied to the entry's member, and its result is stored.
                            diseInfo[StringTable.StringLookup.Lookup(196556)] = InvokeDynamicMember(StringTable.StringLookup.Lookup(200462), GetDynamicMember(diag, StringTable.StringLookup.Lookup(149902)));
                            diseInfo[StringTable.StringLookup.Lookup(196578)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200502));
                            diseInfo[StringTable.StringLookup.Lookup(196604)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200516));
                            diseInfo[StringTable.StringLookup.Lookup(196634)] = GetDynamicMember(diag, StringTable.StringLookup.Lookup(200534));
                            diseInfo[StringTable.StringLookup.Lookup(131424)] = StringTable.StringLookup.Lookup(804);
                            diseInfos.Add(diseInfo);
                            if (InvokeStringCheck(StringTable.StringLookup.Lookup(200546), GetDynamicMember(diag, StringTable.StringLookup.Lookup(200438))))
                            {
                                missing = string.Concat(missing, string.Format(StringTable.StringLookup.Lookup(200586), GetDynamicMember(diag, StringTable.StringLookup.Lookup(200450))));
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(missing))
                            throw new Exception(string.Concat(StringTable.StringLookup.Lookup(200600), missing));
                    }
                    // This request puts the registration record and the diagnosis list under two
                    // top-level keys instead of one "input" wrapper.
                    req = new Dictionary<string, object>();
                    req[StringTable.StringLookup.Lookup(194598)] = mdtrtInfo;
                    req[StringTable.StringLookup.Lookup(196676)] = diseInfos;
                    exception = null;
                    returnValue = null;
                    fun = string.Concat(GONG_JI_FLAG, StringTable.StringLookup.Lookup(163100));
                    exception = CallService(context, fun, StringTable.StringLookup.Lookup(224798), req, ref returnValue, insuplc_admdvs, false, "", false);
                    if (exception != null) throw exception;
                    // ChrgBchno is written only after the diagnosis upload has succeeded.
                    gongJi.ChrgBchno = chrgBchno;
                }
                // Both passes build this settlement request the same way, and only the operation
                // code and description chosen below differ. MdtrtId, the Init* values and the user
                // fields are copied from gongJi unchanged.
                mapping = new Dictionary<string, object>();
                mapping[StringTable.StringLookup.Lookup(193098)] = certno;
                mapping[StringTable.StringLookup.Lookup(131560)] = psnCertType;
                mapping[StringTable.StringLookup.Lookup(192648)] = mdtrtCertType;
                mapping[StringTable.StringLookup.Lookup(191320)] = mdtrtCertNo;
                mapping[StringTable.StringLookup.Lookup(129728)] = admvs_type_jz;
                // totalAmount is sent here and again under a second key further down.
                mapping[StringTable.StringLookup.Lookup(196776)] = totalAmount;
                mapping[StringTable.StringLookup.Lookup(172864)] = StringTable.StringLookup.Lookup(804);
                mapping[StringTable.StringLookup.Lookup(193748)] = gongJi.MdtrtId;
                mapping[StringTable.StringLookup.Lookup(200750)] = chrgBchno;
                mapping[StringTable.StringLookup.Lookup(131102)] = insutype;
                mapping[StringTable.StringLookup.Lookup(174192)] = StringTable.StringLookup.Lookup(804);
                mapping[StringTable.StringLookup.Lookup(196990)] = "";
                mapping[StringTable.StringLookup.Lookup(196806)] = "";
                mapping[StringTable.StringLookup.Lookup(196844)] = "";
                mapping[StringTable.StringLookup.Lookup(196878)] = "";
                mapping[StringTable.StringLookup.Lookup(196910)] = "";
                mapping[StringTable.StringLookup.Lookup(193694)] = "";
                mapping[StringTable.StringLookup.Lookup(201538)] = "";
                mapping[StringTable.StringLookup.Lookup(260572)] = gongJi.InitMdtrtId;
                mapping[StringTable.StringLookup.Lookup(260602)] = gongJi.InitSetlId;
                mapping[StringTable.StringLookup.Lookup(260630)] = gongJi.InitCertno;
                mapping[StringTable.StringLookup.Lookup(260656)] = gongJi.InitMedType;
                mapping[StringTable.StringLookup.Lookup(260686)] = gongJi.InitMedfeeSumamt;
                mapping[StringTable.StringLookup.Lookup(260726)] = gongJi.InitFundPaySumamt;
                mapping[StringTable.StringLookup.Lookup(260770)] = gongJi.InitAcctPay;
                mapping[StringTable.StringLookup.Lookup(260800)] = gongJi.InitCashPayamt;
                mapping[StringTable.StringLookup.Lookup(260836)] = gongJi.UserNo;
                mapping[StringTable.StringLookup.Lookup(260862)] = gongJi.UserInsuAdmdvs;
                mapping[StringTable.StringLookup.Lookup(260898)] = gongJi.UserName;
                mapping[StringTable.StringLookup.Lookup(194028)] = "";
                mapping[StringTable.StringLookup.Lookup(197328)] = totalAmount;
                req = new Dictionary<string, object>();
                req["input"] = mapping;
                exception = null;
                returnValue = null;
                // The ternary picks the operation suffix for the pass, and GONG_JI_FLAG is then
                // put in front of it.
                fun = isYuJieSuan ? StringTable.StringLookup.Lookup(260940) : StringTable.StringLookup.Lookup(260928);
                fun = string.Concat(GONG_JI_FLAG, fun);
                exception = CallService(context, fun, isYuJieSuan ? StringTable.StringLookup.Lookup(260968) : StringTable.StringLookup.Lookup(260952), req, ref returnValue, insuplc_admdvs, false, "", false);
                if (exception != null) throw exception;
            }
            else
            {
                // Other area types settle through XML. costDetails collects the fee-upload reply
                // and feedetlSn numbers the single fee line; both are used only for area type 2.
                var costDetails = new List<YBMenZhenUploadCostDetailReturn>();
                var feedetlSn = SnowflakeTool.NextId().ToString();
                // Only area type 2 uploads a fee line before the XML settlement. The line bills
                // totalAmount as quantity 1 at unit price totalAmount, so a total of 50.00 goes
                // out as 1 × 50.00.
                if (areaType == 2)
                {
                    mapping = new Dictionary<string, object>();
                    mapping[StringTable.StringLookup.Lookup(193098)] = certno;
                    mapping[StringTable.StringLookup.Lookup(131102)] = insutype;
                    mapping[StringTable.StringLookup.Lookup(126828)] = psnType;
                    mapping[StringTable.StringLookup.Lookup(126688)] = cvlservFlag;
                    mapping[StringTable.StringLookup.Lookup(130776)] = "";
                    mapping[StringTable.StringLookup.Lookup(172768)] = "";
                    mapping[StringTable.StringLookup.Lookup(260986)] = "";
                    mapping[StringTable.StringLookup.Lookup(261018)] = "";
                    mapping[StringTable.StringLookup.Lookup(131624)] = "";
                    mapping[StringTable.StringLookup.Lookup(126502)] = "";
                    mapping[StringTable.StringLookup.Lookup(217368)] = insuplc_admdvs;
                    mapping[StringTable.StringLookup.Lookup(129660)] = areaType == 1 ? 3 : 4;
                    // Organisation code, name and level come from the global His.his object, which
                    // is cast to His each time it is read.
                    mapping[StringTable.StringLookup.Lookup(191950)] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgCode;
                    mapping[StringTable.StringLookup.Lookup(191982)] = ((RenneZa.His.Common.His)RenneZa.His.Common.His.his).PointOrgName;
                    mapping[StringTable.StringLookup.Lookup(133872)] = GetYbLevel(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel);
                    mapping[StringTable.StringLookup.Lookup(131848)] = GetLmtpricHospLv();
                    mapping[StringTable.StringLookup.Lookup(131690)] = GetDedcHospLv(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).YBLevel);
                    mapping[StringTable.StringLookup.Lookup(129728)] = admvs_type_jz;
                    mapping[StringTable.StringLookup.Lookup(194136)] = "";
                    mapping[StringTable.StringLookup.Lookup(194176)] = "";
                    mapping[StringTable.StringLookup.Lookup(261040)] = "";
                    mapping[StringTable.StringLookup.Lookup(194270)] = "";
                    req = new Dictionary<string, object>();
                    // The person record sits under its own key, and the fee list is added under a
                    // second key below. There is no "input" wrapper here.
                    req[StringTable.StringLookup.Lookup(261058)] = mapping;
                    // preMdtrtId is a fresh SnowflakeTool id used only in this fee line. It is not
                    // kept and differs from the localMdtrtId used for settlement.
                    var preMdtrtId = SnowflakeTool.NextId().ToString();
                    var feeDetails = new List<Dictionary<string, object>>();
                    var bchno = StringTable.StringLookup.Lookup(804);
                    var feeDetail = new Dictionary<string, object>();
                    feeDetail[StringTable.StringLookup.Lookup(194646)] = feedetlSn;
                    feeDetail[StringTable.StringLookup.Lookup(193098)] = certno;
                    feeDetail[StringTable.StringLookup.Lookup(193748)] = preMdtrtId;
                    feeDetail[StringTable.StringLookup.Lookup(200750)] = bchno;
                    feeDetail[StringTable.StringLookup.Lookup(194248)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(201428)] = SnowflakeTool.NextId().ToString();
                    feeDetail[StringTable.StringLookup.Lookup(201440)] = StringTable.StringLookup.Lookup(798);
                    // The fee time is begntime itself, without the extra ten minutes the JSON
                    // route subtracts.
                    feeDetail[StringTable.StringLookup.Lookup(195626)] = begntime.ToString(DateTimeFormat);
                    feeDetail[StringTable.StringLookup.Lookup(195656)] = StringTable.StringLookup.Lookup(261072);
                    feeDetail[StringTable.StringLookup.Lookup(195686)] = StringTable.StringLookup.Lookup(261072);
                    feeDetail[StringTable.StringLookup.Lookup(195722)] = totalAmount;
                    feeDetail[StringTable.StringLookup.Lookup(195764)] = 1;
                    feeDetail[StringTable.StringLookup.Lookup(195774)] = totalAmount;
                    feeDetail[StringTable.StringLookup.Lookup(198154)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(198198)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(198242)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(198278)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(195786)] = deptCode;
                    feeDetail[StringTable.StringLookup.Lookup(195834)] = deptName;
                    feeDetail[StringTable.StringLookup.Lookup(195878)] = atddrNo;
                    feeDetail[StringTable.StringLookup.Lookup(195934)] = drName;
                    feeDetail[StringTable.StringLookup.Lookup(195974)] = deptCode;
                    feeDetail[StringTable.StringLookup.Lookup(196024)] = deptName;
                    feeDetail[StringTable.StringLookup.Lookup(196070)] = atddrNo;
                    feeDetail[StringTable.StringLookup.Lookup(196118)] = drName;
                    feeDetail[StringTable.StringLookup.Lookup(126534)] = StringTable.StringLookup.Lookup(798);
                    feeDetail[StringTable.StringLookup.Lookup(126636)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(134116)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(196170)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(131524)] = "";
                    feeDetail[StringTable.StringLookup.Lookup(131818)] = "";
                    feeDetails.Add(feeDetail);
                    req[StringTable.StringLookup.Lookup(195442)] = feeDetails;
                    exception = null;
                    returnValue = null;
                    fun = StringTable.StringLookup.Lookup(238864);
                    // The region passed is gongJi.AutherInsuAdmdvs, which GongJi set earlier from
                    // insuplc_admdvs.
                    exception = CallService(context, fun, StringTable.StringLookup.Lookup(261128), req, ref returnValue, gongJi.AutherInsuAdmdvs, false, "", false);
                    if (exception != null) throw exception;
                    // Each element of the reply array becomes one YBMenZhenUploadCostDetailReturn.
                    // Amounts are read as nullable decimals and passed through
                    // NumberUtil.ToDecimal, and flag fields are copied as strings.
                    foreach (var item in JsonConvert.DeserializeObject<JObject>(returnValue).Value<JArray>(StringTable.StringLookup.Lookup(193732)))
                    {
                        var detail = new YBMenZhenUploadCostDetailReturn();
                        detail.ItemSerialNumber = item.Value<string>(StringTable.StringLookup.Lookup(194646));
                        detail.Total_Amount = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(195722)));
                        detail.Quantity = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(195764)));
                        detail.Pric = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(195774)));
                        detail.Pric_Uplmt_Amt = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(198344)));
                        detail.Selfpay_Prop = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(198388)));
                        detail.Fulamt_Ownpay_Amt = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(196806)));
                        detail.Overlmt_Amt = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(196844)));
                        detail.Preselfpay_Amt = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(196878)));
                        detail.Inscp_Scp_Amt = NumberUtil.ToDecimal(item.Value<decimal?>(StringTable.StringLookup.Lookup(261144)));
                        detail.Chrgitm_Lv = item.Value<string>(StringTable.StringLookup.Lookup(129296));
                        detail.Med_Chrgitm_Type = item.Value<string>(StringTable.StringLookup.Lookup(131882));
                        detail.Bas_Medn_Flag = item.Value<string>(StringTable.StringLookup.Lookup(129228));
                        detail.Hi_Nego_Drug_Flag = item.Value<string>(StringTable.StringLookup.Lookup(129258));
                        detail.Chld_Medc_Flag = item.Value<string>(StringTable.StringLookup.Lookup(134138));
                        detail.List_Sp_Item_Flag = item.Value<string>(StringTable.StringLookup.Lookup(131652));
                        detail.Lmt_Used_Flag = item.Value<string>(StringTable.StringLookup.Lookup(129136));
                        detail.Drt_Reim_Flag = item.Value<string>(StringTable.StringLookup.Lookup(132154));
                        detail.Memo = item.Value<string>(StringTable.StringLookup.Lookup(196202));
                        costDetails.Add(detail);
                    }
                }
                // localMdtrtId is a fresh id generated on every XML settlement, so the
                // pre-settlement and final passes send different ids. It is written into the body
                // and then onto gongJi.
                var localMdtrtId = SnowflakeTool.NextId().ToString();
                var xml = new StringBuilder();
                xml.AppendLine(StringTable.StringLookup.Lookup(259928));
                xml.AppendLine(StringTable.StringLookup.Lookup(259944));
                xml.AppendLine(StringTable.StringLookup.Lookup(259964));
                xml.Append(StringTable.StringLookup.Lookup(260190)).Append(StringTable.StringLookup.Lookup(127760)).AppendLine(StringTable.StringLookup.Lookup(260228));
                xml.Append(StringTable.StringLookup.Lookup(261166)).Append(mdtrtCertType).AppendLine(StringTable.StringLookup.Lookup(261200));
                xml.Append(StringTable.StringLookup.Lookup(259982)).Append(idNo).AppendLine(StringTable.StringLookup.Lookup(260008));
                xml.Append(StringTable.StringLookup.Lookup(260036)).Append(mdtrtCertType).AppendLine(StringTable.StringLookup.Lookup(260056));
                xml.Append(StringTable.StringLookup.Lookup(260268)).Append("").AppendLine(StringTable.StringLookup.Lookup(260302));
                xml.Append(StringTable.StringLookup.Lookup(260338)).Append(mdtrtCertNo).AppendLine(StringTable.StringLookup.Lookup(260362));
                // The generated local id goes into the body, not the gongJi.MdtrtId held from
                // earlier.
                xml.Append(StringTable.StringLookup.Lookup(261236)).Append(localMdtrtId).AppendLine(StringTable.StringLookup.Lookup(261262));
                // The value of this element depends on which pass is running.
                xml.Append(StringTable.StringLookup.Lookup(261290)).Append(isYuJieSuan ? StringTable.StringLookup.Lookup(194670) : StringTable.StringLookup.Lookup(261308)).AppendLine(StringTable.StringLookup.Lookup(261320));
                xml.Append(StringTable.StringLookup.Lookup(261340)).Append(admvs_type_jz).AppendLine(StringTable.StringLookup.Lookup(261364));
                xml.Append(StringTable.StringLookup.Lookup(261390)).Append("").AppendLine(StringTable.StringLookup.Lookup(261430));
                xml.Append(StringTable.StringLookup.Lookup(261472)).Append(psnType).AppendLine(StringTable.StringLookup.Lookup(261496));
                xml.Append(StringTable.StringLookup.Lookup(261522)).Append(insutype).AppendLine(StringTable.StringLookup.Lookup(261546));
                xml.Append(StringTable.StringLookup.Lookup(261572)).Append(gongJi.DiseCodg).AppendLine(StringTable.StringLookup.Lookup(261616));
                xml.Append(StringTable.StringLookup.Lookup(261662)).Append(gongJi.DiseName).AppendLine(StringTable.StringLookup.Lookup(261706));
                xml.Append(StringTable.StringLookup.Lookup(261752)).Append(deptCode).AppendLine(StringTable.StringLookup.Lookup(261774));
                xml.Append(StringTable.StringLookup.Lookup(261798)).Append(deptName).AppendLine(StringTable.StringLookup.Lookup(261824));
                xml.Append(StringTable.StringLookup.Lookup(261852)).Append(atddrNo).AppendLine(StringTable.StringLookup.Lookup(261886));
                xml.Append(StringTable.StringLookup.Lookup(261922)).Append(atddrNo).AppendLine(StringTable.StringLookup.Lookup(261952));
                xml.Append(StringTable.StringLookup.Lookup(261984)).Append(gongJi.MainCondDscr).AppendLine(StringTable.StringLookup.Lookup(262010));
                // The begin time is formatted with a looked-up format. The settlement-time element
                // below uses the same format.
                xml.Append(StringTable.StringLookup.Lookup(262038)).Append(begntime.ToString(StringTable.StringLookup.Lookup(216580))).AppendLine(StringTable.StringLookup.Lookup(262062));
                xml.Append(StringTable.StringLookup.Lookup(262088)).Append(totalAmount).AppendLine(StringTable.StringLookup.Lookup(262122));
                xml.Append(StringTable.StringLookup.Lookup(262158)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(262194));
                // The pre-settlement pass leaves the settlement time empty. The final pass writes
                // the current time.
                xml.Append(StringTable.StringLookup.Lookup(262232)).Append(isYuJieSuan ? "" : DateTime.Now.ToString(StringTable.StringLookup.Lookup(216580))).AppendLine(StringTable.StringLookup.Lookup(262246));
                // The operator name comes from the global His.his object, not from gongJi.
                xml.Append(StringTable.StringLookup.Lookup(262262)).Append(((RenneZa.His.Common.His)RenneZa.His.Common.His.his).UserName).AppendLine(StringTable.StringLookup.Lookup(262290));
                var diseXml = new StringBuilder();
                xml.Append(StringTable.StringLookup.Lookup(262320)).Append(diseXml.ToString()).AppendLine(StringTable.StringLookup.Lookup(262352));
                xml.Append(StringTable.StringLookup.Lookup(262386)).Append("").AppendLine(StringTable.StringLookup.Lookup(262426));
                xml.Append(StringTable.StringLookup.Lookup(262468)).Append("").AppendLine(StringTable.StringLookup.Lookup(262508));
                xml.Append(StringTable.StringLookup.Lookup(262550)).Append("").AppendLine(StringTable.StringLookup.Lookup(262590));
                xml.Append(StringTable.StringLookup.Lookup(262632)).Append(gongJi.IptOtpNo).AppendLine(StringTable.StringLookup.Lookup(262676));
                xml.Append(StringTable.StringLookup.Lookup(262722)).Append("").AppendLine(StringTable.StringLookup.Lookup(262758));
                xml.Append(StringTable.StringLookup.Lookup(262796)).Append("").AppendLine(StringTable.StringLookup.Lookup(262814));
                xml.Append(StringTable.StringLookup.Lookup(262834)).Append("").AppendLine(StringTable.StringLookup.Lookup(262870));
                xml.Append(StringTable.StringLookup.Lookup(262908)).Append("").AppendLine(StringTable.StringLookup.Lookup(262948));
                xml.Append(StringTable.StringLookup.Lookup(262990)).Append(StringTable.StringLookup.Lookup(263012)).AppendLine(StringTable.StringLookup.Lookup(263038));
                xml.Append(StringTable.StringLookup.Lookup(263062)).Append("").AppendLine(StringTable.StringLookup.Lookup(263088));
                xml.Append(StringTable.StringLookup.Lookup(263116)).Append("").AppendLine(StringTable.StringLookup.Lookup(263142));
                xml.Append(StringTable.StringLookup.Lookup(263170)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(263208));
                xml.Append(StringTable.StringLookup.Lookup(263248)).Append(StringTable.StringLookup.Lookup(804)).AppendLine(StringTable.StringLookup.Lookup(263290));
                xml.Append(StringTable.StringLookup.Lookup(263334)).Append(StringTable.StringLookup.Lookup(125596)).AppendLine(StringTable.StringLookup.Lookup(263370));
                xml.Append(StringTable.StringLookup.Lookup(263408)).Append("").AppendLine(StringTable.StringLookup.Lookup(263452));
                xml.Append(StringTable.StringLookup.Lookup(263498)).Append(StringTable.StringLookup.Lookup(798)).AppendLine(StringTable.StringLookup.Lookup(263532));
                xml.Append(StringTable.StringLookup.Lookup(263568)).Append("").AppendLine(StringTable.StringLookup.Lookup(263604));
                xml.Append(StringTable.StringLookup.Lookup(263642)).Append(StringTable.StringLookup.Lookup(798)).AppendLine(StringTable.StringLookup.Lookup(263696));
                xml.Append(StringTable.StringLookup.Lookup(263752)).Append("").AppendLine(StringTable.StringLookup.Lookup(263778));
                xml.Append(StringTable.StringLookup.Lookup(263806)).Append("").AppendLine(StringTable.StringLookup.Lookup(263838));
                // Only area type 1 appends the Init* and user fields, copied from gongJi as they
                // are. Every other area type omits them.
                if (areaType == 1)
                {
                    xml.Append(StringTable.StringLookup.Lookup(263872)).Append(gongJi.InitMdtrtId).AppendLine(StringTable.StringLookup.Lookup(263912));
                    xml.Append(StringTable.StringLookup.Lookup(263954)).Append(gongJi.InitSetlId).AppendLine(StringTable.StringLookup.Lookup(263992));
                    xml.Append(StringTable.StringLookup.Lookup(264032)).Append(gongJi.InitCertno).AppendLine(StringTable.StringLookup.Lookup(264068));
                    xml.Append(StringTable.StringLookup.Lookup(264106)).Append(gongJi.InitMedType).AppendLine(StringTable.StringLookup.Lookup(264146));
                    xml.Append(StringTable.StringLookup.Lookup(264188)).Append(gongJi.InitMedfeeSumamt).AppendLine(StringTable.StringLookup.Lookup(264238));
                    xml.Append(StringTable.StringLookup.Lookup(264290)).Append(gongJi.InitFundPaySumamt).AppendLine(StringTable.StringLookup.Lookup(264344));
                    xml.Append(StringTable.StringLookup.Lookup(264400)).Append(gongJi.InitAcctPay).AppendLine(StringTable.StringLookup.Lookup(264440));
                    xml.Append(StringTable.StringLookup.Lookup(264482)).Append(gongJi.InitCashPayamt).AppendLine(StringTable.StringLookup.Lookup(264530));
                    xml.Append(StringTable.StringLookup.Lookup(264580)).Append(gongJi.UserNo).AppendLine(StringTable.StringLookup.Lookup(264616));
                    xml.Append(StringTable.StringLookup.Lookup(264654)).Append(gongJi.UserName).AppendLine(StringTable.StringLookup.Lookup(264694));
                    xml.Append(StringTable.StringLookup.Lookup(264736)).Append(gongJi.UserInsuAdmdvs).AppendLine(StringTable.StringLookup.Lookup(264784));
                }
                // The closing lines are the same three that end the XML person query.
                xml.AppendLine(StringTable.StringLookup.Lookup(260388));
                xml.AppendLine(StringTable.StringLookup.Lookup(260408));
                xml.AppendLine(StringTable.StringLookup.Lookup(260430));
                returnValue = null;
                fun = isYuJieSuan ? StringTable.StringLookup.Lookup(264846) : StringTable.StringLookup.Lookup(264834);
                fun = string.Concat(GONG_JI_FLAG, fun);
                exception = null;
                // Unlike the person query, this call passes a header dictionary, carrying certno.
                var headers = new Dictionary<string, object>();
                headers[StringTable.StringLookup.Lookup(204574)] = certno;
                var xmlText = xml.ToString();
                // The assembled text goes through two string replacements before it is sent. The
                // second one deletes every occurrence of its search text.
                xmlText = xmlText.Replace(StringTable.StringLookup.Lookup(264858), StringTable.StringLookup.Lookup(264864)).Replace(StringTable.StringLookup.Lookup(264874), "");
                exception = CallServiceYD(context, fun, isYuJieSuan ? StringTable.StringLookup.Lookup(264896) : StringTable.StringLookup.Lookup(264880), xmlText, ref returnValue, insuplc_admdvs, false, "", false, headers);
                // The local id replaces gongJi.MdtrtId before the failure check. A failed call
                // still leaves the new id on gongJi.
                gongJi.MdtrtId = localMdtrtId;
                if (exception != null) throw exception;
            }
            // IsUse becomes true only after every call on the chosen route has succeeded. Any
            // failure throws before this point.
            gongJi.IsUse = true;
            return returnValue;
        }

        /// <summary>
        /// Reads the property or field called name from target, binding at run time against
        /// target's actual type with GzOrgYbGongJiPlug as the access context. A new call site is
        /// built on every call. A missing member makes the binder throw RuntimeBinderException.
        /// </summary>
        private static object GetDynamicMember(object target, string name)
        {
            var site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(GzOrgYbGongJiPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, target);
        }

        /// <summary>
        /// Calls the method called name on this instance with one argument. The receiver binds by
        /// its compile-time type and the argument by its runtime type, so the overload is chosen
        /// from the value actually passed. The result comes back as object.
        /// </summary>
        private object InvokeDynamicMember(string name, object argument)
        {
            var site = CallSite<Func<CallSite, GzOrgYbGongJiPlug, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzOrgYbGongJiPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return site.Target(site, this, argument);
        }

        /// <summary>
        /// Calls the static method called name on System.String with one argument, bound by that
        /// argument's runtime type, and casts the result to bool. A method whose result is not a
        /// bool makes the cast throw.
        /// </summary>
        private static bool InvokeStringCheck(string name, object argument)
        {
            var site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(GzOrgYbGongJiPlug), new[] { CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null), CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null) }));
            return (bool)site.Target(site, typeof(string), argument);
        }
    }
}
