/*
 * Holds the bindable state of the prescription workflow view model: query filters, dropdown data
 * for prescription type and state, the patient, prescription and drug-detail lists with their
 * current selections, the tab index, a preview flag and the action commands the view binds to.
 * Every property reads and stores its value through the base class's GetValue and SetValue
 * accessors. The reference-typed getters use an 'as' cast, so they yield null when nothing of that
 * type has been stored. Only two setters do more than store. Choosing a patient runs
 * QueryConvension on it, and switching tabs clears the drug details and, on the query tab, selects
 * the first patient, which leads into that same query.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using RenneZa.Calling.Core;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Controls;
using RenneZa.DocView;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.ThirdParty.Api;
namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// 处方流转数据视图
    /// </summary>
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<object>
    {
        /// <summary>
        /// 总数量
        /// </summary>
        public string DrugCnt
        {
            // The totals are held as strings, so any number formatting or parsing is left to the
            // code that assigns them.
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 总金额
        /// </summary>
        public string DrugDosunt
        {
            get => GetString();
            set => SetValue(value);
        }

        /// <summary>
        /// 计数
        /// </summary>
        public string DrugSpec
        {
            get => GetString();
            set => SetValue(value);
        }
        /// <summary>
        /// 处方类型下拉列表框
        /// </summary>
        public Dictionary<object, object> RxItemTypeDatas
        {
            // The cast yields null if the stored value is missing or is not a Dictionary<object,
            // object>, so bindings must tolerate a null item source.
            get => GetValue() as Dictionary<object, object>;
            set => SetValue(value);
        }
        /// <summary>
        /// 处方类型选中值
        /// </summary>
        public string RxItemTypeCode
        {
            // The code and the name of the selected type are stored separately, and nothing here
            // keeps them in step with each other or with RxItemTypeDatas.
            get => GetString();
            set => SetValue(value);
        } 

        /// <summary>
        /// 处方类型选中名称
        /// </summary>
        public string RxItemTypeName
        {
            get => GetString();
            set => SetValue(value);
        } 

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime QueryBeginDate
        {
            // Nothing here checks that QueryBeginDate is on or before QueryEndDate.
            get => GetDateTime();
            set => SetValue(value);
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime QueryEndDate
        {
            get => GetDateTime();
            set => SetValue(value);
        }

        /// <summary>
        /// This follows the same cast rule as RxItemTypeDatas and returns null when no dictionary
        /// has been stored.
        /// </summary>
        public Dictionary<object, object> StateDict
        {
            get => GetValue() as Dictionary<object, object>;
            set => SetValue(value);
        }

        /// <summary>
        /// 药品明细列表
        /// </summary>
        public ObservableCollection<PwDrugDetail> DrugDetailList
        {
            get => (GetValue() as ObservableCollection<PwDrugDetail>);
            set => SetValue(value);
        }

        /// <summary>
        /// 当前行
        /// </summary>
        public PwDrugDetail DrugDetailRowItem
        {
            // The TabIndex setter empties DrugDetailList but does not reset this row, so it can
            // still reference a row that is no longer in the list.
            get => (GetValue() as PwDrugDetail);
            set => SetValue(value);
        }

        /// <summary>
        /// 处方列表
        /// </summary>
        public ObservableCollection<PwPrescription> PrescriptionList
        {
            get => (GetValue() as ObservableCollection<PwPrescription>);
            set => SetValue(value);
        }

        /// <summary>
        /// 当前选中处方
        /// </summary>
        public PwPrescription SelPrescriptionItem
        {
            // This is a plain store: unlike SelMdtrtInfoItem, selecting a prescription triggers no
            // follow-up work here.
            get => (GetValue() as PwPrescription);
            set => SetValue(value);
        }

        /// <summary>
        /// 就诊人列表
        /// </summary>
        public ObservableCollection<PwMdtrtInfoVm> MdtrtInfoList
        {
            get => (GetValue() as ObservableCollection<PwMdtrtInfoVm>);
            set => SetValue(value);
        }

        /// <summary>
        /// 当前选中就诊者信息
        /// </summary>
        public PwMdtrtInfoVm SelMdtrtInfoItem
        {
            get => (GetValue() as PwMdtrtInfoVm);
            set
            {
                // The value is stored before QueryConvension runs, so the query sees the new
                // selection if it reads this property. QueryConvension is called on every
                // assignment, including re-assigning the same item and assigning null.
                SetValue(value);
                QueryConvension(value);
            }
        }

        /// <summary>
        /// tab索引
        /// 0：处方
        /// 1：查询
        /// </summary>
        public int TabIndex
        {
            get => GetInt();
            set
            {
                SetValue(value);
                // This runs on every assignment, including 0 and re-setting the current index. The
                // null-conditional skips the clear when no detail list has been assigned yet.
                DrugDetailList?.Clear();

                if (value == 1)
                {
                    // Example: switching to tab 1 with three patients loaded selects the first
                    // patient and, through the SelMdtrtInfoItem setter, runs QueryConvension for
                    // it. With an empty or null list, the selection becomes null and
                    // QueryConvension receives null.
                    SelMdtrtInfoItem = MdtrtInfoList?.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// 是否显示预览控件
        /// </summary>
        public bool IsShowView
        {
            // This flag is a plain stored value, and nothing in this class sets it as a side
            // effect of other properties.
            get => this.GetBool();
            set => this.SetValue(value);
        }


        /// <summary>
        /// 保存
        /// </summary>
        public ActionCommand CommandSave
        {
            // Commands are stored like any other property, so each one is null until it is
            // assigned. A button bound before assignment has no command to run.
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 再开一张
        /// </summary>
        public ActionCommand CommandAgain
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 选药
        /// </summary>
        public ActionCommand CommandAddDrug
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 删除药品
        /// </summary>
        public ActionCommand CommandDeleteDrug
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 方剂提取
        /// </summary>
        public ActionCommand CommandExtract
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 查询
        /// </summary>
        public ActionCommand CommandQuery
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 处方预检
        /// </summary>
        public ActionCommand CommandPreVerification
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }
        /// <summary>
        /// 电子签名
        /// </summary>
        public ActionCommand CommandElectronicSignature
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 处方上传
        /// </summary>
        public ActionCommand CommandUpload
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 一键上传
        /// </summary>
        public ActionCommand CommandOneClickUpload
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 撤销处方上传
        /// </summary>
        public ActionCommand CommandRevokeUpload
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 处方审核查询
        /// </summary>
        public ActionCommand CommandAuditSearch
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 取药结果查询
        /// </summary>
        public ActionCommand CommandRetrieveMedicineSearch
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 打印
        /// </summary>
        public ActionCommand CommandPrint
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public ActionCommand CommandSaveDrug
        {
            // This property is independent of CommandSave: each is stored under its own property
            // and can be bound to a different action.
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }


        /// <summary>
        /// 删除处方
        /// </summary>
        public ActionCommand CommandDelPrescription
        {
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }

        /// <summary>
        /// 查询病人信息
        /// </summary>
        public ActionCommand CommandQueryPatient
        {
            // Like the other commands, this one only holds whatever ActionCommand was assigned. It
            // runs nothing by itself when set.
            get => (GetValue() as ActionCommand);
            set => SetValue(value);
        }
    }
}
