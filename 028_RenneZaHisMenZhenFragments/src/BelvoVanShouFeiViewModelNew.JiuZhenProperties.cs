/*
 * Adds five properties to this partial view model, keeping no fields of its own: each getter reads
 * through the base class's GetValue, GetString or GetDecimal helper, and each setter hands the
 * value to SetValue.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Collections.ObjectModel;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
    {
        public string MenZhenName
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> JiuZhenTypeDatas
        {
            // The cast gives null when the stored value is null, and throws InvalidCastException
            // when it holds any other type.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public string JiuZhenState
        {
            get { return this.GetString(); }
            set { this.SetValue(value); }
        }

        public decimal ChuFangJinE
        {
            get { return this.GetDecimal(); }
            set { this.SetValue(value); }
        }

        public ObservableCollection<ExpandoObject> YaoPinDgDatas
        {
            // The cast works as in JiuZhenTypeDatas, unlike the string and decimal properties,
            // which read through the typed helpers.
            get { return (ObservableCollection<ExpandoObject>)GetValue(); }
            set { SetValue(value); }
        }
    }
}
