/*
 * Discharges an inpatient through the medical-insurance service and reverses that discharge, as
 * two overrides of the plug's base class that share the inherited context. ChuYuan first shows a
 * settlement dialog, copies its choices into the context, then builds one request from the patient
 * record. That request has a header dictionary and a per-diagnosis list, and it is sent with
 * CallService. ChuYuanUndo sends only the two insurance identifiers. Each method sets
 * context.YBStatus only after its service call returns no error. Any other exception is stored on
 * the context and rethrown as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuan(YBZhuYuanPatient patient)
        {
            // This starting value is only the dialog's default; the value the user confirms
            // replaces it after the dialog closes.
            string insureType = StringTable.StringLookup.Lookup(127706);

            bool isUseGeRen = true;

            var fragment = new HuaXinJieSuanFgm(2);
            fragment.Model.GeRenJieSuanTypeMap = GetMapByField(StringTable.StringLookup.Lookup(172864));
            fragment.Model.GeRenJieSuanType = insureType;
            fragment.Model.IsUseGeRen = isUseGeRen;

            var fragmentWindow = new FragmentDialogWindow(fragment, null);
            // ShowDialog returns a nullable bool, so both false and null (closed without a result)
            // count as cancelling. The throw happens before any context entry is written.
            if (fragmentWindow.ShowDialog() != true)
            {
                throw new YBException(StringTable.StringLookup.Lookup(193588), context) { IsCancel = true };
            }

            insureType = fragment.Model.GeRenJieSuanType;
            isUseGeRen = fragment.Model.IsUseGeRen;
            context.SetInput(InputProperty.IsUseGeRen, isUseGeRen);

            context[StringTable.StringLookup.Lookup(172864)] = insureType;
            context[StringTable.StringLookup.Lookup(196304)] = fragment.Model.no_dedc_flag;
            context[StringTable.StringLookup.Lookup(196332)] = fragment.Model.no_dedc_reason;
            context[StringTable.StringLookup.Lookup(193638)] = fragment.Model.local_dise_code;
            context[StringTable.StringLookup.Lookup(196364)] = fragment.Model.rhab_no;

            try
            {
                // This runs before the payload is built, so the dictionaries below read the
                // patient as it stands after this call.
                EditZhuYuanPatientInfo(patient);

                var dic1 = new Dictionary<string, object>
                {
                    { StringTable.StringLookup.Lookup(193748), patient.YiBaoId },
                    { StringTable.StringLookup.Lookup(193098), patient.YiBaoPatientId },
                    { StringTable.StringLookup.Lookup(131102), patient.InsureType },
                    { StringTable.StringLookup.Lookup(193182), patient.ChuYuanDate.ToString(DateTimeFormat) },
                };

                // When the code is blank or whitespace, both code and name are sent as empty
                // strings, even if a name is present.
                if (string.IsNullOrWhiteSpace(patient.BingZhongCode))
                {
                    dic1.Add(StringTable.StringLookup.Lookup(194248), "");
                    dic1.Add(StringTable.StringLookup.Lookup(194270), "");
                }
                else
                {
                    dic1.Add(StringTable.StringLookup.Lookup(194248), patient.BingZhongCode);
                    dic1.Add(StringTable.StringLookup.Lookup(194270), patient.BingZhongName);
                }

                dic1.Add(StringTable.StringLookup.Lookup(194324), patient.ZhuYuanSurgeryId);
                dic1.Add(StringTable.StringLookup.Lookup(194356), patient.ZhuYuanSurgery);
                dic1.Add(StringTable.StringLookup.Lookup(194388), patient.ShengYuNo);
                dic1.Add(StringTable.StringLookup.Lookup(125610), patient.ShengYuType);
                dic1.Add(StringTable.StringLookup.Lookup(125974), patient.ShengYuSurgeryType);
                dic1.Add(StringTable.StringLookup.Lookup(129604), patient.IsWanYu ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798));
                dic1.Add(StringTable.StringLookup.Lookup(194406), patient.ShengYuWeeks);
                dic1.Add(StringTable.StringLookup.Lookup(194426), patient.ShengYuCount);
                dic1.Add(StringTable.StringLookup.Lookup(194440), patient.ShengYuBabies);
                dic1.Add(StringTable.StringLookup.Lookup(132132), patient.IsShengYuZaoChan ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798));
                // A missing baby birth date becomes an empty string instead of a formatted date.
                dic1.Add(StringTable.StringLookup.Lookup(194462), patient.BabyBirthDay != null ? patient.BabyBirthDay.Value.ToString(DateFormat) : "");
                dic1.Add(StringTable.StringLookup.Lookup(131504), "");
                dic1.Add(StringTable.StringLookup.Lookup(196382), FindDeptYBCodeById(patient.ChuYuanKeShi));
                dic1.Add(StringTable.StringLookup.Lookup(196414), patient.ChuYuanKeShiName);
                dic1.Add(StringTable.StringLookup.Lookup(196446), patient.BedNo);
                dic1.Add(StringTable.StringLookup.Lookup(126716), patient.ChuYuanStatus);
                dic1.Add(StringTable.StringLookup.Lookup(196466), "");
                dic1.Add(StringTable.StringLookup.Lookup(193694), "");

                var list1 = new List<Dictionary<string, object>>();

                bool isExistsZhuYuan = false;
                // Each diagnosis becomes one list entry with a 1-based sequence number (i+1). An
                // empty list still sends the request with no entries.
                for (int i = 0; i < patient.DiagnosisList.Count; i++)
                {
                    var model = patient.DiagnosisList[i];
                    // The type defaults to the 125596 lookup. Inputs of 125178, 127738 and 804 map
                    // to 125652, 125668 and 804 respectively.
                    var type = StringTable.StringLookup.Lookup(125596);
                    if (StringTable.StringLookup.Lookup(125178).Equals(model.Type))
                    {
                        type = StringTable.StringLookup.Lookup(125652);
                    }
                    else if (StringTable.StringLookup.Lookup(127738).Equals(model.Type))
                    {
                        type = StringTable.StringLookup.Lookup(125668);
                    }
                    else if (StringTable.StringLookup.Lookup(804).Equals(model.Type))
                    {
                        type = StringTable.StringLookup.Lookup(804);
                    }
                    var isZhuYuan = StringTable.StringLookup.Lookup(798);
                    // Only the first diagnosis whose mapped type is 804 or 125652 gets the 804
                    // marker; every other entry keeps 798. For types [125178, 804], entry 1 maps
                    // to 125652 and is marked, while entry 2 maps to 804 but gets 798.
                    if (!isExistsZhuYuan)
                    {
                        if (StringTable.StringLookup.Lookup(804).Equals(type) || StringTable.StringLookup.Lookup(125652).Equals(type))
                        {
                            isZhuYuan = StringTable.StringLookup.Lookup(804);
                            isExistsZhuYuan = true;
                        }
                    }
                    // 804 or 125596 becomes 804, 125652 becomes 125596, and anything else (only
                    // 125668 can reach here) becomes 125652. In the example above, entry 1 is sent
                    // as 125596 and entry 2 as 804.
                    var diseaseType = StringTable.StringLookup.Lookup(804).Equals(type) || StringTable.StringLookup.Lookup(125596).Equals(type) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(125652).Equals(type) ? StringTable.StringLookup.Lookup(125596) : StringTable.StringLookup.Lookup(125652);

                    var item0 = new Dictionary<string, object>
                    {
                        { StringTable.StringLookup.Lookup(193748), patient.YiBaoId },
                        { StringTable.StringLookup.Lookup(193098), patient.YiBaoPatientId },

                        { StringTable.StringLookup.Lookup(133206), diseaseType },
                        { StringTable.StringLookup.Lookup(134170), isZhuYuan },
                        { StringTable.StringLookup.Lookup(196486), (i+1) },
                        { StringTable.StringLookup.Lookup(196512), model.ICDCode },
                        { StringTable.StringLookup.Lookup(196534), model.Name },
                        { StringTable.StringLookup.Lookup(196556), patient.ChuYuanKeShiName },
                        { StringTable.StringLookup.Lookup(196578), FindYBCodeById(patient.ZhuYuanDoctorId, "") },
                        { StringTable.StringLookup.Lookup(196604), patient.ZhuYuanDoctor },
                        { StringTable.StringLookup.Lookup(196634), model.Date.ToString(DateTimeFormat) }
                    };
                    list1.Add(item0);
                }

                // The request nests the header dictionary and the diagnosis list under two keys of
                // one top-level dictionary.
                var dic2 = new Dictionary<string, object>
                {
                    { StringTable.StringLookup.Lookup(196656), dic1 },
                    { StringTable.StringLookup.Lookup(196676), list1 }
                };

                YBException ybEx = null;
                string opt = null;
                string functionId = StringTable.StringLookup.Lookup(196696);

                // CallService reports failure by returning a YBException rather than throwing it,
                // so the result must be checked and thrown here. The opt value it fills is not
                // read afterwards.
                ybEx = CallService(context, functionId, StringTable.StringLookup.Lookup(196708), dic2, ref opt, patient[StringTable.StringLookup.Lookup(191254)].ToString(), false, "");
                if (ybEx != null) { throw ybEx; }

                context.SetOutput(OutputProperty.IsUseGeRen, isUseGeRen);

                // The discharge status is set last, so any failure above leaves YBStatus
                // unchanged.
                context.YBStatus = YBStatus.ChuYuan;
            }
            catch (YBException)
            {
                // YBExceptions, including the service's own, pass through unchanged, so only other
                // exceptions get wrapped below.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception is kept on the context because the wrapper carries only
                // its message.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// Reverses a discharge with no dialog, sending only the insurance visit and patient
        /// identifiers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuanUndo(YBZhuYuanPatient patient)
        {
            try
            {
                var pms = new Dictionary<string, object>();
                var pd = new Dictionary<string, object>();
                pd[StringTable.StringLookup.Lookup(193748)] = patient.YiBaoId;
                pd[StringTable.StringLookup.Lookup(193098)] = patient.YiBaoPatientId;
                // The identifiers are nested under a single key rather than sent at the top level.
                pms[StringTable.StringLookup.Lookup(191184)] = pd;

                YBException ybEx = null;
                string opt = null;
                string functionId = StringTable.StringLookup.Lookup(196720);
                // The same patient field used for the discharge call is passed here. If that field
                // is null, ToString throws and the catch below wraps the error.
                ybEx = CallService(context, functionId, StringTable.StringLookup.Lookup(196732), pms, ref opt, patient[StringTable.StringLookup.Lookup(191254)].ToString(), false, "");
                if (ybEx != null) { throw ybEx; }

                // The status changes only after the service returns no error.
                context.YBStatus = YBStatus.ChuYuanUndo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The error handling matches ChuYuan: the original exception is stored on the
                // context, then only its message is wrapped in a new YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
