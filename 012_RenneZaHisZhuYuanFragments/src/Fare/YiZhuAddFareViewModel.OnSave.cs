/*
 * Validates and saves the fare rows entered for an inpatient order, either for the current patient
 * or for each patient in a batch. OnSave checks the order date against the patient's dates and the
 * end of today, then keeps only rows that have an item code. When the smart audit service is in
 * use, it wraps each row into an order record carrying one cost record. The rows and those records
 * go to SaveFare, and after a successful save the fragment rewrites its file and closes. Any
 * exception ends the save with a warning, and the finally block hides the loading indicator.
 */
using System;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.Controls;
using RenneZa.ThirdParty.Interface.SmartAudit;
using RenneZa.His.Models.View;
using System.Collections.Generic;
using RenneZa.His.ZhuYuan.Model;
using System.Collections.ObjectModel;
using System.Linq;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The method is async void, so every exception has to stay inside this try block, where
        /// the catch turns it into a warning.
        /// </summary>
        protected async void OnSave(object obj)
        {
            try
            {
                Loading?.Show();
                // Returning here still runs the finally block, so the indicator shown above is
                // hidden again.
                if (!this.haveInited)
                    return;

                var patientInfo = PatientInfo;
                if (patientInfo.EnterTime.CompareTo(CreateDate) > 0)
                {
                    WdWinUtils.Alert($"当前登录日期：{patientInfo.EnterTime.ToString(DateTimeUtil.DateFormatLong)}，不能开立医嘱，请先选择病人！", "生成药单");
                    return;
                }
                // RuKeDate.Value throws when the date is null, and the catch below reports that as
                // a warning.
                var reqdate = patientInfo.RuKeDate.Value;
                if (reqdate.CompareTo(this.CreateDate) > 0)
                {
                    WdWinUtils.Alert($"日期：{reqdate.ToString(DateTimeUtil.DateFormatLong)}，不能开立医嘱，请先选择病人！", "生成药单");
                    return;
                }
                if (this.CreateDate > DateTimeUtil.DayToEnd())
                {
                    WdWinUtils.Alert("日期大于当天，不能开立医嘱，请先选择病人！", "生成药单");
                    return;
                }

                if (!this.CheckEmptyRows())
                    return;
                // Rows with a null ItemCode are dropped; ToList never returns null, so the count
                // check only catches an empty list.
                var Sources = FareInfoDatas.ToList().FindAll(p => p.ItemCode != null);
                if ((Sources?.Count ?? 0) < 1)
                {
                    Messager?.Warning("请录入医嘱记录");
                    return;
                }
                var isNeedAudit = SmartAuditService.IsUse();
                var yzRecSs = new List<PatientYiZhuRec>();
                string doctorId = this.OpenDoctorID;
                // This is thrown rather than alerted, so the catch shows the message and finally
                // hides the loading indicator.
                if (string.IsNullOrEmpty(doctorId))
                    throw new Exception("开嘱医生不得为空");

                // With audit on, row j becomes its own order record numbered YzNo = j + 1 (the
                // first row gets 1) holding one cost record; with audit off, yzRecSs stays empty.
                // A non-numeric doctorId or CostCategoryId makes long.Parse throw, and the catch
                // reports it.
                for (int j = 0; j < Sources.Count; j++)
                {
                    var yzRecInfo = Sources[j];
                    if (isNeedAudit)
                    {
                        // This is called with the row before its fields are copied below, so
                        // anything it writes to the row reaches the cost record.
                        HisUtils.GetYbMatchItemByCode(yzRecInfo.ItemCode, yzRecInfo,false,false);
                        var fareS = new ObservableCollection<ZyYzCostRecExt>();
                        var yzRecInfoSource = new PatientYiZhuRec
                        {
                            YzNo = 1 + j,
                            FyzNo = 0,
                            Virtue = 2,
                            SendDeptId = His.Common.His.his.DepartmentIdInt,
                            SendDoctorId = long.Parse(doctorId),
                            SendDoctorName = OpenDoctorDatas[doctorId].ToString(),
                            YzFareDatas = fareS,
                        };

                        var fare = new ZyYzCostRecExt
                        {
                            CostCategoryId = long.Parse(yzRecInfo.CostCategoryId),
                            CountryYbCode = yzRecInfo.CountryYbCode,
                            CountryYbName = yzRecInfo.CountryYbName,
                            PayType = yzRecInfo.PayType,
                            ItemCode = yzRecInfo.ItemCode,
                            ItemName = yzRecInfo.ItemName,
                            Quantity = yzRecInfo.Quantity,
                            Price = yzRecInfo.Price.Value,
                            Spec = yzRecInfo.Specs,
                            UnitName = yzRecInfo.Unit
                        };
                        fareS.Add(fare);
                        yzRecSs.Add(yzRecInfoSource);
                    }
                }
                var totalSum = Sources.Sum(p => p.Price);

                if (this.IsBatchAddFare)
                {
                    foreach (var item in this.BatchFarePatients)
                    {
                        // Every patient gets the same rows and records. A failure only alerts with
                        // that patient's name and the loop goes on, so the completion alert, file
                        // rewrite and close still follow.
                        var isSuccess = await SaveFare(item.RegisterId, item.MedicalTypeCode.GetValueOrDefault(), item.Name, Sources, yzRecSs);
                        if (!isSuccess)
                        {
                            WdWinUtils.Alert($"{item.Name}药物添加失败！", "生成药单");
                        }
                    }
                    WdWinUtils.Alert($"批量药物添加完成！", "生成药单");
                }
                else
                {
                    var isSuccess = await SaveFare(patientInfo.RegisterId, patientInfo.MedicalTypeCode.GetValueOrDefault(), patientInfo.Name, Sources, yzRecSs);
                    if (isSuccess)
                    {
                        WdWinUtils.Alert($"药物添加完成！", "生成药单");
                    }
                    else
                    {
                        // When the single-patient save fails, the fragment stays open and no file
                        // is rewritten.
                        return;
                    }
                }
                OnSavedRewriteFile();
                Fragment.Close();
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
    }
}
