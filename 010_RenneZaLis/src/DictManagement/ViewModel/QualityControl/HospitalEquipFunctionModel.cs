/*
 * A view model for a quality-control screen that loads reference data (QC rules, in-use hospital
 * equipment names and QC function names) and a list of equipment-function entries, then shows the
 * rules attached to the selected entry's function. InitDatas must run first, because it creates
 * FunctionRuleMap and fills QcRuleDatas, and LoadFunctionRuleDatas reads both. Choosing an entry
 * starts a rule load, which reuses a per-FunctionId cache unless a refresh is requested. One
 * command reloads the entries or edits the selected one through a settings fragment pushed onto
 * the host fragment's stack. The other command forces a rule reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using RenneZa.Common.Command;
using System.Dynamic;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Input;
using RenneZa.Lis.DictManagement.Fragments.QualityControl;
using Renneza.Service.Client.Data;
using RenneZa.Lis.Models;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Valid;
using RenneZa.Lis.Utils;
using RenneZa.Lis.Models.Valid;

namespace RenneZa.Lis.DictManagement.ViewModel.QualityControl
{
    class HospitalEquipFunctionModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// The host fragment that the settings fragment is pushed onto. It must be assigned before
        /// the "Setting" command runs.
        /// </summary>
        internal Fragment fragment;
        public Dictionary<dynamic, dynamic> HospitalEquipMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("HospitalEquipMap"); }
            set { SetValue(value, "HospitalEquipMap"); }
        }
        public Dictionary<dynamic, dynamic> QcFunctionMap
        {
            get { return (Dictionary<dynamic, dynamic>)GetValue("QcFunctionMap"); }
            set { SetValue(value, "QcFunctionMap"); }
        }

        private List<QcRule> QcRuleDatas { get; set; }

        // 号子项目配置
        public ObservableCollection<QcEquipFunction> EquipFunctionDatas
        {
            get { return (ObservableCollection<QcEquipFunction>)GetValue("EquipFunctionDatas"); }
            set { SetValue(value, "EquipFunctionDatas"); }
        }
        // 设备当前选中项目
        public QcEquipFunction EquipFunctionItem
        {
            get { return (QcEquipFunction)GetValue("EquipFunctionItem"); }
            set
            {
                // The value is stored before the rule load starts, so the load reads the new
                // selection through the getter.
                SetValue(value, "EquipFunctionItem");
                LoadFunctionRuleDatas();
            }
        }

        // 常规项目规则
        public List<QcFuncRule> QcFunctionRuleDatas
        {
            get { return (List<QcFuncRule>)GetValue("QcFunctionRuleDatas"); }
            set { SetValue(value, "QcFunctionRuleDatas"); }
        }
        public ICommand CommandEquipFunction
        {
            get { return (ICommand)GetValue("CommandEquipFunction"); }
            set { SetValue(value, "CommandEquipFunction"); }
        }
        public ICommand CommandQcFunctionRule
        {
            get { return (ICommand)GetValue("CommandQcFunctionRule"); }
            set { SetValue(value, "CommandQcFunctionRule"); }
        }

        /// <summary>
        /// A cache of rule lists keyed by FunctionId. It stays null until InitDatas runs.
        /// </summary>
        public Dictionary<dynamic, dynamic> FunctionRuleMap { get; set; }




        internal async void InitDatas()
        {
            try
            {
                FunctionRuleMap = new Dictionary<dynamic, dynamic>();
                QcRuleDatas = await LisApiUtils.QcRuleDatas();

                var hospitalEquipments = await LisApiUtils.HospitalEquipmentDatas(StateType.Use, "", 200);
                List<HospitalEquip> hosEquips = hospitalEquipments.List<HospitalEquip>();
                // ToDictionary throws on a duplicate Id. The catch then reports the error, and the
                // commands below are never created.
                HospitalEquipMap = hosEquips.ToDictionary(k => (object)k.Id, v => (object)v.Name);


                var functions = await LisApiUtils.QcFunctionDatas();
                QcFunctionMap = functions.ToDictionary(k => (object)k.Id, v => (object)v.Name);

                // This call is not awaited, so the commands can be assigned before the entry list
                // arrives.
                LoadEquipFunctionDatas(null);


                CommandEquipFunction = new ActionCommand(EquipFunctionOpt, 500);
                CommandQcFunctionRule = new ActionCommand(QcFunctionRuleOpt, 500);

            }
            catch (Exception ex)
            {
                Messager?.Send(ex.Message);
            }

        }


        internal async void LoadEquipFunctionDatas(dynamic obj)
        {
            try
            {
                Loading?.Show();
                var equipFuncs = await LisApiUtils.EquipFunctionDatas();
                EquipFunctionDatas = new ObservableCollection<QcEquipFunction>(equipFuncs);
                // Setting the first entry starts its rule load through the setter. An empty result
                // keeps the previous selection.
                if (equipFuncs?.Count > 0)
                    EquipFunctionItem = equipFuncs[0];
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



        private async void LoadFunctionRuleDatas(bool isRefresh = false)
        {
            try
            {
                Loading?.Show();
                // The selection is captured here because, during the await below, the user may
                // pick another entry.
                var item = EquipFunctionItem;
                if (item != null && !string.IsNullOrEmpty(item.FunctionId))
                {
                    // A cached list is reused only when no refresh is requested. A refresh always
                    // fetches again and overwrites the cache entry.
                    if (!isRefresh && FunctionRuleMap.ContainsKey(item.FunctionId))
                        QcFunctionRuleDatas = (List<QcFuncRule>)FunctionRuleMap[item.FunctionId];
                    else
                    {
                        var result = await LisApiUtils.QcFunctionRuleDatas(item.FunctionId);
                        foreach (var funcRule in result)
                        {
                            // Each rule gets its matching definition from QcRuleDatas. A RuleId
                            // with no match leaves RuleInfo null.
                            var info = QcRuleDatas.FirstOrDefault((a) => a.Id.Equals(funcRule.RuleId));
                            funcRule.RuleInfo = info;
                        }
                        // For example, the user selects A, the fetch starts, then the user selects
                        // B. A's result is still cached under A, but it is not shown over B's
                        // list.
                        if (item.FunctionId.Equals(EquipFunctionItem?.FunctionId))
                            QcFunctionRuleDatas = result;
                        FunctionRuleMap[item.FunctionId] = result;
                    }
                }
            }
            catch (Exception ex)
            {
                // The shown list is emptied in place, so the view does not keep rules from an
                // earlier selection.
                QcFunctionRuleDatas?.Clear();
                Messager.Warning(ex.Message);
            }
            finally
            {
                Loading?.Hide();
            }
        }



        internal void EquipFunctionOpt(dynamic obj)
        {
            // The command parameter is compared as a string. "Refresh" reloads the entries and
            // "Setting" edits the selection. Any other value does nothing.
            string opertype = obj.ToString();
            if ("Refresh".Equals(opertype))
            {
                LoadEquipFunctionDatas(null);
            }
            else if ("Setting".Equals(opertype))
            {
                var item = EquipFunctionItem;
                if (item == null) return;
                EquipFunctionSettingFragment fragment = new EquipFunctionSettingFragment(TransExp<QcEquipFunction, QcEquipFunction>.Trans(item), QcFunctionMap);
                fragment.Model.ActionSubmited = (row) =>
                {
                    // On submit, the entry is replaced at the original item's position and
                    // selected again. Selecting it reloads the rules for its FunctionId, which may
                    // have changed.
                    int index = EquipFunctionDatas.IndexOf(item);
                    var newItem = TransExp<QcEquipFunction, QcEquipFunction>.Trans(row);
                    EquipFunctionDatas[index] = newItem;
                    EquipFunctionItem = newItem;
                };
                this.fragment.FragmentStackPush(new FragmentHolder(fragment), -1);
            }
        }
        private void QcFunctionRuleOpt(dynamic obj)
        {
            // Fetches the rules for the current selection, bypassing the cache, and stores the
            // result back into the cache.
            LoadFunctionRuleDatas(true);
        }



    }
}
