/*
 * Holds one configured data node together with its live values. Init reads the node's own
 * "viewconfig" and "apiconfig" entries into a ViewConfig and an ApiSql string, runs Init on each
 * child field, then creates either a single record (Data) or an empty record list (DataList)
 * according to DataType. Records are TExpandoObject instances built by NewData or SetDataList, and
 * each one is wired to OnDataPropertyChanged. A reported change is pushed to the bound
 * IDataNodeDataBinding and then validated against the matching child field, with any error stored
 * on the record itself. For object-type nodes Init has to run before FillData or BindingData,
 * because both write into Data; for list-type nodes it has to run before NewItem, which copies
 * DataList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;
using BribeFen.Model;

/**
 * 数据节点
 */
namespace BribeFen.TDataDriver
{
    /// <summary>
    /// The raw configuration that Init parses is read through ContainsKey and the string indexer,
    /// neither of which is declared in this class.
    /// </summary>
    public class DataNode : DriverObject
    {
        private string id;
        private string name;
        private string type;
        private string viewPanel;
        private string dataType;
        private string apiId;
        private string apiName;
        private bool editable;
        private string objectRoot;
        private List<DataNodeField> children;

        /// <summary>
        /// Data is the single record used when DataType is "object", and DataList is the set of
        /// records used when DataType is "list"; Init resets both to null first.
        /// </summary>
        private IDictionary<string, object> data;
        private List<IDictionary<string, object>> dataList;

        private bool isOutput;
        private string apiSql;
        private bool isNotValidateData;
        /// <summary>
        /// Receives the converted value of every validated field change; null when nothing is
        /// bound.
        /// </summary>
        private IDataNodeDataBinding dataBinding;

        public string Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return id; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { id = value; }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { name = value; }
        }

