/*
 * Backs a base-dictionary maintenance screen. InitData fills the group map and the
 * enabled/disabled labels, and choosing a BaseType reloads that group's entries from the service.
 * The add and update commands fill BaseDictShow and enter edit mode, recording which operation is
 * open in optType. CommandSave posts the entry and patches the local list, and CommandCancle
 * leaves edit mode without saving. Each server call shows Loading around the request and reports
 * failures through an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class BaseDictViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Operation in progress: 0 means none, 1 an add, 2 an update. CommandSave acts only on 1
        /// or 2.
        /// </summary>
        private int optType;

        public bool IsAddOrEdit
        {
            get { return GetBool("IsAddOrEdit"); }
            set { SetValue(value, "IsAddOrEdit"); }
        }

        public Dictionary<object, object> BaseTypeMap
        {
            get { return (Dictionary<object, object>) GetValue("BaseTypeMap"); }
            set { SetValue(value, "BaseTypeMap"); }
        }

        /// <summary>
        /// Setting a group starts a reload of its entries without waiting for it, so BaseDictDatas
        /// changes after this setter returns.
        /// </summary>
        public long BaseType
        {
            get { return GetLong("BaseType"); }
            set
            {
                SetValue(value, "BaseType");
                LoadBaseDictDatas();
            }
        }

        public ObservableCollection<BaseDict> BaseDictDatas
        {
            get { return (ObservableCollection<BaseDict>) GetValue("BaseDictDatas"); }
            set { SetValue(value, "BaseDictDatas"); }
        }

        /// <summary>
        /// The selected row. Each selection also goes through TransExp.Trans, and the result is
        /// shown in the BaseDictShow form.
        /// </summary>
        public BaseDict BaseDictItem
        {
            get { return (BaseDict) GetValue("BaseDictItem"); }
            set
            {
                SetValue(value, "BaseDictItem");
                BaseDictShow = Renneza.Service.Client.Data.TransExp<BaseDict, BaseDict>.Trans(value);
            }
        }

        public BaseDict BaseDictShow
        {
            get { return (BaseDict) GetValue("BaseDictShow"); }
            set { SetValue(value, "BaseDictShow"); }
        }

        public Dictionary<object, object> UsedDatas
        {
            get { return (Dictionary<object, object>) GetValue("UsedDatas"); }
            set { SetValue(value, "UsedDatas"); }
        }

        /// <summary>
        /// Starts a new entry in the current group, enabled, with OrdId one past the list size. For
        /// example, five loaded entries give OrdId 6.
        /// </summary>
        public ICommand CommandAdd => new ActionCommand(async obj =>
        {
            BaseDictShow = new BaseDict
            {
                DictGrpId = BaseType,
                IsUse = true,
                OrdId = BaseDictDatas.Count + 1
            };
            IsAddOrEdit = true;
            optType = 1;
        });

        /// <summary>
        /// Editing needs a selected row; without one the user is alerted and no edit mode starts.
        /// </summary>
        public ICommand CommandUpdate => new ActionCommand(async obj =>
        {
            if (BaseDictItem == null)
            {
                WdWinUtils.Alert(Messager, "请选择条目", IconType.Info);
                return;
            }
            BaseDictShow = Renneza.Service.Client.Data.TransExp<BaseDict, BaseDict>.Trans(BaseDictItem);
            IsAddOrEdit = true;
            optType = 2;
        });

        /// <summary>
        /// A failed request skips the code that leaves edit mode, so the form stays open for a
        /// retry, and Loading is hidden either way.
        /// </summary>
        public ICommand CommandSave => new ActionCommand(async obj =>
        {
            try
            {
                if (!IsAddOrEdit || optType < 1 || optType > 2)
                {
                    return;
                }
                Loading?.Show();
                var dict = BaseDictShow;
                // The PyCode sent to the server is always recomputed from DictDesc, replacing
                // whatever the form held.
                dict.PyCode = PyWbCode.getPyCode(dict.DictDesc);
                await ServiceRequestV2.Post($"api/BaseDict{(optType == 1 ? "/add" : "/update")}")
                    .AddDataValues(dict, true)
                    .RequestAsync();
                var datas = BaseDictDatas;
                // For an update, the row is replaced at the selected item's position in the list,
                // so the list shows the saved form without a reload.
                if (optType == 2)
                {
                    var item = BaseDictItem;
                    var index = datas.IndexOf(item);
                    datas[index] = dict;
                    WdWinUtils.Alert(Messager, "修改成功", IconType.Info);
                }
                else
                {
                    datas.Add(dict);
                    WdWinUtils.Alert(Messager, "添加成功", IconType.Info);
                }
                IsAddOrEdit = false;
                optType = 0;
                dict = null;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// Leaves edit mode; any typed changes stay in BaseDictShow until the next add, update or
        /// selection replaces them.
        /// </summary>
        public ICommand CommandCancle => new ActionCommand(async obj =>
        {
            IsAddOrEdit = false;
            optType = 0;
        });

        public ICommand CommandRefresh => new ActionCommand(async obj =>
        {
            LoadBaseDictDatas();
        });

        public ICommand CommandResetCache => new ActionCommand(async obj =>
        {
            // Runs only after the user confirms in the dialog.
            if (!WdWinUtils.WinConfirm("确定执行 【重置缓存【基础字典】】? 此操作将导致...")) return;
            try
            {
                Loading?.Show();
                await ServiceRequestV2.Get("api/BaseDict/ResetCache")
                    .RequestAsync();
                WdWinUtils.Alert(Messager, "执行成功", IconType.Info);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        });

        /// <summary>
        /// Loads the lookups the screen needs before a group is chosen. Failures are shown as an
        /// alert and leave BaseTypeMap unset.
        /// </summary>
        public async void InitData()
        {
            try
            {
                Loading?.Show();
                // Labels for the IsUse flag, keyed by its boolean value.
                UsedDatas =
                    new Dictionary<object, object> {{false, "未启用"}, {true, "已启用"}};
                BaseDictDatas = new ObservableCollection<BaseDict>();
                Loading?.Show();
                var datas = await ServiceRequestV2.Get("api/BaseDcitExplanation/GetBaseTypes")
                    .RequestList<BaseDcitExplanation>("Datas");
                // An empty or missing group list is raised as an error so it reaches the alert.
                if (datas == null || datas.Count == 0)
                {
                    throw new Exception("数据项为空");
                }
                // Maps each DictGrpId to its Remark; a repeated DictGrpId makes ToDictionary
                // throw, which ends up in the alert.
                BaseTypeMap = datas.ToDictionary(k => (object)k.DictGrpId, v => (object)v.Remark);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Fetches entries for the current BaseType and replaces BaseDictDatas with a new
        /// collection rather than editing the existing one.
        /// </summary>
        private async void LoadBaseDictDatas()
        {
            try
            {
                Loading?.Show();
                var datas = await ServiceRequestV2.Get("api/BaseDict/QueryByType")
                    .Arg("dictGrpId", BaseType)
                    .RequestList<BaseDict>("Datas");
                // An empty group is reported as an error, and the list is cleared so it shows no
                // entries from the previous group.
                if (datas == null || datas.Count == 0)
                {
                    BaseDictDatas = new ObservableCollection<BaseDict>();
                    throw new Exception("数据项为空");
                }
                // A fresh collection replaces the old one, so the list shows only the current
                // group's entries.
                BaseDictDatas = new ObservableCollection<BaseDict>(datas);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Info);
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }
}
