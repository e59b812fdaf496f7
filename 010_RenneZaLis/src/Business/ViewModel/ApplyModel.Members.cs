using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Net;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyModel : ListViewModel<ExpandoObject>
    {
        private ApplyPrintDialog printDialog;

        /// <summary>打印申请单、条码的对话</summary>
        internal ApplyPrintDialog PrintDialog => printDialog ?? (printDialog = new ApplyPrintDialog(() => ApplyBillModel));

        /// <summary>检验报告显示区</summary>
        internal ApplyReportModel ReportModel { get; } = new ApplyReportModel();

        /// <summary>
        /// 报告排版：(每行项目数, 行数, 图片表, 图片行数, 参与排版的项目)；由报告页面设置。
        /// </summary>
        internal Action<int, int, DataTable, int, List<ApplyProject>> LoadReportDataAction;

        /// <summary>实验室服务的远程接口</summary>
        internal T GetClient<T>() where T : class => LisApi.GetClient<T>();

        /// <summary>
        /// 刷新当前申请单的检验接口数据：操作记录与仪器结果。
        /// </summary>
        private async Task LoadTestInterface()
        {
            var applyId = ApplyBillModel?.ApplyInfo?.Id;
            if (OptRecordModel != null && !string.IsNullOrEmpty(applyId))
            {
                OptRecordModel.ApplyId = applyId;
                await OptRecordModel.LoadOptRecordDatas();
            }
            if (PatientModel?.PatientItem != null && EquipResultModel != null)
            {
                LoadEquipResult();
            }
        }

        /// <summary>把一个组合的项目加入申请项目列表。</summary>
        private void ApplyTordaVioatas_AddValue(TestGroup group)
        {
            if (group == null)
            {
                return;
            }
            if (!addGroupIds.Contains(group.Id))
            {
                addGroupIds.Add(group.Id);
            }
            ApplyProjectModel.GroupAdded(group.Id);
        }

        /// <summary>申请项目有变化时按新列表刷新价格与报告。</summary>
        private void ApplyTordaVioatas_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var projects = ApplyProjectModel?.ApplyTordaVioatas;
            if (projects != null)
            {
                ProjectChangeAction(projects.ToList());
            }
        }

        /// <summary>
        /// 把设备类别对应的第三方对照（对照名 = 对照编码）写入回传值；之后写入的同名字段会覆盖它们。
        /// </summary>
        private void OnDictLisComparisons(dynamic values, string typeId)
        {
            var fields = (IDictionary<string, object>)values;
            var compares = ApplyBillModel?.GroupMatchs;
            if (compares == null)
            {
                return;
            }
            foreach (var compare in compares.Where(c => string.Equals(c.InterfaceSource, typeId) && !string.IsNullOrEmpty(c.ThirdPartyName)))
            {
                fields[compare.ThirdPartyName] = compare.ThirdPartyCode;
            }
        }

        /// <summary>申请单打印结束</summary>
        private void PrintCompleted(object result)
        {
            Loading?.Hide();
        }

        /// <summary>自动合并条码：服务端把当前申请单的组合合并到同一条码，然后刷新报告区。</summary>
        private async void CombineBarcode()
        {
            try
            {
                var applyId = ApplyBillModel?.ApplyInfo?.Id;
                if (string.IsNullOrEmpty(applyId))
                {
                    return;
                }
                JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof(ApplyService), nameof(CombineBarcode), new { applyId }));
                LoadReportData();
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>第三方电子申请单（登记/撤销）</summary>
        private async Task ThirdApplyAction(ApplyAction action, bool isAlert)
        {
            try
            {
                var apply = ApplyBillModel?.ApplyInfo;
                if (apply == null)
                {
                    return;
                }
                JsonHelper.Util.CheckRseponse(await LisClient.This.Request("ThirdApply", action.ToString(), new { applyId = apply.Id, applyCode = apply.ApplyCode }));
            }
            catch (Exception ex)
            {
                if (isAlert)
                {
                    Messager?.Warning(ex.Message);
                }
            }
        }
    }

    /// <summary>检验报告显示区：是否显示与所选项目的印象。</summary>
    internal class ApplyReportModel : RenneZa.Common.Model.View.ViewModel
    {
        public bool IsVisible { get => GetBool(); set => SetValue(value); }

        public string CurrentSelectionImpression { get => GetString(); set => SetValue(value); }
    }
}
