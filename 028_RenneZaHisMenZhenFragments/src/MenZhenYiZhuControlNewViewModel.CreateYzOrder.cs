using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
#if false // another version's order builder: nothing calls it; MzYzRecViewModel has no Id or YzType there
        private void CreateYzOrder(MzYzRecViewModel yz)
        {
            HisUtils.GetYbMatchItemByCode(yz.ItemCode, yz);

            // -1 counts as no receiving department, like null; the choices then come from the
            // order type instead.
            if (yz.ReceiveDeptId != null && yz.ReceiveDeptId != -1)
            {
                yz.IsRecvDeptVis = true;
                yz.RecvDeptDict = ZxksDict;
            }
            else
            {
                var itemType = RowTypeName(yz);
                yz.RecvDeptDict = HisLocalCacheUtil.HospitalDeptsByYzType(itemType);
            }

            dynamic costlist = OpenYiZhuDatas.FirstOrDefault(t => ((MzYzRec)(dynamic)t).Id == yz.YzType);
            // If no open order matches, the null result plus "" gives an empty string, so both
            // codes are never null.
            yz.DrugCode = costlist?.NoteWay + "";
            yz.SpiritCode = costlist?.QuantityDesc + "";
            YiZhuList.Add(yz);
        }
#endif

        private void CalcYzCost(MzYzRecViewModel yz)
        {
            var count = YzCostCacheList.Where(t => t.YzCode == yz.YzCode).Count();

            // An order with no cached cost lines throws rather than being saved empty.
            if (count == 0)
            {
                throw new Exception("【" + yz.YzThing + "】医嘱生成明细缺失");
            }
        }
    }
}
