using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.View;

using Renneza.Service.Client;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models;
using System.ServiceModel;
using Newtonsoft.Json;
using log4net;
using System.Windows.Controls.Primitives;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 数量变化
        /// </summary>
        public ICommand CommandCountChanged
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 价格变化
        /// </summary>
        public ICommand CommandPriceChanged
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 费用模板
        /// </summary>
        public ICommand CommandFareTemplate
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 导入模板
        /// </summary>
        public ICommand CommandImportTemplate
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 上次费用
        /// </summary>
        public ICommand CommandLastFareData
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 婴儿住院号失去焦点
        /// </summary>
        public ICommand CommandBabyLostFocus
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// 删除历史记录行
        /// </summary>
        public ICommand CommandDeleteRow
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// Precondition: patients must hold at least one entry, because the first one becomes
        /// CurrentPatients. IsBatchAddFare and BatchFarePatients are set before the single-patient
        /// overload runs because that overload reads them to query bill types for every patient.
        /// </summary>
        internal void InitDatas(List<ZhuYuanRegisterInfo> patients, int stationType)
        {
            IsBatchAddFare = true;
            BatchFarePatients = patients;
            // The overload is async void, so it returns at its first await. BatchPatientsInfo is
            // therefore filled in before the loading finishes.
            Init(patients[0], stationType);
            StringBuilder infos = new StringBuilder();
            foreach (ZhuYuanRegisterInfo register in patients)
            {
                // "床" is appended only when BedNo lacks it, so "12" gives "Name：床号12床 " and "12床"
                // is not doubled. A null BedNo throws here.
                infos.Append(register.Name + "：床号" + register.BedNo + (register.BedNo.Contains("床") ? "" : "床") + " ");
            }
            BatchPatientsInfo = infos.ToString();
        }

#if false // repeat: InitDatas/LoadDayFare of another version (jsonClient, DictionaryContainer, DatasSource, EntityCore); the copy built is .14's Init (with .15's day prescriptions)
        public async void InitDatas(ZhuYuanRegisterInfo patientInfo, int stationType)
        {
            try
            {
                Base.ShowLoadingAnimation();
                CurrentPatients = null;
                DatasSource.Clear();
                CurrentPatients = patientInfo;
                IsChanged = false;
                //加载该病人可用的报销类型
                DictionaryContainer.BillTypes = await jsonClient.PostAsync<List<DropDownFareInfo>>(nameof(GuideDataApi.GetBillTypes), IsBatchAddFare ? BatchFarePatients.Select(t => t.Id).ToList() : (object)CurrentPatients.Id);
                //如果原来没有新加的费用则添加一行空白行
                this.LoadFareDatas();
                // Only nurse and doctor stations prefill the day's doses.
                if (stationType == (int)StationType.护士站 || stationType == (int)StationType.医生站)//护士站和医生站
                {
                    //先添加自己的费用
                    this.LoadDayFare();
                }
                this.CheckPatientInfos();
                //加载模板
                this.LoadTemplate();
                Base.HideLoadingAnimation();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Timeouts, unreachable endpoints and service errors each get their own message.
                // Everything else falls back to a generic one.
                if (ex is System.TimeoutException)
                {
                    Base.ShowErrorMessage("访问服务超时，请稍后重试");
                }
                else if (ex is EndpointNotFoundException)
                {
                    //连接服务器异常
                    Base.ShowErrorMessage("未能加载费用项目,未连接到服务器！");
                }
                else if (ex is Renneza.Service.Client.GuideOrderException)
                {
                    Base.ShowErrorMessage(ex.Message);
                }
                else
                {
                    Base.ShowErrorMessage("未能加载费用项目！");
                }
            }
            finally
            {
                Base.HideLoadingAnimation();
            }
        }

        /// <summary>
        /// 查询患者频次内容
        /// </summary>
        private async void LoadDayFare()
        {
            try
            {
                Base.ShowLoadingAnimation();
                // Both bounds are taken from the current date, and the flag picks which bound.
                long beginTime = DateTime.Now.ToTimestamp(true);
                long endTime = DateTime.Now.ToTimestamp(false);
                List<ZyPrescriptionDetailExt> dayItem = await DaysPrescription(beginTime, endTime);
                //整理频次
                foreach (ZyPrescriptionDetailExt item in dayItem)
                {
                    dynamic t = this.CreateItem();
                    InitNewItem(t);
                    t.ItemType = (int)ItemType.药品;
                    t.OrderId = item.ZyOrderId;
                    t.ItemId = item.ItemId;
                    t.Name = item.ItemName;
                    // The quantity is derived from the dispense unit dose rather than copied from
                    // the order.
                    t.Count = EntityCore.ComputeCharge(item.DispenseUnitDose, item);
                    t.Unit = item.DispenseUnit;
                    t.Spec = item.ItemSpec;
                    t.Producer = item.ItemMf;
                    t.GetDay = "";//领取物资
                    t.Price = (double)item.ItemPrice;
                    t.SkinTestResult = item.WithSkinTest;
                    t.OrderKind = item.ZyOrderKind;
                    t.ZhixingDate = item.ConfirmTime;
                    t.Ksrq = item.BeginTime;
                    t.Jsrq = item.EndTime;
                    t.OrderName = item.ZyOrderName;
                    t.OrderDoctorName = item.Operator;
                    t.Wb = item.Wb;
                    t.Py = item.Py;

                    dynamic[] dys = { t };
                    DatasSource.Add(dys);
                }

                ReloadFiirstVisibleRow();

                Base.HideLoadingAnimation();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                Base.HideLoadingAnimation();
                Base.ShowErrorMessage("加载患者药品数据出错!");
            }
        }

