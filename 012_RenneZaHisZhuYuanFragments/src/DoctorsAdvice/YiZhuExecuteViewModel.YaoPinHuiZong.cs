/*
 * Builds a drug summary from the executed doctor's orders, grouped by ItemType, and publishes it
 * through YaoPinHuiZongDatas. Also holds a patient fare text and an exit handler that closes the
 * hosting fragment.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {

        public string PatientFareInfo
        {
            // Falls back to a fixed error message when no value is stored under this key.
            get { return GetString("PatientFareInfo") ?? "获取数据异常！"; }
            set { SetValue(value, "PatientFareInfo"); }
        }


        private void YaoPinHuiZong()
        {
            var yaoPinHuiZongDatas = new List<object>();
            if (YiZhuInfoDatas.Count > 0)
            {
                var xh = 1;
                // Only orders executed at least once that carry fare rows contribute.
                var yzs = YiZhuInfoDatas.ToList().FindAll(b => b.YzFareDatas != null && b.ExecuteCount > 0) ??
                          new List<PatientYiZhuRec>();
                foreach (var yz in yzs)
                {
                    var yzRow = yz;
                    dynamic row = null;
                    if (yaoPinHuiZongDatas.Count > 0)
                    {
                        // Orders sharing an ItemType add into one existing row instead of creating
                        // another.
                        row = yaoPinHuiZongDatas.FirstOrDefault(b => ((dynamic)b).ItemType == yzRow.ItemType);
                    }

                    //帐目费用
                    foreach (var fareRow in yzRow.YzFareDatas)
                    {

                        // Fare rows with Flag 1 are skipped, so they neither create nor add to a
                        // row.
                        if (fareRow.Flag == 1) continue;
                        if (row == null)
                        {
                            // Name, spec and code come from the first counted fare row of the
                            // group, and XH numbers the groups 1, 2, 3 in creation order.
                            row = new ExpandoObject();
                            row.XH = xh++;
                            row.ItemName = fareRow.ItemName;
                            row.Spec = fareRow.Spec;
                            row.BarCode = fareRow.ItemCode;
                            // Starts as an int, and the first dynamic += with a decimal turns it
                            // into a decimal.
                            row.Qty = 0;
                            row.Amount = 0;
                            row.Flag = fareRow.Flag.ToString();
                            row.ItemType = yzRow.ItemType;
                            yaoPinHuiZongDatas.Add(row);
                        }

                        //记录药品汇总数据

                        decimal qty = yzRow.ExecuteCount * fareRow.Quantity;
                        // For example, ExecuteCount 3 times Quantity 2 gives qty 6, and at
                        // RetailPrice 1.5 the amount is 9.
                        decimal amount = qty * fareRow.RetailPrice;
                        row.Qty += qty;

                        row.Amount += amount;

                    }
                }
            }

            // Assigned even when there are no orders, leaving an empty list.
            YaoPinHuiZongDatas = yaoPinHuiZongDatas;
        }

        private void Exit(object obj)
        {
            // Does nothing when there is no fragment or no parent.
            Fragment?.ParentFragment?.FragmentClose(Fragment);
        }
    }
}
