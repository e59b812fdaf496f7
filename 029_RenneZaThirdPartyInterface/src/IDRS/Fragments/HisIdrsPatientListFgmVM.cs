/*
 * Drives the modal patient-picker dialog. It keeps a date range, a keyword and the loaded rows as
 * model values. Init and SearchCommand both run LoadData, which queries the IDRS patient API with
 * the current filters and replaces DataList. Validate blocks confirmation until a row is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using Renneza.Service.Client.Data;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 电子病历客户端VM
    /// </summary>
    public class HisIdrsPatientListFgmVM : ModalViewModel
    {
        #region 构造函数
        public HisIdrsPatientListFgmVM()
        {
            //显示
            Title = "电子病历患者管理";
            //选中项目
            SelectedDataItem = null ;

            // Begin keeps the current time of day, moved back seven days; for example, 10:30:00 on
            // the 15th gives 10:30:00 on the 8th.
            var now = DateTime.Now;
            now = now.AddDays(-7);
            now = now.AddHours(0);
            now = now.AddMinutes(0);
            Begin = now.AddSeconds(0);

            // End is the current time plus 23:59:59; for example, 10:30:00 on the 15th gives
            // 10:29:59 on the 16th.
            now = DateTime.Now;
            now = now.AddHours(23);
            now = now.AddMinutes(59);
            End = now.AddSeconds(59);

            SearchCommand = new ActionCommand(OnSearch, 500);
        }
        private void OnSearch(object obj) {
            LoadData();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            try
            {
                //显示
                WaitMessage = "数据加载中，请稍候...";
                // LoadData is async void and catches its own errors, so a failing request shows
                // its own message rather than this one.
                LoadData();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("HOSPITAL0017：出现错误：" + ex.Message, IconType.Error);
            }
            finally
            {
                //隐藏
                WaitMessage = null;
            }
        }
        //异步
        private async void LoadData()
        {
            try
            {
                // Sends the hospital code, both range bounds and the keywords as named filters.
                // Null bounds or keywords are passed through as they are.
                var result = await ThirdIdrsEmrPatientInfoApi.ListHisIdrsPatientByPage(new System.Collections.Generic.Dictionary<string, object>() {
                    { "hospitalCode",RenneZa.His.Common.His.his.HospitalCode},
                    { "begin",Begin},
                    { "end",End},
                    { "keywords",Keywords},
                }, 9999, 1);
                // Replaces the whole list with the returned page rather than appending to it.
                DataList = result.DataList;
            }
            catch (Exception ex) {
                ShowErrorMsg("自动查询数据出错：" + ex.Message, IconType.Error);
            }
        }
        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // A missing selection records an error against SelectedDataItem and returns before the
            // base checks run.
            if(SelectedDataItem == null)
            {
                AddError("SelectedDataItem", "请选择一个无历次有效数据！");
                return false;
            }

            return base.Validate();
        }
        #endregion

        #region 属性
        /// <summary>
        /// 列表数据
        /// </summary>
        public List<dynamic> DataList
        {
            // List<dynamic> and List<object> are the same runtime type, so this cast matches the
            // type that is stored.
            get { return (List<object>)GetValue("DataList"); }
            set { SetValue(value, "DataList"); }
        }

        /// <summary>
        /// 选中行数据
        /// </summary>
        public dynamic SelectedDataItem
        {
            get { return GetValue("SelectedDataItem"); }
            set { SetValue(value, "SelectedDataItem"); }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keywords
        {
            get { return GetString("Keywords"); }
            set { SetValue(value, "Keywords"); }
        }

        public ICommand SearchCommand { get; set; }
        /// <summary>
        /// 结果起始时间
        /// </summary>
        public DateTime? Begin
        {
            // Nullable, so a cleared date picker stores null instead of a default date.
            get { return (DateTime?)GetValue("Begin"); }
            set { SetValue(value, "Begin"); }
        }
        /// <summary>
        /// 结果结束时间
        /// </summary>
        public DateTime? End
        {
            get { return (DateTime?)GetValue("End"); }
            set { SetValue(value, "End"); }
        }
        #endregion
    }
}
