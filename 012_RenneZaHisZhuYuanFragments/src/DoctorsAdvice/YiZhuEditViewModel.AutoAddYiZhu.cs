using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using RenneZa.Api.V2;
using RenneZa.Controls;
using RenneZa.ThirdParty.Api;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.Service.Client;
using RenneZa.Common.Fragments;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 住院及长嘱临嘱编辑窗口ViewModel
    /// </summary>
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
#if false // called by nothing; names kindId and SetTargetItemCode, which stand nowhere
        /// <summary>
        /// Callers cannot await this async void method or catch its exceptions. An empty list adds
        /// no rows.
        /// </summary>
        public async void AutoAddYiZhu(List<object> submitDatas)
        {
            foreach (dynamic item in submitDatas)
            {
                AddYiZhuRow(false, true);
                // A local reference keeps later writes on this row even if YiZhuEditRow changes
                // during the await.
                var addRow = YiZhuEditRow;
                addRow.YzTypeCode = kindId;
                YzItemTypeChanged(null);
                // Each item is resolved before the next row is added.
                await SetTargetItemCode(item);
                addRow.TotalCountFocuse = true;
                addRow.TotalNum = 1;
                TotalCountChanged(null);
            }
        }
#endif
    }
}
