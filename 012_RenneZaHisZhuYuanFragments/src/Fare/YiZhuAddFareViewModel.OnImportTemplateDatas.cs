/*
 * Passes each imported template entry, in list order, to CheckKuCun, along with its code, name,
 * department, quantity and an item type folded to "2" or "1".
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    #region viewModel
    public partial class YiZhuAddFareViewModel : ListViewModel<ExpandoObject>
    {
        private void OnImportTemplateDatas(List<ZyDictNurseCostModel> templateDatas)
        {
            foreach (var m in templateDatas)
            {
                // Any ItemType other than "2", including null, is sent as "1". A Num that is not
                // an integer makes int.Parse throw, which skips the remaining entries.
                CheckKuCun(m.ItemCode, m.ItemName, Equals(m.ItemType, "2") ? "2" : "1", m.RecDept, int.Parse(m.Num), false);
            }
        }
    }
    #endregion
}
