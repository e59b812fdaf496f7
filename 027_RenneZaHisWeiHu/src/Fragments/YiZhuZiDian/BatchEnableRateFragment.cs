/*
 * Loads the frequency records from the "Yz" service into a searchable list, then posts the codes
 * of the ticked records back to the same path to enable them in one batch. Once loaded, the
 * fragment hands itself to its model and starts the load. The model keeps the full fetched list
 * and rebuilds the displayed Items from it on each search. On save it reads selections from that
 * full list, alerts the count returned, runs SubmitAction and closes the fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Models.View;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// BatchEnableRateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEnableRateFragment : FragmentList
    {
        public BatchEnableRateFragment()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The fragment reference is set before loading so that a later save can close it.
        /// </summary>
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            //调用方法
            this.Model.Fragment = this;
            this.Model.Title = "批量启用频次";
            this.Model.InitDatas();
        }
    }

    public class BatchEnableRateModel : ListViewModel<GyDictFrequencyExt>
    {
        public ICommand CommandLoadDatas { get => (ICommand)GetValue(); set => SetValue(value); }
        public ICommand CommandSaveCopy { get => (ICommand)GetValue(); set => SetValue(value); }
        public string SearchKey { get => GetString(); set => SetValue(value); }
        public FragmentList Fragment { get; set; }
        public Action SubmitAction { get; set; }
        /// <summary>
        /// 药品频率列表
        /// </summary>
        private List<GyDictFrequencyExt> DrugRates { get; set; }

        internal async void InitDatas()
        {

            try
            {
                //初始化数据
                DrugRates = await ServiceRequestV2.Get("Yz").RequestList<GyDictFrequencyExt>("/Maintenance/GyDictFrequency/Datas");
                // Items is a new collection built from the list, while DrugRates stays the
                // unfiltered source that FilterDatas and SaveDrugRate read.
                this.Items = new System.Collections.ObjectModel.ObservableCollection<GyDictFrequencyExt>(DrugRates);
                //初始化命令
                this.CommandLoadDatas = new ActionCommand(FilterDatas, 500);
                this.CommandSaveCopy = new ActionCommand(SaveDrugRate, 500);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }
        /// <summary>
        /// 检索数据
        /// </summary>
        /// <param name="obj"></param>
        public void FilterDatas(object obj)
        {
            string key = this.SearchKey;
            List<GyDictFrequencyExt> datas;
            // A blank or whitespace key restores the whole list. Otherwise a record matches when
            // its code or name contains the key, or its PyCode or WbCode does (a null code counts
            // as no match), compared case-sensitively.
            if (string.IsNullOrWhiteSpace(key))
            {
                datas = this.DrugRates;
            }
            else
            {
                datas = this.DrugRates.FindAll(t =>
                    t.ItemCode.Contains(key) ||
                    t.ItemName.Contains(key) ||
                    t.ItemName.Contains(key) ||
                    (t.PyCode?.Contains(key) ?? false) ||
                    (t.WbCode?.Contains(key) ?? false));
            }
            this.Items = new System.Collections.ObjectModel.ObservableCollection<GyDictFrequencyExt>(datas);
        }

        /// <summary>
        /// 批量启用选中的频率
        /// </summary>
        public async void SaveDrugRate(object obj)
        {
            try
            {
                // Selection is read from DrugRates, not Items, so records ticked and then hidden
                // by a search are still submitted.
                var enableRateArray = DrugRates.FindAll(x => x.IsSelected).Select(t => t.ItemCode);
                // With nothing selected, no request is sent and the fragment stays open; otherwise
                // the codes go in the "enableRateArray" JSON field and the returned integer is
                // shown as the enabled count.
                if (enableRateArray.Count() == 0) return;
                //保存启用的频率
                int ret = await ServiceRequestV2.Post("Yz").Json().Add("enableRateArray", enableRateArray).RequestOne<int>("/Maintenance/GyDictFrequency/Datas");
                WdWinUtils.Alert($"批量启用{ret}个频率", "提示");
                // An exception from the request or from SubmitAction is caught below and its
                // message alerted, and the fragment is not closed.
                SubmitAction?.Invoke();
                //关闭窗体
                Fragment?.Close();
            }
            catch (Exception e)
            {
                //弹出验证错误
                WdWinUtils.Alert(e.Message, "提示");
            }

        }
    }
}
