/*
 * Edits the fare entries a nurse attaches to one inpatient order (YzInfo) and keeps a local list
 * of frequently used fare items. InitData must run first, after PatientInfo is set: it fills the
 * lookup dictionaries and the item catalog from the local cache, reads the usage history from a
 * settings file and only then creates the commands. Rows in FareInfoDatas are either new local
 * rows (IsUpdate false) that CommandSave posts as one batch, or rows that already exist on the
 * server (IsUpdate true) that can only be removed through a delete request. After a save,
 * OnSavedRewriteFile raises usage counts and rewrites the history file, one JSON object per line,
 * sorted by count.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.Common.Util;
using System.IO;
using RenneZa.His.ZhuYuan.Model;
using Newtonsoft.Json;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class NurseValuationViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Name of the usage history file under SysConstant.SettingPath; InitData reads it and
        /// OnSavedRewriteFile overwrites it.
        /// </summary>
        public readonly string FileName = "NurseValuationFareRecord.txt";
        /// <summary>
        /// Patient key sent with every delete and save request; the PatientInfo setter fills it.
        /// </summary>
        private string PatientKey = "";

        public ZhuYuanRegisterInfo PatientInfo
        {
            get
            {
                return GetValue("patientInfo") as ZhuYuanRegisterInfo;
            }
            set
            {
                SetValue(value, "patientInfo");
                // Setting PatientInfo to null throws here, because RegisterId is read without a
                // null check.
                PatientKey = value.RegisterId;
            }
        }

        public PatientYiZhuRec YzInfo
        {
            get
            {
                return GetValue("yzInfo") as PatientYiZhuRec;
            }
            set
            {
                SetValue(value, "yzInfo");
            }
        }

        private Fragment fragment;
        internal Fragment Fragment { get => fragment; set => fragment = value; }

        public bool IsQueryDbData
        {
            get { return GetBool("IsQueryDbData"); }
            set { SetValue(value, "IsQueryDbData"); }
        }

        public ObservableCollection<ZyYzCostRecExt> FareInfoDatas
        {
            get
            {
                return GetValue("FareInfoDatas") as ObservableCollection<ZyYzCostRecExt>;
            }
            set
            {
                SetValue(value, "FareInfoDatas");
            }
        }

        public ZyYzCostRecExt FareInfoRow
        {
            get
            {
                return GetValue("FareInfoRow") as ZyYzCostRecExt;
            }
            set
            {
                SetValue(value, "FareInfoRow");
                // Selecting a row copies its IsUpdate into IsQueryDbData, so the flag tells
                // whether the selected row already exists on the server.
                if (value != null) IsQueryDbData = value.IsUpdate;
            }
        }

        public ObservableCollection<FareRecordModel> FareHistoryDatas
        {
            get
            {
                return GetValue("FareHistoryDatas") as ObservableCollection<FareRecordModel>;
            }
            set
            {
                SetValue(value, "FareHistoryDatas");
            }
        }

        public FareRecordModel FareHistoryRow
        {
            get
            {
                return GetValue("FareHistoryRow") as FareRecordModel;
            }
            set
            {
                SetValue(value, "FareHistoryRow");
            }
        }

        public Dictionary<object, object> YiZhuStateDatas { get => GetValue("YiZhuStateDatas") as Dictionary<object, object>; set => SetValue(value, "YiZhuStateDatas"); }
        public Dictionary<object, object> JiJiaTypeDatas { get => GetValue("JiJiaTypeDatas") as Dictionary<object, object>; set => SetValue(value, "JiJiaTypeDatas"); }
        public Dictionary<object, object> ItemTypeDatas { get => GetValue("ItemTypeDatas") as Dictionary<object, object>; set => SetValue(value, "ItemTypeDatas"); }
        public Dictionary<object, object> ReceiveDeptDatas { get => GetValue("ReceiveDeptDatas") as Dictionary<object, object>; set => SetValue(value, "ReceiveDeptDatas"); }
        /// <summary>
        /// Write-only; assigning a catalog entry here copies that entry into the selected fare row
        /// through FareItemSelectedChanged.
        /// </summary>
        public object FareSeachRow { set => FareItemSelectedChanged(value); }

        /// <summary>
        /// Full catalog of orderable items for this patient; OpenFareViewDatas holds the subset
        /// shown for the selected row's type.
        /// </summary>
        private List<object> openYiZhuDatas;
        public List<object> OpenYiZhuDatas { get => openYiZhuDatas; set => openYiZhuDatas = value; }
        public List<object> OpenFareViewDatas { get => GetValue("OpenFareViewDatas") as List<object>; set => SetValue(value, "OpenFareViewDatas"); }
        public Dictionary<object, object> JiLiangUtilDatas { get => GetValue("JiLiangUtilDatas") as Dictionary<object, object>; set => SetValue(value, "JiLiangUtilDatas"); }

        public ICommand CommandNewFareData { get => GetValue("CommandNewFareData") as ICommand; set => SetValue(value, "CommandNewFareData"); }
        public ICommand CommandRemoveNewFareRow { get => GetValue("CommandRemoveNewFareRow") as ICommand; set => SetValue(value, "CommandRemoveNewFareRow"); }
        public ICommand CommandRemoveJiJiaInfo { get => GetValue("CommandRemoveJiJiaInfo") as ICommand; set => SetValue(value, "CommandRemoveJiJiaInfo"); }
        public ICommand CommandSave { get => GetValue("CommandSave") as ICommand; set => SetValue(value, "CommandSave"); }
        public ICommand CommandCancle { get => GetValue("CommandCancle") as ICommand; set => SetValue(value, "CommandCancle"); }
        public ICommand CommandItemTypeChanged { get => GetValue("CommandItemTypeChanged") as ICommand; set => SetValue(value, "CommandItemTypeChanged"); }

        public bool IsRemoveDbData
        {
            get { return GetBool("IsRemoveDbData"); }
            set { SetValue(value, "IsRemoveDbData"); }
        }

        /// <summary>
        /// Runs only at the end of a successful InitData, so every command property stays null if
        /// loading throws before that point.
        /// </summary>
        private void InitCommand()
        {
            CommandNewFareData = new ActionCommand(AddFareDataRow, 0);
            CommandRemoveNewFareRow = new ActionCommand(RemoveNewFareRow, 0);
            CommandRemoveJiJiaInfo = new ActionCommand(RemoveJiJiaInfo, 500);
            CommandSave = new ActionCommand(NurseYiZhu, 500);
            CommandCancle = new ActionCommand(NurseCancle, 500);
            CommandItemTypeChanged = new ActionCommand(ItemTypeSelectChanged, 500);
        }

        /// <summary>
        /// A command parameter of "0" gives Flag 1 and any other value gives Flag 0. The row takes
        /// YzInfo's Virtue and YzNo and a new Snowflake id, and starts editable with quantity 1.
        /// </summary>
        private void AddFareDataRow(object obj)
        {
            var newModel = new ZyYzCostRecExt()
            {
                Flag = "0".Equals(obj.ToString()) ? 1 : 0,
                ItemName = "",
                ItemCode = "",
                Quantity = 1,
                Virtue = YzInfo.Virtue,
                YzNo = YzInfo.YzNo,
                IsFareRowEdit = true,
                IsUpdate = false,
                YzFareId = SnowflakeTool.NextId()
            };
            // FareInfoRow must be set before ItemTypeSelectChanged runs, because that method
            // filters the catalog for the selected row.
            FareInfoRow = newModel;
            FareInfoDatas.Add(newModel);
            ItemTypeSelectChanged(null);
            newModel.IsItemNameFocus = true;
        }

        /// <summary>
        /// Only unsaved rows can be dropped this way. Afterwards the first remaining row is
        /// selected, or null when the list is empty.
        /// </summary>
        private void RemoveNewFareRow(dynamic obj)
        {
            var model = FareInfoRow;
            if (model != null && !model.IsUpdate)
            {
                FareInfoDatas.Remove(model);
                FareInfoRow = FareInfoDatas.Count > 0 ? FareInfoDatas[0] : null;
            }
        }

        /// <summary>
        /// Removes a row that already exists on the server. Only after the service request succeeds
        /// is the row taken out of the local list. A failed request shows its message and leaves
        /// the list as it was.
        /// </summary>
        private async void RemoveJiJiaInfo(dynamic obj)
        {
            try
            {
                Loading?.Show();
                var rowData = FareInfoRow;
                if (rowData != null && rowData.IsUpdate)
                {
                    if (!WdWinUtils.AlertConfirm($"{"确认是否删除项目名称为:"}{rowData.ItemName}{"的计价信息"}", "提示"))
                    {
                        var result = await ServiceRequestV2.Post(ServiceName.SystemZhuYuanService_DeleteNurseValuationItem)
                            .Add("patientKey", PatientKey)
                            .Add("yzNo", rowData.YzNo)
                            .Add("virtue", rowData.Virtue)
                            .Add("yzFareId", rowData.YzFareId)
                            .RequestAsync("", true, 1);
                        WdWinUtils.Alert("删除成功！", "提示");
                        var dataContent = FareInfoDatas;
                        dataContent.Remove(rowData);
                        // If no rows are left, FareInfoRow keeps pointing at the deleted row.
                        if (dataContent?.Count > 0) FareInfoRow = dataContent[0];
                    }
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Filters the catalog by the selected row's Flag and restyles its search box. Flag 0 keeps
        /// drug entries. Flag 1 keeps item, material and treatment entries whose pricing type is
        /// lab test. For any other Flag the previous filter stays and the style is applied with an
        /// empty type.
        /// </summary>
        private void ItemTypeSelectChanged(dynamic obj)
        {
            var fareInfo = FareInfoRow;
            if (fareInfo == null) return;
            string fareType = "";
            if (fareInfo.Flag == 0)
            {
                OpenFareViewDatas = OpenYiZhuDatas.FindAll(new Predicate<dynamic>(a => "药品".Equals(a.yzType)));
                fareType = "药品";
            }
            else if (fareInfo.Flag == 1)
            {
                OpenFareViewDatas = OpenYiZhuDatas.FindAll(new Predicate<dynamic>(a => ("项目".Equals(a.yzType) || "材料".Equals(a.yzType) || "治疗".Equals(a.yzType)) && "检验".Equals(a.jiJiaType)));
                fareType = "项目";
            }

            SearchBoxColumnStyleUtils.YzNameItemStyle(fareInfo, fareType, false, ModuleId);
        }

        /// <summary>
        /// Fills the selected row from a dynamic catalog entry. It does nothing when either the row
        /// or the entry is null.
        /// </summary>
        private void FareItemSelectedChanged(dynamic rowData)
        {
            var fareData = FareInfoRow;
            if (fareData == null || rowData == null) return;
            fareData.ItemName = rowData.yzName;
            fareData.ItemCode = rowData.yzCode;
            HisUtils.GetYbMatchItemByCode(rowData.yzCode, fareData);
            fareData.PriceTang = 0;
            // The retail price is formatted with "0" and parsed back, so it is rounded to a whole
            // number; for example 12.6 becomes 13. PriceTang is reset to 0.
            fareData.Price = decimal.Parse(rowData.retailPrice.ToString("0"));
            fareData.RetailPrice = fareData.Price;
            // measureUnit must be a numeric string, otherwise long.Parse throws.
            fareData.UnitId = long.Parse(rowData.measureUnit);
            fareData.UnitName = rowData.measureUnitName;
            fareData.FareTypeName = rowData.yzTypeName;
            fareData.CostCategoryId = rowData.costCateGoryId;
            fareData.CaiWuType = rowData.caiWuType;
            fareData.FareType = (int)rowData.costCateGoryId;
            // Catalog rows can carry DBNull for the receiving department; in that case the row
            // keeps its previous ReceiveDeptId.
            if (rowData.receiveDeptId != DBNull.Value)
            {
                fareData.ReceiveDeptId = rowData.receiveDeptId;
            }
            if (fareData.Flag == 0)
            {
                // For Flag 0 rows, a non-empty instruction code is looked up in the unit
                // dictionary from InitData, and an unknown code throws KeyNotFoundException.
                // Without a code, the entry's own unit name is used. A missing dictMeterFactor
                // defaults to 1.
                if (string.IsNullOrEmpty(rowData.instruction?.ToString()))
                {
                    fareData.MeasureUnit = rowData.measureUnitName;
                }
                else
                {
                    fareData.MeasureUnit = JiLiangUtilDatas[rowData.instruction.ToString()];
                }
                fareData.Spec = rowData.spec;
                fareData.Jx = rowData.jx;
                fareData.DictMeterFactor = NumberUtil.ToDecimal(rowData.dictMeterFactor, 1);
            }
        }

        /// <summary>
        /// Sends every unsaved row as a single JSON list together with the patient key. Only after
        /// the request succeeds is the history file rewritten and this fragment closed. When there
        /// are no new rows, only a notice is shown.
        /// </summary>
        private async void NurseYiZhu(dynamic obj)
        {
            try
            {
                Loading?.Show();
                if (!WdWinUtils.WinConfirm("确认保存记录数据?", "提示")) return;
                var dataContent = FareInfoDatas.ToList().FindAll(fareInfo => !fareInfo.IsUpdate);
                if (dataContent.Count > 0)
                {

                    var result = await ServiceRequestV2.Post(ServiceName.SystemZhuYuanService_SaveZyNurseValuationItems)
                        .Json()
                        .Add("zyYzCostRecList", dataContent, true)
                        .Add("patientKey", PatientKey)
                        .RequestAsync("", true, 1);
                    WdWinUtils.Alert("保存成功！", "提示");
                    OnSavedRewriteFile();
                    Fragment?.ParentFragment?.FragmentClose(Fragment);
                }
                else
                {
                    WdWinUtils.Alert("没有要保存的数据！", "提示");
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Raises the usage count of each newly saved item in the history, or adds a history entry
        /// for it. A history entry is matched on code and cost category against the row's code and
        /// Flag. An exception for one row is swallowed, so the other rows are still recorded.
        /// </summary>
        public void OnSavedRewriteFile()
        {
            var lines = new List<string>();
            foreach (var fareRow in FareInfoDatas)
            {
                try
                {
                    if (fareRow.IsUpdate) continue;
                    FareRecordModel model = FareHistoryDatas.FirstOrDefault<dynamic>(a => string.Equals(a.FareCode, fareRow.ItemCode) && string.Equals(a.costCateGoryId, fareRow.Flag));
                    if (model != null)
                    {
                        model.UseCount += 1;
                    }
                    else
                    {
                        model = new FareRecordModel();
                        model.UseCount = 1;
                        model.FareCode = fareRow.ItemCode;
                        model.FareName = fareRow.ItemName;
                        StringBuilder sb = new StringBuilder();
                        string ls = "";
                        // New history entries get a type label from Flag and CostCategoryId: Flag
                        // 1 gives "药品", category "0403" gives "检验", and everything else gives
                        // "检查". The label also chooses the icon at the start of the tooltip.
                        if (fareRow.Flag == 1)
                        {
                            model.FareType = "药品";
                        }
                        else if ("0403".Equals(fareRow.CostCategoryId))
                        {
                            model.FareType = "检验";
                        }
                        else
                        {
                            model.FareType = "检查";
                        }

                        if ("检验".Equals(model.FareType))
                        {
                            ls = "🦠";
                        }
                        else if ("药品".Equals(model.FareType))
                        {
                            ls = "💊";
                        }
                        else if ("检查".Equals(model.FareType))
                        {
                            ls = "🖼";
                        }
                        // The tooltip lists name, spec, retail price and unit on separate lines.
                        sb.AppendLine($"{ls}{"名称:"}" + model.FareName);
                        sb.AppendLine($"{"规格:"}" + fareRow.Spec);
                        sb.AppendLine($"{"零售价:"}{fareRow.Price}");
                        sb.AppendLine($"{"单位:"}" + fareRow.UnitName);
                        model.FareToolTip = sb.ToString();
                        FareHistoryDatas.Add(model);
                    }
                }
                catch
                {
                }
            }

            // The list is rebuilt sorted by descending UseCount, so the items used most often come
            // first in both the view and the file. OrderByDescending is stable, so entries with
            // equal counts keep their earlier order.
            FareHistoryDatas = new ObservableCollection<FareRecordModel>(FareHistoryDatas.OrderByDescending(item => item.UseCount));

            foreach (var fareRow in FareHistoryDatas ?? new ObservableCollection<FareRecordModel>())
            {
                string fs = JsonConvert.SerializeObject(fareRow);
                lines.Add(fs);
            }
            // Replaces the whole file with one serialized FareRecordModel per line; this is the
            // format InitData reads back.
            File.WriteAllLines(SysConstant.SettingPath + FileName, lines);
        }

        internal async void InitData()
        {
            try
            {
                Loading?.Show();
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;
                ItemTypeDatas = ZhuYuanUtils.ItemTypeExt;

                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                // The catalog is loaded from the local cache, filtered by the patient's age in
                // years and sex, so PatientInfo must be set before this call.
                OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatasForPatient("检查", PatientInfo.AgeYear.ToString(), PatientInfo.Sex);
                OpenFareViewDatas = OpenYiZhuDatas;
                var departmentDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                // Both dictionaries map the code string (yzCode) to the display name (yzName). A
                // duplicate code in either table makes ToDictionary throw, and InitData then stops
                // before the commands are created.
                ReceiveDeptDatas = departmentDatas.ToDictionary<dynamic, object, object>(k => k.yzCode.ToString(), v => v.yzName);

                var JiLiangUtilList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                JiLiangUtilDatas = JiLiangUtilList.ToDictionary<dynamic, object, object>(k => k.yzCode.ToString(), v => v.yzName);

                string path = SysConstant.SettingPath + FileName;
                if (!File.Exists(path))
                {
                    // File.Create returns an open stream. Closing it right away lets ReadAllLines
                    // open the new empty file.
                    File.Create(path)?.Close();
                }
                string[] lines = File.ReadAllLines(path);
                FareHistoryDatas = new ObservableCollection<FareRecordModel>();
                foreach (string line in lines)
                {
                    // Each line is deserialized on its own. Lines that give null are skipped, and
                    // a malformed line throws and ends loading.
                    dynamic fareObj = JsonConvert.DeserializeObject<FareRecordModel>(line);
                    if (fareObj != null)
                        FareHistoryDatas.Add(fareObj);
                }
                InitCommand();
            }
            catch (Exception ex)
            {
                Messager?.Warning("加载数据发生异常:" + ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Adds a new row for the chosen history entry. The row's Flag is 1 for "药品" entries and 0
        /// for all others. The filtered catalog is searched for the entry's code. If the code is
        /// found, the row is filled from it. If not, a warning is shown and the empty row is left
        /// in the list with focus on its name field.
        /// </summary>
        internal void LoadSaveRecord()
        {
            var saveData = FareHistoryRow;
            if (saveData == null) return;
            try
            {
                Loading?.Show();
                var fareRow = new ZyYzCostRecExt()
                {
                    Flag = "药品".Equals(saveData.FareType) ? 1 : 0,
                    ItemName = "",
                    ItemCode = "",
                    Quantity = 1,
                    Farely = "0",
                    Virtue = YzInfo.Virtue,
                    YzNo = YzInfo.YzNo,
                    IsFareRowEdit = true,
                    IsUpdate = false,
                    YzFareId = SnowflakeTool.NextId()
                };
                FareInfoRow = fareRow;
                FareInfoDatas.Add(fareRow);
                ItemTypeSelectChanged(null);
                // The lookup uses OpenFareViewDatas, which ItemTypeSelectChanged just narrowed to
                // the new row's type. A code outside that subset is therefore reported as not
                // found.
                dynamic fares = OpenFareViewDatas.FirstOrDefault<dynamic>(a => saveData.FareCode.Equals(a.yzCode));
                if (fares == null)
                {
                    Messager?.Warning("没有找到相关的项目!");
                    fareRow.IsItemNameFocus = true;
                    return;
                }
                FareItemSelectedChanged(fares);
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Closes this fragment through its parent without saving. If Fragment is set but has no
        /// parent, this throws.
        /// </summary>
        private void NurseCancle(dynamic obj)
        {
            Fragment?.ParentFragment.FragmentClose(Fragment);
        }
    }
}
