/*
 * Recalculates a drug row after its purchase price changes: for a checked row with drug addition
 * enabled, the model turns the parsed price into a percentage, which is stored on the row and may
 * reset DocTKJiacheng; otherwise the general statistics command runs.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// 院内药品入库
    /// </summary>
    public partial class YaoPinRuKuFragment : FragmentList
    {
        private void OnCommandInPriceChanged(object obj)
        {
            decimal Percent2Int = 0;
            decimal jiacheng = 0;
            dynamic vm = obj;
            // A null or unchecked row is left as it is.
            if (vm == null || vm.IsChecked == false)
            {
                return;
            }
            if (Model.IsEnableDrugAddition)
            {
                // An unparseable InPrice changes nothing.
                if (decimal.TryParse(vm.InPrice + "", out Percent2Int))
                {
                    vm.NianChengPrice2 = "0";
                    int percent = Model.GetDrugAddition(vm, Percent2Int);
                    vm.PackageDosagePrice = percent;
                    vm.NianChengPrice2 = string.Format("{0}", percent);
                    if (decimal.TryParse(vm.DocTKJiacheng + "", out jiacheng))
                    {
                        if (percent == 100 && Percent2Int > jiacheng)
                        {
                            vm.DocTKJiacheng = string.Format("{0}", Percent2Int);
                            return;
                        }
                        // Above 100 the price is scaled, e.g. price 20 at 115 gives 23; below 100
                        // DocTKJiacheng stays unchanged.
                        if (percent > 100)
                        {
                            vm.DocTKJiacheng = string.Format("{0}", Percent2Int * percent / new decimal(100));
                            return;
                        }
                    }
                }
            }
            else
            {
                OnCommandStatistics(obj);
            }
        }
    }
}