        public string Type
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return type; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { type = value; }
        }

        public string ViewPanel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return viewPanel; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { viewPanel = value; }
        }

        public string DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dataType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { dataType = value; }
        }

        public string ApiId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return apiId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { apiId = value; }
        }

        public string ApiName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return apiName; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { apiName = value; }
        }

        public bool Editable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return editable; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { editable = value; }
        }

        public string ObjectRoot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return objectRoot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { objectRoot = value; }
        }

        public List<DataNodeField> Children
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return children; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { children = value; }
        }

        public IDictionary<string, object> Data
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return data; }
            // Only Init assigns the record itself; FillData and BindingData change its entries but
            // keep the same instance.
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { data = value; }
        }

        public List<IDictionary<string, object>> DataList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dataList; }
            // NewItem, RemoveItem and SetDataList each assign a new List instance, so the
            // reference held here changes on every edit.
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal set { dataList = value; }
        }

        public bool IsOutput
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isOutput; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isOutput = value; }
        }

        public string ApiSql
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return apiSql; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { apiSql = value; }
        }

        public bool IsNotValidateData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isNotValidateData; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isNotValidateData = value; }
        }

        public IDataNodeDataBinding DataBinding
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return dataBinding; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set { dataBinding = value; }
        }

        private ViewConfig viewConfig;
        public ViewConfig ViewConfig
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return viewConfig;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                viewConfig = value;
            }
        }

        /// <summary>
        /// Init compares DataType with these two values; any other value leaves both Data and
        /// DataList null.
        /// </summary>
        public const string DATA_TYPE_OBJECT = "object";
        public const string DATA_TYPE_LIST = "list";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataNode()
        {
            // Created once here so Init can set Type and the sub-configurations without a null
            // check; Init never replaces it.
            viewConfig = new ViewConfig();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {
            // Clearing first means a repeated Init drops the previous record, list and binding, so
            // BindingData has to be called again afterwards.
            this.Data = null;
            this.DataBinding = null;
            this.DataList = null;

            if (this.ContainsKey("viewconfig"))
            { // 解析布局配置项
                string viewConfigJson = this["viewconfig"]?.ToString();
                if (!string.IsNullOrEmpty(viewConfigJson))
                {
                    // 解析JSON文本
                    JObject kv = JsonConvert.DeserializeObject<JObject>(viewConfigJson);
                    // Only "CellGrid" selects the cell-grid config; any other panel value,
                    // including null, takes the grid branch, where "Grid" gives Grid and
                    // everything else gives DataGrid.
                    if ("CellGrid".Equals(this.ViewPanel))
                    {
                        this.ViewConfig.Type = ViewType.CellGrid;
                        this.ViewConfig.CellGrid = kv.ToObject<CellGridViewConfig>();
                    }
                    else
                    {
                        // The fallback keeps gridCfg non-null for the automatic layout and the
                        // row-height step below.
                        GridOrDataGridViewConfig gridCfg = kv.ToObject<GridOrDataGridViewConfig>() ?? new GridOrDataGridViewConfig();
                        this.ViewConfig.Type = "Grid".Equals(this.ViewPanel) ? ViewType.Grid : ViewType.DataGrid;
                        this.ViewConfig.GridOrDataGrid = gridCfg;

                        if (gridCfg.Auto)
                        { // 自动填充数据项
                            // Each visible field takes a label column and a value column, so the
                            // number of field slots per row is half the column count; for example,
                            // ColsCount 4 gives colFC 2.
                            int colFC = gridCfg.ColsCount / 2;
                            // Hidden fields take no grid slot, because the lookup defaults to
                            // false when the "hidden" key is absent.
                            var fields = this.Children.FindAll(f => !f.ValueOf("hidden", false));
                            for (int i = 0; i < fields.Count; i++)
                            {
                                // Fields fill rows left to right. With colFC 2, visible fields 0
                                // to 4 get (row, col) values (0,0), (0,2), (1,0), (1,2) and (2,0);
                                // the values are stored as strings.
                                fields[i]["rowInd"] = (i / colFC).ToString();
                                fields[i]["colInd"] = (i % colFC * 2).ToString();
                            }

                            // The number of row heights comes from RowsCount, not from how many
                            // fields were placed above.
                            gridCfg.GridRowsHeight = new List<double>();
                            for (int i = 0; i < gridCfg.RowsCount; i++)
                            {
                                gridCfg.GridRowsHeight.Add(gridCfg.RowHeight);
                            }

                            gridCfg.GridColumnsWidth = new List<double>();
                            // Widths alternate label and value, giving 2 * colFC entries; for
                            // example, colFC 2 with LabelWidth 80 and ColWidth 120 gives 80, 120,
                            // 80, 120, and a missing LabelWidth counts as 0.
                            for (int i = 0; i < colFC; i++)
                            {
                                gridCfg.GridColumnsWidth.Add(gridCfg.LabelWidth.GetValueOrDefault());
                                gridCfg.GridColumnsWidth.Add(gridCfg.ColWidth);
                            }
                        }

                        // 数据表格行高不能小于1
                        gridCfg.DataGridRowHeight = gridCfg.RowHeight < 1 ? 25 : gridCfg.RowHeight;
                    }
                }
            }

            if (this.ContainsKey("apiconfig"))
            { // 解析API的SQL配置项
                string apiConfigJson = this["apiconfig"]?.ToString();
                if (!string.IsNullOrEmpty(apiConfigJson))
                {
                    // 解析JSON文本
                    JObject kv = JsonConvert.DeserializeObject<JObject>(apiConfigJson);
                    // A missing "sql" property leaves ApiSql null.
                    this.ApiSql = kv.Value<string>("sql");
                }
            }

            // Runs before the record is created below, so NewData sees the children after their
            // own Init.
            this.Children?.ForEach( f => f.Init());

            if ( DATA_TYPE_OBJECT.Equals(this.DataType))
            {
                this.Data = this.NewData();
            } else if (DATA_TYPE_LIST.Equals(this.DataType))
            {
                this.DataList = new List<IDictionary<string, object>>();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IDictionary<string, object> NewData()
        {
            // The change handler is attached before any default is written, and children with an
            // empty Code get no entry.
            IDictionary<string, object> data = new TExpandoObject();
            ((TExpandoObject)data).PropertyChanged += this.OnDataPropertyChanged;
            this.Children?.ForEach(f => { 
                if ( !string.IsNullOrEmpty(f.Code))
                {
                    data[f.Code] = f.FValueOf(f.DefaultValue);
                }
            });
            return data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillData(IDictionary<string, object> data)
        {
            if (data == null) return;

            // Tracks the codes already converted through their field, so the second loop copies
            // only the remaining keys, unchanged. For example, input {age:"3", extra:1} with an
            // "age" child gives Data["age"] = FValueOf("3") and Data["extra"] = 1.
            HashSet<string> filledF = new HashSet<string>();
            this.Children?.ForEach(f =>
            {
                if (!string.IsNullOrEmpty(f.Code) && data.ContainsKey(f.Code))
                {
                    this.Data[f.Code] = f.FValueOf(data[f.Code]);
                    filledF.Add(f.Code);
                }
            });

            // 补足其它值
            foreach (var c in data)
            {
                if (filledF.Contains(c.Key)) continue;

                this.Data[c.Key] = data[c.Key];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BindingData(IDataNodeDataBinding dataBinding)
        {
            // The binding is stored even when null, which clears the previous one before
            // returning.
            this.DataBinding = dataBinding;

            if (dataBinding == null) return;

            this.Children?.ForEach(f => {
                if (!string.IsNullOrEmpty(f.Code) && dataBinding.ContainsKey(f.Code))
                {
                    // Only child codes that the binding contains are copied, and unlike FillData
                    // the values pass through without FValueOf.
                    this.Data[f.Code] = dataBinding.GetValue(f.Code);
                }
            });
        }

        // 新增一条数据项
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NewItem()
        {
            // Appends a record that carries the field defaults; DataList must already be non-null,
            // which Init for a list node or SetDataList ensures.
            IDictionary<string, object> item = this.NewData();
            this.DataList = new List<IDictionary<string, object>>(this.DataList){ item };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddItem( IDictionary<string, object> data)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveItem(IDictionary<string, object> item)
        {
            // Removes the first matching entry, then copies the rest into a new list so that
            // DataList gets a new reference.
            this.DataList.Remove(item);
            this.DataList = new List<IDictionary<string, object>>(this.DataList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDataList(List<IDictionary<string, object>> list)
        {
            // Null or empty input gives a fresh empty list rather than null.
            if (list == null || list.Count == 0)
            {
                this.DataList = new List<IDictionary<string, object>>();
                return;
            }

            List<IDictionary<string, object>> dataList = new List<IDictionary<string, object>>();
            list.ForEach(dt => {
                // Each incoming dictionary is copied key by key into a new record with the change
                // handler attached, so the caller's dictionaries are not stored; values are not
                // converted, and missing codes get no defaults.
                TExpandoObject data = new TExpandoObject();
                data.PropertyChanged += this.OnDataPropertyChanged;
                foreach (var c in dt)
                {
                    data[c.Key] = c.Value;
                }
                dataList.Add(data);
            });
            this.DataList = dataList;
        }

        // 统一的数据校验规则
        // 名称不能为空
        // 类型必须为指定的数据类型,校验类型、必要性、长度

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDataPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only TExpandoObject records are synced and validated.
            TExpandoObject data = sender as TExpandoObject;
            if (data == null) return;

            string code = args.PropertyName;
            if (string.IsNullOrEmpty(code)) return;

            // Property names that match no child Code are ignored, so extra keys copied in by
            // FillData are never validated.
            DataNodeField dnf = this.Children.Find(f => code.Equals(f.Code));
            if (dnf == null) return;

            object objVal = data[dnf.Code];

            try
            {
                // 同步绑定的数据集
                object objToPut = DataDriver.BuildDataValue(dnf, false, objVal);
                // A conversion or binding failure is only logged, so validation below still runs
                // for the same value.
                this.DataBinding?.SetValue(dnf.Code, objToPut);
            } catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // A null value becomes a null string, which the checks below treat as empty.
            string strVal = objVal?.ToString();
            string errMsg = "";

            // 必要性检查
            if (!dnf.IsNullable && !dnf.IsTypeOf("object") 
                    && string.IsNullOrEmpty(strVal))
            {
                // The required check is skipped for "object" fields. Because every type case
                // accepts an empty value, this message survives the switch unless a "string" or
                // "date" case sets the same text.
                errMsg = dnf.Name + " 不能为空";
            }

            // 数据类型检查
            try
            { 
                // Each case accepts an empty value, a native value of the type, or a parseable
                // string; for example, an "int" field passes with "12" and fails with "1.5". Types
                // not listed here get no type check.
                switch ( dnf.Type) {
                    case "int":
                        if ((objVal is int) || string.IsNullOrEmpty(strVal) || int.TryParse(strVal, out _))
                            break;
                        errMsg = "应为整数数值";
                        break;
                    case "string":
                    case "date":
                        if (!dnf.IsNullable && string.IsNullOrEmpty(strVal))
                        {
                            errMsg = dnf.Name + " 不能为空";
                            break;
                        }

                        // After the required check, a "string" field always passes; a "date" field
                        // needs a DateTime or a string that DateTime.TryParse accepts.
                        if ("string".Equals(dnf.Type) || (objVal is DateTime) || string.IsNullOrEmpty(strVal) || DateTime.TryParse(strVal, out _))
                            break;
                        errMsg = "应为有效的日期或时间";
                        break;
                    case "number":
                        if ((objVal is double) || string.IsNullOrEmpty(strVal) || double.TryParse(strVal, out _))
                            break;
                        errMsg = "应为有效的数值";
                        break;
                    case "text":
                        // 长度检查
                        if (dnf.Length > 0 && (objVal?.ToString().Length > dnf.Length))
                        {
                            // A Length of 0 or less turns the check off; for example, with Length
                            // 10, a 12-character value gives a message quoting 10 and 12.
                            errMsg = $"{dnf.Name} 长度应不大于 {dnf.Length}, 当前 {objVal.ToString().Length}";
                            break;
                        }
                        break;
                    case "long":
                        if ((objVal is double) || string.IsNullOrEmpty(strVal) || long.TryParse(strVal, out _))
                            break;
                        errMsg = "应为有效的数值";
                        break;
                    case "hash":
                        if ((objVal is Dictionary<string, string>) || string.IsNullOrEmpty(strVal))
                            break;
                        try
                        {
                            // The parsed result is discarded; the check only needs the text to
                            // deserialize as a string-to-string map.
                            JsonConvert.DeserializeObject<Dictionary<string, string>>(strVal);
                        } catch (Exception ex)
                        {
                            errMsg = "应为有效的数值";
                            Console.WriteLine(ex.Message);
                        }

                        break;
                    case "bool":
                        if ((objVal is bool) || string.IsNullOrEmpty(strVal) || bool.TryParse(strVal, out _))
                            break;
                        errMsg = "应为有效的真假值";
                        break;
                }
            } catch (Exception ex)
            {
                // Any other exception raised during the checks becomes a general format error for
                // this field.
                errMsg = "格式错误";
                Console.WriteLine(ex.Message);
            }

            if (!string.IsNullOrEmpty(errMsg))
            {
                // Errors are kept per field code on the record, and the early return skips the
                // removal below.
                data.AddError(dnf.Code, errMsg);
                return;
            }

            // A passing value clears any earlier error for the same code, so each change is judged
            // from scratch.
            data.RemoveError(dnf.Code);
        }
    }
}
