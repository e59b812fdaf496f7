/*
 * Discharges an inpatient through the insurance service and can undo that discharge. ChuYuan first
 * shows a modal dialog where the settlement type and personal-account choice are confirmed. It
 * stores those choices in the shared context, updates the patient info, and builds a header
 * dictionary plus one dictionary per diagnosis, which it sends as service "1003". ChuYuanUndo
 * sends only the two patient identifiers as service "1036". Both methods set context.YBStatus only
 * when CallService returns no exception; other errors are recorded on context and wrapped in a
 * YBException.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang {
    public partial class RaldaVioYbPlug : YBBase {

        /// <summary>
        /// 出院
        /// </summary>
        public override void ChuYuan(YBZhuYuanPatient patient) {
            // Default settlement type, preselected in the dialog and replaced by whatever the user
            // leaves there.
            string jieSuanType = StringTable.StringLookup.Lookup(127706);

            var fgm = new RaldaVioJieSuanFgm() {
                Model = {
                    GeRenJieSuanTypeMap = GetMapByField(StringTable.StringLookup.Lookup(172864)),
                    GeRenJieSuanType = jieSuanType,
                    IsUseGeRen = true
                }
            };

            var window = new FragmentDialogWindow(fgm, null);
            var isOk = window.ShowDialog();
            // ShowDialog returns a nullable bool, so both null and false count as cancelling;
            // IsCancel lets callers tell a cancel apart from a failure.
            if (!isOk.GetValueOrDefault()) {
                var ex = new YBException("已取消[出院]操作", context);
                ex.IsCancel = true;
                throw ex;
            }
            jieSuanType = fgm.Model.GeRenJieSuanType;
            bool isUseGeRen = fgm.Model.IsUseGeRen;
            // These choices are written before the try block, so they stay in context even if the
            // service call later fails.
            context.SetInput(InputProperty.IsUseGeRen, isUseGeRen);
            context[StringTable.StringLookup.Lookup(172864)] = jieSuanType;

            try {
                // Runs before the payload is built; any non-YBException it throws is wrapped by
                // the catch below like a service failure.
                EditZhuYuanPatientInfo(patient);

                var data = new Dictionary<string, object>();
                data["jyid"] = patient.YiBaoId;
                data["patient_id"] = patient.YiBaoPatientId;
                data[StringTable.StringLookup.Lookup(131102)] = patient.InsureType;
                data["cyrq"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                // A blank disease code blanks the name too, so a name is never sent without its
                // code.
                if (string.IsNullOrWhiteSpace(patient.BingZhongCode)) {
                    data["bzbm"] = "";
                    data["bzmc"] = "";
                } else {
                    data["bzbm"] = patient.BingZhongCode;
                    data["bzmc"] = patient.BingZhongName;
                }
                data["kdssbm"] = patient.ZhuYuanSurgeryId;
                data["kdssmc"] = patient.ZhuYuanSurgery;
                data["bareason"] = patient.ShengYuNo;
                data["pregtype"] = patient.ShengYuType;
                data["opertype"] = patient.ShengYuSurgeryType;
                data["iswanyu"] = patient.IsWanYu ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                data["wanyu"] = patient.ShengYuWeeks;
                data["bacount"] = patient.ShengYuCount;
                data["babys"] = patient.ShengYuBabies;
                data["zaochan"] = patient.IsShengYuZaoChan ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(798);
                // A null birthday is sent as an empty string instead of a formatted date.
                data["birthday"] = patient.BabyBirthDay == null ? "" : patient.BabyBirthDay.Value.ToString(DateFormat);
                data["patient_status"] = "";
                data["out_zyks"] = FindDeptYBCodeById(patient.ChuYuanKeShi);
                data["out_zyksname"] = patient.ChuYuanKeShiName;
                //在院的床号
                data["out_zyks_bedno"] = patient.BedNo;
                data["out_status"] = patient.ChuYuanStatus;
                data["dtri"] = "";


                var datas = new List<Dictionary<string, object>>();
                // Ensures at most one diagnosis gets the main flag: the first whose mapped type is
                // the 804 or 125652 entry; later matches get the 798 entry.
                bool hasDiagnosis = false;//是否已经添加
                for (int i = 0; i < patient.DiagnosisList.Count; i++) {
                    var d = patient.DiagnosisList[i];
                    // Maps d.Type onto a diagnosis type; a Type matching none of the three checks
                    // keeps this 125596 default.
                    string diagnosisType = StringTable.StringLookup.Lookup(125596);
                    if (StringTable.StringLookup.Lookup(125178).Equals(d.Type)) {
                        diagnosisType = StringTable.StringLookup.Lookup(125652);
                    } else if (StringTable.StringLookup.Lookup(127738).Equals(d.Type)) {
                        diagnosisType = StringTable.StringLookup.Lookup(125668);
                    } else if (StringTable.StringLookup.Lookup(804).Equals(d.Type)) {
                        diagnosisType = StringTable.StringLookup.Lookup(804);
                    }

                    string mainFlag = StringTable.StringLookup.Lookup(798);
                    if (!hasDiagnosis) {
                        if (StringTable.StringLookup.Lookup(804).Equals(diagnosisType) || StringTable.StringLookup.Lookup(125652).Equals(diagnosisType)) {
                            mainFlag = StringTable.StringLookup.Lookup(804);
                            hasDiagnosis = true;
                        }
                    }

                    // Remaps the type a second time: 804 or 125596 become 804, 125652 becomes
                    // 125596, and the remaining case (125668) becomes 125652. Example: a first
                    // diagnosis whose Type equals the 125178 entry maps to 125652, so it is sent
                    // with type 125596 and main flag 804.
                    string zdlx = StringTable.StringLookup.Lookup(804).Equals(diagnosisType) || StringTable.StringLookup.Lookup(125596).Equals(diagnosisType) ? StringTable.StringLookup.Lookup(804) : StringTable.StringLookup.Lookup(125652).Equals(diagnosisType) ? StringTable.StringLookup.Lookup(125596) : StringTable.StringLookup.Lookup(125652);

                    var d2 = new Dictionary<string, object>();

                    d2["jyid"] = patient.YiBaoId;
                    d2["patient_id"] = patient.YiBaoPatientId;
                    d2["diseasetype"] = zdlx;
                    d2["majordiseflag"] = mainFlag;
                    // Sequence numbers are 1-based positions in DiagnosisList, so every diagnosis
                    // is numbered, flagged or not.
                    d2["diseseqno"] = i + 1;
                    d2["icdcode"] = d.ICDCode;
                    d2["icdname"] = d.Name;
                    d2["out_ks"] = patient.ChuYuanKeShiName;
                    d2["doctorno"] = FindYBCodeById(patient.ZhuYuanDoctorId, "");
                    d2["doctorname"] = patient.ZhuYuanDoctor;
                    d2["indate"] = d.Date.ToString(DateTimeFormat);
                    datas.Add(d2);
                }
                // The header and the diagnosis list go under two separate looked-up keys in one
                // request.
                var inData = new Dictionary<string, object>() 
                {
                    { StringTable.StringLookup.Lookup(196656), data },
                    { StringTable.StringLookup.Lookup(196676), datas }
                };

                YBException exception = null;
                string result = null;
                // CallService reports failure by returning an exception instead of throwing. If
                // the patient value passed as the last key is null, ToString throws, and that
                // error is wrapped below.
                exception = CallService(context, "1003", "ChuYuan", inData, ref result, patient[StringTable.StringLookup.Lookup(191254)].ToString(), false, "");

                if (exception != null) {
                    throw exception;
                }

                // Output flag and status are set only after a successful call, so a failed
                // discharge leaves the previous status.
                context.SetOutput(OutputProperty.IsUseGeRen, isUseGeRen);
                context.YBStatus = YBStatus.ChuYuan;
            } catch (YBException) {
                throw;
            } catch (Exception ex) {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }

        /// <summary>
        /// 出院撤销
        /// </summary>
        public override void ChuYuanUndo(YBZhuYuanPatient patient) {
            try {
                var data = new Dictionary<string, object>();
                var commonData = new Dictionary<string, object>();
                commonData["jyid"] = patient.YiBaoId;
                commonData["patient_id"] = patient.YiBaoPatientId;

                // The undo request nests the identifiers under a "data" key.
                data["data"] = commonData;
                YBException exception = null;
                string result = null;
                exception = CallService(context, "1036", "ChuYuanUndo", data, ref result, patient[StringTable.StringLookup.Lookup(191254)].ToString(), false, "");
                if (exception != null) {
                    throw exception;
                }
                // Reached only when the undo call returned no exception.
                context.YBStatus = YBStatus.ChuYuanUndo;
            } catch (YBException) {
                throw;
            } catch (Exception ex) {
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