#endif
#if false // repeat: DaysPrescription of another version (jsonClient, CurrentPatients); the copy built is .15's
        /// <summary>
        /// 根据医嘱获取领药
        /// </summary>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        private async Task<List<ZyPrescriptionDetailExt>> DaysPrescription(long beginTime, long endTime)
        {
            List<ZyPrescriptionDetailExt> days = new List<ZyPrescriptionDetailExt>();
            // In batch mode the patients are queried one after another and their doses
            // concatenated. One failed call abandons the whole load, and the caller reports it.
            if (IsBatchAddFare)
            {
                foreach (ZhuYuanRegisterInfo register in BatchFarePatients)
                {
                    List<ZyPrescriptionDetailExt> dayItem = await jsonClient.PostAsync<List<ZyPrescriptionDetailExt>>("GetZyOrderDayDosage", new { BeginTime = beginTime, EndTime = endTime, RId = register.Id });
                    days.AddRange(dayItem);
                }
            }
            else
            {
                days = await jsonClient.PostAsync<List<ZyPrescriptionDetailExt>>("GetZyOrderDayDosage", new { BeginTime = beginTime, EndTime = endTime, RId = CurrentPatients.Id });
            }
            return days;
        }

#endif
#if false // repeat: LoadLastFareDatas of another version (jsonClient, DatasSource, CreateItem); the last fees are loaded by .15's AutoLoadFirstDayPrescription (CheckKuCun's isLastFare path), which CommandLastFareData runs
        /// <summary>
        /// 加载上次费用
        /// </summary>
        /// <param name="obj"></param>
        private async void LoadLastFareDatas(object obj)
        {
            Base.ShowLoadingAnimation();
            try
            {
            // In batch mode CurrentPatients is the first patient given, so only that patient's
            // last charges are loaded.
            IEnumerable<dynamic> items = await jsonClient.PostAsync<IEnumerable<dynamic>>("GetZyLastFareData", new { RId = CurrentPatients.Id });
            // Existing rows, including unsaved ones, are cleared before the result is checked. An
            // empty or null result leaves the grid empty.
            DatasSource.Clear();
            if (items != null && items.Count() > 0)
            {
                foreach (dynamic item in items)
                {
                    dynamic t = this.CreateItem();
                    InitNewItem(t);
                    t.Id = item.id;
                    t.ItemType = item.itemType;
                    t.Name = item.name;
                    t.Count = item.count;
                    t.Unit = item.unit;
                    t.Spec = item.spec;
                    t.OrderId = item.orderId;
                    t.ItemId = item.itemId;
                    t.Producer = item.producer;
                    t.GetDay = "";
                    t.Price = item.price;
                    t.RegisterId = item.rid;
                    t.Frequency = item.frequency;
                    t.Mm = item.mm;
                    t.ZhixingDate = item.zhixingdate;
                    t.OrderName = item.orderName;
                    t.OrderDoctorName = item.orderDoctorName;
                    t.Ksrq = item.ksrq;
                    t.Jsrq = item.jsrq;
                    t.Ylsx = item.ylsx;
                    // Flags missing from the JSON default to false and SmBili to an empty string.
                    // Other fields may stay null.
                    t.IsFlhs = item.isFlhs ?? false;
                    t.OrderKind = item.orderKind;
                    t.SmBili = item.smBili ?? "";
                    t.Anno = item.anno;
                    t.isGhsf = item.isGhsf ?? false;
                    t.CaseNo = item.caseNo;
                    t.ExecNo = item.execNo;
                    t.ExecSn = item.execSn;
                    t.StyleId = item.styleId;
                    t.SkinTestResult = item.skinTestResult;
                    t.ExtRow = item.extRow;
                    t.IsBase = item.isBase ?? false;
                    t.OtherIds = item.otherIds;
                    dynamic[] dys = { t };
                    DatasSource.Add(dys);
                }
                ReloadFiirstVisibleRow();
                // The total is recomputed only when rows were loaded.
                RefreshTotalPrice();
            }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                Base.ShowErrorMessage("加载上次费用出错!");
            }
            finally
            {
                Base.HideLoadingAnimation();
            }
        }

