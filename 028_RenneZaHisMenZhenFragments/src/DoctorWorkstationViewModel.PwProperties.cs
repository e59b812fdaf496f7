using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Fragments.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region 动态属性

       /// <summary>
       /// 药物录入命令
       /// </summary>
        public ActionCommand CommandPwSave
        {
            get => (ActionCommand)this.GetValue(nameof(CommandPwSave));
            set => this.SetValue(value, nameof(CommandPwSave));
        }
        /// <summary>
        /// 删除药物录入的行
        /// </summary>
        public ActionCommand CommandDeletePwDrug
        {
            get => (ActionCommand)this.GetValue(nameof(CommandDeletePwDrug));
            set => this.SetValue(value, nameof(CommandDeletePwDrug));
        }
        /// <summary>
        /// 添加下一行药物录入
        /// </summary>
        public ActionCommand CommandAddPwDrug
        {
            get => (ActionCommand)this.GetValue(nameof(CommandAddPwDrug));
            set => this.SetValue(value, nameof(CommandAddPwDrug));
        }


        /// <summary>
        /// 药物详情历史删除
        /// </summary>
        public ActionCommand CommandDelPwDrugHistoryRow
        {
            get => (ActionCommand)this.GetValue(nameof(CommandDelPwDrugHistoryRow));
            set => this.SetValue(value, nameof(CommandDelPwDrugHistoryRow));
        }

        /// <summary>
        /// 聚焦不计费药物列表
        /// </summary>
        public bool PharProfttlFocus
        {
            get => GetBool(nameof(PharProfttlFocus));
            set => this.SetValue(value, nameof(PharProfttlFocus));
        }

        /// <summary>
        /// 不计费、单品标志
        /// </summary>
        public string PharProfttlStyle
        {
            get => GetString(nameof(PharProfttlStyle));
            set => this.SetValue(value, nameof(PharProfttlStyle));
        }

        /// <summary>
        /// 不计费标志值
        /// </summary>
        public string PharProfttlValue
        {
            get => GetString(nameof(PharProfttlValue));
            set => this.SetValue(value, nameof(PharProfttlValue));
        }

        /// <summary>
        /// 不计费标志文本
        /// </summary>
        public string PharProfttlText
        {
            get => GetString(nameof(PharProfttlText));
            set => this.SetValue(value, nameof(PharProfttlText));
        }

        /// <summary>
        /// 药物录入元素行
        /// </summary>
        public object PharProfttlRowItem
        {
            get => this.GetValue(nameof(PharProfttlRowItem));
            set
            {
                this.SetValue(value, nameof(PharProfttlRowItem));
            }
        }

        /// <summary>
        /// 处方类型字典
        /// </summary>
        public Dictionary<object,object> RxTypeDict
        {
            get => (Dictionary<object,object>)this.GetValue(nameof(RxTypeDict));
            set => this.SetValue(value, nameof(RxTypeDict));
        }

        /// <summary>
        /// 处方类型值
        /// </summary>
        public string RxTypeValue
        {
            get => GetString(nameof(RxTypeValue));
            set => this.SetValue(value, nameof(RxTypeValue));
        }
        /// <summary>
        /// 处方类型文本
        /// </summary>
        public string RxTypeName
        {
            get => GetString(nameof(RxTypeName));
            set => this.SetValue(value, nameof(RxTypeName));
        }

        /// <summary>
        /// 药物录入-处方类型获取焦点
        /// </summary>
        public bool RxTypeFocus
        {
            get => GetBool(nameof(RxTypeFocus));
            set => this.SetValue(value, nameof(RxTypeFocus));
        }

        /// <summary>
        /// 药物录入-有效天数
        /// </summary>
        public string ValiDays
        {
            // Valid days are kept as text; this view model does not check that they are a number
            // or within a range.
            get => GetString(nameof(ValiDays));
            set => this.SetValue(value, nameof(ValiDays));
        }

        /// <summary>
        /// 药物录入-有效天数获得焦点
        /// </summary>
        public bool ValiDaysFocus
        {
            get => GetBool(nameof(ValiDaysFocus));
            set => this.SetValue(value, nameof(ValiDaysFocus));
        }


        /// <summary>
        /// 药物录入-总金额
        /// </summary>
        public string TotMoeny
        {
            // The total is held as text, so parse it before doing any arithmetic with it.
            get => GetString(nameof(TotMoeny));
            set => this.SetValue(value, nameof(TotMoeny));
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get => GetString(nameof(Remark));
            set => this.SetValue(value, nameof(Remark));
        }

        /// <summary>
        /// 药物录入数据
        /// </summary>
        public ObservableCollection<PwDrugDetail> PwDrugDetailList
        {
            // Replacing the whole collection raises a change for this property; adding or removing
            // rows only raises the collection's own events.
            get => (ObservableCollection<PwDrugDetail>)this.GetValue(nameof(PwDrugDetailList));
            set => this.SetValue(value, nameof(PwDrugDetailList));
        }
        /// <summary>
        /// 药物录入行
        /// </summary>
        public PwDrugDetail PwDrugDetailRowItem
        {
            get => (PwDrugDetail)this.GetValue(nameof(PwDrugDetailRowItem));
            set => this.SetValue(value, nameof(PwDrugDetailRowItem));
        }
        /// <summary>
        /// 药物详情历史
        /// </summary>
        public ObservableCollection<PwDrugRecordModel> PwDrugHistoryDatas
        {
            get => (ObservableCollection<PwDrugRecordModel>)this.GetValue(nameof(PwDrugHistoryDatas));
            set => this.SetValue(value, nameof(PwDrugHistoryDatas));
        }
        /// <summary>
        /// 药物详情历史
        /// </summary>
        public PwDrugRecordModel PwDrugHistoryRow
        {
            get => (PwDrugRecordModel)this.GetValue(nameof(PwDrugHistoryRow));
            set => this.SetValue(value, nameof(PwDrugHistoryRow));
        }

        public string ReqYiBaoYaoPinParam
        {
            get => GetString(nameof(ReqYiBaoYaoPinParam));
            set => this.SetValue(value, nameof(ReqYiBaoYaoPinParam));
        }
        /// <summary>
        /// 聚焦疑问事项
        /// </summary>
        public bool PwYzThingFocus
        {
            get => GetBool(nameof(PwYzThingFocus));
            set => this.SetValue(value, nameof(PwYzThingFocus));
        }
        public string PwNameItemStyle
        {
            get => GetString(nameof(PwNameItemStyle));
            set => this.SetValue(value, nameof(PwNameItemStyle));
        }
        /// <summary>
        /// 疑问事项
        /// </summary>
        public string PwYzThing
        {
            get => GetString(nameof(PwYzThing));
            set => this.SetValue(value, nameof(PwYzThing));
        }
        #endregion
        #region 门诊诊断 -> 医技

