/*
 * Category node in the data element tree. The constructor gives Children an empty collection so it
 * starts non-null, but the public setter can still replace it.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace RenneZa.DocView.Models
{
    /// <summary>
    /// 数据元分类
    /// </summary>
    public class DataElementType : DataElementBase
    {
        public DataElementType()
        {
            this.Children = new ObservableCollection<DataElementBase>();
        }

        #region 属性

        public ObservableCollection<DataElementBase> Children
        {
            get => this.GetValue<ObservableCollection<DataElementBase>>();
            set => this.SetValue(value);
        }


        #endregion
    }
}
