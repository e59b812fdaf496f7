using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug
    {
        /// <summary>
        /// One charge line of the mobile-payment order (.29's feedetailList): the item of one prescription detail,
        /// with the ordering department and the charge time of its prescription.
        /// </summary>
        private sealed class MobilePayCostLine
        {
            private readonly YBMenZhenChuFang chuFang;
            private readonly YBMenZhenChuFangDetails item;

            private MobilePayCostLine(YBMenZhenChuFang chuFang, YBMenZhenChuFangDetails item)
            {
                this.chuFang = chuFang;
                this.item = item;
                InFormData = new LineFormData
                {
                    Time = (chuFang.ShouFeiDate ?? chuFang.KaiDanDate)?.ToString("yyyy-MM-dd HH:mm:ss") ?? ""
                };
            }

            /// <summary>Every detail of every prescription, in order; null for no prescription list.</summary>
            public static List<MobilePayCostLine> Of(List<YBMenZhenChuFang> chuFangList)
            {
                return chuFangList?
                    .SelectMany(cf => cf.ChuFangItemDetails ?? new List<YBMenZhenChuFangDetails>(), (cf, d) => new MobilePayCostLine(cf, d))
                    .ToList();
            }

            public string PrescType => item.YBGradeInfo;
            public string HisNo => item.ItemSerialNumber;
            public string ItemCode => item.YBItemCode;
            public string ItemName => item.YBItemName;
            public string ItemModel => item.GuiGe;
            public string ItemUnit => item.BaoZhuang;
            public decimal ItemCount => item.Quantity;
            public decimal ItemPrice => item.UnitPrice;
            public decimal ItemTotal => item.TotalAmount;
            public int OneSelfRatio => item.SelfFunded;
            public string DeptName => chuFang.KaiDanDeptName;
            public string DeptCode => chuFang.KaiDanDeptId;
            public LineFormData InFormData { get; }
        }

        private sealed class LineFormData
        {
            /// <summary>收费时间（无则开单时间）</summary>
            public string Time { get; set; }
        }
    }

    internal static class FragmentDialogWindowExtensions
    {
        /// <summary>
        /// Ends the dialog as confirmed (ShowDialog returns true), from any thread; a dialog already closed is left alone.
        /// </summary>
        public static void CloseDialog(this FragmentDialogWindow dialog)
        {
            dialog.Dispatcher.Invoke(() =>
            {
                if (dialog.IsVisible)
                {
                    dialog.ResultOk();
                }
            });
        }
    }
}
