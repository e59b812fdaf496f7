/*
 * Reverses and undoes inpatient settlements for patients that carry an extra GongJi settlement on
 * top of the base plug, and prints settlement slips a second time for the linked settlement. The
 * refund first calls one service using identifiers from the first patient returned by
 * GetPatients(). For GongJi patients it then loads the linked settlement record, switches the
 * business context to that record's area, and sends the reversal either as an XML request or as a
 * dictionary request. It restores the first patient's context before the base refund. A late-bound
 * helper reads a member, passes it through an instance method and writes the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using System.Runtime.CompilerServices;
using RenneZa.His.YiBao.Api;
using RenneZa.Api.V2.His.Api;
using Microsoft.CSharp.RuntimeBinder;
using CSharpBinder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using His = RenneZa.His.Common.His;
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {
        /// <summary>
        /// Each service call returns a YBException instead of throwing, and each one is thrown at
        /// once. So base.ZhuYuanJieSuanRefund runs only after every extra reversal has succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient patient)
        {
            // The first patient in the current list supplies the area type for InitBuss and every
            // value of the first request, not the patient argument.
            var firstPatient = GetPatients()?.FirstOrDefault();
            InitBuss(firstPatient.AreaType);

            YBException exception = null;
            string respStr = null;
            var serviceId = "";
            // psn_no and userid are each sent twice: under their own key, and under a looked-up
            // key or "operator".
            var inData = new Dictionary<string, object>
            {
                {"ybspId",firstPatient["ybspId"]},
                {"ybjgId", firstPatient["ybjgId"] },
                {"jbdApplyId",firstPatient["jbdApplyId"]},
                {"transId",firstPatient["transId"] },
                {"psn_no",firstPatient["psn_no"]},
                {"userid",firstPatient["userid"] },
                {StringTable.StringLookup.Lookup(207410),firstPatient["psn_no"] },
                {"operator",firstPatient["userid"] },
                {StringTable.StringLookup.Lookup(191320),firstPatient[StringTable.StringLookup.Lookup(191320)] },
            };
            // argData refers to the same dictionary as inData; it is not a copy. Reassigning
            // inData later leaves argData holding these first-request fields.
            var argData = inData;
            serviceId = StringTable.StringLookup.Lookup(265114);
            // A null result means success; respStr receives the response by ref.
            exception = GzOrgYbPlug.CallService(context, serviceId, StringTable.StringLookup.Lookup(265128), argData, ref respStr, patient["psn_no"].ToString(), false, "", true);
            if (exception != null)
            {
                throw exception;
            }

            // Patients that are not GongJi skip the second reversal and go straight to the base
            // refund.
            if (patient.IsGongJi)
            {
                // The linked record is found by hospital code, admission number and Jsxx01.Rc19.
                // If it is null, the extra reversal is skipped without error.
                var yBZyJsxx01 = PatientCostApi.GetYbzyjsxx01Sync(His.his.HospitalCode, patient.ZhuYuanNo, patient.Jsxx01.Rc19);
                if (yBZyJsxx01 != null)
                {
                    // Rc16 is used as the area code. It decides the area type and business
                    // context, and it is passed as the area argument of whichever call follows.
                    var areaCode = yBZyJsxx01.Rc16;
                    int areaType = GetAreaType(areaCode);
                    InitBuss(areaType);
                    // IsYdPatient takes the area type as a string. True sends an XML body through
                    // CallServiceYD; false sends a dictionary through CallService.
                    if (IsYdPatient(areaType.ToString()))
                    {
                        // The XML body has a data/input/data rowdata nesting and holds the
                        // settlement serial, the registration serial and the current HIS user as
                        // operator.
                        var sbZyJsxx01 = new StringBuilder();
                        sbZyJsxx01.AppendLine("<data>");
                        sbZyJsxx01.AppendLine("<input>");
                        sbZyJsxx01.AppendLine("<data class=\"rowdata\">");
                        sbZyJsxx01.Append("<ybjslsh type=\"string\">").Append(yBZyJsxx01.YbJslsh).AppendLine("</ybjslsh>");
                        sbZyJsxx01.Append("<ybdjlsh type=\"string\">").Append(yBZyJsxx01.YbDjlsh).AppendLine("</ybdjlsh>");
                        sbZyJsxx01.Append("<operator type=\"string\">").Append(His.his.UserName).AppendLine("</operator>");
                        sbZyJsxx01.AppendLine("</data>");
                        sbZyJsxx01.AppendLine("</input>");
                        sbZyJsxx01.AppendLine("</data>");
                        serviceId = StringTable.StringLookup.Lookup(127354);
                        var gongService8200 = new Dictionary<string, object>();
                        // The personal code travels in the request header, not in the XML body.
                        gongService8200["x-tsjj-personcode"] = yBZyJsxx01.Grbm;
                        // respStr still holds the first call's response, so it is emptied before
                        // being passed by ref again.
                        respStr = "";
                        exception = GzOrgYbPlug.CallServiceYD(context,
                            serviceId,
                             StringTable.StringLookup.Lookup(265196),
                             sbZyJsxx01.ToString(), ref respStr, areaCode, false, "", false, headerDict: gongService8200);
                        if (exception != null)
                        {
                            throw exception;
                        }

                    }
                    else
                    {
                        // The settlement fields are keyed by short codes; cxqy is always sent
                        // empty.
                        inData = new Dictionary<string, object>
                        {
                            {"akb021",yBZyJsxx01.YbJslsh },
                            {"aaz217",yBZyJsxx01.YbDjlsh },
                            {"akc190",yBZyJsxx01.Grbm },
                            {"aaz218",patient.YiBaoPatientId },
                            {"aka130",yBZyJsxx01.YbpayType },
                            {"cxqy", "" },
                            {"ake563",yBZyJsxx01.Grzhzf },
                        };
                        // The new fields are nested under jsonInput inside argData, which still
                        // carries every field of the first request.
                        argData["jsonInput"] = inData;
                        serviceId = StringTable.StringLookup.Lookup(265244);
                        exception = GzOrgYbPlug.CallService(context,
                            serviceId,
                            StringTable.StringLookup.Lookup(265256),
                            argData,
                            ref respStr,
                            areaCode,
                            false,
                            "",
                            false);
                        if (exception != null)
                        {
                            throw exception;
                        }

                    }
                }

            }
            // InitBuss was switched to the linked record's area above. This restores the first
            // patient's area type so the base refund runs in the original context.
            InitBuss(firstPatient.AreaType);
            base.ZhuYuanJieSuanRefund(patient);
        }

        /// <summary>
        /// GongJi patients have GongJiUndo run on their source data and admission number first. If
        /// it throws, the base undo is not reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient patient)
        {
            if (patient.IsGongJi)
            {
                GongJiUndo(patient.SourceData, patient.ZhuYuanNo);
            }
            base.ZhuYuanJieSuanUndo(patient);
        }

        /// <summary>
        /// The base slip is always printed first. A second slip is printed only when the system
        /// parameter reads "1" and a linked record is found.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintJieSuanDan(YBMenZhenPatient patient)
        {
            base.PrintJieSuanDan(patient);
            var param310318 = HisModule.HisParam(999999, HisSysParam.SYS_PA_100318, "", false);
            if ("1".Equals(param310318))
            {
                YbMzJsxx01 gongJiXx = HisYiBaoApi.MzYbJsxx01(patient.YBJieSuanId);
                YbMzJsxx01 yiBaoXx = null;
                // The record named by Rc19 is loaded only when the GongJi record exists and its
                // Rc17 equals "1".
                if (gongJiXx != null && string.Equals(gongJiXx.Rc17, "1"))
                {
                    yiBaoXx = HisYiBaoApi.MzYbJsxx01(gongJiXx.Rc19);
                }
                if (yiBaoXx != null)
                {
                    // The patient's identifiers are overwritten in place, so the second base print
                    // uses the linked record. The caller's object keeps these values afterwards.
                    patient.YBJieSuanId = yiBaoXx.YbJslsh;
                    patient.GeRenCode = yiBaoXx.Grbm;
                    patient.YiBaoDjId = yiBaoXx.YbDjlsh;
                    base.PrintJieSuanDan(patient);
                }
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            base.PrintZhuYuanJieSuanDan(patient);
            var param310318 = HisModule.HisParam(999999, HisSysParam.SYS_PA_100318, "", false);
            if ("1".Equals(param310318))
            {
                // Unlike the outpatient version, there is no Rc17 check here: the record named by
                // Rc19 is always requested.
                var gongJiXx = PatientCostApi.GetYbzyjsxx01Sync(His.his.HospitalCode, patient.ZhuYuanNo, patient.YBJieSuanId);
                var yiBaoXx = PatientCostApi.GetYbzyjsxx01Sync(His.his.HospitalCode, patient.ZhuYuanNo, gongJiXx.Rc19);
                if (yiBaoXx != null)
                {
                    patient.YBJieSuanId = yiBaoXx.YbJslsh;
                    // Here Grbm goes into YiBaoPatientId and YbDjlsh into YiBaoId, whereas the
                    // outpatient version fills GeRenCode and YiBaoDjId.
                    patient.YiBaoPatientId = yiBaoXx.Grbm;
                    patient.YiBaoId = yiBaoXx.YbDjlsh;
                    base.PrintZhuYuanJieSuanDan(patient);
                }
            }
        }

        /// <summary>
        /// Reads a member whose name comes from a lookup on target, and passes its value with this
        /// to an instance method named by another lookup. The result is then written back to the
        /// same member, all bound at runtime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignMemberFromValue(object target)
        {
            var memberName = StringTable.StringLookup.Lookup(200502);
            // Each call site is built on the first call and cached in static fields, so later
            // calls reuse it.
            if (MemberAccessCallSites.SetMemberSite == null)
            {
                MemberAccessCallSites.SetMemberSite = CallSite<Func<CallSite, object, object, object>>.Create(
                    CSharpBinder.SetMember(CSharpBinderFlags.None, memberName, typeof(GzOrgYbGongJiPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
            }
            if (MemberAccessCallSites.InvokeMemberSite == null)
            {
                // UseCompileTimeType binds the first argument as GzOrgYbGongJiPlug; the second is
                // bound by its runtime type.
                MemberAccessCallSites.InvokeMemberSite = CallSite<Func<CallSite, GzOrgYbGongJiPlug, object, object>>.Create(
                    CSharpBinder.InvokeMember(CSharpBinderFlags.None, StringTable.StringLookup.Lookup(200690), null, typeof(GzOrgYbGongJiPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType, null),
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
            }
            if (MemberAccessCallSites.GetMemberSite == null)
            {
                MemberAccessCallSites.GetMemberSite = CallSite<Func<CallSite, object, object>>.Create(
                    CSharpBinder.GetMember(CSharpBinderFlags.None, memberName, typeof(GzOrgYbGongJiPlug),
                        new[]
                        {
                            CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
                        }));
            }
            var getSite = MemberAccessCallSites.GetMemberSite;
            var invokeSite = MemberAccessCallSites.InvokeMemberSite;
            var setSite = MemberAccessCallSites.SetMemberSite;
            // Steps run in the order get, invoke, set. A member or method that cannot be bound
            // raises RuntimeBinderException at the failing step, and target is left unchanged if
            // the get or invoke fails.
            var currentValue = getSite.Target(getSite, target);
            var newValue = invokeSite.Target(invokeSite, this, currentValue);
            setSite.Target(setSite, target, newValue);
        }

        /// <summary>
        /// These three sites are shared by all instances of the class.
        /// </summary>
        private static class MemberAccessCallSites
        {
            public static CallSite<Func<CallSite, object, object>> GetMemberSite;
            public static CallSite<Func<CallSite, GzOrgYbGongJiPlug, object, object>> InvokeMemberSite;
            public static CallSite<Func<CallSite, object, object, object>> SetMemberSite;
        }
    }

}
