using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common.Config;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Lis.Agreement;
using RenneZa.Lis.Business.Fragments;
using RenneZa.Lis.Business.Fragments.Child;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Third;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        public ICommand CommandPrintReport { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandAuthPrint { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandJqJyHr { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandOneKeyMatch { get => (ICommand)GetValue(); set => SetValue(value); }
        internal bool IsShowOneKeyMatch { get => GetBool(); set => SetValue(value); }

        internal async void InitDatas(Fragment fragment)
        {
            this.Fragment = fragment;
            this.NeedApplyModel.OnRowAddApplyAction = AddApplyActionTask;
            this.NeedApplyModel.OnRowReAddApplyAction = ReAddApplyAction;

            this.ApplyBillModel.GroupAddedAction = GroupAddedYbIdAction;
            this.ApplyBillModel.GroupDeleteAction = DeleteGroupAction;
            this.ApplyGroupModel.GroupAddedAction = GroupAddedAction;

            this.ApplyBillModel.EquipmentSelectedAction = EquipmentSelectedAction;

            ApplyProjectModel.OnTordaVioatasChangeAction = ProjectChangeAction;

            PatientModel.OnPatientRowChangedAction = OnPatientChangedAsync;
            PatientModel.OnEquipSelectedChangedAction = OnEquipSelectedChanged;

            // Equipment data is awaited before NewApply, which refreshes group selectability from
            // it.
            await LoadEquipDatas();

            NewApply(null);
            if (IsAddApply)
            {
                this.Loading.Show();

                await PatientModel.LoadNeedApplyAsync();

                TableSelecteChanged();

                NeedApplyModel.IsAddApply = false;
                PatientModel.IsAddApply = false;

                this.Loading.Hide();
            }
            else
            {
                this.QrCodeRegisterApply(null);
            }

            LoadDayApplyDatas(null);

            await LoadTestInterface();

            this.Loading.Hide();

        }

        /// <summary>
        /// 新加申请单
        /// </summary>
        /// <param name="obj"></param>
        private void NewApply(object obj)
        {
            // A draft in progress is never wiped by a second New; the user must cancel or save
            // first.
            if (IsAddApply)
            {
                Messager?.Info("已经是新加申请单不能再次创建！");
                return;
            }

            IsAddApply = true;
            ApplyBillModel.ApplyCode = "";
            ApplyBillModel.IsAddApply = true;
            ApplyBillModel.Patient = new PatientInfo() { Sex = 1 };
            // The sampling time defaults to five minutes before now, e.g. 09:55 when the form is
            // opened at 10:00.
            ApplyBillModel.ApplyInfo = new ApplyBill()
            {
                SamplingTime = DateTime.Now.AddMinutes(-5)
            };
            ApplyBillModel.AgeUtilIndex = 0;
            ApplyBillModel.ApplyGroupDatas?.Clear();
            ApplyBillModel.UpdateCanSelectEquip("");

            // Clearing the added groups before the refresh makes every group tied to any equipment
            // selectable again.
            addGroupIds?.Clear();
            RefreshGroupControl(false);

            ApplyProjectModel.IsAddApply = true;
            NeedApplyModel.IsAddApply = true;
            ApplyProjectModel.ApplyTordaVioatas?.Clear();

            PatientModel.IsAddApply = true;
            OptRecordModel.OptRecords?.Clear();

            InitSearchBoxApplyGroupDatas();
        }

        /// <summary>
        /// 二维码扫描登记申请单
        /// </summary>
        /// <param name="obj"></param>
        public async void QrCodeRegisterApply(object obj)
        {
            // This acts only at the end of a batch operation. The flag is cleared first, so a
            // repeated call does nothing.
            if (IsBatchOpt)
            {
                IsBatchOpt = false;
                // 二维码扫描登记还是有组合信息
                NewApply(null);
                await PatientModel.LoadNeedApplyAsync(onlyNewApply: true);
                LoadDayApplyDatas(null);
                PatientModel.IsAddApply = false;
            }
        }

        /// <summary>
        /// 批量操作申请单
        /// </summary>
        /// <param name="obj"></param>
        public void BatchScanCode(object obj)
        {
            var fragment = new BatchScanCodeFragment();
            fragment.Model.ApplyCodeRegister = async (x) =>
            {
                Debug.WriteLine($"测试一下异步情况：收到条码：{x}");
                // 强制模态对话框 为了解决界面可以刷新数据从 饿汉模式 变成 懒加载模式
                NewApply(null);
                await PatientModel.LoadNeedApplyAsync(onlyNewApply: true, applyCode: x);
                // A barcode scanned twice would load the same form twice; DistinctBy keeps the
                // first entry for each ApplyCode.
                PatientModel.PatientDatas = new ObservableCollection<ApplyPatientInfo>(PatientModel.PatientDatas.DistinctBy(p => p.Patient.ApplyCode));
                PatientModel.IsAddApply = false;
                LoadDayApplyDatas(null);
            };
            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }

        /// <summary>
        /// 取消申请单
        /// </summary>
        /// <param name="obj"></param>
        private void CancleApply(object obj)
        {
            IsAddApply = false;
            ApplyBillModel.IsAddApply = false;
            ApplyProjectModel.IsAddApply = false;
            NeedApplyModel.IsAddApply = false;
            PatientModel.IsAddApply = false;
            addGroupIds.Clear();


            // With no patients loaded, the current selection is left unchanged.
            if (PatientModel.PatientDatas?.Count > 0)
            {
                PatientModel.PatientItem = PatientModel.PatientDatas[0];
            }
        }

        /// <summary>
        /// 保存申请单
        /// </summary>
        /// <param name="obj"></param>
        private async void SaveApply(object obj)
        {
            if (await SaveApplyInfo(false))
            {
                Messager.Success("保存申请单成功！");
                // Third-party registration runs on a background task two seconds after the save
                // and is not awaited here.
                if (ConfigCache.GetBool("UseEletricApply", false) == true)
                {
                    _ = Task.Factory.StartNew(async () =>
                    {
                        await Task.Delay(2 * 1000);
                        await ThirdApplyAction(ApplyAction.Register, true);
                    });
                }

            }
        }
        private async Task<bool> SaveApplyInfo(bool isAuthor)
        {
            // The patient's ApplyCode is aligned with the bill before validation, since the two
            // can drift apart.
            if (this.PatientModel.CurrentPatient != null && //  PatientInfo中的ApplyCode和ApplyBill中ApplyCode信息不同步
                this.PatientModel.CurrentPatient.ApplyCode != this.ApplyBillModel.ApplyInfo.ApplyCode)
            {
                this.PatientModel.CurrentPatient.ApplyCode = this.ApplyBillModel.ApplyInfo.ApplyCode;
            }

            if (!ApplyBillModel.Valid())
            {
                return false;
            }

            if (ApplyProjectModel.ApplyTordaVioatas == null)
            {
                ApplyProjectModel.ApplyTordaVioatas = new ObservableCollection<ApplyProject>();
            }

            // A form must carry at least one project. A missing list is treated as empty and
            // rejected.
            if (ApplyProjectModel.ApplyTordaVioatas.Count == 0)
            {
                Messager.Warning("请先挂申请单项目，再点保存！");
                return false;
            }

            var eBill = YiBaoManager.Init().UIEBill;
            // An insured patient with no card-read bill cannot save the form. Answering Yes aborts
            // so the card can be read. Answering No and then confirming saves only the patient and
            // returns that result, without saving the bill or its projects.
            if (Helper.IsSiPatient(ApplyBillModel.Patient))
            {
                if (eBill == null)
                {
                    var msg = ApplyBillModel.Patient.PatientType == 1 ? "该病人是医保病人，您先需要进行医保病人读卡或手工手入病人信息？" : "该病人是商保病人，您先需要进行商保病人读卡或手工手入病人信息？";
                    var ret = WdWinUtils.AskYesNo(msg);
                    if (ret == System.Windows.MessageBoxResult.No)
                    {
                        var cret = WdWinUtils.WinConfirm("确定继续保存该病人身份类型吗？");
                        if (cret)
                        {
                            return await PatientModel.SavePatient(false);
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            if (!await this.PatientModel.SavePatient(false))
            {
                return false;
            }


            if (ApplyBillModel.ApplyGroupDatas == null)
            {
                ApplyBillModel.ApplyGroupDatas = new ObservableCollection<AppplyGroup>();
            }

            ApplyBill applyModel = ApplyBillModel.ApplyInfo;
            // Id 0 marks a form not yet stored, and only then does it take the code shown on
            // screen.
            if (string.IsNullOrEmpty(applyModel.Id))
            {
                applyModel.ApplyCode = ApplyBillModel.ApplyCode;
            }

            // The card number stored on the patient must equal the one on the card-read bill. The
            // patient was already saved above, so a mismatch stops only the bill and projects from
            // being saved.
            if (Helper.IsSiPatient(this.PatientModel.CurrentPatient))
            {
                if (eBill != null)
                {
                    var Medical = this.PatientModel.CurrentPatient.MedicalCardNo;
                    if (Medical != eBill.PersonNo)
                    {
                        WdWinUtils.Alert(title: "温馨提示",
                            msg: $"病人基本信息的医保卡号:{Medical} \n 与该病人的读卡信息的医保卡号:{eBill.PersonNo} 不一致!");
                        return false;
                    };
                }
            }
            applyModel.PatientId = PatientModel.CurrentPatient.Id;
            applyModel.PatientName = PatientModel.CurrentPatient.PatientName;
            applyModel.MedicalCardNo = PatientModel.CurrentPatient.VisitNo;
            applyModel.PatientType = PatientModel.CurrentPatient.PatientType;

            if (this.ApplyBillModel.IsAddApply)
            {
                Loading.Show();

                // 1）添加的新修改方式CSApllyModel（使用SqliteRepository）,保存修改，修改为SqlInterface
                await this.ApplyBillModel.SaveApplyInfo(isAuthor);
                // 2）停用旧方式的申请单
                // 20200825 需要刷新申请单ID，因为保存申请单后ApplyId=0,需要申请单ID和病人ID对应
                foreach (var item in ApplyProjectModel.ApplyTordaVioatas)
                {
                    // Id and RegId are read here only after SaveBill has completed above. The
                    // projects are then saved against these values, so this order must be kept.
                    item.ApplyCode = applyModel.ApplyCode;
                    item.RegId = applyModel.RegId;
                    item.ApplyId = applyModel.Id;
                    item.PatientId = this.PatientModel.CurrentPatient.Id;
                    item.PatientApplyId = this.PatientModel.CurrentPatient.PatientApplyId;
                    item.PatientName = this.PatientModel.CurrentPatient.PatientName;
                    item.PatientType = this.PatientModel.CurrentPatient.PatientType;
                    item.ReportType = 0;
                }
                // 3）新的保存方式2019-10-12 19:51:29
                if (!ApplyProjectModel.SaveProjectAsync(ApplyBillModel.ApplyInfo, isAuthor))
                {
                    Loading.Hide();
                    Messager.Warning("保存申请单项目失败，请检查数据！");
                    return false;
                }
                // Add mode is left only after the projects are saved. On failure the form stays in
                // add mode so the user can save again.
                IsAddApply = false;
                ApplyProjectModel.IsAddApply = false;
                ApplyProjectModel.ApplyId = applyModel.Id;
                ApplyProjectModel.ApplyState = applyModel.State;

                ApplyBillModel.IsAddApply = false;

                //中联动态DNA识别，需要配型检验单和病人信息关联才可以使用
                if (ConfigCache.MainIntfUse(Name.ZhongLianDNA))
                {
                    await new ZhongLianDNADynamicIdentify().Handle(EventArgs.Empty, new object[]{
                                new KeyValuePair<string,object>("ApplyInfo", applyModel),
                                new KeyValuePair<string,object>("ProjectInfo", ApplyProjectModel.ApplyTordaVioatas),
                                new KeyValuePair<string,object>("PatientInfo", PatientModel.CurrentPatient)
                            });
                }

                Loading.Hide();
            }
            else
            {
                await ApplyBillModel.SaveApplyInfo(isAuthor);
                // 申请单项目信息会影响申请单信息：修改字段信息：采样时间，送检医师
                if (!ApplyProjectModel.SaveProjectAsync(ApplyBillModel.ApplyInfo, isAuthor))
                {
                    Messager.Warning("保存申请单项目失败，请检查数据！");
                    return false;
                }
            }

            // With auto-combine on, the barcode combine step replaces the report reload.
            if (ConfigCache.GetSpValue(SpKey.IsAutoCombine))
            {
                CombineBarcode();
            }
            else
            {
                LoadReportData();
            }

            return true;
        }

        /// <summary>
        /// 删除申请单
        /// </summary>
        /// <param name="obj"></param>
        private async void DeleteApply(object obj)
        {
            if (ApplyBillModel.IsAddApply)
            {
                Messager.Info("当前是新加申请单请取消添加。");
                return;
            }

            var ret = await this.ApplyBillModel.DeleteApply();
            if (ret)
            {
                await PatientModel.LoadNeedApplyAsync();
                await Task.Delay(500);

                int index = PatientModel.PatientDatas.IndexOf(PatientModel.PatientItem);
                if (index == 0)
                {
                    PatientModel.PatientItem = PatientModel.PatientDatas.Skip(1).FirstOrDefault();
                }
                else
                {
                    PatientModel.PatientItem = PatientModel.PatientDatas.Take(index - 1).LastOrDefault();
                }

                if (PatientModel.PatientItem == null)
                {
                    NewApply(null);
                }
            }
        }

        #region Group处理

        /// <summary>
        /// 界面组合搜索框重赋值
        /// </summary>
        private void InitSearchBoxApplyGroupDatas()
        {
            // Only groups that RefreshGroupControl left selectable appear in the search box.
            HospitalGroupDatas.Clear();
            // 过滤掉已经添加到申请单中了
            foreach (var t in HospitalApplyGroups)
            {
                if (t.IsSelected)
                {
                    // The JSON round trip produces a dynamic copy, so ApplySex can be replaced
                    // with its display text from SexDatas, keyed by ApplySex as text. The
                    // TestGroup itself is not changed.
                    dynamic obj = JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(t));
                    obj.ApplySex = SexDatas[t.ApplySex.ToString()];

                    HospitalGroupDatas.Add(obj);
                }
            }
        }

        /// <summary>
        /// 从组合一览中追加组合
        /// </summary>
        /// <param name="groupId"></param>
        private void GroupAddedYbIdAction(string groupId, bool isThridAdd, string applyCode)
        {
            // groupId must exist in HospitalApplyGroups. An unknown id yields null, which
            // GroupAdded does not handle.
            TestGroup tempGroup = HospitalApplyGroups.FirstOrDefault(x => x.Id == groupId);
            GroupAdded(tempGroup, isThridAdd, applyCode);
        }

        /// <summary>
        /// 从组合一览中追加组合
        /// </summary>
        /// <param name="groupItem"></param>
        private void GroupAddedAction(TestGroup groupItem)
        {
            GroupAdded(groupItem);
        }

        /// <summary>
        /// 组合ID或组合UI对象添加组合信息
        /// </summary>
        /// <param name="groupItem"></param>
        private void GroupAdded(TestGroup groupItem, bool isThridAdd = false, string applyId = "0")
        {
            if (this.ApplyBillModel.ApplyGroupDatas == null)
            {
                this.ApplyBillModel.ApplyGroupDatas = new ObservableCollection<AppplyGroup>();
            }

            // 1）从组合对话框中添加
            // 2）直接添加HIS组合
            // isSelected:1;Override OPT_TYPE:0;Insert OPT_TYPE:1
            if (groupItem.IsSelected || isThridAdd)
            {
                // A third-party add of a group that is not currently selectable is ignored rather
                // than treated as a removal.
                if (isThridAdd && groupItem.IsSelected == false)
                {
                    return;
                }
                // 1）Edit模式下需要根据申请单编辑改变项目禁用标识
                ApplyProjectModel.GroupAdded(groupItem.Id);

                // 2）申请单组合集Add组合
                AppplyGroup newGroup = JsonConvert.DeserializeObject<AppplyGroup>(JsonConvert.SerializeObject(groupItem));
                // The AppplyGroup is built from the TestGroup's matching property names. ApplyCode
                // receives the applyId argument, which is "0" when none is passed.
                newGroup.ApplyCode = applyId;
                ApplyBillModel.ApplyGroupDatas.Add(newGroup);

                // addGroupIds drives the equipment narrowing in CanApplyEquipmentGroups, so it
                // must be updated before OnGroupChanged runs.
                addGroupIds.Add(groupItem.Id);
            }
            else
            {
                // Choosing a group that is not selectable removes it from the form, so the same
                // action toggles a group on and off.
                this.ApplyBillModel.DeleteGroup(groupItem.Id);
            }

            OnGroupChanged(true);
        }


        /// <summary>
        /// 删除组合
        /// </summary>
        /// <param name="groupId"></param>
        private void DeleteGroupAction(string groupId)
        {
            this.ApplyProjectModel.DeleteGroup(groupId);
            addGroupIds.Remove(groupId);

            // Removing a group refreshes without the equipment filter, so the candidates widen
            // again to all equipment for the remaining groups.
            OnGroupChanged(false);
        }

        /// <summary>
        /// Order matters here. The selectable flags are refreshed first, then the equipment list,
        /// which may set HospitalEquipmentId, then the search box, which is built from the flags.
        /// </summary>
        private void OnGroupChanged(bool filterEquip)
        {
            RefreshGroupControl(filterEquip);

            this.ApplyBillModel.UpdateCanSelectEquip(CanApplyEquipmentIds(filterEquip));
            // 重新刷新搜索框
            InitSearchBoxApplyGroupDatas();
        }

        /// <summary>
        /// A group is offered for adding only when it is linked to one of the candidate equipment
        /// rows and has not already been added. Example: equipment E1 carries groups A and B. After
        /// A is added, the candidates narrow to rows for group A, E1 is kept, and only B stays
        /// selectable.
        /// </summary>
        private void RefreshGroupControl(bool filterEquip)
        {
            try
            {
                var equips = this.CanApplyEquipmentGroups(filterEquip);
                var equipIds = new List<string>();
                foreach (var equip in equips)
                {
                    equipIds.Add(equip.HospitalEquipId);
                }
                List<DbEquipTestGroup> groups = HospitalEquipGroups.FindAll(group => equipIds.Contains(group.HospitalEquipId));
                List<string> groupIds = new();
                foreach (var group in groups)
                {
                    groupIds.Add(group.GroupId);
                }

                foreach (var item in HospitalApplyGroups)
                {
                    bool flag = false;
                    if (groupIds.Contains(item.Id) && !addGroupIds.Contains(item.Id))
                    {
                        flag = true;
                    }

                    item.IsSelected = flag;

                }
            }
            catch (Exception exc)
            {
                WdWinUtils.Alert(exc.Message, "温馨提示");
            }
        }

        /// <summary>
        /// Yields a comma list with a trailing comma and one entry per row. For example,
        /// "E1,E1,E2," when E1 carries two added groups. When exactly one row remains,
        /// HospitalEquipmentId is set to it, which then narrows every later call made with
        /// filterEquip true.
        /// </summary>
        internal string CanApplyEquipmentIds(bool filterEquip)
        {
            var datas = this.CanApplyEquipmentGroups(filterEquip);
            string ids = string.Empty;
            foreach (var item in datas)
            {
                ids += item.HospitalEquipId + ",";
            }
            if (datas.Count == 1)
            {
                this.HospitalEquipmentId = datas[0].HospitalEquipId;
            }
            return ids;
        }


        /// <summary>
        /// 可以匹配的检测仪器集合
        /// </summary>
        /// <param name="filterEquip"></param>
        /// <returns></returns>
        private List<DbEquipTestGroup> CanApplyEquipmentGroups(bool filterEquip = false)
        {
            var equips = this.HospitalEquipGroups;

            if (filterEquip && !string.IsNullOrEmpty(this.HospitalEquipmentId))
            {
                equips = this.HospitalEquipGroups.FindAll(x => x.HospitalEquipId == HospitalEquipmentId);
            }

            if (addGroupIds.Count > 0)
            {
                equips = equips.FindAll(x => addGroupIds.Contains(x.GroupId));
            }

            return equips;
        }

        /// <summary>
        /// 过滤检测组合
        /// </summary>
        /// <param name="obj"></param>
        private void EquipmentSelectedAction(string obj)
        {
            RefreshGroupControl(true);
            InitSearchBoxApplyGroupDatas();
        }
        #endregion

        /// <summary>
        /// 修改病人信息
        /// </summary>
        /// <param name="applyPatient"></param>
        private void OnPatientChangedAsync(ApplyPatientInfo applyPatient)
        {
            Loading?.Show();
            // 过去为了修改方便：默认每个申请体里都有一个患者信息对象
            if (applyPatient.Patient == null)
            {
                // A missing Patient marks an entry registered from a result. It is opened as a new
                // form with empty collections.
                applyPatient.IsResultRegist = true;
            }

            // IsResultRegist Instance Property
            if (applyPatient.IsResultRegist)
            {
                applyPatient.IsResultRegist = true;
                applyPatient.Patient = new PatientInfo();
                applyPatient.ApplyGroupDatas = new List<AppplyGroup>();
                applyPatient.ApplyTordaVioatas = new List<ApplyProject>();
                applyPatient.Records = new List<FlowRecord>();

                var applybill = applyPatient.ApplyInfo;
                // ApplyDate must be in exactly this format, or ParseExact throws a
                // FormatException.
                var applyTime = DateTime.ParseExact(applybill.ApplyDate, "yyyy-MM-dd HH:mm:ss", CultureInfo.CurrentCulture);
                // 这里需要界面联动ApplyBillModel.Patient为applyPatient.Patient
                // 界面isAddApply = true,var patientModel = this.ApplyBillModel.Patient;
                // patientModel.LisFee == null,patientModel.LisFee = "0.00"界面显示医保结算情况；
                this.ApplyBillModel.Patient = applyPatient.Patient;
                this.ApplyBillModel.ApplyInfo = applybill;
                this.ApplyBillModel.ApplyInfo.PatientApplyDate = applyTime;
                this.ApplyBillModel.ApplyCode = applybill.ApplyCode;
                this.ApplyBillModel.ApplyGroupDatas = new ObservableCollection<AppplyGroup>(applyPatient.ApplyGroupDatas);

                this.ApplyProjectModel.ApplyTordaVioatas = new ObservableCollection<ApplyProject>(applyPatient.ApplyTordaVioatas);

                addGroupIds?.Clear();
                RefreshGroupControl(false);
                LoadEquipDatas();

                this.ApplyBillModel.IsAddApply = true;
                NeedApplyModel.IsAddApply = true;

                return;
            }
            else
            {
                NeedApplyModel.IsAddApply = false;
                this.ApplyBillModel.IsAddApply = false;

                this.ApplyBillModel.Patient = applyPatient.Patient;
                this.ApplyBillModel.ApplyInfo = applyPatient.ApplyInfo;
                this.ApplyBillModel.ApplyCode = applyPatient.ApplyInfo.ApplyCode;

                this.ApplyBillModel.ApplyGroupDatas = new ObservableCollection<AppplyGroup>(applyPatient.ApplyGroupDatas);

                this.ApplyProjectModel.ApplyTordaVioatas = new ObservableCollection<ApplyProject>(applyPatient.ApplyTordaVioatas);
                this.ApplyProjectModel.ApplyId = applyPatient.ApplyInfo.Id;
                this.ApplyProjectModel.ApplyState = applyPatient.ApplyInfo.State;
                // No earlier bill's ids reach TableSelecteChanged; audit, withdraw and return then act on
                // this bill's own groups, whose projects are already listed.
                addGroupIds = new List<string>();

                // During a batch operation the report reload is skipped.
                if (!IsBatchOpt)
                {
                    LoadReportData(false);
                    TableSelecteChanged();
                }
                addGroupIds = applyPatient.ApplyGroupDatas.Select(g => g.Id).ToList();
            }
        }

        /// <summary>
        /// 过滤检测项目
        /// </summary>
        /// <param name="equipId"></param>
        private void OnEquipSelectedChanged(string equipId)
        {
            List<string> groupIds = new List<string>();
            //显示检测仪器组合
            foreach (var item in HospitalEquipGroups.FindAll(x => x.HospitalEquipId == equipId))
            {
                groupIds.Add(item.GroupId);
            }
            var groups = new ObservableCollection<TestGroup>();
            foreach (var item in HospitalApplyGroups)
            {
                if (groupIds.Contains(item.Id))
                {
                    groups.Add(item);
                    item.OptType = "0";
                    item.IsSelected = true;
                }
            }
            this.ApplyGroupModel.HospitalGroups = groups;

            // 选择仪器匹配组合 添加组合字符串转成接口
            var jk = new StringBuilder(100);
            if (!string.IsNullOrEmpty(equipId))
            {
                jk.Append("0,");
            }
            // Third-party codes are matched on the equipment-group row Id, not on GroupId.
            // Example: a selected equipment whose rows match codes C1 and C2 gives "0,C1,C2,".
            // With no equipment the leading "0," is left out.
            foreach (var item in HospitalEquipGroups.FindAll(x => x.HospitalEquipId == equipId))
            {
                foreach (var thirdGroup in ApplyBillModel.GroupMatchs.FindAll(x => x.HisId == item.Id))
                {
                    jk.Append(thirdGroup.ThirdPartyCode + ",");
                }
            }

            // 根据设备和组合生成缺少项目
            NeedApplyModel.ThirdGroupIds = jk.ToString();
            NeedApplyModel.FilterDayDatas();
        }

        private void ProjectChangeAction(List<ApplyProject> applyTordaVioatas)
        {
            // PatientItem must be selected before projects change.
            this.PatientModel.PatientItem.ApplyTordaVioatas = applyTordaVioatas;

            // 修改项目标示符号和价格的时候，需要处理检验报告样本处理情况
            if (!IsBatchOpt)
            {
                LoadReportData();
            }
        }

        private async void AddApplyActionTask(HisApplyInfo applyInfo)
        {
            await AddApplyAction(applyInfo);
        }
        /// <summary>
        /// A new or not yet stored patient cannot be registered with insurance from here; the
        /// registration view opens with a blank patient instead. Self-paying patients (type 0) skip
        /// insurance identification entirely.
        /// </summary>
        private async Task AddApplyAction(HisApplyInfo applyInfo)
        {
            // 医保，挂号和转账之前，需要保存
            // Pacs大病医保项目->提示保存申请单
            if (ApplyProjectModel.ApplyTordaVioatas == null || ApplyProjectModel.ApplyTordaVioatas.Count == 0)
            {
                Messager.Warning("临床申请单上请先挂申请单项目，再点医保预算登记按钮！");
                return;
            }

            // 1）如果是购物车销售里的项目过来的新加申请单会变成true
            if (string.IsNullOrEmpty(ApplyBillModel.Patient.Id) || ApplyBillModel.IsAddApply == true)
            {
                // 非对话框模式
                ApplyRegister.ApplyRegisterShow?.Invoke(new PatientInfo());
                return;
            }

            // 2）读卡功能设置是否必须医保挂号：从申请单界面出发进行的处理方式
            // 修改为只要不是自费病人就需要调用医保一站式识别人员获取医保支付情况
            // 自费病人：病人的病种目录为门诊统筹；
            if (ApplyBillModel.Patient.PatientType != 0)
            {
                // 医保卡目录：高额特药目录、特殊病种目录
                bool isMustYb = (this.ApplyProjectModel.GaoErSf > 0 ||
                                 this.ApplyProjectModel.LisYbSf > 0 ||
                                 this.ApplyProjectModel.PisYbSf > 0 ||
                                 this.ApplyProjectModel.CopyYbSf > 0 ||
                                 this.ApplyProjectModel.DrugYbSf > 0 ||
                                 this.ApplyProjectModel.FilmYbSf > 0 ||
                                 this.ApplyProjectModel.OpeeryYbSf > 0 ||
                                 this.ApplyProjectModel.OtherYbSf > 0 ||
                                 this.ApplyProjectModel.TreatYbSf > 0
                                 );
                //医保病人进行一站式识别
                CsYbRegInfo csYbRegInfo = await new SiPatientBiller { FilePath = ReadCardConfig.FilePath }.GetRegInfo(
                   this.ApplyBillModel.ApplyCode,
                    ds: new Tuple<bool, DataSet>(true, ApplyProjectModel.GenerateYbItemList(ApplyBillModel, 1, 0)));

                // A null result means identification failed, and nothing is changed.
                if (csYbRegInfo == null)
                {
                    WdWinUtils.Alert(title: "温馨提示",
                        msg: "请检查是必须的信息有没有填写，或者检查患者就诊证号是否有读取和打印操作！");
                    return;
                }

                if (csYbRegInfo.bRegSuccess)
                {
                    // Each amount is the sum over all fee rows, formatted to two decimals. For
                    // example, rows of 12.5 and 3 give "15.50".
                    applyInfo = new HisApplyInfo
                    {
                        LisFee = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dTotlaAmounts)).ToString("#0.00"),
                        MedicalFeeClac = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dCityAmounts)).ToString("0.00"),
                        PerAccFeeClac = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dAccoAmounts)).ToString("0.00"),
                        SelfFeeClac = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dOwnAmounts)).ToString("0.00"),
                        SelfFeeRatio = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dPubOwnRatio)).ToString("0.00"),
                        MedicalFeeRatio = csYbRegInfo.FeeInfo.Sum(f => Convert.ToDecimal(f.dPubPubRatio)).ToString("0.00"),
                        PersonnelName = csYbRegInfo.Name,
                        ApplyInfoJson = csYbRegInfo.ResultMsg
                    };

                    // With this setting, the card-read bill is replaced from the fee rows and the
                    // patient record is left as is. Otherwise the patient is overwritten from the
                    // card data and saved.
                    if (ConfigCache.GetBool("YbOpenedSetEbillModel"))
                    {
                        YiBaoManager.Init().UIEBill = ModelConvert.GetModelFarYbRegInfo(csYbRegInfo.FeeInfo);
                    }
                    else
                    {
                        // 传输病人信息:身份证、IC卡号, dirFlag, bindImage);
                        ApplyBillModel.Patient.PatientType = csYbRegInfo.PersonnelCate;
                        ApplyBillModel.Patient.PatientName = csYbRegInfo.Name;
                        // Gender and age arrive as text and are parsed with int.Parse, which
                        // throws on an empty or non-numeric value.
                        ApplyBillModel.Patient.Sex = int.Parse(csYbRegInfo.Gender);
                        // 医保手工录入：年龄：自动计算
                        ApplyBillModel.Patient.Age = int.Parse(csYbRegInfo.Age);
                        ApplyBillModel.Patient.Birthday = csYbRegInfo.Birthday;
                        if (csYbRegInfo.HasPhoto)
                        {
                            ApplyBillModel.Patient.Photo = Convert.FromBase64String(csYbRegInfo.PhotoBase64);
                            ApplyBillModel.Patient.PhotoPath = string.Empty;
                        }
                        else
                        {
                            ApplyBillModel.Patient.Photo = null;
                            ApplyBillModel.Patient.PhotoPath = string.Empty;
                        }

                        // 1）更新界面病人信息显示
                        PatientModel.PatientItem.Patient = PatientModel.CurrentPatient = ApplyBillModel.Patient;
                        PatientModel.PatientItem.IsWsReload = true;

                        // 3）保存病人信息
                        await PatientModel.SavePatientInfoAsync(isWsControl: false);
                    }

                    // 更新主件状态
                    ApplyBillModel.ApplyRegister(applyInfo);

                    // 2）保存申请单医保信息
                    if (await ApplyBillModel.UpdateApplyInfoAsync(applyInfo, this.PatientModel.CurrentPatient) == false)
                    {
                        Messager.Warning("保存申请单医保信息失败，请检查数据！");
                        return;
                    }

                    // 给界面病人初始化赋值INIT
                    this.ApplyBillModel.Patient = this.PatientModel.CurrentPatient;

                    //2021-05-27 为了解决：自费病人识别后不切换成自费病人的问题；这个问题需要当前项目所有类型都改
                    if (applyInfo.MedicalFeeClac == "0.00")
                    {
                        // The fee strings were formatted with "0.00" above, so a zero insurance-paid
                        // total compares equal and the patient is switched to self-paying type 0.
                        this.ApplyBillModel.Patient.PatientType = 0;
                        this.ApplyBillModel.Patient.YbCardNo = "0";
                    }
                }
            }
            OptRecordModel.FilterOptRecords(this.ApplyBillModel.ApplyInfo.Id);
        }

        private void ReAddApplyAction(HisApplyInfo applyInfo)
        {
            // 根据当前申请单号重新生成一个申请单信息
            ApplyBillModel.ReAddApplyDetail(applyInfo);
        }

