/*
 * Validates a dynamic template and posts newly entered fee rows as cost records. Post requires the
 * template's Name, Disease and UsePlace to be non-empty, throwing otherwise. It then turns each
 * complete row not loaded from the database into a ZyDictNurseCostModel, stamped with template
 * fields and the current department from His.his. If no row qualifies, the user is alerted and no
 * request is sent.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    using His = RenneZa.His.Common.His;
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        public async Task Post(dynamic template)
        {
            #region 检查病历模板
            // Each of the three checks throws instead of returning, so the caller must handle the
            // exception.
            if (string.IsNullOrEmpty(template.Name))
                throw new Exception("提示欠费未设置");
            if (string.IsNullOrEmpty(template.Disease))
                throw new Exception("保存医嘱不提取清单");
            if (string.IsNullOrEmpty(template.UsePlace))
                throw new Exception("使用位置未设置");
            #endregion 检查病历模板

            var resetRecord = new List<ZyDictNurseCostModel>();
            // Rows whose IsDbData is true are skipped, so only rows added locally are sent.
            var ff = FareInfoDatas.ToList().FindAll(p => !p.IsDbData);


            foreach (var v in ff)
            {
                // Incomplete rows are dropped without notice, e.g. a row with Quantity 0 or no
                // AuditDeptId; a negative quantity still passes.
                if (!string.IsNullOrWhiteSpace(v.ItemCode) && v.AuditDeptId != null && v.Quantity != 0)
                {
                    // Numeric fields are sent as text through ToString, which formats with the
                    // current thread's culture.
                    resetRecord.Add(new ZyDictNurseCostModel()
                    {
                        ItemCode = v.ItemCode,
                        ItemName = v.ItemName,
                        ItemType = v.ItemType,
                        Spec = v.Specs,
                        Unit = v.Unit,
                        UnitName = v.UnitName,
                        Num = v.Quantity.ToString(),
                        Price = v.Price.ToString(),
                        RecDept = v.AuditDeptId.ToString(),
                        Flag = v.Sign.ToString(),
                        UsePlace = template.UsePlace,
                        DeptId = His.his.DepartmentId,
                        DeptName = His.his.DepartmentName,
                        ModelName = template.Name,
                        Disease = template.Disease,
                        Fare = v.Money.ToString(),
                        IsBaby = v.IsBaby
                    });
                }
            }
            // This also covers the case where rows exist but none passed the filter above.
            if (resetRecord.Count == 0)
            {
                WdWinUtils.Alert("你没有录入收费信息，不能保存", "错误");
                return;
            }
            // Both fields are sent as JSON, with the save flag as the string "false".
            await ServiceRequestV2.Post("/ZhuYuan/ZyFareHandle/AddFee")
                .Json()
                .Add("FareInfos", resetRecord, true)
                .Add("SaveAddFareChargesInfo", "false", false)
                .RequestAsync("", true, 1);
            // Reached only when the awaited request returns without throwing.
            WdWinUtils.Alert("保存医嘱", "错误");
        }
    }
}
