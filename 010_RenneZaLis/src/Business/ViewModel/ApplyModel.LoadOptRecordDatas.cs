/*
 * Keeps the operation records of one application form for a modal view. FilterOptRecords or the
 * refresh command load them through LoadOptRecordDatas for the current ApplyId. InitDatas fills
 * the map from type codes to labels and creates the refresh command, so it must run before either
 * is used.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    internal partial class ApplyModel : ListViewModel<ExpandoObject>
    {
    }

    public class ApplyOptRecordModel : ModalViewModel
    {
        public List<FlowRecord> OptRecords { get => GetValue<List<FlowRecord>>(); set => SetValue(value); }
        public Dictionary<object, object> OptTypes { get => GetValue<Dictionary<object, object>>(); set => SetValue(value); }
        public String ApplyId { get; set; }
        public ICommand CommandGdRefresh { get => GetValue<ICommand>(); set => SetValue(value); }

        /// <summary>
        /// Shows the loading indicator while fetching. On an exception, OptRecords keeps its
        /// previous value and the message is shown as a warning. The finally block hides the
        /// indicator on both paths.
        /// </summary>
        public async Task LoadOptRecordDatas()
        {
            try
            {
                Loading?.Show();
                OptRecords = await LisApiUtils.ApplyOptRecord(ApplyId);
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
        private async void CommandGdRefresh_Handler(Object arg)
        {
            await LoadOptRecordDatas();
        }

        public void InitDatas()
        {
            OptTypes = new Dictionary<object, object>()
            {
                ["1"] = "开立",
                ["3"] = "采样",
                ["4"] = "接收",
                ["5"] = "撤销接收",
                ["6"] = "暂存",
                ["10"] = "发药",
                ["11"] = "退药",
                ["19"] = "核收",
                ["20"] = "撤销核收",
                ["21"] = "执行",
                ["22"] = "撤销执行",
                ["36"] = "批量核收",
            };
            // The handler reads ApplyId only when it runs, so a refresh reloads whatever form was
            // last set.
            CommandGdRefresh = new ActionCommand(CommandGdRefresh_Handler, 500);
        }

        /// <summary>按申请单过滤（加载该申请单的）操作记录。</summary>
        public async void FilterOptRecords(string applyId)
        {
            ApplyId = applyId;
            // A null or empty id clears the list to an empty list, not null, and skips the API
            // call.
            if (string.IsNullOrEmpty(applyId))
            {
                OptRecords = new List<FlowRecord>();
                return;
            }
            await LoadOptRecordDatas();
        }
    }
}