#if false // repeat: LoadDayApplyDatas is built from ApplyModel.InitBasisData.cs
        /// <summary>
        /// 检测仪器选择后
        /// </summary>
        /// <param name="obj"></param>
        private async void LoadDayApplyDatas(object obj)
        {
            await this.NeedApplyModel.LoadTodayApplyNoAsync();
        }
#endif

        /// <summary>
        /// 改变申请单状态
        /// </summary>
        /// <param name="obj"></param>
        private async void ChangeApplyStateCommand(object obj)
        {
            // State changes require a non-empty addGroupIds and a form that is already stored.
            if (addGroupIds.Count == 0)
            {
                Messager.Warning("组合行为空不能进行操作！");
                return;
            }

            if (ApplyBillModel.IsAddApply)
            {
                Messager.Info("当前是新加申请单，请先保存再进行操作。");
                return;
            }

            await Task.Factory.StartNew(async () =>
            {
                await ChangeApplyState(obj);
                await LoadTestInterface();
            });
        }

#if false // repeat: ChangeApplyState is built from ApplyModel.ChangeApplyState.cs
        private async Task ChangeApplyState(object obj)
        {
            // A form in state 1 cannot advance while the patient's age is 0, unless Ybka holds a
            // value other than "0".
            if (this.ApplyBillModel.ApplyInfo.State == 1 && ApplyBillModel.Patient.Age == 0 && (this.ApplyBillModel.Patient.Ybka == null || this.ApplyBillModel.Patient.Ybka == "0"))
            {
                Messager.Warning("年龄不能为0，请完善病人信息！");
                return;
            }

            int state = this.ApplyBillModel.ApplyInfo.State;
            // 20210922 采标和统一新的操作方式
            if (state == 1 && ConfigCache.GetBool("UseNewApplyFlowOpt"))
            {
                // Under the new flow a form in state 1 goes straight to state 4. The state is set
                // before SaveApplyInfo so the save writes it. Otherwise the form is saved first
                // and then advanced by exactly one, e.g. 2 becomes 3, and the insurance approval
                // is sent only when that step lands on 4.
                ApplyBillModel.ApplyInfo.State = 4;

                if (await SaveApplyInfo(false) == false)
                {
                    Messager.Warning("保存申请单失败，请核实报错信息！");
                    return;
                }

                MedicalBiller.ModifyOp(ApplyBillModel.ApplyInfo.ApplyCode, new string[0]);
            }
            else
            {
                if (await SaveApplyInfo(false) == false)
                {
                    Messager.Warning("保存申请单失败，请核实报错信息！");
                    return;
                }

                await ChangeApplyInfo(++state);

                // 医保医疗审批（自动）
                if (ApplyBillModel.ApplyInfo.State == 4)
                {
                    MedicalBiller.ModifyOp(ApplyBillModel.ApplyInfo.ApplyCode, new string[0]);
                }
            }

        }
