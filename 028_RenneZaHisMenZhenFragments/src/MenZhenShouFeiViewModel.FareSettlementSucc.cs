/*
 * Opens the screen that finishes an outpatient charge settlement, choosing between an insurance
 * path and a self-pay path by the selected patient type. On the insurance path it first posts the
 * non-insured fares to the server. It then copies the prescriptions, may stamp the first one's
 * diagnosis onto the settlement, and bundles the insured fares into one newly generated
 * prescription. A YiBaoJieSuanFragment is then built with either a fresh insurance service or the
 * cached ybServiceM/ybPatientM pair, and pushed onto the fragment stack. Both paths register
 * ZiFeiSettlementSucc as the success callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.MenZhen.Fragments.ShouFei;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Common;
using RenneZa.Common.Fragments;

using RenneZa.Common.Util;
using System.Data;
using System.Linq;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        /// <summary>
        /// param is changed in place and then handed to the opened fragment, so the keys written
        /// here go along with it.
        /// </summary>
        private async void FareSettlementSucc(Dictionary<string, object> param)
        {
            // The self-pay method is set first on both paths, and nothing later in this method
            // overrides it.
            param[MzSetttlementProper.JIESUANMETHOD] = MzSetttlementProper._JIESUANMETHOD_ZIFEI;

            // SelBrlxValue must parse as an int; a non-numeric value throws here, outside the try
            // block.
            if (YBCommUtil.IsYbPatient(int.Parse(SelBrlxValue)))
            {
                try
                {
                    // Only fares with IsYb false are sent. If the selected list entry is missing
                    // or of another type, Where throws, and the catch below shows the alert and
                    // stops.
                    var selFareList = (param[MzSetttlementProper._SELFARELIST] as List<MzSettCostViewModel>).Where(p => !p.IsYb).ToList();
                    if (selFareList != null && selFareList.Count > 0)
                    {
                        var rspn = await Renneza.Service.Client.ServiceRequestV2.Post("YbApi/SaveSelfFare")
                            .Json().Add("fareList", selFareList, true)
                            .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                            .RequestAsync();
                        // A failed response becomes an exception, so one catch handles both
                        // transport and server errors, and no fragment is opened.
                        if (!rspn.Status)
                        { throw new Exception(rspn.Message); }
                    }
                }
                catch (Exception exp)
                {
                    WdWinUtils.Alert(exp.Message, "");
                    return;
                }

                // Copies the chosen fields of each prescription into a new MzPrescription; the
                // send department is not copied.
                List<MzPrescription> selPrescriptionList = new List<MzPrescription>();
                ChuFangList.ToList().ForEach(
                        cf =>
                        {
                            MzPrescription pmodel = new MzPrescription();
                            pmodel.Code = cf.Code;
                            pmodel.DiseaseCode = cf.DiseaseCode;
                            pmodel.DiseaseName = cf.DiseaseName;
                            pmodel.DiseaseParsing = cf.DiseaseParsing;
                            pmodel.RecDate = cf.RecDate;
                            pmodel.ReceiveDeptId = cf.ReceiveDeptId;
                            pmodel.ReceiveDeptName = cf.ReceiveDeptName;
                            pmodel.ReceiveDoctorId = cf.ReceiveDoctorId;
                            pmodel.ReceiveDoctorName = cf.ReceiveDoctorName;
                            pmodel.SendDoctorId = cf.SendDoctorId;
                            pmodel.SendDoctorName = cf.SendDoctorName;
                            pmodel.RegCode = cf.RegCode;
                            pmodel.Tag = cf.Tag;
                            pmodel.TotalFee = cf.TotalFee;
                            selPrescriptionList.Add(pmodel);
                        });
                // An empty list stops with a warning, which also protects the [0] lookups below.
                if (selPrescriptionList.Count() == 0)
                {
                    Messager.Warning("处方单列表，不能为空！");
                    return;
                }
                // When system parameter SYS_PA_100106 is "1", the first prescription's diagnosis
                // is written both to param and to the settlement model.
                if (selPrescriptionList.Count() >= 1 && string.Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100106, ""), "1"))
                {
                    var settlementModel = param[MzSetttlementProper._MZ_SETTLEMENT] as MzSettlement;
                    param[MzSetttlementProper._LIN_DIAG_CODE] = selPrescriptionList[0].DiseaseCode;
                    param[MzSetttlementProper._LIN_DIAG_NAME] = selPrescriptionList[0].DiseaseName;
                    settlementModel.DiseaseCode = selPrescriptionList[0].DiseaseCode;
                    settlementModel.DiseaseName = selPrescriptionList[0].DiseaseName;
                    param[MzSetttlementProper._MZ_SETTLEMENT] = settlementModel;
                }
                // Insured fares come from FareList itself, not from the selected fare list in
                // param.
                var fareList = FareList.ToList().FindAll(p => p.IsYb);
                string dr = selPrescriptionList[0].SendDoctorName;
                string drid = selPrescriptionList[0].SendDoctorId;

                if (fareList != null && fareList.Count() > 0)
                {
                    MzPrescription prescriptionModel = new MzPrescription();
                    // A Snowflake ID becomes the new prescription code, and each insured fare is
                    // linked to it through PrescriptionCode.
                    var currentTick = SnowflakeTool.NextId();
                    var code = currentTick.ToString();
                    prescriptionModel.Code = code;
                    prescriptionModel.RecDate = null;
                    prescriptionModel.SendDeptId = RenneZa.His.Common.His.his.DepartmentId;
                    prescriptionModel.SendDeptName = RenneZa.His.Common.His.his.DepartmentName;
                    prescriptionModel.SendDoctorId = drid;
                    prescriptionModel.SendDoctorName = dr;
                    prescriptionModel.ReceiveDeptId = fareList.ToList()[0].ReceiveDeptId.ToString();
                    prescriptionModel.ReceiveDoctorId = "";
                    prescriptionModel.ReceiveDoctorName = "";
                    prescriptionModel.TotalFee = 0;
                    decimal totalFee = 0;
                    long yzCode = 0;
                    // The fares are numbered from 1 by yzCode, so three fares get YzCode 00000001,
                    // 00000002 and 00000003.
                    var yzRecId = long.Parse(DateTime.Now.ToString("yyyyMMdd"));
                    fareList
                        .ForEach(
                            p =>
                            {
                                p.PrescriptionCode = code;
                                yzRecId = ++yzCode;
                                p.YzCode = string.Format("{0:00000000}", yzRecId);
                                p.YzCostRecId = 0;
                                // A null Money counts as 0; for fares of 12.5, null and 7 the
                                // total is 19.5.
                                totalFee += p.Money ?? 0;
                            });
                    prescriptionModel.TotalFee = totalFee;
                    selPrescriptionList.Add(prescriptionModel);
                }
                // 医保请求

                bool isYbPatient = false;
                // The cached insurance patient is reused only when its ID number matches the
                // selected settlement patient's.
                if (ybPatientM != null && ybPatientM.IDNo == (SelJieSuanPatientItem?.IDNo))
                {
                    param[MzSetttlementProper.YB_PATIENT] = ybPatientM;
                    isYbPatient = true;
                }

                // The fragment gets copies of the prescription and fare lists.
                YiBaoJieSuanFragment yj = new YiBaoJieSuanFragment(param, selPrescriptionList.ToList(), FareList.ToList());

                yj.ActionFragmentSuccClosed += ZiFeiSettlementSucc; // 结算成功后回调

                // 初始化医保并且设置患者
                if (!isYbPatient)
                {
                    YBContext context = new YBContext();
                    // ybNetType is "1" for non-local insurance and "2" otherwise.
                    context["ybNetType"] = IsNonlocalYb ? "1": "2";
                    var ybService = YBService.New(int.Parse(SelBrlxValue), context);
                    yj.SetYBService(ybService);
                }
                else
                {
                    yj.SetYBService(ybServiceM, ybPatientM);
                    // The cached service and patient are cleared after hand-off, so a later call
                    // builds a fresh service unless they are cached again.
                    ybServiceM = null;
                    ybPatientM = null;
                }
                Fragment.FragmentStackPush(new FragmentHolder(yj));
            }
            else
            {
                // Self-pay patients skip the server call and prescription building; the fragment
                // gets only param.
                ZiFeiFragment yj = new ZiFeiFragment(param);

                yj.ActionFragmentSuccClosed += ZiFeiSettlementSucc; // 结算成功后回调
                Fragment.FragmentStackPush(new FragmentHolder(yj));
            }
        }
    }
}
