using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using RenneZa.Common.Fragments;
using RenneZa.His.Models;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;

namespace RenneZa.His.WeiHu.Fragments
{
    // Members the drug page's pieces call and no piece holds, written from their callers.
    public partial class YaoPinManageViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>是否已初始化 (IsInited's field)</summary>
        private bool cal;

        /// <summary>The data source of the data-service calls: -1, the default one.</summary>
        private readonly int index = -1;

        /// <summary>Properties of the model base that the page's rows leave out.</summary>
        private static readonly Type ORM_Base = typeof(AttributeBaseModel);

        /// <summary>The drug table of the data service, read and written back as a whole.</summary>
        private readonly DataTables dc_zt = new DataTables();

        /// <summary>Pages the drug rows of the chosen date range.</summary>
        public DataPager<WdYaoPin> Pager { get; } = new DataPager<WdYaoPin>();

        /// <summary>The rows of the current page as records (Checked marks the ticked ones).</summary>
        public List<ExpandoObject> Datas
        {
            get { return (List<ExpandoObject>)GetValue(nameof(Datas)); }
            set { SetValue(value, nameof(Datas)); }
        }

        public ObservableCollection<ExpandoObject> ListData
        {
            get { return (ObservableCollection<ExpandoObject>)GetValue(nameof(ListData)); }
            set { SetValue(value, nameof(ListData)); }
        }

        /// <summary>操作员 (the login's name)</summary>
        public string YpOperator => RenneZa.His.Common.His.his.UserName;

        public Dispatcher Dispatcher => Application.Current?.Dispatcher;

        /// <summary>Tells the page that the listed rows changed.</summary>
        private void UpdateLayout()
        {
            OnPropertyChanged(nameof(Datas));
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        /// <summary>下载医保品种目录 of the chosen type.</summary>
        public Task GetYBYaoPinDirctory(string ypType)
        {
            return YaoPinGetYbViewNotDb(ypType);
        }

        /// <summary>产地: the name of the place chosen becomes the edited drug's origin.</summary>
        private Task SetPackagePlace(object place)
        {
            if (YaoPinEditRow != null)
            {
                YaoPinEditRow.OriginPlace = DataUtil.GetItemValue(place, "HospitalName");
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>Rows kept whole and shown a page at a time.</summary>
    public class DataPager<T>
    {
        private List<T> source = new List<T>();

        public int CurPage { get; set; } = 1;

        public int PageSize { get; set; } = 20;

        /// <summary>How many days back the listed rows were recorded.</summary>
        public int SelectedRangeDate { get; set; } = 30;

        public void SetDataSource<TItem>(List<TItem> rows) where TItem : T
        {
            source = rows.Cast<T>().ToList();
            CurPage = Math.Max(1, Math.Min(CurPage, (source.Count + PageSize - 1) / PageSize));
        }

        public IEnumerable<T> PagedSource => source.Skip((CurPage - 1) * PageSize).Take(PageSize);
    }

    /// <summary>
    /// Tables of the data service ("gm/table/{type}"): GetTable reads one whole, SubmitChanges writes
    /// back the rows of the tables read.
    /// </summary>
    public class DataTables
    {
        private readonly Dictionary<Type, System.Collections.IList> tables = new Dictionary<Type, System.Collections.IList>();

        public List<T> GetTable<T>()
        {
            var rows = ServiceRequestV2.Get("gm/table/" + typeof(T).Name).Request().ResponseEntity.List<T>() ?? new List<T>();
            tables[typeof(T)] = rows;
            return rows;
        }

        public void SubmitChanges()
        {
            foreach (var table in tables)
            {
                ServiceRequestV2.Post("gm/table/" + table.Key.Name + "/save").Json().Add("rows", table.Value).Request();
            }
        }
    }
}
