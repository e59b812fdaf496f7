/*
 * Loads a patient's pending YjApplyRecExt records from the service and lets the user import the
 * selected ones as PatientYiZhuRec rows. InitData uses PatientInfo, so PatientInfo must be set
 * before it runs; it fills CheckTypeMap and YjApplyDatas and creates CommandSave. OnCommandSave
 * takes the selected records. When IsOpenYz is true, it drives a YiZhuEditViewModel to build one
 * row per code in each record's comma-separated YjCode. It then posts those rows together with the
 * selected ApplyIds, and on success keeps only the unselected records and sets HaveSavedData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 门诊开具的医嘱组合
    /// </summary>
    public class MzToZyYjModel : ListViewModel<ExpandoObject>
    {
        #region 属性
        internal Fragment Fragment { get; set; }
        /// <summary>
        /// 住院登记对象
        /// </summary>
        public ZhuYuanRegisterInfo PatientInfo
        {
            get { return (ZhuYuanRegisterInfo)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 打开医嘱？
        /// </summary>
        public bool IsOpenYz { get; set; }
        /// <summary>
        /// 处方是否免费
        /// </summary>
        public bool IsOpenFreeYz { get; set; }
        /// <summary>
        /// 门诊申请单
        /// </summary>
        public List<YjApplyRecExt> YjApplyDatas
        {
            get { return (List<YjApplyRecExt>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> CheckTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        public ICommand CommandSave
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 是否已保存过医嘱
        /// </summary>
        public bool HaveSavedData
        {
            get; internal set;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化数据
        /// </summary>
        internal async void InitData()
        {
            Loading?.Show();
            try
            {
                //检查类型
                CheckTypeMap = new Dictionary<object, object>()
                {
                    {1,"普通检查" },
                    { 2,"免费检查"},
                    {3,"特殊检查" },
                    {4,"皮试试验"}
                };
                // PatientInfo must not be null here; the query date is EnterTime passed through
                // DateTimeToEnd and then DateTimeToLongTimeStamp, and the card number comes from
                // IdNo.
                ZhuYuanRegisterInfo model = PatientInfo;
                //获取门诊的处方信息
                YjApplyDatas = await ServiceRequestV2.Get("zy/mztozyyj/toZyYjInfos")
                   .Arg("registDate", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DateTimeToEnd(model.EnterTime)))
                   .Arg("cardNo", model.IdNo)
                   .RequestList<YjApplyRecExt>();
                // The save command is created after the request list loads. If loading fails,
                // the error is shown and the command is still created.
                CommandSave = new ActionCommand(OnCommandSave);
            }
            catch (Exception ex)
            {
                CommandSave = new ActionCommand(OnCommandSave);
                WdWinUtils.Alert(ex.Message, "医嘱确认");
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion

        #region 命令事件
        private async void OnCommandSave(object obj)
        {
            var datas = this.YjApplyDatas;
            // A null list and an empty list both count as zero and end the save silently, unlike
            // the warning given below when nothing is selected.
            if ((datas?.Count ?? 0) == 0) return;
            ZhuYuanRegisterInfo model = PatientInfo;
            //获取要导入的门诊处方，用于最后的确认操作
            List<YjApplyRecExt> updateYjApplyDatas = datas.FindAll(a => a.IsSelected);
            //判断是否有可以当入的
            if (updateYjApplyDatas.Count == 0)
            {
                Messager?.Warning("没有需要导入的数据！");
                return;
            }
            // saveData stays empty when IsOpenYz is false, so the post then sends no rows but
            // still sends the selected ApplyIds.
            var saveData = new ObservableCollection<PatientYiZhuRec>();
            try
            {
                if (IsOpenYz)
                {
                    Loading?.Show();
                    // This one PriceTang value is given to every row built below.
                    int priceTang = IsOpenFreeYz ? 40 : 0;
                    YiZhuEditViewModel yzEditModel = new YiZhuEditViewModel();
                    await yzEditModel.init(model, true, 1);
                    yzEditModel.Fragment = Fragment;
                    yzEditModel.YiZhuDatas = new List<PatientYiZhuRec>();
                    yzEditModel.YiZhuType = 2;
                    yzEditModel.YiZhuEditDatas = saveData;
                    foreach (var its in updateYjApplyDatas)
                    {
                        // Empty pieces, such as those from "A,,B" or a trailing comma, are
                        // skipped, so "A,,B" produces two rows, not three.
                        var yjids = its.YjCode.Split(',');
                        foreach (var yjId in yjids)
                        {
                            //为空直接返回不进行操作
                            if (string.IsNullOrEmpty(yjId))
                            {
                                continue;
                            }
                            // Each code adds a new row, then looks up the OpenYiZhuDatas entry
                            // whose YzId equals it. The row's type is set before YzItemTypeChanged
                            // runs and before the name row is assigned. If no entry matches,
                            // openYzItem is null, reading YzType throws, and the catch shows the
                            // message.
                            yzEditModel.NewYiZhuRow("1");
                            PatientYiZhuRec openDr = yzEditModel.YiZhuEditRow;
                            dynamic openYzItem = yzEditModel.OpenYiZhuDatas.FirstOrDefault(a => yjId.Equals(a.Value("YzId")));
                            openDr.YzTypeCode = openYzItem.YzType;
                            yzEditModel.YzItemTypeChanged(null);
                            yzEditModel.YiZhuNameSeachRow = openYzItem;
                        }
                    }

                    // The collection assigned as YiZhuEditDatas above now holds the built rows,
                    // and each gets the same count, department, price value and flag. Long.Parse
                    // throws on a non-numeric EnterDeptId, which ends in the alert below.
                    foreach (PatientYiZhuRec ob in yzEditModel.YiZhuEditDatas)
                    {
                        ob.TotalNum = 1;
                        ob.SendDeptId = long.Parse(model.EnterDeptId);
                        ob.PriceTang = priceTang;
                        ob.IsMzToZy = true;
                    }
                    yzEditModel.CheckEmptyData();
                    yzEditModel = null;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "医嘱确认");
                // Returning here skips the post, so nothing is saved when row building fails; the
                // finally block still hides the loader.
                return;
            }
            finally
            {
                Loading?.Hide();
            }
            try
            {
                #region Web保存到后台
                Loading?.Show();
                await ServiceRequestV2.Post("zy/mztozyyj/create")
                    .Json()
                    .Add("patientYiZhuRows", saveData)
                    .Add("registerId", model.RegisterId)
                    .Add("yjids", updateYjApplyDatas.Select(a => a.ApplyId).ToList())
                    .RequestAsync();
                #endregion
                // Imported records leave the list only after the post succeeds. On failure the
                // selection stays, so the user can retry, and reassigning the property goes
                // through SetValue.
                YjApplyDatas = datas.FindAll(a => !a.IsSelected);
                HaveSavedData = true;
                Messager?.Success("处方医嘱已导入完成！");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "医嘱确认");
                return;
            }
            finally
            {
                Loading?.Hide();
            }
        }
        #endregion
    }
}
