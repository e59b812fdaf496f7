#region


using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Model;

#endregion

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 清空单行缓存数据
        /// </summary>
        private void ClearRowData(ZyPrescriptionDetailExt fareRow)
        {
            fareRow.ItemCode = "";
            fareRow.ItemName = "";
            fareRow.Price = null;
            fareRow.ExecUnitPrice = null;
            fareRow.Quantity = 1;
            fareRow.Specs = "";
            fareRow.DosageForm = "";
            fareRow.Unit = "";
            fareRow.UnitName = "";
            fareRow.CostCategoryId = "";
            fareRow.DbId = null;
            fareRow.PackName = "";
            fareRow.DrugStockId = "";
        }

        /// <summary>
        /// 计算行总计费用
        /// </summary>
        /// <param name="fareRow"></param>
        private void CalcPayMoney(ZyPrescriptionDetailExt fareRow)
        {
            // A price with no value throws here. The row then keeps its previous Money, and
            // Quantity is reset to 1. Example: 2.5 × 4 gives Money 10.
            try
            {
                fareRow.Money = fareRow.ExecUnitPrice.Value * fareRow.Quantity;
            }
            catch
            {
                fareRow.Quantity = 1;
            }
        }

        /// <summary>
        /// 计费项目数量修改事件
        /// </summary>
        /// <param name="obj"></param>
        private void FareCountChanged(object obj)
        {
            var fareRow = FareInfoRow;
            // Only category "66" allows fractional quantities. Anything else, such as 1.5, is
            // reset to 1.
            if (fareRow.Quantity % 1 != 0 && !"66".Equals(fareRow.CostCategoryId))
            {
                this.Messager?.Warning("非材料计费项目的数值为整数！");
                fareRow.Quantity = 1;
                return;
            }
            // A zero quantity is left on the row without recalculating Money. CheckEmptyRows later
            // treats such a row as incomplete.
            if (fareRow.Quantity == 0)
            {
                this.Messager?.Warning("计费项目总数不能为0!");
                return;
            }
            CalcPayMoney(fareRow);
        }

        /// <summary>
        /// 计费项目价格修改事件
        /// </summary>
        /// <param name="obj"></param>
        private void FarePriceChanged(object obj)
        {
            var fareRow = FareInfoRow;
            // A price with no value fails this parse and only warns.
            if (!decimal.TryParse(fareRow.ExecUnitPrice.ToString(), out var parseNum))
            {
                this.Messager?.Warning("数值转换失败，请检查输入格式是否正确！");
                return;
            }
            CalcPayMoney(fareRow);
        }

        /// <summary>
        /// 删除未保存明细行  
        /// </summary>
        /// <param name="obj"></param>
        private void RemoveNewFareRow(object obj)
        {
            var row = FareInfoRow;
            // Rows loaded from the database cannot be removed here. After removal the last row
            // becomes current.
            if (row == null || row.IsDbData) return;
            FareInfoDatas.Remove(row);
            if (FareInfoDatas.Count > 0)
                FareInfoRow = FareInfoDatas[FareInfoDatas.Count - 1];
        }

#if false // repeat: SaveFareDatas of another version (ZyNo, PatientYbCode, PatientName, PatientYiZhuRecs); the copy built is OnSave (YiZhuAddFareViewModel.OnSave.cs), which CommandSaveFareDatas runs
        /// <summary>
        /// 保存账单明细
        /// </summary>
        /// <param name="obj"></param>
        private async void SaveFareDatas(object obj)
        {
            // The usage history file is updated only when the save succeeds.
            if (await SaveFare(ZyNo, PatientYbCode, PatientName, FareInfoDatas?.ToList(), PatientYiZhuRecs))
            {
                OnSavedRewriteFile();
                Messager.Success("保存成功");
            }
        }

