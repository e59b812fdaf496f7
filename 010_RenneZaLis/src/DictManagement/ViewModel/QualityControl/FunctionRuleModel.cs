/*
 * Maintains quality-control functions and the rules attached to each function, loading both from
 * the LIS API and sending edits back through service requests. InitDatas fetches the full rule
 * catalogue first, then loads the functions. Selecting a function through QcFunctionItem reloads
 * its attached rules, and each attached rule is linked to its catalogue entry. Two command
 * handlers take a string action ("Add", "Edit", "Del", "Note", "Init"): one acts on functions and
 * one on function rules. Function edits reload the list from the server, while rule add and delete
 * update the local collection in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Models.Valid;
using RenneZa.Lis.Utils;
using Renneza.Service.Client;

namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    internal class FunctionRuleModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Host used to push the input and search panels; it must be assigned before an "Add" or
        /// "Edit" command runs.
        /// </summary>
        internal Fragment fragment;

        /// <summary>
        /// Full rule catalogue loaded once in InitDatas; function rules look up their RuleInfo here
        /// by RuleId.
        /// </summary>
        List<QcRule> QcRuleDatas { get; set; }

        public List<QcFunction> QcFunctionDatas
        {
            get { return (List<QcFunction>)GetValue("QcFunctionDatas"); }
            set { SetValue(value, "QcFunctionDatas"); }
        }

        public QcFunction QcFunctionItem
        {
            get { return (QcFunction)GetValue("QcFunctionItem"); }
            // Setting the selected function always starts a reload of its rules, so any code that
            // assigns this property also refreshes QcFunctionRuleDatas.
            set {
                SetValue(value, "QcFunctionItem"); 
                LoadFunctionRuleDatas();
            }
        }

        public ObservableCollection<QcFuncRule> QcFunctionRuleDatas
        {
            get { return (ObservableCollection<QcFuncRule>)GetValue("QcFunctionRuleDatas"); }
            set { SetValue(value, "QcFunctionRuleDatas"); }
        }

        public QcFuncRule QcFunctionRuleItem
        {
            get { return (QcFuncRule)GetValue("QcFunctionRuleItem"); }
            set { SetValue(value, "QcFunctionRuleItem"); }
        }

        /// <summary>
        /// Keys 0 and 1 line up with the RuleOver and NotAccRuleOver defaults that a newly added
        /// function rule receives.
        /// </summary>
        public Dictionary<object, object> RuleComboxDatas
        {
            get { return (Dictionary<object, object>)GetValue("RuleComboxDatas"); }
            set { SetValue(value, "RuleComboxDatas"); }
        }

        public ICommand CommandQcFunction
        {
            get { return (ICommand)GetValue("CommandQcFunction"); }
            set { SetValue(value, "CommandQcFunction"); }
        }

        public ICommand CommandQcFunctionRule
        {
            get { return (ICommand)GetValue("CommandQcFunctionRule"); }
            set { SetValue(value, "CommandQcFunctionRule"); }
        }

        internal async void InitDatas()
        {
            try
            {
                // The catalogue is awaited before LoadFunctionDatas so that it is filled when
                // selecting the first function looks up RuleInfo for that function's rules.
                this.RuleComboxDatas = new Dictionary<object, object>() { { 0, "提示不通过" }, { 1, "不允许检验" } };
                QcRuleDatas = await LisApiUtils.QcRuleDatas();
                LoadFunctionDatas(null);
                this.CommandQcFunction = new ActionCommand((v) => QcFunctionOpt(v), 500);
                this.CommandQcFunctionRule = new ActionCommand((v) => QcFunctionRuleOpt(v), 500);
            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
            }
        }

        internal async void LoadFunctionDatas(object obj)
        {
            try
            {
                Loading?.Show();
                // After the list is replaced, the first entry is selected, which in turn loads its
                // rules through the QcFunctionItem setter; an empty list leaves the previous
                // selection in place.
                QcFunctionDatas = await LisApiUtils.QcFunctionDatas();
                if (QcFunctionDatas?.Count > 0)
                {
                    QcFunctionItem = QcFunctionDatas[0];
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载功能规则列表
        /// </summary>
        async void LoadFunctionRuleDatas()
        {
            try
            {
                Loading?.Show();
                // When no function is selected, the current rule list is left untouched rather
                // than cleared.
                QcFunction item = QcFunctionItem;
                if (item != null)
                {
                    List<QcFuncRule> ruleDatas = await LisApiUtils.QcFunctionRuleDatas(item.Id);
                    foreach (var funcRule in ruleDatas)
                    {
                        // A rule whose RuleId is missing from the catalogue gets a null RuleInfo.
                        var QcRule = QcRuleDatas.FirstOrDefault(a => a.Id.Equals(funcRule.RuleId));
                        funcRule.RuleInfo = QcRule;
                    }
                    // A new collection replaces the old one, so views bound to the earlier
                    // instance are rebound through the property change.
                    QcFunctionRuleDatas = new ObservableCollection<QcFuncRule>(ruleDatas);
                    if (ruleDatas?.Count>0)
                    {
                      this.QcFunctionRuleItem=  ruleDatas[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the shown rules are cleared so they cannot be mistaken for the failed
                // function's rules.
                QcFunctionRuleDatas?.Clear();
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 操作项目
        /// </summary>
        /// <param name="obj"></param>
        internal async void QcFunctionOpt(object obj)
        {
            string type = obj.ToString();
            if ("Edit".Equals(type) || "Add".Equals(type))
            {
                QcFunction item = this.QcFunctionItem;
                // "Add", or "Edit" with nothing selected, works on a freshly constructed
                // QcFunction, and that object's Id is what gets sent with the new name.
                if (item == null || "Add".Equals(type))
                {
                    item = new QcFunction();
                }

                TextInputPanel textInput = new TextInputPanel("项目名称:", "编辑项目", item.Name);
                textInput.ActionSubmited += (value) =>
                {
                    // An empty submitted name is ignored and nothing is saved.
                    if (!string.IsNullOrEmpty(value))
                    {
                        SaveFunctionInfo(item.Id, value);
                    }
                };

                fragment.FragmentStackPush(new FragmentHolder(textInput, false));
            }
            else if ("Note".Equals(type))
            {
                LoadFunctionDatas(null);
            }
            else if ("Init".Equals(type))
            {
                try
                {
                    // The server returns how many base rules it added; zero or less means every
                    // base rule already exists and the list is not reloaded.
                    int res = await ServiceRequestV2.Post(LisConstant.QC_FUNCTION_INIT).RequestOne<int>();
                    if (res > 0)
                    {
                        this.Messager?.Success($"成功添加 {res} 条基础规则!");
                        LoadFunctionDatas(null);
                    }
                    else
                    {
                        His.Common.WdWinUtils.Alert("已存在全部基础规则,请检查！");
                    }
                }
                catch (Exception ex)
                {
                    His.Common.WdWinUtils.Alert(ex.Message);
                }
            }
        }
        async void SaveFunctionInfo(string id, string name)
        {
            try
            {
                // Add and edit share one request; the function is told apart only by the id sent
                // with the name.
                await ServiceRequestV2.Post(LisConstant.QC_FUNCTION_ADD_EDIT).Add("id", id, false).Add("name", name, false).RequestAsync("", true);
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
                // The early return skips the reload, so a failed save leaves the list as it was.
                return;
            }
            LoadFunctionDatas(null);
        }


        async void QcFunctionRuleOpt(object obj)
        {
            string type = obj.ToString();
            if ("Add".Equals(type))
            {
                QcFunction function = this.QcFunctionItem;
                if (function == null)
                {
                    return;
                }

                var datas = new List<object>();
                // Catalogue entries are wrapped as dynamic rows; the search panel shows Text and
                // returns Value, which is the rule Id.
                foreach (var item in this.QcRuleDatas)
                {
                    dynamic target = new ExpandoObject();
                    target.Value = item.Id;
                    target.Code = item.RuleFormat;
                    target.Text = item.Name;
                    target.Desc = item.RuleDescription;
                    datas.Add(target);
                }

                FindSearchBoxPanel ruleSearch = new FindSearchBoxPanel("选择规则", "请输入规则名称关键字查找") { Items = datas, ShowStyle = "列表", DisplayPath = "Text", ValuePath = "Value"
                    , ActionTask = async (rowData) => {
                     var  funcRule = new QcFuncRule();
                        funcRule.FunctionId = function.Id;
                        funcRule.RuleId = ((dynamic)rowData).Value;
                        var ruleDatas = this.QcFunctionRuleDatas;
                        // The order number follows the last item in the list, not the largest one:
                        // if the last rule has OrderNo 3, the new rule gets 4; an empty list
                        // starts at 1.
                        if (ruleDatas.Count > 0)
                        {
                            funcRule.OrderNo = ruleDatas[ruleDatas.Count - 1].OrderNo + 1;
                        }
                        else
                        {
                            funcRule.OrderNo = 1;
                        }
                        // New rules default to RuleOver 0 and NotAccRuleOver 1, the two keys of
                        // RuleComboxDatas, each with its matching prompt text.
                        funcRule.RulePrompt = "提示不通过";
                        funcRule.RuleOver = 0;
                        funcRule.NotAccPrompt = "不允许检验";
                        funcRule.NotAccRuleOver = 1;
                        string id = await ServiceRequestV2.Post(LisConstant.QC_FUNCTION_RULE_ADD).AddDataValues(funcRule).RequestOne<string>();
                        // The server-assigned id is stored so that a later edit or delete of this
                        // rule refers to the saved record.
                        funcRule.Id = id;
                        var QcRule = this.QcRuleDatas.FirstOrDefault(a => a.Id.Equals(funcRule.RuleId));
                        funcRule.RuleInfo = QcRule;
                        // The rule is appended locally instead of reloading, and it becomes the
                        // selection.
                        this.QcFunctionRuleDatas.Add(funcRule);
                        this.QcFunctionRuleItem = funcRule;
                    } };
                this.fragment.FragmentStackPush(new FragmentHolder(ruleSearch, false));

                return;
            }

            if ("Edit".Equals(type))
            {
                var funcRule = this.QcFunctionRuleItem;
                if (funcRule == null)
                {
                    return;
                }

                try
                {
                    Loading?.Show();
                    // The selected rule object is sent as it is, so any edits bound to its
                    // properties are saved; the list is not reloaded afterwards.
                    await ServiceRequestV2.Post(LisConstant.QC_FUNCTION_RULE_EDIT).AddDataValues(funcRule).RequestOne<string>();
                    this.Messager?.Send("保存成功!");
                }
                catch (Exception ex)
                {
                    this.Messager?.Send(ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
                return;
            }

            if ("Del".Equals(type))
            {
                var funcRule = this.QcFunctionRuleItem;
                if (funcRule == null)
                {
                    return;
                }

                try
                {
                    Loading?.Show();
                    await ServiceRequestV2.Post(LisConstant.QC_FUNCTION_RULE_DEL).Add("id", funcRule.Id, false).RequestAsync("", true);
                    // The rule is removed locally only after the delete request has succeeded; if
                    // the request throws, it stays in the list.
                    this.QcFunctionRuleDatas.Remove(funcRule);
                    this.Messager?.Send("删除成功!");
                }
                catch (Exception ex)
                {
                    this.Messager?.Send(ex.Message);
                }
                finally
                {
                    Loading?.Hide();
                }
                return;
            }

            if ("Note".Equals(type))
            {
                // "Note" refetches the rules of the currently selected function, discarding
                // unsaved local edits.
                LoadFunctionRuleDatas();
                return;
            }
        }
    }
}
