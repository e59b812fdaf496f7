/*
 * Shows a modal list of outpatient admission requests. The dialog class tags its Model with
 * MODULE_ID. The view model fetches records from one month ago to the end of today, filtered by
 * Keywords, into DataList. Init or SearchCommand starts the fetch. The user's pick lands in
 * SelectedDataItem, which Validate requires before it can return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// MenZhenRuYuanShenQingListFgm.xaml 的交互逻辑
    /// </summary>
    public partial class MenZhenRuYuanShenQingListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 803002;


        /// <summary>
        /// 构造函数
        /// </summary>
        public MenZhenRuYuanShenQingListFgm()
        {
            InitializeComponent();
            // Tags the dialog's Model with this screen's MODULE_ID before use.
            Model.ModuleId = MODULE_ID;
        }
    }

    /// <summary>
    /// 门诊入院申请列表VM
    /// </summary>
    public class MenZhenRuYuanShenQingListFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public MenZhenRuYuanShenQingListFgmVM()
        {
            Title = "门诊入院申请列表";
            // Starts with no selection, so Validate fails until a row is picked.
            SelectedDataItem = null;
            // Each search is a full reload through LoadData using whatever Keywords holds at that
            // moment.
            this.SearchCommand = new RenneZa.Common.Command.ActionCommand(OnSearch, 500);
        }

        void OnSearch(object obj)
        {
            this.LoadData();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // LoadData is async void and returns at its first await, so errors from the request
            // are caught and reported inside LoadData rather than here.
            try
            {
                this.WaitMessage = "正在加载数据...";
                this.LoadData();

            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("加载数据发生异常：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        /// <summary>
        /// 载入数据，查询患者信息
        /// </summary>
        async void LoadData()
        {
            try
            {
                // The window runs from this moment one month back to the last second of today: at
                // 10:30 it spans 10:30 a month earlier through 23:59:59 today.
                var postData = new Dictionary<string, object>()
                {
                    {"hospital_code",RenneZa.His.Common.His.his.HospitalCode},

                    { "start_time",  DateTime.Now.AddMonths(-1) },

                    {"end_time", DateTime.Now.Date.AddDays(1).AddSeconds(-1) },

                    { "keywords", this.Keywords }

                };
                var list = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ListMzRuYuanPatient(postData);
                // Each record's patient_name is overwritten with its his_zt_bz value; a null
                // result skips this step.
                list?.ForEach(sq => sq.patient_name = sq.his_zt_bz);

                this.DataList = list;
                // When the API returns null, DataList becomes null and the count in this message
                // is empty.
                this.ShowErrorMsg("获取到 " + list?.Count, RenneZa.Common.Constant.IconType.Info);

            }
            catch (Exception ex)
            {
                this.ShowErrorMsg("拉取数据发生异常：" + ex.Message, RenneZa.Common.Constant.IconType.Error);
            }
        }


        public List<object> DataList
        {
            get
            {
                return (List<object>)this.GetValue("DataList");
            }
            set { this.SetValue(value, "DataList"); }
        }

        public dynamic SelectedDataItem { get { return this.GetValue("SelectedDataItem"); } set { SetValue(value, "SelectedDataItem"); } }

        public string Keywords { get { return this.GetString("Keywords"); } set { this.SetValue(value, "Keywords"); } }

        public ICommand SearchCommand { get; set; }


        /// <summary>
        /// 当前费用实体类
        /// </summary>
        public His.ZhuYuan.Fragments.Cost.CostDomain Domain { get { return (His.ZhuYuan.Fragments.Cost.CostDomain)GetValue("Domain"); } set { this.SetValue(value, "Domain"); } }


        /// <summary>
        /// 验证是否可以保存
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (SelectedDataItem == null)
            {
                this.ShowErrorMsg("请选择门诊患者", RenneZa.Common.Constant.IconType.Error);
            }

            // The missing-selection message is shown before base.Validate runs, and both checks
            // must pass.
            return base.Validate() && SelectedDataItem != null;
        }
    }
}
