using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using System.Windows.Input;
using System.Windows;
using RenneZa.Admin;
using RenneZa.His.Common;
using RenneZa.Common;
using System.Windows.Controls;
using System.Data;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Emr.View;
using RenneZa.DocView;
using RenneZa.ThirdParty;
using RenneZa.His.Models.Model;
using RenneZa.His.Client;
using RenneZa.His.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 医生工作站面板VM
    /// </summary>
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
#if false // another version's CommandPatientHealthFile: nothing binds it; it names PreViewWindow, which no part has
        /// <summary>
        /// 点击电子病历命令
        /// </summary>
        public ICommand CommandPatientHealthFile { get => new ActionCommand(p =>
        {
            FrameworkElement element = p as FrameworkElement;
            // A parameter that is not a FrameworkElement makes the command do nothing.
            if (element == null) return;

            PreViewWindow previewWindow = new PreViewWindow(this, element);
            previewWindow.ShowDialog();
        }); }
#endif

#if false // another version's CommandAreaTreatmentItemsInfo: nothing calls it; it names GetAreaTreatmentItemsWindow, which no part has
        /// <summary>
        /// 显示区域治疗项目信息命令
        /// </summary>
        public ICommand CommandAreaTreatmentItemsInfo
        {
            get
            {
                return new ActionCommand(p =>
                {
                    FrameworkElement element = p as FrameworkElement;
                    // A parameter that is not a FrameworkElement makes the command do nothing. The
                    // element and the current patient are handed to the window.
                    if (element == null) return;
                    GetAreaTreatmentItemsWindow getAreaTreatmentItemsWindow = new GetAreaTreatmentItemsWindow(element, this.Pateint);
                    getAreaTreatmentItemsWindow.ShowDialog();
                });
            }
        }
