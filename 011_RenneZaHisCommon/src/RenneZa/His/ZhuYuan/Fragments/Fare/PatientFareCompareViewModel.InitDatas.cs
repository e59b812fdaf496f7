/*
 * Prepares the comparison list by wiring the import command, filling the status filter choices and
 * turning each FareDatas entry into a dynamic row with shared Square, List and Source id and
 * record fields. The rows become CompareDatasource, and the import handler then runs once with a
 * null argument.
 */
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using System.Windows;
using Renneza.Service.Client.Data;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.Common.Command;
using System.Dynamic;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// 住院病比对列表
    /// </summary>
    public partial class PatientFareCompareViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 加载
        /// </summary>
        internal void InitDatas()
        {
            CommandImport = new RenneZa.Common.Command.ActionCommand(OnCommandImport, 500, null);

            // The empty key is the "all" choice, and the other keys are status codes such as the
            // Diff set below.
            this.StatusDatas = new Dictionary<object, object>
            {
                { "", "全部" },
                { "Normal", "正常" },
                { "Diff", "差异" },
                { "NoMatch", "未匹配" },
                { "Excess", "院内多出" },
                { "Before", "直接完成前" },
                { "BeforeEnterWard", "入院前" },
            };
            List<object> exs = new List<object>();
            foreach (dynamic item in FareDatas)
            {
                dynamic data = DataUtil.ConvertToDynamic(item.Data);
                // Every row starts as a difference, and this method never changes that.
                data.Status = "Diff";
                data.StatusName = "差异";
                // The two source layouts name their columns differently, so each branch copies
                // them into the same six fields for later code to read.
                if (IsZhuYuanCompare)
                {
                    data.SquareDetailId = data.SquareDetailId;
                    data.SquareMxtj = data.SquareRecord;
                    data.ListDetailId = data.ListId;
                    data.ListMxtj = data.ListRecord;
                    data.SourceDetailId = data.LS_Id;
                    data.SourceMxtj = data.LS_Record;
                } else
                {
                    data.SquareDetailId = data.Sid;
                    data.SquareMxtj = data.SRecord;
                    data.ListDetailId = data.Lid;
                    data.ListMxtj = data.LRecord;
                    data.SourceDetailId = data.Id;
                    data.SourceMxtj = data.Record;
                }
                exs.Add(data);
            }
            CompareDatasource = exs;
            // This runs only after CompareDatasource is assigned, so the handler sees the
            // converted rows.
            OnCommandImport(null);
        }
    }
}
