/*
 * Loads the order types and, when none is coded A00, adds a common entry: after A01 in focus mode,
 * otherwise first.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {
        private async void Reload()
        {
            yzTypes = await MenZhenInfo.GetGyYzTypes();

            //常用分类
            if (yzTypes.All(e => e.ItemCode != "A00"))//补充加上常用栏目
            {
                var changyong = new GyDictYzType()
                {
                    ItemCode = "A00",
                    ItemName = "常用",
                };
                // FindIndex returns -1 without A01, so the entry lands at index 0; A01 at index 2
                // puts it at 3.
                if (IsFocusModel)
                    yzTypes.Insert(yzTypes.FindIndex(e => e.ItemCode == "A01") + 1, changyong);
                else
                    yzTypes.Insert(0, changyong);
            }
        }
    }
}