#endif

        /// <summary>
        /// 涉及到状态修改后台处理
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private async Task ChangeApplyInfo(int state)
        {
            string auditor = RenneZa.His.Common.His.his.UserAccount;

            this.Loading.Show();

            // 新的状态改变调用方式:删除原逻辑中的todoInfo代码
            List<AppplyOptRecord> optRecord = new()
            {
                new AppplyOptRecord
                {
                    ApplyId = ApplyBillModel.ApplyInfo.Id,
                    OptType = state,
                    OptTime = DateTime.Now,
                    OptOperator = RenneZa.His.Common.His.his.UserName
                }
            };
            var result = await ApplyService.ApplyActionManager.ChangeState(optRecord, null, null, null);
            // Local state is updated only when the call succeeds and returns data; otherwise the
            // displayed state stays as it was. The loading indicator is hidden on both paths.
            if (result != null && result.IsSuccess && result.Data != null)
            {
                // 20200729：同步状态修改未同步到界面：手动修改状态
                ApplyProjectModel.SendedState = state;
                ApplyBillModel.ApplyInfo.State = state;
                this.ApplyProjectModel.IsChanged = false;

                // 用于检验报告单显示。  三方检验 ：已检验标识处理情况
                // When 检验报告编辑有 检验完成标识：部分项目存在已检验标识2021-04-04
                if (state == (int)ApplyState._3CheckedAuthor)
                {
                    LoadReportData();
                }
            }
            else
            {
                Messager.Warning("申请单状态修改失败，请重启电子申请单程序再试！");
            }


            this.Loading.Hide();
        }

        /// <summary>
        /// 医保打印
        /// </summary>
        private async void AuthApplyInfo()
        {
            if (this.ApplyBillModel.IsAddApply)
            {
                Messager.Info("当前是新加申请单，请先保存再进行操作。");
                return;
            }

            await Task.Factory.StartNew(async () =>
            {
                await ChangeApplyState(false);
            }).Unwrap();

            // 创建即打印
            // 改变状态和打印操作存在并行：控制同一时间只能允许一个方法访问
            // 解决方法二：进行同步操作
            await Task.Factory.StartNew(() =>
            {
                this.PrintDialog.ShowApplyPrint(new DataTable());
                {
                    bool isPrint = ConfigCache.GetBool(SpKey.ApplyIsAutoPrint);
                    if (ConfigCache.GetBool("UserDefaultApplyAuditTime") == true)
                    {
                        ApplyBillModel.ApplyInfo.ModifyTime = DateTime.Now;
                    }
                    PrintDialog.ClosePrint(ApplyBillModel, isPrint);
                }
            });

            // 三级甲等大医院的医务管理
            if (ConfigCache.GetBool(SpKey.IsHosptialMedical))
            {
                await new HospitalMedicalManager().Handle(null, new object[] { ApplyBillModel.ApplyInfo.ApplyCode });
            }

            MedicalBiller.ModifyOp(ApplyBillModel.ApplyInfo.ApplyCode, new List<string>().ToArray());
        }

        /// <summary>
        /// 申请单信息\条码纸\条码
        /// </summary>
        /// <param name="obj">打印类型数字</param>
        private void PrintApplyNo(object obj)
        {
            // obj must not be null.
            PrintDialog?.PrintApplyNo(obj.ToString());
        }

        /// <summary>
        /// 加载组合申请项目至组合区
        /// </summary>
        /// <param name="isHide">是否控制了显示和隐藏</param>
        private async void LoadReportData(bool isHide = true)
        {
            // Projects with OptType 2 are left out of the layout, and no groups means an empty
            // layout even when projects exist. The impression text below still lists every project
            // name, including OptType 2.
            List<ApplyProject> list = this.ApplyBillModel.ApplyGroupDatas?.Count > 0 ? this.ApplyProjectModel.ApplyTordaVioatas.Where(x => x.OptType != 2).ToList() : new List<ApplyProject>();

            // Projects are laid out three per row, rounded up, so 7 projects give 3 rows. The
            // image row count below uses the same rule on the downloaded rows.
            int widthCount = 3;
            int heightCount = list.Count / widthCount;
            heightCount = list.Count % widthCount == 0 ? heightCount : heightCount + 1;

            // 为了支持图片小框框
            DataTable dt = null;

            // The download runs off the UI thread. dt is written inside the task and read only
            // after the await.
            await Task.Run(() =>
            {
                dt = DownLoadImage(list);
            });

            int imageWidth = dt.Rows.Count / widthCount;
            imageWidth = dt.Rows.Count % widthCount == 0 ? imageWidth : imageWidth + 1;


            // 解决报告可见和不可见问题2021-04-26
            if (this.ReportModel.IsVisible == false)
            {
                this.ReportModel.IsVisible = true;
            }

            // 20210623需求：填一个申请单项目以后，点击保存后，需要将该信息显示到检验报告编辑的检验印象区域
            this.ReportModel.CurrentSelectionImpression = string.Join("\n", this.ApplyProjectModel.ApplyTordaVioatas.Select(a => a.ApplyItemName).ToArray());
            LoadReportDataAction?.Invoke(widthCount, heightCount, dt, imageWidth, list);
        }

        /// <summary>
        /// 根据项目是scv|jpg|tif|图片来下载到一个临时目录下
        /// </summary>
        /// <param name="applyProjects"></param>
        /// <returns></returns>
        private DataTable DownLoadImage(List<ApplyProject> applyProjects)
        {
            DataTable dataTable = new DataTable();
            // Report images are fetched only after the form has passed the checked-author state.
            // Before that, or when the download throws, an empty table is returned and a warning
            // is shown.
            if (this.ApplyBillModel.ApplyInfo.State > (int)ApplyState._3CheckedAuthor)
            {
                try
                {
                    dataTable = LisImageUtils.DownLoadImage(applyProjects);
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.StackTrace);
                    Messager?.Warning("检验项目报告图片加载异常，请检查网络重新加载下载！");
                }

            }
            return dataTable;
        }

    }
}
