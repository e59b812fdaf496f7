/*
 * Turns a JSON work description into data nodes, builds a WPF view for each node from generated
 * XAML text, and runs the submit and save cycle through delegates supplied by the caller.
 * LoadFromJson fills a DataDriver with nodes, their field definitions and the shared dictionaries.
 * InitDataDriver then filters the nodes and gives each remaining node its own data context; all of
 * these contexts share one context object and one set of dictionaries. It also runs the init
 * callback and loads each node's view on the UI thread. The Build*Xaml methods choose a control
 * for each field and bind it to names inside that data context. ExcuteWork validates the data and
 * raises the submit event; the caller then reports the result through SubmitOk, which fires the
 * output events and then Save.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Xml;
using BribeFen.Command;
using BribeFen.Model;

namespace BribeFen.TDataDriver
{
    /// <summary>
    /// Holds one work definition together with its views and data contexts. The usual order of
    /// calls is LoadFromJson, then optionally BindingView for each host control, then
    /// InitDataDriver. Only after that should you build views or call ExcuteWork, because
    /// InitDataDriver creates the data contexts and commands that the generated XAML binds to.
    /// </summary>
    public class WorkDriver
    {
        /// <summary>
        /// Holds the standard WPF presentation and XAML namespace declarations. They are inserted
        /// into the root element of every generated view so that XamlReader.Load can resolve
        /// element names and the x:Name attribute.
        /// </summary>
        public static readonly string XamlHeader = "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"";
        /// <summary>
        /// Receives the node and the object loaded from its generated XAML. The object is null when
        /// the node's ViewPanel produced no XAML.
        /// </summary>
        public delegate void OnViewHandle(DataNode node, object viewPanel);

        /// <summary>
        /// Called once for each node that passes the filter, after its data context has been
        /// registered and before its commands and view are built.
        /// </summary>
        public delegate void OnDataNodeInitHandle(DataNode node);

        /// <summary>
        /// Receives the input dictionary that ExcuteWork built, just before ExcuteWork returns it.
        /// </summary>
        public delegate void OnSubmitHandle(IDictionary<string, object> input);

        /// <summary>
        /// First callback in SubmitOk. It runs before the show-output callback and before saving.
        /// </summary>
        public delegate void OnSubmittedHandle(object output);

        public delegate void OnShowOutputHandle(object output);

        /// <summary>
        /// Save calls this once with a null node for the whole work, then once for each node.
        /// </summary>
        public delegate void OnSaveHandle(DataNode node, object output);

        /// <summary>
        /// Decides, for the same node and output pair that is passed to the save callback, whether
        /// that save runs. A null node stands for the whole work.
        /// </summary>
        public delegate bool OnCanSaveHandle(DataNode node, object output);

        /// <summary>
        /// Return true to keep a node. A rejected node is marked IsNotValidateData and gets no data
        /// context and no view.
        /// </summary>
        public delegate bool OnFilterNodeHandle(DataNode node);

        private string id;

        private string name;

        private DataDriver dataDriver;

        /// <summary>
        /// Host controls registered through BindingView, keyed by node id. InitDataDriver puts the
        /// loaded view into the Content of the matching control.
        /// </summary>
        private readonly Dictionary<string, ContentControl> viewMap;

        /// <summary>
        /// One data context per kept node, keyed by node id. It is filled by InitDataDriver and
        /// read through GetNodeDataContext.
        /// </summary>
        private readonly Dictionary<string, TExpandoObject> dataContextMap;

        private OnViewHandle onViewEvent;

        private OnDataNodeInitHandle onDataNodeInitEvent;

        private OnSubmitHandle onSubmitEvent;

        private OnSubmittedHandle onSubmittedEvent;

        private OnShowOutputHandle onShowOutputEvent;

        private OnSaveHandle onSaveEvent;

        private OnCanSaveHandle canSaveEvent;

        /// <summary>
        /// Values substituted into select "text" parameters by the select builders. LoadFromJson
        /// sets it to an empty dictionary.
        /// </summary>
        private IDictionary<string, object> profile;
        private OnFilterNodeHandle onFilterNodeEvent;

        public string Id { get => id; set => id = value; }
        public string Name { get => name; set => name = value; }
        public DataDriver DataDriver { get => dataDriver; set => dataDriver = value; }
        public Dictionary<string, ContentControl> ViewMap => viewMap;
        public Dictionary<string, TExpandoObject> DataContextMap => dataContextMap;

        /// <summary>
        /// Builds a driver from JSON text that contains id, name, an optional dictJsonMap object
        /// and a nodes array. The nodes array must be present, because its Count is read without a
        /// null check. Keys that are missing from a node or child come back as null or the type's
        /// default value.
        /// </summary>
        public static WorkDriver LoadFromJson(string workJson)
        {
            // Any JSON parse error is thrown from here, before any state is built.
            JObject workObject = JsonConvert.DeserializeObject<JObject>(workJson);
            WorkDriver workDriver = new WorkDriver();
            workDriver.Id = workObject.Value<string>("id");
            workDriver.Name = workObject.Value<string>("name");
            workDriver.DataDriver = new DataDriver();

            // The node list, the dictionary map and the profile all start empty, so later code can
            // add to them without null checks.
            workDriver.DataDriver.Nodes = new List<DataNode>();
            workDriver.DataDriver.DictMap = new Dictionary<string, Dictionary<string, object>>();
            workDriver.Profile = new Dictionary<string, object>();
            JObject dictJsonMap = workObject.Value<JObject>("dictJsonMap");
            if (dictJsonMap != null)
            {
                foreach (var item in dictJsonMap)
                {
                    // Each dictionary entry is re-parsed from its JSON text into a plain
                    // string-to-object dictionary. BuildGridCtrlXaml and BuildDataGridXaml bind
                    // ComboBox items to these dictionaries.
                    workDriver.DataDriver.DictMap[item.Key] = JsonConvert.DeserializeObject<Dictionary<string, object>>(item.Value.ToString());
                }
            }

            // Nodes are added in array order, and InitDataDriver and Save walk them in that same
            // order.
            JArray nodesArr = workObject.Value<JArray>("nodes");
            for (int nodesArrIndex = 0; nodesArrIndex < nodesArr.Count; nodesArrIndex++)
            {
                JToken nodeObject = nodesArr[nodesArrIndex];
                DataNode dataNode = new DataNode();
                dataNode.Children = new List<DataNodeField>();
                dataNode.Id = nodeObject.Value<string>("id");
                dataNode.Name = nodeObject.Value<string>("name");
                dataNode.Type = nodeObject.Value<string>("type");
                dataNode.ViewPanel = nodeObject.Value<string>("viewPanel");
                dataNode.DataType = nodeObject.Value<string>("dataType");
                dataNode.ApiId = nodeObject.Value<string>("apiId");
                dataNode.ApiName = nodeObject.Value<string>("apiName");
                dataNode.ObjectRoot = nodeObject.Value<string>("objectRoot");
                // When "editable" is absent the node counts as editable. When it is present, its
                // boolean value decides.
                dataNode.Editable = nodeObject["editable"] == null || nodeObject.Value<bool>("editable");
                // When "isOutput" is absent, Value<bool> yields false.
                dataNode.IsOutput = nodeObject.Value<bool>("isOutput");
                // A node with no "children" array keeps an empty Children list.
                JArray childrenArr = nodeObject.Value<JArray>("children");
                if (childrenArr != null)
                {
                    for (int childrenArrIndex = 0; childrenArrIndex < childrenArr.Count; childrenArrIndex++)
                    {
                        JToken childrenObject = childrenArr[childrenArrIndex];
                        DataNodeField fieldConf = new DataNodeField();
                        fieldConf.Index = childrenObject.Value<string>("index");
                        fieldConf.Code = childrenObject.Value<string>("code");
                        fieldConf.Name = childrenObject.Value<string>("name");
                        fieldConf.Type = childrenObject.Value<string>("type");
                        // Numeric settings such as length, width and precision read as zero when
                        // absent. The view builders treat a width of zero or less as "no Width
                        // attribute".
                        fieldConf.Length = childrenObject.Value<int>("length");
                        fieldConf.IsNullable = childrenObject.Value<bool>("isNullable");
                        // When "isReadonly" is absent the field is editable. This is the opposite
                        // default from the node-level "editable" setting.
                        fieldConf.IsReadonly = childrenObject["isReadonly"] != null && childrenObject.Value<bool>("isReadonly");
                        fieldConf.Remark = childrenObject.Value<string>("remark");
                        fieldConf.Mapping = childrenObject.Value<string>("mapping");
                        // Keeps the default value as whatever object Value<object> returns,
                        // without converting its type.
                        fieldConf.DefaultValue = childrenObject.Value<object>("defaultValue");
                        fieldConf.Format = childrenObject.Value<string>("format");
                        fieldConf.Width = childrenObject.Value<double>("width");
                        fieldConf.DictId = childrenObject.Value<string>("dictId");
                        fieldConf.Precision = childrenObject.Value<int>("precision");
                        fieldConf.GbCode = childrenObject.Value<string>("gbCode");
                        fieldConf.GbFormat = childrenObject.Value<string>("gbFormat");

                        // Copies every property of the child object into the field's string
                        // indexer, including the ones already read into typed properties above. An
                        // empty object makes First null, so the loop is skipped.
                        JProperty childrenProp = (JProperty)childrenObject.First;
                        while (childrenProp != null)
                        {
                            object valueObject = null;
                            // Integers become int, JSON dates become DateTime, floats become
                            // double, and strings and booleans keep their own type. Objects,
                            // arrays and null fall to the default case and are stored as their
                            // JSON text.
                            switch (childrenProp.Value.Type)
                            {
                                case JTokenType.Integer:
                                    valueObject = childrenProp.Value.Value<int>();
                                    break;
                                case JTokenType.Date:
                                    valueObject = childrenProp.Value.Value<DateTime>();
                                    break;

                                case JTokenType.Float:
                                    valueObject = childrenProp.Value.Value<double>();
                                    break;

                                case JTokenType.String:
                                    valueObject = childrenProp.Value.Value<string>();
                                    break;

                                case JTokenType.Boolean:
                                    valueObject = childrenProp.Value.Value<bool>();
                                    break;

                                // This is why a nested "props" object reaches the view builders as
                                // a string. Those builders call JsonConvert.DeserializeObject on
                                // it again; for example, {"cache":"x"} is stored as the text of
                                // that object.
                                default:
                                    valueObject = childrenProp.Value.ToString();
                                    break;
                            }
                            // A key that the field already holds is overwritten, because each
                            // assignment replaces the earlier value for the same name.
                            fieldConf[childrenProp.Name] = valueObject;
                            childrenProp = (JProperty)childrenProp.Next;
                        }

                        dataNode.Children.Add(fieldConf);
                    }
                }
                // Stores every node-level property in the node's indexer as text, including the
                // children array as JSON text, whatever its original JSON type was.
                JProperty nodeProp = (JProperty)nodeObject.First;
                while (nodeProp != null)
                {
                    dataNode[nodeProp.Name] = nodeProp.Value.ToString();
                    nodeProp = (JProperty)nodeProp.Next;
                }
                workDriver.DataDriver.Nodes.Add(dataNode);
            }
            return workDriver;
        }

        /// <summary>
        /// Only the two maps are created here. DataDriver and Profile stay null until LoadFromJson
        /// or the caller assigns them.
        /// </summary>
        public WorkDriver()
        {
            this.viewMap = new Dictionary<string, ContentControl>();
            this.dataContextMap = new Dictionary<string, TExpandoObject>();
        }

        /// <summary>
        /// Prepares every node for display. For each node it decides filter membership, creates a
        /// data context, runs the init callback, wires the commands and builds the view. DataDriver
        /// must already hold Nodes and DictMap. The filter used is the nodeFilterEvent argument,
        /// not the OnFilterNodeEvent property.
        /// </summary>
        public void InitDataDriver(
            OnDataNodeInitHandle nodeInitDataNodeNodeEvent = null,
            OnFilterNodeHandle nodeFilterEvent = null
            )
        {
            // Stores the init callback so that InitData can raise it for each node below. Passing
            // null clears any callback stored earlier.
            OnDataNodeInitEvent = nodeInitDataNodeNodeEvent;
            // A new shared context object is created on every call. Data contexts built by an
            // earlier call keep a reference to the old context object.
            this.DataDriver.DataContextObject = new TExpandoObject();
            IDictionary<string, Object> context = this.DataDriver.DataContextObject;
            // All node contexts expose this one dict object. It holds the same dictionary
            // instances as DictMap, so a change made through one node's context is seen by every
            // other node and by the XAML builders.
            IDictionary<string, Object> dict = new TExpandoObject();
            foreach (var item in this.DataDriver.DictMap)
            {
                dict[item.Key] = item.Value;
            }
            // FilterNode is rebuilt from scratch and ends up holding the ids of the kept nodes
            // only.
            this.DataDriver.FilterNode = new HashSet<string>();
            this.DataDriver.Nodes.ForEach(node =>
            {
                // With no filter, every node is kept.
                if (nodeFilterEvent == null || nodeFilterEvent.Invoke(node))
                {
                    this.DataDriver.FilterNode.Add(node.Id);
                }
                else
                {
                    // Returning from the lambda skips the node entirely. It gets no Init call, no
                    // context entry, no DataContextMap entry and no view, so GetNodeDataContext
                    // returns null for it.
                    node.IsNotValidateData = true;
                    return;
                }
                // Init runs first, so that Data and DataList exist before they are placed in the
                // contexts.
                node.Init();
                if(DataNode.DATA_TYPE_OBJECT.Equals(node.DataType))
                {
                    // The shared context holds the node's Data for "object" nodes and its DataList
                    // for "list" nodes (the names DataNode.Init reads). Other data types get no entry.
                    context[node.Id] = node.Data;
                }
                else if(DataNode.DATA_TYPE_LIST.Equals(node.DataType))
                {
                    context[node.Id] = node.DataList;
                }
                // Each node's context exposes three entries: "data" for its own fields, "context"
                // for the shared map of every kept node's data, and "dict" for the dictionaries.
                // BuildViewPanel passes these same three names as binding roots.
                TExpandoObject dataContext = new TExpandoObject();
                dataContext["data"] = node.Data;
                dataContext["context"] = context;
                dataContext["dict"] = dict;
                // The context is registered before the init callback runs, so the callback can
                // already reach it through GetNodeDataContext.
                this.DataContextMap[node.Id] = dataContext;

                // The user init callback runs before InitNodeDataContext. At that point the
                // context does not yet have commands or ItemsSourceMap, so the callback cannot use
                // them yet.
                InitData(node);

                // Adds the commands and the cache-driven item source entries that the generated
                // XAML binds to.
                this.InitNodeDataContext(node, dataContext);

                // handle view event
                if (!string.IsNullOrEmpty(node.ViewPanel))
                {
                    // Invoke runs synchronously, so the view is loaded and its DataContext is
                    // assigned before the next node is processed. This keeps XAML loading on the
                    // UI thread even when InitDataDriver is called from another thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // view content and its data context
                        object viewContent = this.BuildViewPanel(node);
                        // A node's view appears in a host control only if BindingView registered
                        // that node id before this call. Otherwise only OnViewEvent receives the
                        // element.
                        if (this.ViewMap.ContainsKey(node.Id))
                        {
                            this.ViewMap[node.Id].Content = viewContent;
                        }
                        this.OnViewEvent?.Invoke(node, viewContent);

                        // The data context is set after OnViewEvent returns, so the handler
                        // receives the element before its DataContext is assigned. Nodes whose
                        // DataType is neither "object" nor "list" get no DataContext.
                        if (viewContent is FrameworkElement viewContentBox)
                        {
                            if (DataNode.DATA_TYPE_OBJECT.Equals(node.DataType))
                            {
                                viewContentBox.DataContext = dataContext;
                            }

                            if (DataNode.DATA_TYPE_LIST.Equals(node.DataType))
                            {
                                viewContentBox.DataContext = dataContext;
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Adds the entries that the views bind to besides data, context and dict. List nodes get
        /// the current selection and the add and delete commands. Object nodes get select-field
        /// item sources that follow changes in their data, and nullable dictionary fields get an
        /// empty choice.
        /// </summary>
        private void InitNodeDataContext(DataNode node, TExpandoObject dataContext)
        {
            // This is the shared dict object that InitDataDriver stored just before the call.
            IDictionary<string, object> dict = dataContext["dict"] as IDictionary<string, object>;
            // Every context exposes the same ItemsSourceCache. Select controls bind to
            // ItemsSourceCache[name] when their cache setting is a plain name.
            dataContext["ItemsSourceCache"] = this.DataDriver.ItemsSourceCache;
            // Keyed by field code. Select controls whose cache setting is an expression bind to
            // ItemsSourceMap.<code> instead of the cache itself.
            TExpandoObject itemsSourceMap = new TExpandoObject();
            dataContext["ItemsSourceMap"] = itemsSourceMap;
            if (DataNode.DATA_TYPE_LIST.Equals(node.DataType))
            {
                // Bound two-way by the DataGrid's SelectedItem, so it holds the selected row and
                // is used by deleteCommand.
                dataContext["currentItem"] = null;

                // dataContext.add
                dataContext["addCommand"] = new TCommand(o =>
                {
                    // Adds an item through the node, then stores the node's DataList again under
                    // its id in DataDriver.DataContext.
                    node.NewItem();
                    this.DataDriver.DataContext[node.Id] = node.DataList;
                }, 500);

                // dataContext.delete
                dataContext["deleteCommand"] = new TCommand(o =>
                {
                    // Without a selected row, the command shows a message and stops. When a row is
                    // selected, it asks for Yes/No confirmation and only Yes deletes.
                    if (dataContext["currentItem"] == null)
                    {
                        MessageBox.Show("无法删除，请先选中行");
                        return;
                    }
                    if (MessageBox.Show("确定删除？", "数据删除", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    // The dynamic cast lets the RemoveItem overload be chosen from the runtime
                    // type of the selected row.
                    node.RemoveItem((dynamic)dataContext["currentItem"]);
                    this.DataDriver.DataContext[node.Id] = node.DataList;
                }, 500);
            }
            else if (DataNode.DATA_TYPE_OBJECT.Equals(node.DataType))
            {
                // Maps the name of a data property that a cache expression depends on to the code
                // of the select field whose list it drives. A later field with the same binding
                // name replaces the earlier entry, so only the later field is refreshed.
                IDictionary<string, string> itemsSourceCacheBindingMap = new Dictionary<string, string>();
                node.Children.ForEach(field =>
                {
                    // The control type comes from the field's "data" entry. Only "select" fields
                    // take part in cache binding.
                    if ("select".Equals(field.ValueOf<string>("data", "")))
                    {
                        // The "props" text comes from the child JSON that LoadFromJson stored as a
                        // string. It must parse as a JSON object, or the cast fails.
                        JObject itemsSourceFieldValue = (JObject)JsonConvert.DeserializeObject(field.Value("props", "{}"));
                        if (itemsSourceFieldValue.ContainsKey("cache"))
                        {
                            // Only cache settings that ItemsSourceCacheExpression reports as
                            // expressions are tracked here. Plain cache names are bound directly
                            // by BuildGridCtrlXaml.
                            ItemsSourceCacheExpression ises = new ItemsSourceCacheExpression(itemsSourceFieldValue.Value<string>("cache"));
                            if (ises.IsExpression)
                            {
                                // The slot starts out null, so a binding to ItemsSourceMap.<code>
                                // finds the key even before a matching cache entry exists.
                                itemsSourceMap[field.Code] = null;
                                itemsSourceCacheBindingMap[ises.Binding] = field.Code;
                                TExpandoObject nodeData = dataContext["data"] as TExpandoObject;
                                if (nodeData != null && itemsSourceCacheBindingMap.ContainsKey(ises.Binding))
                                {
                                    // Fills the slot from the current data using the text of the
                                    // watched value as the cache key. For example, if the binding
                                    // name is province and data.province is "P1", the field's slot
                                    // gets ItemsSourceCache["P1"] when that key exists, and null
                                    // otherwise.
                                    if (nodeData[ises.Binding] != null && this.DataDriver.ItemsSourceCache.ContainsKey(nodeData[ises.Binding].ToString()))
                                    {
                                        itemsSourceMap[itemsSourceCacheBindingMap[ises.Binding]] = this.DataDriver.ItemsSourceCache[nodeData[ises.Binding].ToString()];
                                    }
                                    else
                                    {
                                        itemsSourceMap[itemsSourceCacheBindingMap[ises.Binding]] = null;
                                    }
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(field.DictId) && field.IsNullable && dict.ContainsKey(field.DictId))
                    {
                        // A dictionary that is not a string-keyed object dictionary is skipped by
                        // the as-cast.
                        IDictionary<string, object> dictTemp = dict[field.DictId] as IDictionary<string, object>;
                        if (dictTemp != null && !dictTemp.ContainsKey(""))
                        {
                            // Adds an entry with an empty key and an empty value to a nullable
                            // field's dictionary. The dictionary is shared, so every control bound
                            // to it, in every node, now shows that entry.
                            dictTemp[""] = "";
                        }
                    }
                });
                // List nodes and nodes whose Data is not a TExpandoObject get no change tracking.
                TExpandoObject data = dataContext["data"] as TExpandoObject;
                if (data != null)
                {
                    // The handler stays attached for as long as the data object lives. A second
                    // InitDataDriver call on the same data adds another handler.
                    data.PropertyChanged += (sender, args) =>
                    {
                        // Repeats the lookup done at setup each time a watched property changes.
                        // Changes to properties that no select field depends on are ignored.
                        if (itemsSourceCacheBindingMap.ContainsKey(args.PropertyName))
                        {
                            if (data[args.PropertyName] != null && this.DataDriver.ItemsSourceCache.ContainsKey(data[args.PropertyName].ToString()))
                            {
                                itemsSourceMap[itemsSourceCacheBindingMap[args.PropertyName]] = this.DataDriver.ItemsSourceCache[data[args.PropertyName].ToString()];
                            }
                            else
                            {
                                itemsSourceMap[itemsSourceCacheBindingMap[args.PropertyName]] = null;
                            }
                        }
                    };
                }
            }
        }

        /// <summary>
        /// Raises the callback stored by InitDataDriver. Nothing happens when none was given.
        /// </summary>
        private void InitData(DataNode node)
        {
            this.OnDataNodeInitEvent?.Invoke(node);
        }

        /// <summary>
        /// Starts a submission. It validates the data, builds the input arguments and raises
        /// OnSubmitEvent, then returns the input. The caller is expected to follow up with SubmitOk
        /// or SubmitFailed. The isCovertValueToString flag is passed straight to BuildInputArgs.
        /// </summary>
        public IDictionary<string, object> ExcuteWork(bool isCovertValueToString = true)
        {
            // When validation fails, an exception is thrown and no input is built or sent.
            if (!this.DataDriver.Validate())
            {
                throw new Exception("基础数据验证失败");
            }
            IDictionary<string, object> input = this.DataDriver.BuildInputArgs(isCovertValueToString);
            // The submit callback receives the same dictionary instance that is returned, so
            // changes it makes are visible to the caller.
            this.OnSubmitEvent?.Invoke(input);

            return input;
        }

        /// <summary>
        /// The order here is fixed: OnSubmittedEvent, then OnShowOutputEvent, then Save. Each
        /// missing callback is skipped.
        /// </summary>
        public void SubmitOk(object output)
        {
            this.OnSubmittedEvent?.Invoke(output);
            this.OnShowOutputEvent?.Invoke(output);
            this.Save(output);
        }

        /// <summary>
        /// Rethrows the given exception to the caller with a throw statement. A null argument makes
        /// the throw raise NullReferenceException.
        /// </summary>
        public void SubmitFailed(Exception ex)
        {
            throw ex;
        }

        /// <summary>
        /// Gives the work-level save a chance first by calling with a null node. It then offers the
        /// output to each node in DataDriver.Nodes, including nodes rejected by the filter. With no
        /// OnCanSaveEvent, every save callback runs.
        /// </summary>
        private void Save(object output)
        {
            if (this.OnCanSaveEvent == null || this.OnCanSaveEvent(null, output))
            {
                this.OnSaveEvent?.Invoke(null, output);
            }
            this.DataDriver.Nodes.ForEach(node =>
            {
                if (this.OnCanSaveEvent == null || this.OnCanSaveEvent(node, output))
                {
                    this.OnSaveEvent?.Invoke(node, output);
                };
            });
        }

        /// <summary>
        /// Chooses the builder from ViewPanel: "grid", "dataGrid" or "cellGrid". Any other value
        /// returns an empty string, and BuildViewPanel then returns null. The default binding names
        /// differ from the "data", "context" and "dict" that BuildViewPanel passes.
        /// </summary>
        public string BuildNodeXaml(DataNode node, string dataBindingName = "Data", string dataListBindingName = "DataListContext", string dictBindingName = "Dict")
        {
            string nodeXaml = "";
            if ("grid".Equals(node.ViewPanel))
            {
                nodeXaml = this.BuildGridXaml(node, dataBindingName, dictBindingName);
            }

            if ("dataGrid".Equals(node.ViewPanel))
            {
                nodeXaml = this.BuildDataGridXaml(node, dataListBindingName, dictBindingName);
            }

            if("cellGrid".Equals(node.ViewPanel))
            {
                nodeXaml = this.BuildCellGridXaml(node, dataBindingName, dictBindingName);
            }
            return nodeXaml;
        }
        /// <summary>
        /// SecurityElement.Escape replaces &lt;, &gt;, &amp;, double quote and apostrophe with XML
        /// entities, so configured text can sit inside an attribute value. For example, a"b becomes
        /// a&amp;quot;b. Null passes through as null.
        /// </summary>
        private static string XmlEscape(string value)
        {
            return value == null ? null : SecurityElement.Escape(value);
        }

        /// <summary>
        /// Uses the binding roots "data", "context" and "dict", which are the key names
        /// InitDataDriver puts into each node's data context.
        /// </summary>
        private object BuildViewPanel(DataNode node)
        {
            string contentXaml = this.BuildNodeXaml(node, "data", "context", "dict");
            if (!string.IsNullOrEmpty(contentXaml))
            {
                // The XmlTextReader prohibits DTD processing and has no resolver, so a DOCTYPE in
                // the generated text raises an XmlException instead of being processed. Malformed
                // XAML throws from here while the UI-thread Invoke is running.
                return XamlReader.Load(new XmlTextReader(new StringReader(contentXaml)) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
            }
            return null;
        }

        /// <summary>
        /// Builds a DataGrid whose rows come from the shared context entry for this node, which is
        /// the node's DataList. Each child field becomes a column. Each cell's control is chosen by
        /// the same type rules as BuildGridCtrlXaml, except that only TextBlock, text/hidden,
        /// ComboBox and select fields produce a column.
        /// </summary>
        public string BuildDataGridXaml(
            DataNode node,
            string dataListBindingName = "DataListContext",
            string dictBindingName = "Dict")
        {
            // An empty binding name drops the prefix, so the paths start at the element's own
            // DataContext.
            string dataListRoot = !string.IsNullOrEmpty(dataListBindingName) ? $"{dataListBindingName}." : "";
            string dictRoot = !string.IsNullOrEmpty(dictBindingName) ? $"{dictBindingName}." : "";
            // handle dataGridViewConfig
            GridOrDataGridViewConfig dataGridViewConfig = node.ViewConfig.GridOrDataGrid;

            // A non-editable node makes the whole grid read-only, and, through isReadOnly below,
            // each column as well.
            string dataGridXaml = node.Editable? "" : "IsReadOnly=\"True\"";

            dataGridXaml += string.Format(" RowHeight=\"{0}\"", dataGridViewConfig.DataGridRowHeight);

            // The name gives cell bindings an ElementName to reach the grid's DataContext. Inside
            // a cell the DataContext is the row item, not the node context. The "id" prefix gives
            // the name the leading letter that an x:Name needs.
            string dataGridName = $"id{Math.Abs(node.Id.GetHashCode())}";

            string dataGridOperation = "";
            // The menu items bind to addCommand and deleteCommand, which InitNodeDataContext
            // creates for list nodes.
            if (dataGridViewConfig.DataGridCanAdd)
            {
                dataGridOperation += @"<MenuItem Header=""增加"" Command=""{Binding addCommand}""/>";
            }
            if (dataGridViewConfig.DataGridCanDelete)
            {
                dataGridOperation += @"<MenuItem Header=""删除"" Command=""{Binding deleteCommand}""/>";
            }
            // The context menu is added only when at least one operation is allowed.
            if (!string.IsNullOrEmpty(dataGridOperation))
            {
                dataGridOperation = $@"<DataGrid.ContextMenu><ContextMenu>{dataGridOperation}</ContextMenu></DataGrid.ContextMenu>";
            }

            // ItemsSource points at context.<nodeId>, the entry InitDataDriver set to the node's
            // DataList. SelectedItem writes into currentItem for deleteCommand. The column list
            // stays open until after the loop.
            string xaml = $@"<DataGrid {XamlHeader} x:Name=""{dataGridName}"" {dataGridXaml} ItemsSource=""{{Binding {dataListRoot}{XmlEscape(node.Id)} }}"" SelectedItem=""{{Binding currentItem}}"" AutoGenerateColumns=""False"">{dataGridOperation}<DataGrid.Columns>";
            for (int childrenIndex = 0; childrenIndex < node.Children.Count; childrenIndex++)
            {
                DataNodeField fieldConf = node.Children[childrenIndex];
                string ctrlXaml = "";
                // A width of zero or less leaves the column at its default width.
                if (fieldConf.Width > 0)
                {
                    ctrlXaml += string.Format(" Width=\"{0}\" ", fieldConf.Width);
                }
                // A field is read-only when it is marked read-only itself or when its node is not
                // editable.
                bool isReadOnly = fieldConf.IsReadonly || !node.Editable;
                // String and date-like fields, and every field of a non-editable node, default to
                // text display. Other types default to an empty view type, which leaves the choice
                // to the checks on Type and "data" below.
                string viewType = "string".Equals(fieldConf.Type) || !node.Editable || "date".Equals(fieldConf.Type) || "datetime".Equals(fieldConf.Type) || "timestamp".Equals(fieldConf.Type) ? "TextBlock":"";
                // A DictId that is found in DictMap turns the default into a ComboBox, whatever
                // the field type.
                if(!string.IsNullOrEmpty(fieldConf.DictId) && this.DataDriver.DictMap.ContainsKey(fieldConf.DictId))
                {
                    viewType = "ComboBox";
                }
                // An explicit "data" entry on the field overrides the default control style chosen
                // above.
                string ctrlStyle = fieldConf.ValueOf<string>("data", viewType);
                string columnOpenXaml = $@"<DataGridTemplateColumn Header=""{XmlEscape(fieldConf.Name)}""{ctrlXaml}><DataGridTemplateColumn.CellTemplate><DataTemplate>";
                string columnCloseXaml = "</DataTemplate></DataGridTemplateColumn.CellTemplate></DataGridTemplateColumn>";
                // The branches are checked in order. A "text" field whose style resolved to
                // TextBlock uses this branch, not the text/hidden one.
                if("TextBlock".Equals(ctrlStyle))
                {
                    if (isReadOnly)
                    {
                        // Read-only fields use a plain text column bound to the field code on the
                        // row item.
                        xaml += $@"<DataGridTextColumn Header=""{XmlEscape(fieldConf.Name)}""{ctrlXaml} IsReadOnly=""True"" Binding=""{{Binding {XmlEscape(fieldConf.Code)} }}""/>";
                    }
                    else
                    {
                        // Editable fields get a TextBox that writes back on every keystroke.
                        xaml += $@"{columnOpenXaml}<TextBox Text=""{{Binding {XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}"" Height=""25"" FontSize=""12"" VerticalAlignment=""Center""/>{columnCloseXaml}";
                    }
                }
                else if("text".Equals(fieldConf.Type) || "hidden".Equals(fieldConf.Type))
                {
                    // "text" fields get a minimum width of 200; "hidden" fields get none.
                    string textBoxXaml = "text".Equals(fieldConf.Type) ? " MinWidth=\"200\"" : "";
                    if (isReadOnly)
                    {
                        textBoxXaml += " IsReadOnly=\"True\"";
                    }
                    xaml += $@"{columnOpenXaml}<TextBox{textBoxXaml} Height=""25"" FontSize=""12"" VerticalAlignment=""Center"" Text=""{{Binding {XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}""/>{columnCloseXaml}";
                }
                else if("ComboBox".Equals(ctrlStyle))
                {
                    // A read-only ComboBox is disabled, not made read-only.
                    string cb1 = isReadOnly ? " IsEnabled=\"False\"" : "";
                    cb1 += " Background=\"WhiteSmoke\"";
                    // Items bind through the grid element to the node context's dict.<DictId>. The
                    // V member is shown and the K member is stored as the value.
                    xaml += $@"{columnOpenXaml}<ComboBox SelectedValue=""{{Binding {XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}"" DisplayMemberPath=""V"" SelectedValuePath=""K""{cb1} ItemsSource=""{{Binding DataContext.{dictRoot}{XmlEscape(fieldConf.DictId)}, ElementName={dataGridName}}}""/>{columnCloseXaml}";
                }
                else if("select".Equals(ctrlStyle))
                {
                    // A select column must have a "props" configuration; without one, building the
                    // view throws.
                    string propsValue = fieldConf.Value("props", "");
                    if (string.IsNullOrEmpty(propsValue))
                    {
                        throw new Exception("请传入select的配置");
                    }
                    // The props text must parse as a JSON object, because the result is cast to
                    // JObject.
                    JObject opts = (JObject)JsonConvert.DeserializeObject(propsValue);
                    string optsValue = opts.Value<string>("value");
                    string optsType = opts.Value<string>("type");
                    string optsApi = opts.Value<string>("api");
                    string optsTextPath = opts.Value<string>("textPath");
                    string optsValuePath = opts.Value<string>("valuePath");
                    string optsText = opts.Value<string>("text");
                    string optsOptions = opts.Value<JObject>("options")?.ToString();
                    string optsCache = opts.Value<string>("cache");
                    // Removes every occurrence of the text null and every single quote from the
                    // options JSON text before it is placed in the attribute.
                    optsOptions = optsOptions?.Replace("null", "").Replace("'", "");
                    // Replaces each {{$ctx['profile_KEY']}} placeholder with that profile value.
                    // For example, a profile entry orgId = 7 turns {{$ctx['profile_orgId']}} into
                    // 7. Placeholders with no profile entry stay as they are.
                    foreach(var item in this.Profile)
                    {
                        optsText = optsText?.Replace($"{{{{$ctx['profile_{item.Key}']}}}}", item.Value?.ToString());
                    }
                    string optsTextField = opts.Value<string>("textField");
                    string optsBindingRoot = opts.Value<string>("bindingRoot");
                    // When no bindingRoot is configured, the value is bound to the field's own
                    // code.
                    optsBindingRoot = string.IsNullOrEmpty(optsBindingRoot) ? fieldConf.Code : optsBindingRoot;
                    string optsBinding = string.IsNullOrEmpty(optsTextPath) ? "" : $" TextPath=\"{XmlEscape(optsTextPath)}\"";
                    optsBinding += string.IsNullOrEmpty(optsValuePath) ? "" : $" ValuePath=\"{XmlEscape(optsValuePath)}\"";
                    optsBinding += string.IsNullOrEmpty(optsTextField) ? "" : $" Text=\"{{Binding {XmlEscape(optsTextField)} }}\"";
                    optsBinding += string.IsNullOrEmpty(optsBindingRoot) ? "" : $" Value=\"{{Binding {XmlEscape(optsBindingRoot)} }}\"";
                    // When options are configured, DataSource binds to the whole row item.
                    optsBinding += string.IsNullOrEmpty(optsOptions) ? "" : " DataSource=\"{Binding}\"";
                    // Cached items are reached through the grid element's DataContext, because the
                    // cell's own DataContext is the row.
                    optsBinding += string.IsNullOrEmpty(optsCache) ? "" : $" ItemsSource=\"{{Binding DataContext.ItemsSourceCache[{XmlEscape(optsCache)}], ElementName={dataGridName}}}\"";
                    // The leading {} is the XAML escape sequence, so text that starts with a brace
                    // is not read as a markup extension.
                    xaml += $@"{columnOpenXaml}<DataSelect{optsBinding} Height=""25"" FontSize=""12"" Default=""{XmlEscape(optsValue)}"" Type=""{XmlEscape(optsType)}"" Api=""{XmlEscape(optsApi)}"" Params=""{{}}{XmlEscape(optsText)}"" Options=""{{}}{XmlEscape(optsOptions)}""/>{columnCloseXaml}";
                }
            }
            xaml += "</DataGrid.Columns></DataGrid>";

            return xaml;
        }

        /// <summary>
        /// Builds a two-column-per-field form. Each visible field gets a label TextBlock and a
        /// control placed by its row and col settings, on a Grid whose row and column sizes come
        /// from the node's view configuration.
        /// </summary>
        public string BuildGridXaml(
            DataNode node,
            string dataBindingName = "Data",
            string dictBindingName = "Dict")
        {
            string pageXaml = "";
            // This root, for example "data.", is put in front of every field code in the control
            // bindings.
            string dataBindingRoot = !string.IsNullOrEmpty(dataBindingName) ? dataBindingName + "." : "";
            string dictBindingRoot = !string.IsNullOrEmpty(dictBindingName) ? dictBindingName + "." : "";
            // handle gridViewConfig
            GridOrDataGridViewConfig gridViewConfig = node.ViewConfig.GridOrDataGrid;

            string gridParamsXaml = "";
            string rowDefinitionXaml = "";
            foreach (double rowHeight in gridViewConfig.GridRowsHeight)
            {
                // A row height of zero or less becomes Auto. For example, heights [0, 30] give
                // Auto and 30.
                string heightParam = rowHeight <= 0 ? "Auto" : $"{rowHeight}";
                rowDefinitionXaml += $@"<RowDefinition Height=""{heightParam}""/>";
            }

            if (!string.IsNullOrEmpty(rowDefinitionXaml))
            {
                gridParamsXaml += $@"<Grid.RowDefinitions>{rowDefinitionXaml}</Grid.RowDefinitions>";
            }

            string colDefinitionXaml = "";
            foreach (double colWidth in gridViewConfig.GridColumnsWidth)
            {
                string widthParam = "";
                // The int cast sends every width below 1, such as 0 or 0.5, to star sizing. A
                // width of 1 or more is used as written, for example 120.5. A negative width such
                // as -2 leaves the Width value empty.
                if((int)colWidth==0)
                {
                    widthParam = $"*";
                }
                else if(colWidth>=1)
                {
                    widthParam = $"{colWidth}";
                }
                colDefinitionXaml += $@"<ColumnDefinition Width=""{widthParam}""/>";
            }

            if (!string.IsNullOrEmpty(colDefinitionXaml))
            {
                gridParamsXaml += $@"<Grid.ColumnDefinitions>{colDefinitionXaml}</Grid.ColumnDefinitions>";
            }

            pageXaml += gridParamsXaml;
            // Fields whose "hidden" entry is true get neither a label nor a control.
            List<DataNodeField> fieldConfigList = node.Children.FindAll(f=>!f.ValueOf<bool>("hidden", false));
            for (int fieldConfigIndex = 0; fieldConfigIndex < fieldConfigList.Count; fieldConfigIndex++)
            {
                DataNodeField fieldConf = fieldConfigList[fieldConfigIndex];
                // -1 means "not set", and no attached property is written for it.
                int row = -1; int col = -1;
                int rowSpan = -1; int colSpan = -1;
                // Controls are centered vertically unless the field sets verticalAlignment.
                // Horizontal alignment is written only when the field sets it.
                string verticalAlignment = !string.IsNullOrEmpty(fieldConf.ValueOf<string>("verticalAlignment", null)) ? fieldConf.ValueOf<string>("verticalAlignment", null) : "Center";
                string horizontalAlignment = fieldConf.ValueOf<string>("horizontalAlignment", null);
                if (fieldConf.ValueOf<string>("row", null) != null)
                {
                    // int.TryParse writes 0 when it fails, so a row value that is present but not
                    // numeric places the field in row 0.
                    int.TryParse(fieldConf["row"]?.ToString(), out row);
                }
                if (fieldConf.ValueOf<string>("col", null) != null)
                {
                    int.TryParse(fieldConf["col"]?.ToString(), out col);
                }
                if (fieldConf.ValueOf<string>("rowSpan", null) != null)
                {
                    int.TryParse(fieldConf["rowSpan"]?.ToString(), out rowSpan);
                }
                if (fieldConf.ValueOf<string>("colSpan", null) != null)
                {
                    int.TryParse(fieldConf["colSpan"]?.ToString(), out colSpan);
                }
                string labelXaml = "";
                string ctrlXaml = " MinHeight=\"25\" FontSize=\"12\"";
                if (row != -1)
                {
                    labelXaml += $@" Grid.Row=""{row.ToString()}""";
                    ctrlXaml += $@" Grid.Row=""{row.ToString()}""";
                }
                if (col != -1)
                {
                    labelXaml += $@" Grid.Column=""{col.ToString()}""";
                    // The control goes one column to the right of its label. For example, col 2
                    // puts the label in column 2 and the control in column 3.
                    ctrlXaml += $@" Grid.Column=""{(col + 1).ToString()}""";
                }
                // Spans apply only to the control. The label always occupies a single cell.
                if (rowSpan != -1)
                {
                    ctrlXaml += $@" Grid.RowSpan=""{rowSpan.ToString()}""";
                }
                if (colSpan != -1)
                {
                    ctrlXaml += $@" Grid.ColumnSpan=""{colSpan.ToString()}""";
                }

                labelXaml += @" VerticalAlignment=""Center"" TextWrapping=""Wrap""";

                if (!string.IsNullOrEmpty(verticalAlignment))
                {
                    ctrlXaml += $@" VerticalAlignment=""{XmlEscape(verticalAlignment)}""";
                }
                if (!string.IsNullOrEmpty(horizontalAlignment))
                {
                    ctrlXaml += $@" HorizontalAlignment=""{XmlEscape(horizontalAlignment)}""";
                }
                // The label's left margin is skipped for column 0, so the first column stays
                // flush.
                if(col>0 && gridViewConfig.LabelMarginLeft>0)
                {
                    labelXaml += $@" Margin=""{gridViewConfig.LabelMarginLeft},0,0,0""";
                }
                if (gridViewConfig.CtrlMarginLeft > 0)
                {
                    ctrlXaml += $@" Margin=""{gridViewConfig.CtrlMarginLeft},0,0,0""";
                }
                if(gridViewConfig.CtrlHeight>0)
                {
                    ctrlXaml += $@" Height=""{gridViewConfig.CtrlHeight}""";
                }

                // Fields that are not nullable get a label tagged Required.
                if (!fieldConf.IsNullable)
                {
                    labelXaml += @" Tag=""Required""";
                }
                // The tooltip shows the field's code and remark.
                string attrXaml = $"编码：{fieldConf.Code} 备注：{fieldConf.Remark}";
                pageXaml += $@"<TextBlock {labelXaml} ToolTip=""{XmlEscape(attrXaml)}"" Text=""{XmlEscape(fieldConf.Name)}"" />";
                // The attribute text built above is passed as the last argument and goes onto the
                // control element.
                pageXaml += BuildGridCtrlXaml(
                    node,  
                    dataBindingName, 
                    dictBindingName, 
                    dataBindingRoot, 
                    dictBindingRoot, 
                    fieldConf, 
                    ctrlXaml
                );
            }
            // The namespace header goes on the root Grid, so all child elements resolve in the WPF
            // namespace.
            return $@"<Grid {XamlHeader}>{pageXaml}</Grid>";
        }

        /// <summary>
        /// Builds a bordered cell layout from the node's CellGrid configuration. Each configured
        /// cell becomes a Border at its row and column with its spans, and holds either a field
        /// control, a field's name as a label, or fixed text.
        /// </summary>
        public string BuildCellGridXaml(
            DataNode node,
            string dataBindingName = "Data",
            string dictBindingName = "Dict")
        {
            string pageXaml = "";
            string dataBindingRoot = !string.IsNullOrEmpty(dataBindingName) ? $"{dataBindingName}." : "";
            string dictBindingRoot = !string.IsNullOrEmpty(dictBindingName) ? $"{dictBindingName}." : "";
            // handle cellGridViewConfig
            CellGridViewConfig cellGridViewConfig = node.ViewConfig.CellGrid;

            // Every Border in this grid gets a thin light border, so the cells show as a ruled
            // table.
            pageXaml += @"<Grid.Resources><Style TargetType=""Border""><Setter Property=""BorderThickness"" Value=""0.5""/><Setter Property=""BorderBrush"" Value=""#e6e8ed""/></Style></Grid.Resources>";
            // Only the number of comma-separated entries matters, because every row height becomes
            // Auto. For example, "30,40,50" yields three Auto rows.
            string[] rowHeights = cellGridViewConfig.RowHeights.Split(',');
            string rowDefinitionXaml = "";
            foreach (string rowHeight in rowHeights)
            {
                string heightParam = "Auto";
                rowDefinitionXaml += $@"<RowDefinition Height=""{heightParam}""/>";
            }

            if (!string.IsNullOrEmpty(rowDefinitionXaml))
            {
                pageXaml += $@"<Grid.RowDefinitions>{rowDefinitionXaml}</Grid.RowDefinitions>";
            }

            // Column widths are star weights. For example, "1,2" gives 1* and 2*, so the second
            // column is twice as wide. An empty setting splits into one empty entry and becomes a
            // single * column.
            string[] columnWidths = cellGridViewConfig.ColumnWidths.Split(',');
            string colDefinitionXaml = "";
            foreach (string colWidth in columnWidths)
            {
                string widthParam = $"{XmlEscape(colWidth)}*";
                colDefinitionXaml += $@"<ColumnDefinition Width=""{widthParam}""/>";
            }

            if (!string.IsNullOrEmpty(colDefinitionXaml))
            {
                pageXaml += $@"<Grid.ColumnDefinitions>{colDefinitionXaml}</Grid.ColumnDefinitions>";
            }

            // Cells are emitted in list order, so a later cell is drawn over an earlier one that
            // occupies the same grid area.
            for (int cellIndex=0; cellIndex < cellGridViewConfig.Cells.Count; cellIndex++)
            {
                FieldCell cell = cellGridViewConfig.Cells[cellIndex];

                // Matches the cell to a child field by code. For "field" and "cell" bindings, a
                // child whose Code equals cell.Binding has to exist, because the result is used
                // without a null check.
                DataNodeField dataNodeField = node.Children.Find(dnf => string.Equals(dnf.Code, cell.Binding));
                string ctrlXaml = "";
                // "field" cells hold the field's control, "cell" cells show the field's name, and
                // any other binding type shows the cell's own Text.
                if ("field".Equals(cell.BindingType))
                {
                    string ctrlAttr = " MinHeight=\"25\" FontSize=\"12\"";
                    // Cell-level sizing and alignment come from the field's props JSON text, when
                    // it has one.
                    string cellPropXaml = dataNodeField.ValueOf<string>("props", "");
                    if (!string.IsNullOrEmpty(cellPropXaml))
                    {
                        JObject cellPropJson = (JObject)JsonConvert.DeserializeObject(cellPropXaml);
                        string cellPropHorAlign = cellPropJson.Value<string>("horizontalAlignment");
                        // Alignment values are numeric codes cast to the WPF enums. For example,
                        // "1" becomes Center, and "2" becomes Right for horizontal or Bottom for
                        // vertical. Non-numeric values are ignored.
                        if (!string.IsNullOrEmpty(cellPropHorAlign) && int.TryParse(cellPropHorAlign, out int propHorAlign))
                        {
                            HorizontalAlignment horizontalAlignment = (HorizontalAlignment)propHorAlign;
                            ctrlAttr += $@" HorizontalAlignment=""{horizontalAlignment}""";
                        }
                        string cellPropVerAlign = cellPropJson.Value<string>("verticalAlignment");
                        if (!string.IsNullOrEmpty(cellPropVerAlign) && int.TryParse(cellPropVerAlign, out int propVerAlign))
                        {
                            VerticalAlignment verticalAlignment = (VerticalAlignment)propVerAlign;
                            ctrlAttr += $@" VerticalAlignment=""{verticalAlignment}""";
                        }

                        // Width and height are written only when they appear in props.
                        double? cellPropWidth = cellPropJson.Value<double?>("width");
                        if (cellPropWidth != null)
                        {
                            ctrlAttr += $@" Width=""{cellPropWidth}""";
                        }

                        double? cellPropHeight = cellPropJson.Value<double?>("height");
                        if (cellPropHeight != null)
                        {
                            ctrlAttr += $@" Height=""{cellPropHeight}""";
                        }
                    }

                    // The attribute text collected above goes onto the control element.
                    ctrlXaml = BuildGridCtrlXaml(
                        node, 
                        dataBindingName, 
                        dictBindingName, 
                        dataBindingRoot, 
                        dictBindingRoot, 
                        dataNodeField,
                        ctrlAttr
                    );
                }
                else
                {
                    string cellText = cell.Text;
                    // The cell's numeric alignments are cast to the WPF enums and written by name.
                    string cellHorAlign = ((HorizontalAlignment)cell.HorizontalAlignment).ToString();
                    string cellVerAlign = ((VerticalAlignment)cell.VerticalAlignment).ToString();
                    string cellAttr = "";
                    if ("cell".Equals(cell.BindingType))
                    {
                        // A "cell" binding shows the field's name, and marks the label Required
                        // when the field is not nullable.
                        cellText = dataNodeField.Name;
                        if (!dataNodeField.IsNullable)
                        {
                            cellAttr += " Tag=\"Required\"";
                        }
                    }
                    // The text is escaped once, whether it came from the cell or from the field.
                    cellText = XmlEscape(cellText);
                    ctrlXaml = $@"<TextBlock {cellAttr} HorizontalAlignment=""{cellHorAlign}"" VerticalAlignment=""{cellVerAlign}"" TextWrapping=""Wrap"" Text=""{cellText}"" />";
                }

                // The span values are written as configured, so a cell must carry valid row and
                // column spans.
                string cellGridMergeXaml = $@"<Border Grid.Row=""{cell.Row}"" Grid.RowSpan=""{cell.RowSpan}""";
                cellGridMergeXaml += $@" Grid.Column=""{cell.Column}"" Grid.ColumnSpan=""{cell.ColumnSpan}"">{ctrlXaml}</Border>";
                pageXaml += cellGridMergeXaml;
            }

            // A page height or width of zero or less becomes Auto. The grid is anchored at the top
            // left.
            string pageHeight = cellGridViewConfig.PageHeight <= 0 ? "Auto" : cellGridViewConfig.PageHeight.ToString();
            string pageWidth = cellGridViewConfig.PageWidth <= 0 ? "Auto" : cellGridViewConfig.PageWidth.ToString();
            pageXaml = $@"<Grid {XamlHeader} HorizontalAlignment=""Left"" VerticalAlignment=""Top"" Height=""{pageHeight}"" Width=""{pageWidth}"">{pageXaml}</Grid>";

            return pageXaml;
        }

        /// <summary>
        /// Builds the control element for one field from its Type, its DictId and its "data" and
        /// "props" entries. ctrlStyle holds attribute text from the caller and is placed on the
        /// element as it is. Any combination that matches none of the branches returns an empty
        /// string, so that field shows no control.
        /// </summary>
        private string BuildGridCtrlXaml(
            DataNode node,
            string dataBindingName, 
            string dictBindingName,
            string dataBindingRoot,
            string dictBindingRoot,
            DataNodeField fieldConf,
            string ctrlStyle
        )
        {
            string ctrlXaml = "";
            // A field is read-only when it is marked read-only itself or when its node is not
            // editable.
            bool isReadOnly = fieldConf.IsReadonly || !node.Editable;
            // These are the same defaults as in BuildDataGridXaml: string and date-like fields,
            // and every field of a non-editable node, display as text. A DictId found in DictMap
            // switches the default to ComboBox.
            string viewType = "string".Equals(fieldConf.Type) || !node.Editable || "date".Equals(fieldConf.Type) || "datetime".Equals(fieldConf.Type) || "timestamp".Equals(fieldConf.Type) ? "TextBlock" : "";
            if (!string.IsNullOrEmpty(fieldConf.DictId) && this.DataDriver.DictMap.ContainsKey(fieldConf.DictId))
            {
                viewType = "ComboBox";
            }
            string ctrlType = fieldConf.ValueOf<string>("data", viewType);
            // An empty "data" entry falls back to the default view type chosen above.
            ctrlType = string.IsNullOrEmpty(ctrlType) ? viewType : ctrlType;
            // The branches are checked in order. TextBlock wins over every other branch, and the
            // type checks text/hidden, bool, number and Object apply only when no earlier branch
            // matched.
            if ("TextBlock".Equals(ctrlType))
            {
                string textBlockXaml = "";
                string cellPropXaml = fieldConf.ValueOf<string>("props", "");
                if (!string.IsNullOrEmpty(cellPropXaml))
                {
                    JObject cellPropJson = (JObject)JsonConvert.DeserializeObject(cellPropXaml);
                    // Alignment codes in props: "0" means Left, "1" means Center and "2" means
                    // Right. Any other code gives no TextAlignment.
                    string textAlignment = cellPropJson?.Value<string>("align");
                    if (!string.IsNullOrEmpty(textAlignment))
                    {
                        switch (textAlignment)
                        {
                            case "2":
                                textAlignment = "Right";
                                break;
                            case "1":
                                textAlignment = "Center";
                                break;
                            case "0":
                                textAlignment = "Left";
                                break;
                            default:
                                textAlignment = "";
                                break;
                        }
                    }
                    if (!string.IsNullOrEmpty(textAlignment))
                    {
                        textBlockXaml += $@" TextAlignment=""{textAlignment}""";
                    }
                    // Wrapping is added only when props sets wrap to true.
                    if (cellPropJson?.Value<bool?>("wrap") ?? false)
                    {
                        textBlockXaml += @" TextWrapping=""Wrap""";
                    }
                }
                // A TextBlock is one-way, so read-only fields are shown disabled instead.
                string readOnlyXaml = isReadOnly ? " IsEnabled=\"False\"" : "";
                ctrlXaml += $@"<TextBlock {ctrlStyle} {textBlockXaml} Text=""{{Binding {dataBindingRoot}{XmlEscape(fieldConf.Code)} }}""{readOnlyXaml}/>";
            }
            else if ("text".Equals(fieldConf.Type) || "hidden".Equals(fieldConf.Type))
            {
                // "text" fields get a minimum width of 200, and read-only text fields get
                // IsReadOnly.
                string textBoxXaml = "text".Equals(fieldConf.Type) ? " MinWidth=\"200\"" : "";
                if (isReadOnly)
                {
                    textBoxXaml += " IsReadOnly=\"True\"";
                }
                ctrlXaml += $@"<TextBox{textBoxXaml} {ctrlStyle} Text=""{{Binding {dataBindingRoot}{XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}""/>";
            }
            else if ("ComboBox".Equals(ctrlType))
            {
                // These are the defaults from the field's own entries. When props is present,
                // dataOpts and opts are taken from props only, and become null if props lacks
                // them.
                string dataOptionMap = fieldConf.Value("dataOpts", "");
                string optMap = fieldConf.Value("opts", "");
                string displayMemberPath = "V";
                string selectedValuePath = "K";
                string cellPropXaml = fieldConf.Value("props", "");
                if (!string.IsNullOrEmpty(cellPropXaml))
                {
                    JObject cellPropJson = (JObject)JsonConvert.DeserializeObject(cellPropXaml);
                    dataOptionMap = cellPropJson.Value<string>("dataOpts");
                    optMap = cellPropJson.Value<string>("opts");
                    string propDisplayMemberPath = cellPropJson.Value<string>("displayMemberPath");
                    displayMemberPath = string.IsNullOrEmpty(propDisplayMemberPath) ? displayMemberPath : propDisplayMemberPath;
                    string propSelectedValuePath = cellPropJson.Value<string>("selectedValuePath");
                    selectedValuePath = string.IsNullOrEmpty(propSelectedValuePath) ? selectedValuePath : propSelectedValuePath;
                }
                // By default the V member is shown and the K member is the value. Props can
                // override both paths.
                string comboBoxXaml = $@" DisplayMemberPath=""{XmlEscape(displayMemberPath)}"" SelectedValuePath=""{XmlEscape(selectedValuePath)}"" IsEditable=""False""";
                // SelectedValue binds to the dataOpts path when one is given, and to the field
                // code otherwise.
                if (!string.IsNullOrEmpty(dataOptionMap))
                {
                    comboBoxXaml += $@" SelectedValue=""{{Binding {dataBindingRoot}{XmlEscape(dataOptionMap)} }}""";
                }
                else
                {
                    comboBoxXaml += $@" SelectedValue=""{{Binding {dataBindingRoot}{XmlEscape(fieldConf.Code)} }}""";
                }
                // Text binds to the opts path when one is given.
                if (!string.IsNullOrEmpty(optMap))
                {
                    comboBoxXaml += $@" Text=""{{Binding {dataBindingRoot}{XmlEscape(optMap)}}}""";
                }
                if (isReadOnly)
                {
                    comboBoxXaml += " IsReadOnly=\"True\" IsEnabled=\"False\"";
                }
                // Items come from dict.<DictId> under the dict binding root.
                ctrlXaml += $@"<ComboBox{comboBoxXaml} {ctrlStyle} ItemsSource=""{{Binding {dictBindingRoot}{XmlEscape(fieldConf.DictId)}}}""/>";
            }
            else if ("select".Equals(ctrlType))
            {
                // A select field must have a "props" configuration; without one, building the view
                // throws.
                string propsValue = fieldConf.Value("props", "");
                if (string.IsNullOrEmpty(propsValue))
                {
                    throw new Exception("请传入select的配置");
                }
                JObject opts = (JObject)JsonConvert.DeserializeObject(propsValue);
                string optsValue = opts.Value<string>("value");
                string optsType = opts.Value<string>("type");
                string optsApi = opts.Value<string>("api");
                string optsTextPath = opts.Value<string>("textPath");
                string optsValuePath = opts.Value<string>("valuePath");
                string optsText = opts.Value<string>("text");
                string optsOptions = opts.Value<JObject>("options")?.ToString();
                string optsCache = opts.Value<string>("cache");
                // An expression cache binds to ItemsSourceMap.<code>, the slot that
                // InitNodeDataContext keeps in step with the data. A plain name binds to
                // ItemsSourceCache[name]. An empty setting adds no ItemsSource.
                if (new ItemsSourceCacheExpression(optsCache).IsExpression)
                {
                    optsCache = $"ItemsSourceMap.{fieldConf.Code}";
                }
                else if (!string.IsNullOrEmpty(optsCache))
                {
                    optsCache = $"ItemsSourceCache[{optsCache}]";
                }
                string optsSelectedIndex = opts.Value<string>("selectedIndex");
                // Removes every occurrence of the text null and every single quote from the
                // options JSON text before it is placed in the attribute.
                optsOptions = optsOptions?.Replace("null", "").Replace("'", "");
                // Replaces each {{$ctx['profile_KEY']}} placeholder with that profile value, as
                // the DataGrid builder does.
                foreach (var item in this.Profile)
                {
                    optsText = optsText?.Replace($"{{{{$ctx['profile_{item.Key}']}}}}", item.Value?.ToString());
                }
                string optsTextField = opts.Value<string>("textField");
                string optsBindingRoot = opts.Value<string>("bindingRoot");
                // When no bindingRoot is configured, Value binds to data.<code>.
                optsBindingRoot = string.IsNullOrEmpty(optsBindingRoot) ? fieldConf.Code : optsBindingRoot;
                string optsBinding = string.IsNullOrEmpty(optsTextPath) ? "" : $" TextPath=\"{XmlEscape(optsTextPath)}\"";
                optsBinding += string.IsNullOrEmpty(optsValuePath) ? "" : $" ValuePath=\"{XmlEscape(optsValuePath)}\"";
                optsBinding += string.IsNullOrEmpty(optsTextField) ? "" : $" Text=\"{{Binding {dataBindingRoot}{XmlEscape(optsTextField)} }}\"";
                optsBinding += string.IsNullOrEmpty(optsBindingRoot) ? "" : $" Value=\"{{Binding {dataBindingRoot}{XmlEscape(optsBindingRoot)}}}\"";
                // When options are configured, DataSource binds to the node's whole data object,
                // not to a single field.
                optsBinding += string.IsNullOrEmpty(optsOptions) ? "" : $" DataSource=\"{{Binding {dataBindingName}}}\"";
                optsBinding += string.IsNullOrEmpty(optsCache) ? "" : $" ItemsSource=\"{{Binding {XmlEscape(optsCache)}}}\"";
                optsBinding += string.IsNullOrEmpty(optsSelectedIndex) ? "" : $" SelectedIndex=\"{XmlEscape(optsSelectedIndex)}\"";
                // The leading {} in Params and Options is the XAML escape sequence, so text that
                // starts with a brace is not read as a markup extension.
                ctrlXaml += $@"<DataSelect {ctrlStyle} {optsBinding} Default=""{XmlEscape(optsValue)}"" Type=""{XmlEscape(optsType)}"" Api=""{XmlEscape(optsApi)}"" Params=""{{}}{XmlEscape(optsText)}"" Options=""{{}}{XmlEscape(optsOptions)}""/>";
            }
            else if ("imageSelect".Equals(ctrlType))
            {
                // An imageSelect field must have a "props" configuration; without one, building
                // the view throws.
                string cellPropXaml = fieldConf.Value("props", "");
                if (string.IsNullOrEmpty(cellPropXaml))
                {
                    throw new Exception("请传入imageSelect的配置");
                }
                JObject cellPropJson = (JObject)JsonConvert.DeserializeObject(cellPropXaml);
                string optsToolTip = cellPropJson.Value<string>("toolTip");
                string optsImageUri = cellPropJson.Value<string>("imageUri");
                string optsEmptyImageUri = cellPropJson.Value<string>("emptyImageUri");
                string optsLabel = cellPropJson.Value<string>("label");
                string optsBindingField = cellPropJson.Value<string>("bindingField");
                string optsStretch = cellPropJson.Value<string>("stretch");
                string optsText = string.IsNullOrEmpty(optsToolTip) ? "" : $" ToolTip=\"{XmlEscape(optsToolTip)}\"";
                optsText += string.IsNullOrEmpty(optsImageUri) ? "" : $" ImageUri=\"{XmlEscape(optsImageUri)}\"";
                optsText += string.IsNullOrEmpty(optsEmptyImageUri) ? "" : $" EmptyImageUri=\"{XmlEscape(optsEmptyImageUri)}\"";
                optsText += string.IsNullOrEmpty(optsLabel) ? "" : $" Label=\"{XmlEscape(optsLabel)}\"";
                optsText += string.IsNullOrEmpty(optsStretch) ? "" : $" Stretch=\"{XmlEscape(optsStretch)}\"";
                // Without a bindingField, DataSource is the whole data object. With one, it is the
                // data.<bindingField> property.
                optsText += string.IsNullOrEmpty(optsBindingField) ? $" DataSource=\"{{Binding {dataBindingName}}}\"" : $" DataSource=\"{{Binding {dataBindingRoot}{XmlEscape(optsBindingField)}}}\"";
                ctrlXaml += $"<ImageSelect {ctrlStyle} {optsText} ";
                ctrlXaml += ">";
                ctrlXaml += "</ImageSelect>";
            }
            else if ("bool".Equals(fieldConf.Type))
            {
                // Boolean fields get a CheckBox bound two-way to the field code.
                string checkBoxXaml = $@" IsChecked=""{{Binding {dataBindingRoot}{XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}""";
                ctrlXaml += $@"<CheckBox {ctrlStyle} {checkBoxXaml}/>";
            }
            else if ("number".Equals(fieldConf.Type))
            {
                // Number fields get a TextBox with the input method disabled.
                ctrlXaml += $@"<TextBox InputMethod.IsInputMethodEnabled=""False"" {ctrlStyle} Text=""{{Binding {dataBindingRoot}{XmlEscape(fieldConf.Code)}, UpdateSourceTrigger=PropertyChanged}}""/>";
            }
            else if ("Object".Equals(fieldConf.Type))
            {
                // Object fields get an empty TextBlock with only the caller's attributes.
                ctrlXaml += $"<TextBlock {ctrlStyle} />";
            }
            return ctrlXaml;
        }

        /// <summary>
        /// Replaces a list node's rows, then stores the node's DataList again under its id in
        /// DataDriver.DataContext.
        /// </summary>
        public void RefreshNodeDataList(DataNode node, List<IDictionary<string, object>> list)
        {
            node.SetDataList(list);
            this.DataDriver.DataContext[node.Id] = node.DataList;
        }

        /// <summary>
        /// Registers the host control for a node's view and returns this, so calls can be chained.
        /// It has to be called before InitDataDriver for the view to be placed in the control.
        /// </summary>
        public WorkDriver BindingView(string nodeId, ContentControl contentControl)
        {
            // A null control is rejected at once, so ViewMap never holds null.
            if(contentControl==null)
            {
                throw new ArgumentException("控件为空");
            }
            // Registering the same node id again replaces the earlier control.
            this.ViewMap[nodeId] = contentControl;
            return this;
        }

        /// <summary>
        /// Returns null for unknown ids, for nodes rejected by the filter, and for every id before
        /// InitDataDriver has run.
        /// </summary>
        public TExpandoObject GetNodeDataContext(string nodeId)
        {
            if (!this.DataContextMap.ContainsKey(nodeId))
            {
                return null;
            }
            return this.DataContextMap[nodeId];
        }

        public OnViewHandle OnViewEvent { get => onViewEvent; set => onViewEvent = value; }
        /// <summary>
        /// This callback is private and is set only through the first argument of InitDataDriver.
        /// </summary>
        private OnDataNodeInitHandle OnDataNodeInitEvent { get => onDataNodeInitEvent; set => onDataNodeInitEvent = value; }
        public OnSubmitHandle OnSubmitEvent { get => onSubmitEvent; set => onSubmitEvent = value; }
        public OnSubmittedHandle OnSubmittedEvent { get => onSubmittedEvent; set => onSubmittedEvent = value; }
        public OnShowOutputHandle OnShowOutputEvent { get => onShowOutputEvent; set => onShowOutputEvent = value; }
        public OnSaveHandle OnSaveEvent { get => onSaveEvent; set => onSaveEvent = value; }
        /// <summary>
        /// When this is null, Save runs every save callback.
        /// </summary>
        public OnCanSaveHandle OnCanSaveEvent { get => canSaveEvent; set => canSaveEvent = value; }
        /// <summary>
        /// Assigning null makes the select builders fail when they iterate the profile.
        /// </summary>
        public IDictionary<string, object> Profile { get => profile; set => profile = value; }
        /// <summary>
        /// InitDataDriver does not read this property; it uses its own nodeFilterEvent argument
        /// instead.
        /// </summary>
        public OnFilterNodeHandle OnFilterNodeEvent { get => onFilterNodeEvent; set => onFilterNodeEvent = value; }
    }
}
