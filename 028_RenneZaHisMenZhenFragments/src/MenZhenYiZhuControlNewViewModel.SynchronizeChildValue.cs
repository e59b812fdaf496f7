/*
 * Copies one edited field of an order to every order in YiZhuList that has the same FundingSource,
 * with SynchronizeType choosing the field. The receiving-department case also takes PharmacyId
 * from a matching YaoFangDatas entry.
 */
using Microsoft.CSharp.RuntimeBinder;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SynchronizeChildValue(MzYzRecViewModel yzModel, SynchronizeType type)
        {
            // Returns without changes when there is no source order or the list is null or empty.
            if (yzModel == null || YiZhuList == null || YiZhuList.Count == 0)
            {
                return;
            }
            // The query is deferred, so it runs for Count and again for the loop; the source order
            // also matches and is assigned its own values.
            IEnumerable<MzYzRecViewModel> list = (from t in YiZhuList
                                                  where t.FundingSource == yzModel.FundingSource
                                                  select t);
            if (list == null || list.Count() == 0)
            {
                return;
            }
            foreach (MzYzRecViewModel item in list)
            {
                if (type == SynchronizeType.KDate)
                {
                    item.SendDate = yzModel.SendDate;
                    continue;
                }
                if (type == SynchronizeType.RecDept)
                {
                    item.ReceiveDeptId = yzModel.ReceiveDeptId;
                    // When FareType equals "32", only the department changes and PharmacyId keeps
                    // its value.
                    if (!object.Equals(yzModel.FareType, "32"))
                    {
                        // Takes the first YaoFangDatas entry whose DeptId equals the new
                        // department; a null YaoFangDatas or no match leaves PharmacyId unchanged.
                        dynamic obj = (YaoFangDatas?.FirstOrDefault((dynamic o) => (int)o.DeptId == yzModel.ReceiveDeptId));
                        if (obj != null)
                        {
                            item.PharmacyId = obj.DeptId;
                        }
                    }
                    continue;
                }
                if (type == SynchronizeType.YzPl)
                {
                    item.FrequenceCode = yzModel.FrequenceCode;
                    item.FrequenceName = yzModel.FrequenceName;
                    continue;
                }
                // Any other SynchronizeType value changes nothing.
                if (type == SynchronizeType.GyCode)
                {
                    item.DrugWayCode = yzModel.DrugWayCode;
                }
            }
        }
    }
}