#endif

        /// <summary>
        /// 点击跳过命令
        /// </summary>
        public ICommand CommandHealthHut
        {
            get => new ActionCommand(p =>
            {
            });
        }

        /// <summary>
        /// 点击诊室检查报告命令
        /// </summary>
        public ICommand CommandJWReport
        {
            get { return (ICommand)GetValue(CommandJWReportProperty); }
            set { SetValue(value, CommandJWReportProperty); }
        }

        /// 点击检验检查报告命令
        public ICommand CommandJKReport
        {
            get { return (ICommand)GetValue(CommandJKReportProperty); }
            set { SetValue(value, CommandJKReportProperty); }
        }

        /// <summary>
        /// 医嘱数据集合
        /// </summary>
        public ListViewModel<object> YiZhuVM { get { return (ListViewModel<object>)GetValue(YiZhuVMProperty); } set { SetValue(value, YiZhuVMProperty); } }

        /// <summary>
        /// 医生工作站数据初始化
        /// </summary>
        public async void InitData()
        {
            //取诊室数据
            string deptId = Common.His.his.DepartmentId;
            try
            {
                var body = new Dictionary<string, object>
                {
                    { "deptId", deptId }
                };
                string url = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                    + WebApiRouter.ClientApi_MZ_GetPhysicianRooms;
                // When the request returns null, the cloud refresh is skipped and rooms come from
                // whatever the local cache already holds.
                var resJwt = await this.PostApiRequest(url, body);
                if (resJwt != null)
                {
                    if (resJwt.Code != 0) throw new Exception("查询诊室数据失败！错误消息：" + resJwt.Message);
                    // Rows with a null or blank code are dropped because code becomes the
                    // dictionary key below.
                    var cloudZhenShiDatas = JsonUtil.ToObject<List<dynamic>>(resJwt.Data)
                    .Where(p => p.code != null && !string.IsNullOrWhiteSpace(p.code.ToString())).ToList();
                    if (!cloudZhenShiDatas.IsHave())
                    {
                        throw new Exception("云端无诊室数据!");
                    }
                    // The cached room table for this department is replaced with the cloud rows
                    // before it is read back.
                    await RenneZa.His.Common.HisCache.HisLocalCacheUtil.ReplaceTableDataABCER("t_zhengshi", cloudZhenShiDatas,
                            new Dictionary<string, object> { { "deptId", deptId } });

                }
                //加载诊室数据
                var lst = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData("t_zhengshi",
                    new Dictionary<string, dynamic>
                    {
                        { "deptCode", deptId }
                    });
                if (lst == null || lst.Count() == 0)
                {
                    throw new Exception("本科室未绑定诊室!");
                }

                // ToDictionary throws on a duplicate or null code. The catch below turns that into
                // a warning and leaves the previous rooms in place.
                ZhenShiDict = lst.ToDictionary(p => p.code, p => p.codeName);
                ZhenShiDatas = lst;

                if (ZhenShiDict.Count() > 0)
                {
                    SelZhenShiIndex = 0;
                }


            }
            catch (Exception ex)
            {
                // InitData is async void, so every failure must end here. These include a non-zero
                // code, no cloud rooms and no bound rooms.
                Messager.Warning(ex.Message);
                return;
            }


        }

        internal void CheckCRBIDList(string hisMzFlowNo, string hisZyPatientId)
        {

        }

        private void KeShiChange(string deptId)
        {
            try
            {
                // The old rooms and selection are cleared first, so a failed reload leaves nothing
                // from the previous department selected. Index -1 means no room.
                if (ZhenShiDict != null)
                {
                    ZhenShiDict.Clear();
                }
                SelZhenShiValue = "";
                SelZhenShiIndex = -1;
                Fragment.YzControl?.ClearYz();

                //加载诊室数据
                var lst = RenneZa.His.Common.HisCache.HisLocalCacheUtil.LoadTableData("t_zhengshi", new Dictionary<string, dynamic>()
                {
                    {"deptCode",deptId }
                }, "");
                if (lst == null || lst.Count() == 0)
                {
                    throw new Exception("本科室未绑定诊室!");
                }

                ZhenShiDict = lst.ToDictionary(p => p.code, p => p.codeName);
                ZhenShiDatas = lst;
                if (ZhenShiDict.Count() > 0)
                {
                    SelZhenShiIndex = 0;
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }


        private async void ZhenShiChange(string value)
        {
        }

        /// <summary>
        /// 就诊类型
        /// </summary>
        /// <param name="value"></param>
        private async void PatientTabIndexChange(int value)
        {
            // isTimer true makes the query use the waiting-list route.
            await QueryHzDatas(this.Pateint?.his_patient_id, true);
        }

        /// <summary>
        /// 改变前判断
        /// </summary>
        /// <param name="tabIndex"></param>
        /// <returns></returns>
        private bool MainTabIndexChangeBefore(int tabIndex)
        {
            // Leaving with tabIndex 0 is allowed at once when there are no orders or none has UnSubmit
            // status. Otherwise the doctor is asked to confirm.
            if (tabIndex == 0)
            {
                List<MzYzRecViewModel> yzLst = Fragment.GetAllYiZhuData();
                if (yzLst == null || yzLst.Count() == 0)
                {
                    return true;
                }
                //查询未提交的数据
                var unsubmittedYz = yzLst.Where(p => p.Status == MzYzSaveStatus.UnSubmit).ToList();
                if (unsubmittedYz == null || unsubmittedYz.Count == 0)
                {
                    return true;
                }
                if (WdWinUtils.AlertConfirm("你书写的诊疗信息尚未完成，确定离开？", "提示"))
                {
                    return false;
                }
            }
            else if (tabIndex == 1)
            {
                // For tabIndex 1 the answer comes entirely from the record-written check.
                return Fragment.CheckBingLiWrighted();

            }

            return true;


        }

        /// <summary>
        /// 选项改变
        /// </summary>
        /// <param name="tabIndex"></param>
        private async void MainTabIndexChange(int tabIndex)
        {
        }

#if false // another version's LoadInHospApplyRec: nothing calls it; it names HttpServiceMZ, which no part has
        /// <summary>
        /// 加载入院申请记录列表
        /// </summary>
        /// <returns></returns>
        private async Task LoadInHospApplyRec(dynamic patientInfo)
        {
            try
            {
                // Exceptions are swallowed, so a failed load never interrupts the caller.
                if (patientInfo == null)
                {
                    return;
                }

                //加载入院申请记录
                await HttpServiceMZ.GetInHospitalApplyRecList(patientInfo.hisPatientId, patientInfo.HisMzFlowNo);

            }
            catch (Exception)
            {
            }
        }
#endif

        /// <summary>
        /// 设置患者列表项
        /// </summary>
        /// <param name="selectItem"></param>
        private void SetPatientListItem(dynamic selectItem)
        {
            if (selectItem == null)
                return;

            // Tab 0 sets SelectedHouZhenItem and tab 1 sets SelectedJiuZhenItem. Any other index
            // falls through to SelectedJieSuJiuZhenItem.
            if (PatientTabIndex == 0)
            {
                SelectedHouZhenItem = selectItem;
                return;
            }
            if (PatientTabIndex == 1)
            {
                SelectedJiuZhenItem = selectItem;
                return;
            }

            SelectedJieSuJiuZhenItem = selectItem;

        }


        /// <summary>
        /// 查询患者列表
        /// </summary>
        /// <param name="patientCode">患者名或读卡数据</param>
        /// <returns>患者列表</returns>
        private async Task<dynamic> QueryPatientList(string patientCode = "")
        {
            // A null or whitespace code is sent as an empty string so the body always holds a
            // string.
            if (string.IsNullOrWhiteSpace(patientCode))
            {
                patientCode = "";
            }
            var body = new Dictionary<string, object>()
            {
                { "deptId",Common.His.his.DepartmentId},
                { "zhenshiId",await QueryZhenshiId()},
                { "name",patientCode}
            };
            string url = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                    + WebApiRouter.MZAPI_DOC_GetPatientList;
            return await this.PostApiRequest(url, body);
        }

        /// <summary>
        /// 查询患者候诊信息
        /// </summary>
        /// <param name="patientCode">患者名或读卡数据</param>
        /// <returns>候诊信息</returns>
        internal async Task<dynamic> QueryHzDatas(string patientCode = "", bool isTimer = false)
        {
            if (string.IsNullOrWhiteSpace(patientCode))
            {
                patientCode = "";
            }
            var body = new Dictionary<string, object>()
            {
                { "deptId",Common.His.his.DepartmentId},
                { "zhenshiId",await QueryZhenshiId()},
                { "patientCode",patientCode}
            };
            string url = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                    + (isTimer ? WebApiRouter.MZAPI_DOC_GetWaitingPatientList : WebApiRouter.MZAPI_DOC_GetPatientList);
            var resJwt = await this.PostApiRequest(url, body);
            // The queue (no patient asked) is kept as the waiting list that the page shows and the calling sends.
            if (resJwt != null && resJwt.Code == 0 && patientCode == "")
            {
                this.HouZhenDatas = JsonUtil.ToObject<List<dynamic>>(resJwt.Data) ?? new List<dynamic>();
                this.FilterHouZhenDatas();
            }
            return resJwt;
        }


        /// <summary>
        /// 过滤候诊数据
        /// </summary>
        private void FilterHouZhenDatas()
        {
            // Filtering applies only while the first patient tab is active.
            if (PatientTabIndex != 0) return;
            var lst = this.HouZhenDatas;
            if (lst?.Count > 0)
            {
                if (string.IsNullOrWhiteSpace(QueryKey) == false)
                {
                    // string.Contains is ordinal and case-sensitive, so the key must match part of
                    // the name exactly.
                    lst = lst.FindAll(p => p.PatientName.Contains(QueryKey));
                }
                // The list is replaced even when the filter leaves it empty. In that case the
                // previous selection is left as it was.
                HouZhenList = lst;
                if (lst?.Count > 0)
                {
                    SelectedHouZhenItem = lst[0];
                }
            }
            else
            {
                HouZhenList = new List<dynamic>();
            }
        }

#if false // another version's ShowPatientToView: nothing calls it; it sets the current patient (read from the visit lists here) and names DoctorWorkstationViewModel.YzHelper, JudgeZhenshiAuthentication, BtnJiuZhenAndBroadcast_Click and more, which no part has
        /// <summary>
        /// 显示患者到界面
        /// </summary>
        /// <param name="pateint"></param>
        private async void ShowPatientToView(dynamic pateint)
        {
            try
            {
                // Pateint is set before the null check, so passing null clears the current
                // patient.
                this.Pateint = pateint;
                if (pateint == null)
                    return;
                string phid = Convert.ToString(pateint?.his_patient_id);
                if (string.IsNullOrWhiteSpace(phid) == false)
                {
                    // The patient's order list is requested before the room permission check runs.
                    this.YzHelper.GetDoctorYiZhuList(phid);
                }

                //校验权限
                var ret = await JudgeZhenshiAuthentication(Pateint);
                if (ret == false)
                {
                    // A failed permission check clears the patient and skips the broadcast and
                    // list refresh.
                    Pateint = null;
                    return;
                }
                //点击播报
                if (BtnJiuZhenAndBroadcast_Click != null)
                {
                    BtnJiuZhenAndBroadcast_Click(null, null);
                }
                // The spoken text uses the patient name and the selected room value as passed
                // through Is_bchold.
                string bcContent = "【" + pateint.PatientName + "】，请到【" + Is_bchold(this.SelZhenShiValue) + "】就诊。";
                RenneZa.His.Common.HisTextToSpeechUtil.TextToSpeech(bcContent);
                var speakBtn = WdVisualUtils.FindVisualChildByName<FrameworkElement>(Application.Current.MainWindow, "btnSpeakStop");
                if (speakBtn != null)
                {
                    speakBtn.Visibility = Visibility.Visible;
                }

                //查询候诊患者列表
                var recasync = await this.QueryHzDatas(phid);
                if (recasync != null)
                {
                    this.HouZhenDatas = JsonUtil.ToObject<List<dynamic>>(recasync.Data);
                    // A null parse result becomes an empty list so FilterHouZhenDatas can run
                    // safely.
                    if (this.HouZhenDatas == null)
                    {
                        this.HouZhenDatas = new List<dynamic>();
                    }

                    this.FilterHouZhenDatas();

                }
                //设置病历显示
                this.MainTabIndexChange(this.MainTabIndex);
            }
            catch (Exception ex)
            {
                Messager.Warning(ex.Message);

            }
        }
#endif
#if false // another version's GetAgeUnitName: nothing calls it; it names Year, Month, which no part has
        /// <summary>
        /// 获取患者年龄单位
        /// </summary>
        /// <param name="ageUnit"></param>
        /// <returns></returns>
        public static string GetAgeUnitName(string ageUnit)
        {
            // Any value other than Year or Month, including null, returns the day unit.
            if (string.Equals(Year, ageUnit))
            {
                return "岁";
            }
            else if (string.Equals(Month, ageUnit))
            {
                return "月";
            }
            else
            {
                return "天";
            }
        }
#endif

        /// <summary>
        /// 数据选项改变前判断
        /// </summary>
        /// <param name="dgvType">数据选项卡类型</param>
        /// <returns>允许选项</returns>
        private bool DgvSelectChangeBefor(int dgvType)
        {

            return true;
        }


        /// <summary>
        /// 数据选项改变
        /// </summary>
        /// <param name="dgvType">数据选项卡类型</param>
        /// <param name="selectedItem">数据</param>
        private async void DtgSelectionChange(int dgvType, dynamic selectedItem)
        {
            // Choosing the tab that is already active does nothing. Types outside the three enum
            // cases are ignored.
            if (dgvType == PatientTabIndex)
                return;
            switch (dgvType)
            {
                case PatientTabIndexEnum.hz:
                    PatientTabIndex = PatientTabIndexEnum.hz;
                    this.SelectedHouZhenItem = selectedItem;
                    return;
                case PatientTabIndexEnum.jz:
                    PatientTabIndex = PatientTabIndexEnum.jz;
                    this.SelectedJiuZhenItem = selectedItem;
                    return;
                case PatientTabIndexEnum.jsjz:
                    PatientTabIndex = PatientTabIndexEnum.jsjz;
                    this.SelectedJieSuJiuZhenItem = selectedItem;
                    return;
            }
        }

        /// <summary>
        /// 在服务端保存医嘱
        /// </summary>
        /// <param name="yzLst">医嘱列表</param>
        /// <param name="yzFyLst">医嘱对应的收费列表</param>
        public async void SaveYz(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            try
            {
                // The flow code is captured before the record is saved because saving the record
                // can create a visit and replace Pateint.flowCode. Comparing against this copy
                // shows whether the orders still point at the old visit.
                string flowCode = Pateint?.flowCode;
                createDateStr = Pateint?.createdDate2;
                Fragment.BtnSaveClick(null, null);
                // 如果病历保存时创建了就诊单，这里需要更新
                if (flowCode != Pateint?.flowCode)
                {
                    // When the record save produced a new flow code, every order is restamped with
                    // that code and the patient's status so the server links them to the visit
                    // that now exists.
                    yzLst.ForEach(d =>
                    {
                        d.FlowCode = Pateint?.flowCode;
                        d.FlowStatus = Pateint?.Status.ToString();
                    });
                }


                // This passes the flow code read after the record save, not the captured one.
                var ret = await SaveYzToService(yzLst, yzFyLst, Pateint?.flowCode);
                if (ret.Code != 0)
                {
                    throw new Exception(ret.Message);
                }

            }
            catch (Exception ex)
            {
                Messager.Warning("保存医嘱失败，失败原因：" + ex.Message);
            }
        }

        /// <summary>
        /// 保存医嘱到服务端
        /// </summary>
        /// <param name="yzLst"></param>
        /// <param name="yzFyLst"></param>
        /// <returns></returns>
        private async Task<ResponseEntityV2> SaveYzToService(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst, string flowCode)
        {
            // This default result, code -1, is returned when the save gets an empty response or
            // one that does not parse. A server error code and message overwrite it.
            ResponseEntityV2 errRes = new ResponseEntityV2(new Newtonsoft.Json.Linq.JObject(), 0)
            {
                Code = -1,
                Message = "医嘱保存失败,请重试!"
            };
            var yzDatas = new
            {
                yzList = yzLst,
                yzFyList = yzFyLst
            };

            // The save body carries orders and fee rows together as one encrypted JSON string
            // under yzJson.
            var yzBody = new Dictionary<string, object>
            {
                { "yzJson", RenneZa.His.Common.HisSecurityCryptoUtil.EncryptString(JsonUtil.ToJson(yzDatas)) }
            };

            // The state check receives only the order list, encrypted, without the fee rows.
            var checkBody = new Dictionary<string, object>
            {
                { "yzJson" , RenneZa.His.Common.HisSecurityCryptoUtil.EncryptString(JsonUtil.ToJson(yzLst))}
            };

            string yzSaveUrl = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                + WebApiRouter.MZAPI_DOC_SaveDoctorAdvices;
            bool isSuccess = false;
            var res = await this.PostApiRequestToString(yzSaveUrl, yzBody);
            if (!string.IsNullOrWhiteSpace(res))
            {
                var resJwt = JsonUtil.ToObject<ResponseEntityV2>(res);
                if (resJwt != null)
                {
                    if (resJwt.Code == 0)
                    {
                        isSuccess = true;
                    }
                    else
                    {
                        errRes.Code = resJwt.Code;
                        errRes.Message = resJwt.Message;
                    }
                }
            }

            // The state check runs only after the server accepted the save with code 0.
            if (!isSuccess)
            {
                return errRes;
            }

            string yzCheckUrl = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                + WebApiRouter.MZAPI_COMM_CheckYzListState;
            var resCheck = await this.PostApiRequest(yzCheckUrl, checkBody);
            // A null check response is reported as code 2 with a reissue message. A non-zero code
            // keeps the server's code and appends the maintenance note, except code 2, which keeps
            // the server message unchanged.
            if (resCheck != null)
            {
                if (resCheck.Code != 0)
                {
                    errRes.Code = resCheck.Code;
                    errRes.Message = resCheck.Message + "[医嘱状态校验异常],请联系维护商!";
                    //医嘱异常
                    if (resCheck.Code == 2)
                    {
                        errRes.Code = 2;
                        errRes.Message = resCheck.Message;
                    }

                    return errRes;
                }
            }
            else
            {
                errRes.Code = 2;
                errRes.Message = "医嘱数据异常，请关闭界面，重新签发之后再进行提交!";

                return errRes;
            }

            // On success the caller receives the check response, not the save response.
            return resCheck;
        }

        /// <summary>
        /// 提交医嘱
        /// </summary>
        /// <param name="yzLst">医嘱列表</param>
        /// <param name="yzFyLst">医嘱对应的收费列表</param>
        public async void SubmitYz(List<MzYzRecViewModel> yzLst, List<MzYzCostRecViewModel> yzFyLst)
        {
            try
            {
                string flowCode = Pateint?.flowCode;
                createDateStr = Pateint?.createdDate2;
                Fragment.BtnSaveClick(null, null);
                // Orders are set to Submit and restamped only when saving the record produced a
                // new flow code. Otherwise they are sent as passed in.
                if (flowCode != Pateint?.flowCode)
                {
                    yzLst.ForEach(d =>
                    {
                        d.Status = MzYzSaveStatus.Submit;
                        d.FlowCode = Pateint?.flowCode;
                        d.FlowStatus = Pateint?.Status.ToString();
                        d.TryHandleYiJiDetailStatus(Pateint?.hisMzFlowNo);
                    });
                }
                dynamic advicesObj = new
                {
                    yzList = yzLst,
                    yzFyList = yzFyLst
                };
                var body = new Dictionary<string, object>
                {
                    { "yzJson", HisSecurityCryptoUtil.EncryptString(JsonUtil.ToJson(advicesObj)) }
                };
                string url = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                    + WebApiRouter.MZAPI_DOC_SubmitDoctorAdvices;
                var res = await this.PostApiRequestToString(url, body);
                // An empty or unparsable submit response ends the method without any message to
                // the doctor.
                if (string.IsNullOrWhiteSpace(res))
                {
                    return;
                }
                var resJwt = JsonUtil.ToObject<ResponseEntityV2>(res);
                if (resJwt == null)
                {
                    return;
                }
                // The warning shows the raw response text, not just its message field.
                if (resJwt.Code != 0)
                {
                    Messager.Warning(res);
                    return;
                }

                string yzCheckUrl = HisConfiguration.GetConfig(MzSystemCode.HisCloudApiAddr)
                + WebApiRouter.MZAPI_COMM_CheckYzListState;

                var yzBody = new Dictionary<string, object>
                {
                    { "yzJson", HisSecurityCryptoUtil.EncryptString(JsonUtil.ToJson(yzLst)) }
                };

                var resCheck = await this.PostApiRequest(yzCheckUrl, yzBody);
                if (resCheck != null)
                {
                    if (resCheck.Code != 0)
                    {
                        Messager.Warning(resCheck.Message + "[医嘱状态校验异常],请联系维护商!");
                        //医嘱异常
                        if (resCheck.Code == 2)
                        {
                            Messager.Warning(resCheck.Message);
                            return;
                        }

                        return;
                    }
                }
                else
                {
                    Messager.Warning("医嘱数据异常，请关闭界面，重新签发之后再进行提交!");

                    return;
                }
                // The completion alert appears only when both the submit response parsed and the
                // state check returned code 0.
                Messager.Success("操作完成!");
            }
            catch (Exception ex)
            {
                Messager.Warning("保存医嘱失败，失败原因：" + ex.Message);
            }
        }
    }
}
