/*
 * A view model for browsing order templates and importing rows from them. InitData waits for the
 * local cache, fills the lookup maps and only then creates the commands. QueryTemplate asks the
 * service for templates matching the type, department, range and search key, and selects the first
 * one. Setting YiZhuTemplateRow runs LoadYiZhuDatas, which builds detail rows from the template.
 * Selecting a detail row shows its fare rows. Import opens a date picker on the parent fragment
 * and hands the checked rows and the chosen date to ActionImport.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// Most properties keep their values in the base class's keyed store under a name string, so
    /// the string passed to GetValue or SetValue must match the one in the matching getter or
    /// setter.
    /// </summary>
    public class YiZhuTemplatesViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// This must be set before an import runs, because the date picker is pushed onto, and
        /// later closes, Fragment.ParentFragment.
        /// </summary>
        internal Fragment Fragment { get; set; }


        /// <summary>
        /// Receives the checked detail rows and the picked start date. If nothing is attached, the
        /// picker still closes the parent fragment and the rows go nowhere.
        /// </summary>
        public Action<List<PatientYiZhuRec>, DateTime> ActionImport;

        /// <summary>
        /// When false, CommandImportTemplate returns at once without a message.
        /// </summary>
        public bool ImportToYiZhu { get => GetBool("ImportToYiZhu"); set => SetValue(value, "ImportToYiZhu"); }
        public bool IsEditTemplate { get => GetBool("IsEditTemplate"); set => SetValue(value, "IsEditTemplate"); }
        /// <summary>
        /// The nullable cast with ?? makes this true until a value is stored.
        /// </summary>
        public bool IsDoctor { get => (bool?)GetValue("IsDoctor") ?? true; set => SetValue(value, "IsDoctor"); }

        public int YiZhuType { get => GetInt("YiZhuType"); set => SetValue(value, "YiZhuType"); }


        /// <summary>
        /// This is a plain property outside the keyed store, and it gives the date picker its
        /// starting date.
        /// </summary>
        public DateTime SendDate { get; set; }
        public Dictionary<object, object> UseRangeDatas { get => (Dictionary<object, object>)GetValue("UseRangeDatas"); set => SetValue(value, "UseRangeDatas"); }
        /// <summary>
        /// Holds a key from UseRangeDatas. While it is null or empty, QueryTemplate returns before
        /// any request, and that includes the "" entry.
        /// </summary>
        public string UseRangeValue { get => GetString("UseRangeValue"); set => SetValue(value, "UseRangeValue"); }





        public string SearchKey { get => GetString("SearchKey"); set => SetValue(value, "SearchKey"); }


        public List<ZyDictYzModelInfo> YiZhuTemplateDatas { get => (List<ZyDictYzModelInfo>)GetValue("YiZhuTemplateDatas"); set => SetValue(value, "YiZhuTemplateDatas"); }

        /// <summary>
        /// Every assignment reloads the details, null included. For null, LoadYiZhuDatas just
        /// clears the detail list and returns.
        /// </summary>
        public ZyDictYzModelInfo YiZhuTemplateRow
        {
            get => (ZyDictYzModelInfo)GetValue("YiZhuTemplateRow");
            set
            {
                SetValue(value, "YiZhuTemplateRow");
                LoadYiZhuDatas();
            }
        }
        public Dictionary<object, object> YiZhuTypeMap { get => (Dictionary<object, object>)GetValue("YiZhuTypeMap"); set => SetValue(value, "YiZhuTypeMap"); }

        public List<PatientYiZhuRec> YiZhuDetailDatas { get => (List<PatientYiZhuRec>)GetValue("YiZhuDetailDatas"); set => SetValue(value, "YiZhuDetailDatas"); }

        /// <summary>
        /// Keeps the fare grid in step with the current detail row. A null row clears the fares
        /// through ?..
        /// </summary>
        public PatientYiZhuRec YiZhuDetailRow
        {
            get => (PatientYiZhuRec)GetValue("YiZhuDetailRow");
            set
            {
                SetValue(value, "YiZhuDetailRow");
                YiZhuFareDatas = value?.YzFareDatas;
            }
        }
        public Dictionary<object, object> ItemTypeMap { get => (Dictionary<object, object>)GetValue("ItemTypeMap"); set => SetValue(value, "ItemTypeMap"); }
        public Dictionary<object, object> YiZhuItemType { get => (Dictionary<object, object>)GetValue("YiZhuItemType"); set => SetValue(value, "YiZhuItemType"); }
        public Dictionary<object, object> FareTypeDatas { get => (Dictionary<object, object>)GetValue("FareTypeDatas"); set => SetValue(value, "FareTypeDatas"); }

        public Dictionary<object, object> YiJiTypeMap { get => (Dictionary<object, object>)GetValue("YiJiTypeMap"); set => SetValue(value, "YiJiTypeMap"); }
        public ObservableCollection<ZyYzCostRecExt> YiZhuFareDatas { get => (ObservableCollection<ZyYzCostRecExt>)GetValue("YiZhuFareDatas"); set => SetValue(value, "YiZhuFareDatas"); }


        public Dictionary<object, object> TrueFalseMap { get => (Dictionary<object, object>)GetValue("TrueFalseMap"); set => SetValue(value, "TrueFalseMap"); }
        public Dictionary<object, object> GyTuJinMap { get => (Dictionary<object, object>)GetValue("GyTuJinMap"); set => SetValue(value, "GyTuJinMap"); }
        public Dictionary<object, object> ReceiveDeptMap { get => (Dictionary<object, object>)GetValue("ReceiveDeptMap"); set => SetValue(value, "ReceiveDeptMap"); }
        public Dictionary<object, object> JiJiaTypeMap { get => (Dictionary<object, object>)GetValue("JiJiaTypeMap"); set => SetValue(value, "JiJiaTypeMap"); }
        public Dictionary<object, object> ProjiectDanWeiMap { get => (Dictionary<object, object>)GetValue("ProjiectDanWeiMap"); set => SetValue(value, "ProjiectDanWeiMap"); }

        /// <summary>
        /// This is filled from the cache in InitData and passed to InstallYiZhu for each template
        /// load. It stays null until InitData reaches that step.
        /// </summary>
        private List<object> OpenYiZhuDatas;


        public ICommand CommandNewTemplate { get => (ICommand)GetValue("CommandNewTemplate"); set => SetValue(value, "CommandNewTemplate"); }
        public ICommand CommandQueryTemplate { get => (ICommand)GetValue("CommandQueryTemplate"); set => SetValue(value, "CommandQueryTemplate"); }
        public ICommand CommandImportTemplate { get => (ICommand)GetValue("CommandImportTemplate"); set => SetValue(value, "CommandImportTemplate"); }
        public ICommand CommandSelectedRows { get => (ICommand)GetValue("CommandSelectedRows"); set => SetValue(value, "CommandSelectedRows"); }
        public ICommand CommandRowCheckedChange { get => (ICommand)GetValue("CommandRowCheckedChange"); set => SetValue(value, "CommandRowCheckedChange"); }

        /// <summary>
        /// This runs as the last step of InitData, so if any earlier step throws, these command
        /// properties stay null.
        /// </summary>
        private void InitCommand()
        {

            CommandQueryTemplate = new ActionCommand(QueryTemplate, 500);
            CommandImportTemplate = new ActionCommand(ImportTemplate, 500);
            CommandSelectedRows = new ActionCommand(SelectedRows, 0);
            CommandRowCheckedChange = new ActionCommand(RowCheckedChange, 0);
        }

        /// <summary>
        /// The clears run in a fixed order: setting YiZhuTemplateRow to null first runs
        /// LoadYiZhuDatas, which empties the details, and then the lists and fares are reset before
        /// the new request.
        /// </summary>
        public async void QueryTemplate(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(UseRangeValue))
                {
                    return;
                }
                Loading?.Show();
                YiZhuTemplateRow = null;
                YiZhuTemplateDatas = null;
                YiZhuFareDatas = null;
                YiZhuDetailDatas = null;
                // yzType is sent as text, and deptId comes from the logged-in department. The key
                // may be null when nothing has been typed.
                YiZhuTemplateDatas = await ServiceRequestV2.Get("base/ZyDictYzModelInfo")
                    .Arg("yzType", YiZhuType + "").Arg("deptId", His.Common.His.his.DepartmentId)
                    .Arg("modelRange", UseRangeValue).Arg("key", SearchKey).RequestList<ZyDictYzModelInfo>("list");
                // A null or empty result shows a warning. Otherwise the first template is
                // selected, which through its setter starts loading the details.
                if (YiZhuTemplateDatas?.Count > 0)
                {
                    YiZhuTemplateRow = YiZhuTemplateDatas[0];
                }
                else
                {
                    Messager.Warning("无数据！");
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
        /// This starts from the YiZhuTemplateRow setter without being awaited, so its errors are
        /// caught and shown here instead of reaching the caller.
        /// </summary>
        private async void LoadYiZhuDatas()
        {
            try
            {
                YiZhuDetailDatas = null;
                YiZhuDetailRow = null;
                var model = YiZhuTemplateRow;
                if (model == null) return;
                var modelId = model.ModelId + "";
                // The id goes through a string and long.Parse. For example, 1024 becomes "1024"
                // and then 1024L. Text that is not a number throws, and the catch below shows the
                // message. The Loading indicator is passed along for InstallYiZhu to use.
                var recs = await ZhuYuanUtils.InstallYiZhu(long.Parse(modelId), OpenYiZhuDatas, model.Virtue, Loading);
                // Null or empty results leave the detail list cleared and only show an info
                // message.
                if (recs?.Count > 0)
                {
                    YiZhuDetailDatas = recs;
                    YiZhuDetailRow = recs[0];
                }
                else
                {
                    Messager?.Info("无医嘱记录！");
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                // This hides the indicator even after an early return, so the one handed to
                // InstallYiZhu never stays visible.
                Loading?.Hide();
            }
        }
        private void ImportTemplate(object obj)
        {
            if (!ImportToYiZhu)
            {
                return;
            }
            // Details must exist before the date picker opens. Whether any of them are checked is
            // decided later, by SelectedYzDatas.
            if (YiZhuDetailDatas?.Count > 0)
            {
                ImportSelectedRowImport();
            }
            else
            {
                Messager.Send("请选择医嘱记录！", IconType.Success);
            }
        }
        private void ImportSelectedRowImport()
        {
            // The picker is built around SendDate and shows the time as well. Its submit callback
            // does the actual import.
            var datePicker = new DatePickerPanel("同步医嘱", "开始时间：", null)
            {
                IsShowLongTime = true,
                Date = SendDate,
                ActionSubmited = date =>
                {
                    // A submit without a date does nothing and leaves the picker open.
                    if (!date.HasValue) return;
                    // Only the rows that SelectedYzDatas picks out of the current detail list are
                    // passed on, read when the user submits and not when the picker opened.
                    var rows = ZhuYuanUtils.SelectedYzDatas(YiZhuDetailDatas);
                    ActionImport?.Invoke(rows, date.Value);
                    // The parent fragment is closed only after ActionImport has returned.
                    Fragment.ParentFragment.Close();
                },
            };
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(datePicker), -1);
        }
        private void SelectedRows(object obj)
        {
            // The argument "Select" checks every row, and any other value, null included, unchecks
            // every row. An empty or null list is left alone.
            var isSelect = "Select".Equals(obj?.ToString());
            if ((YiZhuDetailDatas?.Count ?? 0) < 1) return;
            // The rows are dynamic so IsSelected can be set without a cast.
            foreach (dynamic model in YiZhuDetailDatas)
            {
                model.IsSelected = isSelect;
            }
        }
        private void RowCheckedChange(object obj)
        {
            // The checkbox state arrives as text, and only "True" counts as checked. The group
            // handling for the current row is done by DataGridRowCheckBoxGroupChange.
            var isSelect = "True".Equals(obj?.ToString());
            ZhuYuanUtils.DataGridRowCheckBoxGroupChange(YiZhuDetailDatas, YiZhuDetailRow, isSelect);
        }
        public async void InitData()
        {
            try
            {
                // The cache must be loaded before the map and table reads below, which all come
                // from it.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                Loading?.Show();
                YiZhuTypeMap = ZhuYuanUtils.YiZhuTypeDatas;
                YiJiTypeMap = ZhuYuanUtils.YiJiType;
                UseRangeDatas = GetUseRange();

                var tfDatas = HisLocalCacheUtil.LoadGroupData("TrueFalse");
                TrueFalseMap = tfDatas.ToDictionary(k => k.Id, v => v.Text);

                var howGive = HisLocalCacheUtil.LoadHowGiveData(true);
                // Rows are read dynamically through cHowId and cHowName. A duplicate id makes
                // ToDictionary throw, and the catch shows it.
                GyTuJinMap = howGive.ToDictionary(k => ((dynamic)k).cHowId, v => ((dynamic)v).cHowName);

                var departmentDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                // Department ids are stored as string keys, boxed to object.
                ReceiveDeptMap = departmentDatas.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Text);
                JiJiaTypeMap = ZhuYuanUtils.JiJiaTypeDatas;


                var items = await ServiceRequestV2.Get("base/GyDictYzType").Arg("type", "1").RequestList<GyDictYzType>("list");
                // A null list from the service makes ToDictionary throw, which the catch shows.
                // Later maps and the commands are then skipped.
                ItemTypeMap = items.ToDictionary<GyDictYzType, object, object>(k => k.ItemCode, v => v.ItemName);
                OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatas("1");

                var projcetType = HisLocalCacheUtil.LoadTableData("PhTordaVioanwei");
                ProjiectDanWeiMap = projcetType.ToDictionary(k => (object)k.Id.ToString(), v => (object)v.Text);

                // In both fixed maps the empty key stands for the "all" choice.
                YiZhuItemType = new Dictionary<object, object>
                {
                    { "", "全部" },
                    { "1", "药品" },
                    { "2", "材料" },
                    { "3", "项目" },
                    { "4", "医生自备" },
                    { "5", "药品-制剂" },
                };

                FareTypeDatas = new Dictionary<object, object>
                {
                    { "", "全部" },
                    { "1", "药品" },
                    { "2", "材料" },
                    { "3", "项目" },
                };
                InitCommand();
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
        /// The "" entry is always present. The first right adds both range keys "1" and "2".
        /// Otherwise the second right adds only "1". With neither right only "" remains, so
        /// QueryTemplate never sends a request.
        /// </summary>
        private Dictionary<object, object> GetUseRange()
        {
            var datas = new Dictionary<object, object>
            {
                { "","全部"},
            };
            if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000013))
            {
                datas.Add("1", "自建");
                datas.Add("2", "公用");
            }
            else if (RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000014))
            {
                datas.Add("1", "自建");
            }
            return datas;
        }
    }
}