#if false // another version's OnRefreshYiJiCommand: nothing calls it (its command is made only in InitMzCaseDoc, under #if false)
        private void OnRefreshYiJiCommand(object obj)
        {
            // The command parameter is ignored; the patient always comes from the active tab's
            // selection.
            LoadYiJi();
        }
#endif

        /// <summary>
        /// 加载医技
        /// </summary>
        private void LoadYiJi()
        {
            // Resolved at runtime, so whichever item GetCurrentPatient returns must expose a
            // JiuZhenId member, or the access below throws a RuntimeBinderException rather than
            // failing at compile time.
            dynamic currentPatient = GetCurrentPatient();
            // When no patient is selected on the active tab, the exam module is not asked to
            // reload.
            if (currentPatient == null)
                return;
            // The interface is read once into a local, so the null check and the call use the same
            // instance.
            IRemoteInterface iRemoteInterface = YiJiRemoteInterface;
            if (iRemoteInterface != null)
            {
                // The message name must match what the exam module listens for. The id is appended
                // to an empty string so it is always sent as text, whatever its runtime type.
                iRemoteInterface.OnRemoteInvoke("ReloadYiJi", currentPatient.JiuZhenId + "");
            }
        }

        /// <summary>
        /// 获得当前操作的病人
        /// </summary>
        /// <returns></returns>
        private object GetCurrentPatient()
        {
            // Only tab indexes 1 and 2 map to a patient; every other index, including 0, falls
            // through to null, and then LoadYiJi does nothing.
            switch (PatientTabIndex)
            {
                case 1: return SelectedJiuZhenItem;
                case 2: return SelectedJieSuJiuZhenItem;
            }
            return null;
        }
        #endregion


    

        #region 医嘱 -> 医技




#if false // another version's LoadYiZhuYiJi: only .49's LoadLastCaseContent calls it (under #if false); it names LoadYiZhu, which no part has
        /// <summary>
        /// 加载医嘱和医技
        /// </summary>
        private void LoadYiZhuYiJi()
        {
            // Orders are loaded before the exam module is told to reload. Both are driven by the
            // patient picked on the active tab.
            LoadYiZhu();
            LoadYiJi();
        }
#endif

        #endregion
    }
}