#endif
        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitCommand()
        {
            CommandNewFareRow = new ActionCommand(o => this.OnAddFare(), 0);
            CommandCountChanged = new ActionCommand(this.FareCountChanged, 0);
            CommandPriceChanged = new ActionCommand(this.FarePriceChanged, 0);//价格变化
            CommandRemoveNewFareRow = new ActionCommand(this.RemoveNewFareRow, 0);
            CommandSaveFareDatas = new ActionCommand(this.OnSave, 500);//保存
            CommandItemTypeChanged = new ActionCommand(this.ItemTypeChanged, 0);//当类型变化时自动计算频次
            CommandFareTemplate = new ActionCommand(this.SaveFareTemplate, 500);//保存费用模板
            CommandImportTemplate = new ActionCommand(this.OnImportTemplate, 500);//导入模板药品
            CommandLastFareData = new ActionCommand(o => this.AutoLoadFirstDayPrescription(), 500);//查询上次费用
            CommandBabyLostFocus = new ActionCommand(this.NextAddRow, 0);//婴儿住院号失去焦点
            //删除历史频次
            CommandDeleteRow = new ActionCommand(this.DeleteHistoryRecord, 0);
        }

#if false // repeat: AddFareDataRow of another version (CreateItem, DatasSource); the copy built is .12's OnAddFare
        /// <summary>
        /// 增加一行
        /// </summary>
        /// <param name="obj"></param>
        private async void AddFareDataRow(object obj)
        {
            dynamic t = this.CreateItem();
            InitNewItem(t);
            DatasSource.Add(t);
            // Waits 500 ms on a worker thread before ReloadFiirstVisibleRow runs, without blocking
            // the UI.
            await Task.Factory.StartNew(() => { System.Threading.Thread.Sleep(500); });
            ReloadFiirstVisibleRow();
            Base.HideLoadingAnimation();
        }

#endif
#if false // repeat: ItemTypeSelectChanged of another version (EntityCore, CurrentPatients, ItemFunction); the copy built is .14's ItemTypeChanged
        /// <summary>
        /// 费用类型选择变化
        /// </summary>
        /// <param name="obj"></param>
        private async void ItemTypeSelectChanged(object obj)
        {
            try
            {
                dynamic rowView = obj;
                if (rowView == null) return;
                // Batch mode checks with department -1, since the patients may belong to different
                // departments.
                if (!EntityCore.IsConfigVisible(IsBatchAddFare ? -1 : CurrentPatients.Dept, ItemFunction.Fare, null, null))
                {
                    Base.ShowInfoMessage("该科室未维护费用(已启用项目)，请在注意使用集成选项中维护");
                    return;
                }

                // Only the two drug item types go on to count and price handling. Other types keep
                // whatever the user entered.
                if (rowView.ItemType == null || (rowView.ItemType != (int)ItemType.药品
                    && rowView.ItemType != (int)ItemType.Yp_Ep))
                {
                    return;
                }
                // A missing or zero count becomes 1 so that the price has a quantity to apply to.
                if (rowView.Count == null || rowView.Count == 0d)
                {
                    rowView.Count = 1d;
                }
                //根据药品自动加载频次
                if (!IsBatchAddFare
                    && CurrentPatients.PatientTypeId == 1
                    && EntityCore.AutoDayFareCount
                    && rowView.ItemType == (int)ItemType.药品)
                {
                    await EntityCore.LoadFrequency(rowView, false, true);
                }
                // This runs after LoadFrequency so the price reflects whatever count that call
                // left on the row.
                this.FarePriceChanged(rowView);
            }
            catch (Exception ex)
            {
                Base.ShowErrorMessage("切换费用类型错误!");
                Log.Error(ex);
            }
        }

#endif
    }
}
