/*
 * Lists candidate base items and the enabled frequency entries, and lets the user add, batch-add,
 * modify and remove entries. InitData fills the base list and then calls LoadYiZhuPinLvData, which
 * uses the enabled list to flag matching base rows through a dynamic isValid field ("1" when
 * enabled, "-1" otherwise). Adding relies on that flag to refuse duplicates. Removing clears the
 * flag locally. Reloads only ever set flags to "1". Fragment must be assigned before the batch-add
 * and modify commands run, because both push screens onto a fragment stack.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.WeiHu.Dialogs.YiZhuZiDian;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    public class YiZhuPinLvViewModel : ListViewModel<ExpandoObject>
    {
        public FragmentList Fragment { get; set; }
        /// <summary>
        /// Rows are ExpandoObjects built from the server JSON, each given an extra isValid member,
        /// so they are accessed dynamically.
        /// </summary>
        public ObservableCollection<dynamic> YiZhuPinLvBaseDatas { get => (ObservableCollection<dynamic>)GetValue(); set => SetValue(value); }
        public dynamic YiZhuPinLvBaseRow { get => GetValue(); set => SetValue(value, nameof(YiZhuPinLvBaseRow)); }
        public ObservableCollection<GyDictFrequency> YiZhuPinLvDatas { get => (ObservableCollection<GyDictFrequency>)GetValue(); set => SetValue(value); }
        public GyDictFrequency YiZhuPinLvSelItem { get => (GyDictFrequency)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Maps the string codes "-1", "1" and "2" to their display labels.
        /// </summary>
        public Dictionary<object, object> UseRangeDatas { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        public ICommand CommandAdd
        {
            get => new ActionCommand(CommandAdd_Action);
        }

        public ICommand CommandBatchAdd
        {
            get => new ActionCommand(CommandBatchAdd_Action);
        }

        public ICommand CommandUpdate
        {
            get => new ActionCommand(CommandUpdate_Action);
        }

        public ICommand CommandDel
        {
            get => new ActionCommand(CommandDel_Action);
        }
        public ICommand CommandRefresh
        {
            get => new ActionCommand(CommandRefresh_Action);
        }

        public async void InitData()
        {
            try
            {
                Loading?.Show();
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                UseRangeDatas = new Dictionary<object, object>
                {
                    {"-1",  "不指定" },
                    {"1", "西药及中成药" },
                    {"2","中药" }
                };
                // The result arrives as a compressed string and is decompressed before
                // deserializing.
                var result = await ServiceRequestV2.Get("api/HisYiZhuZiDian/YiZhuPinLv/GetYiZhuPinLvBase").Arg("PageSize", 0).RequestAsync();
                var salt = GzipUtils.DecompressString(result.Data.ToString(), "<DECOMPRESS_KEY>");
                var resultList = new List<object>();
                // A null deserialization result is treated as an empty list, so the base list is
                // empty rather than null.
                foreach (dynamic row in JsonConvert.DeserializeObject<List<ExpandoObject>>(salt) ?? new List<ExpandoObject>())
                {
                    // Every base row starts unflagged; LoadYiZhuPinLvData flags the enabled ones
                    // afterwards.
                    row.isValid = "-1";
                    resultList.Add(row);
                }
                YiZhuPinLvBaseDatas = new ObservableCollection<dynamic>(resultList);
                // This call is not awaited: InitData's finally hides the loader while the load may
                // still run, and the load shows its own loader.
                LoadYiZhuPinLvData();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        private async void LoadYiZhuPinLvData()
        {
            try
            {
                Loading?.Show();
                var resultList = await ServiceRequestV2.Get("api/HisYiZhuZiDian/YiZhuPinLv/Get").RequestList<GyDictFrequency>("YiZhuPinLvDatas");
                // A null or empty result becomes an alert through the catch below, and
                // YiZhuPinLvDatas keeps its previous contents.
                if (resultList == null || resultList.Count == 0)
                {
                    throw new Exception("数据为空");
                }
                YiZhuPinLvDatas = new ObservableCollection<GyDictFrequency>(resultList);
                // Each enabled row scans the base list for the first row with the same ItemCode.
                // This loop never resets a flag to "-1"; only CommandDel_Action does that.
                foreach (var row in resultList)
                {
                    var id = row.ItemCode;
                    var baseRow = YiZhuPinLvBaseDatas.FirstOrDefault(a => id.Equals(a.ItemCode));
                    if (baseRow != null)
                    {
                        baseRow.isValid = "1";
                    }
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Adds the selected base row by ItemCode, then reloads so the new entry appears and its
        /// base row is flagged "1".
        /// </summary>
        async void CommandAdd_Action(object obj)
        {
            var row = YiZhuPinLvBaseRow;
            if (row == null)
            {
                WdWinUtils.Alert(Messager, $"未选择项目", IconType.Error);
                return;
            }
            // The isValid flag set during loading is what blocks adding the same item twice.
            if ("1".Equals(row.isValid))
            {
                WdWinUtils.Alert(Messager, "该项目已存在，请勿重复添加", IconType.Error);
                return;
            }

            try
            {
                await ServiceRequestV2.Post("api/HisYiZhuZiDian/YiZhuPinLv/AddOrModify").
                    Add("request.ItemCode", (string)row.ItemCode)
                    .RequestAsync("", true);
                WdWinUtils.Alert(Messager, "添加成功");
                LoadYiZhuPinLvData();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// The batch screen is pushed onto the parent fragment's stack, and its SubmitAction
        /// reloads the enabled list when it submits.
        /// </summary>
        void CommandBatchAdd_Action(object obj) {
            var fragment = new BatchEnableRateFragment();
            fragment.Model.SubmitAction = CommandBatchAdd_Submit;
            Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment),-1);
        }

        void CommandBatchAdd_Submit()
        {
            LoadYiZhuPinLvData();
        }

        /// <summary>
        /// Opens the modify screen for the selected enabled row on this fragment's own stack; no
        /// reload callback is attached here.
        /// </summary>
        void CommandUpdate_Action(object obj)
        {
            var row = this.YiZhuPinLvSelItem;
            if (row == null)
            {
                WdWinUtils.Alert(Messager, $"未选择该项目", IconType.Error);
                return;
            }
            var fragment = new AddOrModifyYiZhuPinLvFragment(row);
            fragment.Model.Title = "修改使用范围";
            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }


        /// <summary>
        /// After the server confirms the removal, the local list and base flags are updated in
        /// place instead of reloading.
        /// </summary>
        async void CommandDel_Action(object obj)
        {
            var row = this.YiZhuPinLvSelItem;
            if (row == null)
            {
                WdWinUtils.Alert(Messager, $"未选择该项目", IconType.Error);
                return;
            }
            try
            {
                await ServiceRequestV2.Post("api/HisYiZhuZiDian/YiZhuPinLv/Del").
                    Add("request.ItemCode", row.ItemCode)
                    .RequestAsync("", true);
                WdWinUtils.Alert(Messager, "移除成功");
                // The local row is removed and its base row unmarked; no reload follows.
                this.YiZhuPinLvDatas.Remove(row);
                var id = row.ItemCode;
                var baseRow = YiZhuPinLvBaseDatas.FirstOrDefault(a => id.Equals(a.ItemCode));
                if (baseRow != null)
                {
                    baseRow.isValid = "-1";
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Re-fetches only the enabled list; the base list is not reloaded.
        /// </summary>
        void CommandRefresh_Action(object obj)
        {
            LoadYiZhuPinLvData();
        }
    }
}
