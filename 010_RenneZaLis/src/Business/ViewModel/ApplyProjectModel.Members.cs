using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Business.ViewModel
{
    partial class ApplyProjectModel : ModalViewModel
    {
        /// <summary>最近一次发送（保存）到服务端的申请单状态</summary>
        internal int SendedState { get => GetInt(); set => SetValue(value); }

        /// <summary>项目结果是否有未保存的修改</summary>
        internal bool IsChanged { get => GetBool(); set => SetValue(value); }

        // 医保各类目录下的可报销金额（高额特药、检验、病理、复印、药品、胶片、手术、其他、治疗）
        internal decimal GaoErSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal LisYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal PisYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal CopyYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal DrugYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal FilmYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal OpeeryYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal OtherYbSf { get => GetDecimal(); set => SetValue(value); }
        internal decimal TreatYbSf { get => GetDecimal(); set => SetValue(value); }

        /// <summary>
        /// 医保上传的项目明细：申请单号、项目编码、名称、单价、数量（type 明细类型，flag 标记）。
        /// </summary>
        internal DataSet GenerateYbItemList(ApplyBillModel billModel, int type, int flag)
        {
            var table = new DataTable("YbItems");
            table.Columns.Add("ApplyCode");
            table.Columns.Add("ItemCode");
            table.Columns.Add("ItemName");
            table.Columns.Add("Price", typeof(decimal));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Type", typeof(int));
            table.Columns.Add("Flag", typeof(int));
            foreach (var project in ApplyTordaVioatas ?? Enumerable.Empty<ApplyProject>())
            {
                table.Rows.Add(billModel?.ApplyInfo?.ApplyCode, project.Project?.ItemCode ?? project.ProjectId,
                    project.Project?.ItemName ?? project.ProjectName, project.Project?.Price ?? 0m, 1, type, flag);
            }
            var set = new DataSet();
            set.Tables.Add(table);
            return set;
        }

        /// <summary>
        /// 保存申请单项目的结果值（按通道）；成功时返回 true，失败提示并返回 false。
        /// </summary>
        internal bool SaveProjectAsync(ApplyBill applyBill, bool isAuthor)
        {
            var projects = ApplyTordaVioatas?.ToList() ?? new List<ApplyProject>();
            if (applyBill == null || string.IsNullOrEmpty(applyBill.Id) || projects.Count == 0)
            {
                return projects.Count == 0;
            }
            var channels = projects.Where(p => !string.IsNullOrEmpty(p.ChannelName))
                .Select(p => new ChannelModel { ChannelCode = p.ChannelName, ChannelValue = p.ResultValue }).ToList();
            try
            {
                Task.Run(() => LisApiUtils.ApplyProjectSaveA(applyBill.Id, channels)).GetAwaiter().GetResult();
                ApplyId = applyBill.Id;
                ApplyState = applyBill.State;
                IsChanged = false;
                return true;
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
                return false;
            }
        }
    }
}
