/*
 * Saves the order rows being edited for the current inpatient. SaveYiZhu validates the rows in
 * add/edit mode and, for patients whose medical type name is not "自费", runs a smart audit. It then
 * numbers top-level rows from the server's current maximum order number and copies group fields
 * onto their sub-rows. Next it posts either a full save, which carries the pending delete lists,
 * or a serial-number-only update. Afterwards it closes the fragment, broadcasts to nurses and
 * sends an apply, or calls AfterYjApplySucc directly, then posts the rows to the medical community
 * service. A loading indicator stays shown for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using RenneZa.His.Models.View;
using RenneZa.His.Models.Db;
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using System.Net;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Lis.Udp;
using RenneZa.His.YiBao;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Common;
using System.Linq;
using RenneZa.His.Common.Util;
using static RenneZa.His.Common.SysConstant;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 审核是否通过，通过插入数据
        /// </summary>
        public async void SaveYiZhu(object obj)
        {
            // The list is read once, and every later step works on this same local reference.
            var yzEditDatas = YiZhuEditDatas;
            // A null or empty list returns before the loader is shown, so there is nothing to
            // hide.
            if ((yzEditDatas?.Count ?? 0) == 0)
            {
                return;
            }
            try
            {
                // From here on, the finally block hides the loader on every exit, including the
                // early returns after failed validation or audit.
                CloseNotifier();
                Loading?.Show();
                // Validation runs only in add/edit mode; in reorder mode the rows go straight to
                // renumbering.
                if (IsAddOrEdit)
                {
                    try
                    {
                        CheckEmptyData();
                        CheckPiShiPass();
                    }
                    catch (ZhuYuanException ze)
                    {
                        // Focus flags are set on the row currently being edited, not on the row
                        // that failed.
                        var row = YiZhuEditRow;
                        // A ZhuYuanException without an error code shows no alert; the save just
                        // stops.
                        if (!string.IsNullOrEmpty(ze.ErrorCode))
                        {
                            WdWinUtils.Alert(ze.ErrorMsg, "提示");
                            // Each known code moves focus to one input on the row. For example,
                            // "10041" sets OnceCountFocuse. An unknown code only shows the alert.
                            if ("10036".Equals(ze.ErrorCode))
                            {
                                row.YiZhuItemTypeFocus = true;
                            }
                            else if ("10017".Equals(ze.ErrorCode))
                            {
                                row.YzThingFocus = true;
                            }
                            else if ("10038".Equals(ze.ErrorCode))
                            {
                                row.KdDateFocus = true;
                            }
                            else if ("10041".Equals(ze.ErrorCode))
                            {
                                row.OnceCountFocuse = true;
                            }
                            else if ("10037".Equals(ze.ErrorCode))
                            {
                                row.TotalCountFocuse = true;
                            }
                            else if ("10001".Equals(ze.ErrorCode))
                            {
                                row.GyTuJinFocuse = true;
                            }
                            else if ("10042".Equals(ze.ErrorCode))
                            {
                                row.GyPinLvFocuse = true;
                            }
                            else if ("10039".Equals(ze.ErrorCode))
                            {
                                row.RecvDeptFocuse = true;
                            }
                            else if ("10040".Equals(ze.ErrorCode))
                            {
                                row.PartFocus = true;
                            }
                            else if ("10014".Equals(ze.ErrorCode))
                            {
                                // This code sets both the focus flag and the open flag.
                                row.DocZhuTuoFocuse = true;
                                row.DocZhuTuoFocuseOpen = true;
                            }
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is shown only if it has a message; the save stops
                        // either way.
                        if (!string.IsNullOrEmpty(ex.Message))
                        {
                            WdWinUtils.Alert(ex.Message, "提示");
                        }
                        return;
                    }
                }

                var patientInfo = PatientInfo;
                // The audit runs only in add/edit mode. A null MedicalTypeCode is sent as 0. A
                // false result ends the save without posting anything.
                if (IsAddOrEdit && !"自费".Equals(patientInfo.MedicalTypeName))
                {
                    if (!await StationMenuDoctorUtil.ZySmartAudit(patientInfo.RegisterId,
                        patientInfo.MedicalTypeCode.GetValueOrDefault(),
                        patientInfo.Name, yzEditDatas.ToList()))
                    {
                        return;
                    }
                }
                // The server's stored maximum is incremented so new numbers follow it. If the
                // server returns 7, the first top-level row gets 8 and the next gets 9, because of
                // the post-increment below.
                var maxNo = await YiZhuMaxOrderNo();
                maxNo++;

                for (var i = 0; i < yzEditDatas.Count; i++)
                {
                    var row = yzEditDatas[i];
                    // NextPerformTime is cleared on every row before saving, whatever its type.
                    row.NextPerformTime = null;
                    // For IsZt rows, and only when SYS_PA_100194 is set, frequency, dosage and
                    // total fields are blanked to empty strings or null.
                    if (row.IsZt && HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100194))
                    {
                        row.FrequenceName = "";
                        row.IntervalNum = null;
                        row.IntervalUnit = "";
                        row.IntervalPerformTimes = null;
                        row.PerformDate = "";
                        row.SingleNum = null;
                        row.MeasureUnit = "";
                        row.TotalNum = null;
                        row.TotalUnit = "";
                    }
                    // Only rows with FyzNo 0 are numbered here. Their sub-rows get their numbers
                    // through the inner loop, so a sub-row is never numbered on its own.
                    if (0 == row.FyzNo)
                    {
                        row.YzOrderNo = maxNo++;
                        row.GroupOrderNo = 0;
                        // Sub-rows are looked up by the parent's YzNo across the whole edit list.
                        var yzSubs = ZhuYuanUtils.YiZhuSubDatas(yzEditDatas.ToList(), row.YzNo);
                        var subSeqNo = 1;
                        var recvDept = PatientInfo.EnterDeptId;
                        // A nonzero IsHz puts the patient's EnterDeptId into HzApplyDept;
                        // otherwise the field is cleared.
                        if (row.IsHz != 0)
                        {
                            row.HzApplyDept = recvDept;
                        }
                        else
                        {
                            row.HzApplyDept = "";
                        }
                        // Sub-rows share the parent's YzOrderNo and take GroupOrderNo 1, 2, 3 in
                        // list order, while the parent keeps 0. They also inherit the parent's
                        // flags and apply department.
                        foreach (var doc in yzSubs)
                        {
                            doc.YzOrderNo = row.YzOrderNo;
                            doc.GroupOrderNo = subSeqNo++;
                            doc.Virtue = row.Virtue;
                            doc.IsFirstAll = row.IsFirstAll;
                            doc.IsHz = row.IsHz;
                            doc.IsJj = row.IsJj;
                            doc.PreStopTime = row.PreStopTime;
                            doc.DoctorZt = row.DoctorZt;
                            doc.HzApplyDept = row.HzApplyDept;
                        }
                    }
                }
                try
                {
                    // Stays 0 unless the checks below set it to 1.
                    int yzHwlSpIspass = 0;
                    bool isFirst = false;
                    if (IsAddOrEdit)
                    {
                        //添加判断是护士站的选项卡
                        isFirst = ("1".Equals(obj?.ToString()));
                        // isFirst is true only when the argument's string form is "1". When
                        // HaveHisParam for SYS_PA_100308 with "0" is true, the user also needs
                        // SYS_Right_5000000019. Without it an alert appears, but saving still goes
                        // on with the flag at 0.
                        if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100308, "0"))
                        {
                            if (isFirst)
                            {
                                if (!global::RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000019))
                                {
                                    WdWinUtils.Alert("当前医嘱所在选项卡的【护士站初始化医嘱审核】没有权限", "提示");
                                }
                                else yzHwlSpIspass = 1;
                            }
                        }
                        else
                        {
                            if (isFirst)
                            {
                                yzHwlSpIspass = 1;
                            }
                        }
                    }
                    if (IsAddOrEdit)
                    {
                        // The full save sends the pass flag and both delete lists together with
                        // the rows.
                        await ServiceRequestV2.Post("ZhuYuan.Yi.Zhu.AddOrUpdate.Save")
                                      .Json()
                                      .Add("YzType", YiZhuType, false)
                                      .Add("YzHwlSpIspass", yzHwlSpIspass, false)
                                      .Add("RegisterId", PatientInfo.RegisterId, false)
                                      .Add("YzList", yzEditDatas, true)
                                      .Add("YzDeleteList", deleteYzCodes, false)
                                      .Add("FareDeleteList", deleteFareIds, false)
                                      .RequestAsync();
                        // The delete lists are cleared only after the request returns. If it
                        // throws, they are kept for the next save.
                        deleteYzCodes.Clear();
                        deleteFareIds.Clear();
                    }
                    else
                    {
                        // Reorder mode sends only YzNo, both order numbers and Virtue for each
                        // row.
                        var objs = new List<dynamic>();
                        foreach (var yz in yzEditDatas)
                        {
                            dynamic item = new ExpandoObject();
                            item.YzNo = yz.YzNo;
                            item.YzOrderNo = yz.YzOrderNo;
                            item.GroupOrderNo = yz.GroupOrderNo;
                            item.Virtue = yz.Virtue;
                            objs.Add(item);
                        }
                        await ServiceRequestV2.Post("ZhuYuan.Yi.Zhu.UpdateSerialNo")
                                   .Json()
                                   .Add("RegisterId", PatientInfo.RegisterId, false)
                                   .Add("YzList", objs, true)
                                   .RequestAsync();
                    }
                    // isFirst is always false outside add/edit mode, so reordering always takes
                    // this branch. The fragment closes only when SaveSuccCloseWin returns true.
                    if (!isFirst)
                    {
                        if (SaveSuccCloseWin())
                        {
                            HaveSavedData = true;
                            CloseFragment();
                        }
                    }
                    else if (yzHwlSpIspass == 1)
                    {
                        //添加成功即广播护士
                        var lanbroad = LANBroadcast.New(System.Net.IPAddress.Broadcast.ToString(), 9999);
                        // A UDP broadcast goes to the network broadcast address on port 9999,
                        // carrying the nurse marker and the department id. After that, YiJiApply
                        // is called with AfterYjApplySucc as its callback.
                        lanbroad.BroadcastMessage(SysConstant.BroadcastNurse, His.Common.His.his.DepartmentId, SysConstant.SplitText);
                        //发送药检申请
                        await ZhuYuanUtils.YiJiApply(PatientInfo, yzEditDatas.ToList(), OpenYiZhuDatas,
                                                AfterYjApplySucc, ModuleId, Fragment);
                    }
                    else
                    {
                        // When isFirst is true but the flag stayed 0, the apply step is skipped
                        // and the success handler is called directly with true.
                        AfterYjApplySucc(true);
                    }

                    //调用互联网医院接口
                    PostMedicalCommunityService(YiZhuEditDatas);
                }
                catch (Exception ex)
                {
                    // Errors from the save request and the follow-up steps are shown here. Earlier
                    // failures, such as the audit or max-number lookup, reach the outer catch.
                    ShowErrorMsg(ex.Message);
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Returns the "MaxNo" value for the current patient's RegisterId. The caller increments it
        /// before assigning any number.
        /// </summary>
        async Task<int> YiZhuMaxOrderNo()
        {
            var maxNo = await ServiceRequestV2.Get("ZhuYuan.Patient.YiZhu.SelectMaxOrderNo")
                       .Arg("RegisterId", PatientInfo.RegisterId)
                       .RequestOne<int>("MaxNo");
            return maxNo;
        }
    }
}