#endif
#if false // repeat: SaveFare pair of another version (ZhuYuanApiClient, YaoFangApiClient, GlobalDataHelper: a client layer no part has); the copy built is .15's
        /// <summary>
        /// Overload used by the screen. It always passes an empty drug list, so the pharmacy
        /// billing step in the full overload is skipped on this path.
        /// </summary>
        private async Task<bool> SaveFare(string zyNo, int patientYbCode, string patientName,
            List<ZyPrescriptionDetailExt> zyPrescriptionDetails, List<PatientYiZhuRec> yiZhuDatas)
        {
            return await SaveFare(zyNo, patientYbCode, patientName, zyPrescriptionDetails, yiZhuDatas, new List<object>(),
                DateTime.Now, GlobalDataHelper.UserId, AutoSendMed, Messager);
        }

        /// <summary>
        /// 保存计费
        /// </summary>
        internal static async Task<bool> SaveFare(string zyNo, int patientYbCode, string patientName, List<ZyPrescriptionDetailExt> zyPrescriptionDetails, List<PatientYiZhuRec> yiZhuDatas, List<object> yaoPinDatas,
            DateTime createDate, string openDoctorID, string autoSendMed, IMessager messager)
        {
            try
            {
                //1.检查是否存在新增/编辑记录 
                if ((zyPrescriptionDetails?.Count ?? 0) == 0)
                {
                    return false;
                }
                // Merges new rows into as few charge lines as possible. Rows already in the
                // database or marked deleted are not sent, except material (Wz) rows with no
                // StartDate.
                var savedOrders = new List<ZyPrescriptionDetailExt>();
                foreach (var order in zyPrescriptionDetails)
                {
                    if (order.IsDbData || order.IsDelete)
                    {
                        if (order.IsWzItem && order.StartDate == null)
                        {
                            savedOrders.Add(order);
                        }
                        continue;
                    }

                    // A candidate is an already kept row whose NeedSend equals ItemCode followed
                    // by ExecDeptId. It can also be ItemCode followed by ExecCabinetId, but only
                    // when the candidate is auto-executed and the new row's AutoExecItem is not
                    // false.
                    var fareOrder = savedOrders.FindAll(p => p.NeedSend == string.Format("{0}{1}", order.ItemCode, order.ExecDeptId) ||
                        (p.NeedSend == string.Format("{0}{1}", order.ItemCode, order.ExecCabinetId) && p.AutoExecItem == true && order.AutoExecItem != false));

                    if (fareOrder.Count == 0)
                    {
                        savedOrders.Add(order);
                    }
                    else if (fareOrder.Count == 1)
                    {
                        // A merged line never exceeds 99. For example, 60 + 50 = 110 keeps two
                        // lines, while 40 + 50 becomes one line of 90.
                        if (fareOrder[0].Quantity + order.Quantity > 99)
                        {
                            savedOrders.Add(order);
                        }
                        else if (fareOrder[0].AutoExecItem != order.AutoExecItem || fareOrder[0].Frequency != order.Frequency || fareOrder[0].StartDate != order.StartDate)
                        {
                            savedOrders.Add(order);
                        }
                        else
                        {
                            // The kept row absorbs the quantity. The new row itself is not sent.
                            fareOrder[0].Quantity = fareOrder[0].Quantity + order.Quantity;
                        }
                    }
                    else
                    {
                        // With several candidates, one is chosen after OrderBy, and the same 99
                        // and frequency/start-date rules apply to it.
                        OrderBy(fareOrder);
                        int index = 0;
                        while (savedOrders.FindAll(p => p.NeedSend == string.Format("{0}{1}", fareOrder[index].ItemCode, fareOrder[index].ExecDeptId) || (p.NeedSend == string.Format("{0}{1}", fareOrder[index].ItemCode, fareOrder[index].ExecCabinetId) && p.AutoExecItem == true && order.AutoExecItem != false)).Count == 0)
                        {
                            if (index == fareOrder.Count - 1)
                            {
                                savedOrders.Add(order);
                                index = fareOrder.Count;
                                break;
                            }
                            else
                            {
                                index++;
                                continue;
                            }
                        }
                        if (index != fareOrder.Count)
                        {
                            if (fareOrder[index].Quantity + order.Quantity > 99)
                            {
                                savedOrders.Add(order);
                            }
                            else if (fareOrder[index].AutoExecItem != order.AutoExecItem || fareOrder[index].Frequency != order.Frequency || fareOrder[index].StartDate != order.StartDate)
                            {
                                savedOrders.Add(order);
                            }
                            else
                            {
                                fareOrder[index].Quantity = fareOrder[index].Quantity + order.Quantity;
                            }
                        }
                    }
                }

                //2.保存计费明细方法
                using (var client = new ZhuYuanApiClient())
                {
                    var result = await client.SaveFare(zyNo, patientYbCode, patientName, savedOrders, createDate, openDoctorID, autoSendMed);
                    // An API error returns false before any upload or pharmacy call.
                    if (result.State == ResponseState.ApiError)
                    {
                        return false;
                    }
                    else if(result.Data.IsUpload)
                    {
                        using (var clientYi = new ZhuYuanApiClient())
                        {
                            var rt =await  clientYi.ZyUploadRealTimeCost(zyNo, result.Data.BillInfos);
                        }
                    }
                    else
                    {
                        if ((yaoPinDatas?.Count ?? 0) > 0)
                        {
                            // Pharmacy billing needs a deal number from the server. Without one
                            // the save is reported as failed.
                            var rt= await client.FareToDrugParameter(zyNo);
                            if (string.IsNullOrEmpty(rt.Data)) {
                                messager.Warning("未在药学模块查询到该患者记录");
                                return false;
                            }
                            else
                            {
                                var t = new YaoFangApiClient();
                                var ts = await t.BakInvoice(new List<dynamic> { new{ DealNo= rt.Data } });
                                if (ts.State == ResponseState.ApiError)
                                {
                                    // A message containing "内部错误" is replaced with a friendlier
                                    // warning. Other messages are shown as they are.
                                    if (ts.Exception.Message.Contains("内部错误"))
                                    {
                                        messager.Warning("药物计费存储错误，请核实药品信息!");
                                    }
                                    else
                                    {
                                        messager.Warning(ts.Exception.Message);
                                    }
                                    
                                    return false;
                                }
                            }
                         
                        }
                        
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                messager?.Warning(ex.Message);
                return false;
            }
         }

#endif
        /// <summary>
        /// 保存计费明细事件(重写cs文件)
        /// </summary>
        public void OnSavedRewriteFile()
        {
            var fareDatalist = new List<string>();

            // 1.先重写存储文件结构 
            foreach (var fareRow in FareInfoDatas)
            {
                try
                {
                    // Only new rows count towards usage, matched by item code. An existing entry
                    // only gets its count raised, and its tooltip keeps the text from its first
                    // save.
                    if (fareRow.IsDbData) continue;
                    var fareHistory = FareHistoryDatas.FirstOrDefault(p => p.FareCode == fareRow.ItemCode);
                    if (fareHistory != null)
                    {
                        fareHistory.UseCount += 1;
                    }
                    else
                    {
                        fareHistory = new FareRecordModel() { UseCount = 1 };
                        fareHistory.FareCode = fareRow.ItemCode;
                        fareHistory.FareName = fareRow.ItemName;
                        if (fareRow.Sign == 1)
                            fareHistory.FareType = "Drug";
                        else if("66".Equals(fareRow.CostCategoryId))
                            fareHistory.FareType = "66";
                        else
                            fareHistory.FareType = "Fare";
                        var sb = new StringBuilder();
                        var baoMingName = "";
                        if ("66".Equals(fareHistory.FareType))
                            baoMingName = "包明细";
                        else if ("Drug".Equals(fareHistory.FareType))
                            baoMingName = "药品：" ;
                        else if ("Fare".Equals(fareHistory.FareType))
                            baoMingName = "材料：";
                        sb.AppendLine(baoMingName + "  " + fareHistory.FareName);
                        sb.AppendLine("规格::" + fareRow.Specs);
                        sb.AppendLine($"价格：{fareRow.Price :c}");
                        sb.AppendLine("单位：" + fareRow.UnitName);
                        sb.Append("婴儿计费"+": " + fareRow.IsBaby);
                        fareHistory.FareToolTip = sb.ToString();
                        FareHistoryDatas.Add(fareHistory);
                    }
                }
                catch
                {
                }
            }
            SaveFileDatas();
        }

        /// <summary>
        /// 保存文件内容
        /// </summary>
        private void SaveFileDatas()
        {
            var list = new List<string>();
            // Replaces the collection with one sorted by UseCount descending, so the most used
            // items come first both on screen and in the file.
            FareHistoryDatas = new ObservableCollection<FareRecordModel>(FareHistoryDatas.OrderByDescending(p => p.UseCount));
            foreach (var item in FareHistoryDatas ?? new ObservableCollection<FareRecordModel>())
            {
                var strData = JsonConvert.SerializeObject(item);
                list.Add(strData);
            }
            // Overwrites the whole file with one JSON object per line.
            File.WriteAllLines(SysConstant.SettingPath + FileName, list);
        }

        /// <summary>
        /// 检查明细中是否存在未填写完整的记录
        /// </summary>
        private bool CheckEmptyRows()
        {
            bool result = false;
            // No rows at all counts as nothing to save.
            if ((FareInfoDatas?.Count ?? 0) == 0) return result;

            bool hasEmptyRow = false;
            try
            {
                // A new row is incomplete when it has no item code, a zero quantity or no
                // AuditDeptId. An exception during the check is treated the same way.
                if (FareInfoDatas.ToList().FindAll(p => !p.IsDbData && (string.IsNullOrEmpty(p.ItemCode) || p.Quantity == 0 || p.AuditDeptId == null)).Count > 0)
                {
                    hasEmptyRow = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                hasEmptyRow = true;
            }

            // Choosing to go back returns false and leaves the rows untouched.
            if (hasEmptyRow && !WdWinUtils.AlertConfirm("存在未填写完整的计费记录，是否返回修改？", "提示"))
            {
                return result;
            }

            if (hasEmptyRow)
            {
                // Loops backwards so that removing rows does not shift the indexes still to be
                // visited.
                for (int i = FareInfoDatas.Count - 1; i >= 0; i--)
                {
                    var row = FareInfoDatas[i];
                    if (row.IsDbData) continue;
                    if (!string.IsNullOrEmpty(row.ItemCode) && row.Quantity != 0 && row.AuditDeptId.HasValue) continue;
                    FareInfoDatas.Remove(row);
                }
                // True only if any rows remain after the incomplete ones are dropped.
                if ((FareInfoDatas?.Count ?? 0) > 0)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 历史记录行双击事件
        /// </summary>
        internal void LoadSaveRecord()
        {
            var fareRecord = FareHistoryRow;
            if (fareRecord == null) return;
            // Every history type other than "Drug", including "Fare", is looked up as "66". The
            // result is true only when a new row was added, and that row is then FareInfoRow.
            var isBaby = CheckKuCun(fareRecord.FareCode, fareRecord.FareName, "Drug".Equals(fareRecord.FareType) ? "Drug" : "66");
            if (isBaby) FareInfoRow.IsBaby = "66";
        }

        /// <summary>
        /// 检查库存信息及费用或药物执行
        /// </summary>
        /// <param name="fareCode"></param>
        private bool CheckKuCun(string fareCode, string fareName, string itemType, string deptID = "", int count = 1, bool isLastFare = false)
        {
            try
            {
                // Category "66" items are matched by itemCode and drugs by ftypeCode.
                dynamic data = "66".Equals(itemType) ? YiZhuDatas.FirstOrDefault(p => p.itemCode == fareCode) : YiZhuDatas.FirstOrDefault(p => p.ftypeCode == fareCode);

                if (data == null)
                {
                    this.Messager?.Warning($"药品名称：{fareName}{fareCode}已不存在，操作中断");
                    return false;
                }
                var newZyPrescription = new ZyPrescriptionDetailExt() { IsFareRowEdit = true, IsPriceEdit = IsPriceEdit};
                newZyPrescription.Sign = !"66".Equals(itemType) ? 1 : 0;
                newZyPrescription.ItemTypeFocus = true;
                newZyPrescription.IsDbData = false;
                newZyPrescription.IsBaby = "66";
                newZyPrescription.ItemType = itemType;
                // The new row becomes current before SetNewFareRow(data, count) runs. It is added
                // to FareInfoDatas only if that call succeeds.
                FareInfoRow = newZyPrescription;
                if (!FareItemSelectedChanged(data, count)) return false;

                bool setLastRec = false;
                if (!string.IsNullOrEmpty(deptID))
                {   // 如果没有执行科室（手动添加的为空科室），则先赋值一个不为空的值
                    if (newZyPrescription.AuditDeptId == null)
                    {
                        setLastRec = true;
                    }
                }
                // 如果是最后一个并且仍没有值则视为直接计费 
                if (isLastFare)
                {
                    setLastRec = true;
                }
                // deptID is used only when ReceiveDeptDatas has that key. A non-numeric id throws,
                // so the method returns false and adds no row.
                if (setLastRec && ReceiveDeptDatas.ContainsKey(deptID)) //审核科室  (0908-不在该字段弹区执行科室信息)
                {
                    newZyPrescription.AuditDeptId = long.Parse(deptID);
                }

                FareInfoDatas.Add(newZyPrescription);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 保存/新增 计费模板
        /// </summary>
        /// <param name="obj"></param>
        private void SaveFareTemplate(object obj)
        {
            try
            {
                // A template needs at least one new row with an item code and a non-zero quantity.
                var saveFareDatas = FareInfoDatas.ToList().FindAll(p => !p.IsDbData && !string.IsNullOrEmpty(p.ItemCode) && p.Quantity != 0); //未保存的计费记录
                if ((saveFareDatas?.Count ?? 0) == 0)
                {
                    this.Messager?.Warning("当前还没有未保存的计费记录，至少要有一条计费记录才能保存为模板！");
                    return;
                }

                var fareTemplateFragment = new FareTemplateFragment();
                fareTemplateFragment.Model.ActionFragmentClosed = FragmentClosed;
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fareTemplateFragment));
            }
            catch (Exception ex)
            {
                this.Messager.Warning(ex.Message);
            }
        }

        private async Task FragmentClosed(object template)
        {
            // A null result means the template dialog was closed without saving.
            if (template == null) return;
            dynamic templateInfo = template;

            if ((FareInfoDatas?.Count ?? 0) == 0) return;
            foreach (var fare in FareInfoDatas ?? new ObservableCollection<ZyPrescriptionDetailExt>())
            {
                if (fare.IsDbData) continue;

                // Every new row is saved, and the quantity goes into the template's Price field.
                var row = new ZyDictNurseCostModel
                {
                    ModelName = templateInfo.FareTemplateName,
                    ItemCode = fare.ItemCode,
                    ItemName = fare.ItemName,
                    Price = fare.Quantity.ToString(),
                    Unit = fare.Unit,
                    UsePlace = templateInfo.UseRange,
                    DeptId = His.Common.His.his.DepartmentId,
                    DeptName = His.Common.His.his.DepartmentName,
                ItemType = fare.Sign.ToString()
                };
                // One call per row, so a failure partway through leaves the earlier rows saved.
                await Renneza.Service.Client.ServiceRequestV2.Post("/v2/his/zyNurseFareTemplate/UpdateDatas").Json().Add("zyDictNurseCostList", new List<ZyDictNurseCostModel>() { row }, true).Add("modelId", "").RequestAsync();
            }
            this.Messager.Success("操作成功！");
        }

        /// <summary>
        /// 导入计费模板
        /// </summary>
        /// <param name="obj"></param>
        private void OnImportTemplate(object obj)
        {
            try
            {
                Loading?.Show();
                var fragment = new DoctorsAdvice.NurseTemplatesFragment
                {
                    Width = 900,
                    Height = 600
                };
                fragment.Model.ActionImport = OnImportTemplateDatas;
                Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                // Runs as soon as the fragment is pushed, not when the import finishes.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 记费完成后检查明细表格是否需要增行
        /// </summary>
        /// <param name="obj"></param>
        private void NextAddRow(object obj)
        {
            if (FareInfoRow == null) return;
            var isQkRow = FareInfoDatas.ToList().FirstOrDefault(p => string.IsNullOrEmpty(p.ItemCode));

            // A blank row is added only when no row lacks an item code and the current row is the
            // last one.
            if (isQkRow == null && FareInfoDatas.IndexOf(FareInfoRow) == FareInfoDatas.Count - 1)
            {
                OnAddFare();
            }
        }

        /// <summary>
        /// 删除历史记录
        /// </summary>
        /// <param name="obj"></param>
        private void DeleteHistoryRecord(object obj)
        {
            if (FareHistoryRow == null) return;

            var cur = FareHistoryDatas.IndexOf(FareHistoryRow);
            FareHistoryDatas.RemoveAt(cur);
            if (FareHistoryDatas.Count > 0)
            {
                // Selection moves to the next item, or to the previous one when the last was
                // deleted. With 3 items, deleting index 2 selects index 1.
                if (cur == FareHistoryDatas.Count && cur > 0)
                    cur--;
                FareHistoryRow = FareHistoryDatas[cur];
            }

            // The file is rewritten right away, so the deletion persists.
            SaveFileDatas();
            this.Messager?.Success("操作成功！");
        }
    }
}
