/*
 * Holds the state behind a modal dialog that edits a report's parameter list, which is stored as
 * an XML string. Init sets the root flag and then parses the script into ParamsList, one
 * ReportParam per param element. The add, delete and move commands change that list, Validate
 * checks it, and SaveScript builds a new XML string from it. A param, or the root element, is
 * flagged as using parent parameters when its mode is absent, empty or string and the report is
 * not a root one. SaveScript writes mode none wherever that flag is off.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Extension;
using RenneZa.Common.Fragments;
using System.Runtime.CompilerServices;

namespace RenneZa.His.Common.Fragments.Report
{
    public class EditReportParamsFgmVM : ModalViewModel
    {
        /// <summary>
        /// Holds the last script passed to SetScript; SaveScript builds its output from ParamsList
        /// and does not update this field.
        /// </summary>
        string scriptStr;
        /// <summary>
        /// Backs IsRoot; SetScript reads it directly, so it must be set before a script is parsed.
        /// </summary>
        bool isRoot;



        [MethodImpl(MethodImplOptions.NoInlining)]
public EditReportParamsFgmVM()
            : base()
        {
            Title = "编辑参数";

            ParamsList = new ObservableCollection<ReportParam>();

            // Keys are the codes stored in each param's type attribute and compared in Validate
            // and OnAddCommand; values are the labels shown for them.
            TypeMap = new Dictionary<Object, Object>
            {
                {"string","字符串" },
                {"date","日期/时间" },
                {"float","数字"},
                {"boolean","布尔"},
                { "input", "输入框" },
                { "combo" , "下拉框" },
            };

            AddCommand = new ActionCommand(OnAddCommand);
            DeleteCommand = new ActionCommand(OnDeleteCommand);

            MoveUpCommand = new ActionCommand(OnMoveUpCommand, 1);
            MoveDownCommand = new ActionCommand(OnMoveDownCommand, 1);
        }

        public string ScriptStr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get
            {
                return scriptStr;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
set
            {
                scriptStr = value;

            }
        }

        public Dictionary<Object, Object> TypeMap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (Dictionary<Object, Object>)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);
        }


        public ObservableCollection<ReportParam> ParamsList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ObservableCollection<ReportParam>)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);

        }

        public ReportParam SelectedParam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ReportParam)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);

        }

        public ICommand AddCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ICommand)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);
        }

        public ICommand DeleteCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ICommand)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);
        }

        public ICommand MoveUpCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ICommand)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);
        }

        public ICommand MoveDownCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => (ICommand)this.GetValue();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);
        }

        public int SelectedParamIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => base.GetInt();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => this.SetValue(value);

        }

        public bool UseParentParam
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get => GetBool();
            [MethodImpl(MethodImplOptions.NoInlining)]
set => SetValue(value);

        }
        public bool IsRoot
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
get { return isRoot; }
            [MethodImpl(MethodImplOptions.NoInlining)]
set { isRoot = value; }
        }

        #region 方法

        [MethodImpl(MethodImplOptions.NoInlining)]
public void Init(string script, bool isRoot)
        {
            // IsRoot is assigned first because the parse derives every UseParentParam flag from
            // it. Any exception, such as malformed XML or a param without a name or type
            // attribute, is reported through ShowErrorMsg; params read before the failure stay in
            // the list.
            try
            {

                IsRoot = isRoot;

                SetScript(script);

            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("初始化失败：" + ex.Message, IconType.Error);

            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void SetScript(string scriptStr)
        {
            ScriptStr = scriptStr;

            // The list is cleared before the empty check, so a null or empty script leaves no
            // params, while UseParentParam keeps its previous value.
            ParamsList.Clear();

            if (string.IsNullOrEmpty(scriptStr))
            {
                return;
            }


            XElement rootEle = XElement.Parse(scriptStr);

            IEnumerable<XElement> paramEles = rootEle.Elements("param");

            string useParentParam = rootEle.Attribute("mode")?.Value;
            // Example: for a non-root report, an absent mode or mode string gives true and mode
            // none gives false; for a root report the result is false whatever the attribute
            // holds.
            UseParentParam = !isRoot && (string.IsNullOrEmpty(useParentParam) || "string".Equals(useParentParam));



            foreach (var ele in paramEles)
            {
                var mode = ele.Attribute("mode")?.Value;

                // Reading Value of a missing name or type attribute throws, which Init catches;
                // format, sql and script come back null when absent.
                ParamsList.Add(new ReportParam
                {
                    Name = ele.Attribute("name").Value,
                    Type = ele.Attribute("type").Value,
                    FormatString = ele.Attribute("format")?.Value,
                    Sql = ele.Element("sql")?.Value,
                    Script = ele.Element("script")?.Value,
                    UseParentParam = !isRoot && (string.IsNullOrEmpty(mode) || "string".Equals(mode))
                });


            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public string SaveScript()
        {

            // An empty list yields an empty string, which SetScript reads back as having no
            // params.
            if (ParamsList.Count == 0)
            {
                return "";
            }


            XElement rootEle = XElement.Parse(@"<params />");

            // Only the off state is written; a missing mode is what SetScript reads back as using
            // parent parameters.
            if (!UseParentParam)
            {
                rootEle.SetAttributeValue("mode", "none");

            }

            foreach (var rp in ParamsList)
            {
                XElement paramEle = XElement.Parse("<param />");

                paramEle.SetAttributeValue("name", rp.Name);
                paramEle.SetAttributeValue("type", rp.Type);
                // SetAttributeValue with a null value adds no attribute, so a param without a
                // format string is saved without one.
                paramEle.SetAttributeValue("format", rp.FormatString);
                if (!rp.UseParentParam)
                {
                    paramEle.SetAttributeValue("mode", "none");

                }


                // CDATA keeps SQL text containing characters such as < or & verbatim.
                XElement sqlEle = XElement.Parse("<sql />");
                sqlEle.ReplaceNodes(new XCData(rp.Sql));


                paramEle.Add(sqlEle);

                XElement scriptEle = XElement.Parse("<script />");
                scriptEle.ReplaceNodes(new XCData(rp.Script));

                paramEle.Add(scriptEle);

                rootEle.Add(paramEle);

            }


            return rootEle.ToString();

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
public override bool Validate()
        {
            // The loop stops at the first param with an empty name, a string param without SQL, or
            // a date param without a format string. validate is left on that param so it can be
            // selected for the user.
            ClearError();
            int moreThenOne = 0;
            ReportParam validate = null;
            foreach (var rp in ParamsList)
            {
                validate = rp;
                if (string.IsNullOrEmpty(rp.Name))
                {
                    AddError(string.Format("第{0}个参数名为空", ParamsList.IndexOf(rp) + 1));

                    break;
                }

                if ("string".Equals(rp.Type))
                {
                    if (string.IsNullOrEmpty(rp.Sql))
                    {
                        AddError("类型为\"下拉框\" 的参数的必须要填SQL语句");

                        break;
                    }
                    // Counts string params that passed the SQL check; more than one is an error
                    // even when each is valid.
                    moreThenOne++;
                }
                else if ("date".Equals(rp.Type))
                {
                    if (string.IsNullOrEmpty(rp.FormatString))
                    {
                        AddError("日期参数" + rp.Name + "格式化字符串为空");
                        break;
                    }
                }
            }
            // Example: two string params, both with SQL, end the loop with a count of 2. That adds
            // this error, and since no break happened, the last param in the list becomes
            // selected.
            if (moreThenOne > 1)

            {
                AddError("只允许有一个\"类型\"为\"下拉框\"的参数");
            }

            if (Errors.Any())
            {
                SelectedParam = validate;
                return false;
            }
            return base.Validate();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void OnDeleteCommand(object obj)
        {

            if (SelectedParam == null)
            {
                return;
            }

            ParamsList.Remove(SelectedParam);


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void OnAddCommand(object obj)
        {

            // The first param in an empty list gets type string and each later one gets date, in
            // line with the single string param that Validate allows. The new param is selected
            // for editing.
            ReportParam rp = new ReportParam();
            rp.Type = ParamsList.Count == 0 ? "string" : "date";
            ParamsList.Add(rp);


            SelectedParam = rp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void OnMoveDownCommand(object obj)
        {
            // Example: index 1 of 3 items is removed, leaving 2, and inserting it at 2 appends it.
            // It is then selected again so it stays selected.
            if (SelectedParamIndex < ParamsList.Count - 1)
            {
                var mf = SelectedParam;
                var index = SelectedParamIndex;
                ParamsList.RemoveAt(index);
                ParamsList.Insert(index + 1, mf);

                SelectedParam = mf;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
void OnMoveUpCommand(object obj)
        {
            // The first item cannot move up; any other item is reinserted one slot earlier, e.g.
            // from 2 to 1, and then reselected.
            if (SelectedParamIndex > 0)
            {
                var mf = SelectedParam;
                var index = SelectedParamIndex;
                ParamsList.RemoveAt(index);
                ParamsList.Insert(index - 1, mf);
                SelectedParam = mf;
            }
        }

        #endregion
    }
}
