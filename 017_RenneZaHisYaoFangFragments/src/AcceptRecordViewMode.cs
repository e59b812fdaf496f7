/*
 * A view model for a pharmacy acceptance-record screen. It keeps its filter state (pharmacy,
 * in-transit type, accepted flags, search key, date range) and its lookup maps in the base class's
 * keyed value store, filling the maps from the local HIS cache. InitDatas must finish first,
 * because it sets YaoFangCode, and both LoadAcceptRecords and AcceptRecordInit return early while
 * that is empty. A refresh goes through OnCommandRefresh to LoadAcceptRecords, which replaces
 * AcceptRecordDatas with one page from the service. AcceptRecordInit asks the server to build
 * records and reloads from page 0 if any were made, and AcceptRecordEdit posts a result for given
 * rows and then writes it onto those same row objects.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// 接收记录
    /// </summary>
    public class AcceptRecordViewMode : ListViewModel<Dictionary<object, object>>
    {
        /// <summary>
        /// 药房列表
        /// </summary>
        public Dictionary<object, object> YaoFangDatas
        {
            get { return (Dictionary<object, object>)GetValue(nameof(YaoFangDatas)); }
            set { SetValue(value, nameof(YaoFangDatas)); }
        }

        /// <summary>
        /// 药房编码
        /// </summary>
        public string YaoFangCode
        {
            get { return GetString(nameof(YaoFangCode)); }
            set { SetValue(value, nameof(YaoFangCode)); }
        }

        /// <summary>
        /// 在途列表
        /// </summary>
        public Dictionary<object, object> InWayMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(InWayMap)); }
            set { SetValue(value, nameof(InWayMap)); }
        }

        /// <summary>
        /// 在途类型
        /// </summary>
        public string InWayType
        {
            get { return GetString(nameof(InWayType)); }
            set { SetValue(value, nameof(InWayType)); }
        }

        /// <summary>
        /// 是否全部
        /// </summary>
        public bool IsAll
        {
            // When nothing is stored the cast gives null, and the ?? turns that into true, so
            // "all" counts as selected by default.
            get { return (bool?)GetValue(nameof(IsAll)) ?? true; }
            set { SetValue(value, nameof(IsAll)); }
        }

        /// <summary>
        /// 是否接收
        /// </summary>
        public bool IsAccepted
        {
            get { return GetBool(nameof(IsAccepted)); }
            set { SetValue(value, nameof(IsAccepted)); }
        }

        /// <summary>
        /// 是否未接收
        /// </summary>
        public bool IsNotAccepted
        {
            get { return GetBool(nameof(IsNotAccepted)); }
            set { SetValue(value, nameof(IsNotAccepted)); }
        }

        /// <summary>
        /// 搜编码/名称
        /// </summary>
        public string SearchKey
        {
            get { return GetString(nameof(SearchKey)); }
            set { SetValue(value, nameof(SearchKey)); }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginDate
        {
            // GetDateTime gets the key along with DateTime.Now.AddDays(-7), and EndDate gets
            // DateTime.Now, which gives a seven-day span when both take those values.
            get { return GetDateTime(DateTime.Now.AddDays(-7), nameof(BeginDate)); }
            set { SetValue(value, nameof(BeginDate)); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndDate
        {
            get { return GetDateTime(DateTime.Now, nameof(EndDate)); }
            set { SetValue(value, nameof(EndDate)); }
        }

        /// <summary>
        /// 接收记录列表
        /// </summary>
        public List<dynamic> AcceptRecordDatas
        {
            // The getter casts to List<object>. List<dynamic> is the same runtime type, so the
            // list built in LoadAcceptRecords reads back without error.
            get { return (List<object>)GetValue(nameof(AcceptRecordDatas)); }
            set { SetValue(value, nameof(AcceptRecordDatas)); }
        }

        /// <summary>
        /// 接收记录
        /// </summary>
        public dynamic AcceptRecordItem
        {
            get { return GetValue(nameof(AcceptRecordItem)); }
            set { SetValue(value, nameof(AcceptRecordItem)); }
        }

        /// <summary>
        /// 剂型库
        /// </summary>
        public Dictionary<object, object> JiXingMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(JiXingMap)); }
            set { SetValue(value, nameof(JiXingMap)); }
        }

        /// <summary>
        /// 单位库
        /// </summary>
        public Dictionary<object, object> UnitMap
        {
            get { return (Dictionary<object, object>)GetValue(nameof(UnitMap)); }
            set { SetValue(value, nameof(UnitMap)); }
        }

        /// <summary>
        /// 明细记录
        /// </summary>
        public System.Windows.Input.ICommand CommandEdit
        {
            get { return (System.Windows.Input.ICommand)GetValue(nameof(CommandEdit)); }
            set { SetValue(value, nameof(CommandEdit)); }
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        public System.Windows.Input.ICommand CommandExportExcel
        {
            get { return (System.Windows.Input.ICommand)GetValue(nameof(CommandExportExcel)); }
            set { SetValue(value, nameof(CommandExportExcel)); }
        }

        /// <summary>
        /// 药房，在途字典初始化
        /// </summary>
        internal async void InitDatas()
        {
            // PageSize is set before any await, and each later query sends it.
            PageSize = 30;

            // Every failure in this block is swallowed by the empty catch. Maps set before the
            // failure stay, later ones stay unset, and if it fails before YaoFangCode is set,
            // queries do nothing.
            try
            {
                //等待缓存载入成功
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);

                var DAY_药房Datas = HisLocalCacheUtil.YaoFangDatas(false, false);
                // A missing or empty pharmacy list throws here, and the catch below silently
                // discards it.
                if(DAY_药房Datas == null || DAY_药房Datas.Count == 0)
                {
                    throw new Exception($"未查询到药品库信息");
                }

                // * 药房
                YaoFangDatas = DAY_药房Datas.ToDictionary<dynamic, object, object>(k => k.value.ToString(), v => v.name);

                // The first cached pharmacy becomes the default selection.
                YaoFangCode = ((dynamic)DAY_药房Datas[0]).value.ToString();

                // Two IO-way values are dropped from the in-transit choices before the default
                // entry is added.
                var InWays = HisLocalCacheUtil.LoadGroupData(HisLocalCacheUtil.NOTE_IO_WAY).Where<dynamic>(e => !"等待发药".Equals(e.value) && !"UNKNOWN_IO_WAY".Equals(e.value)).ToList();
                dynamic defConItem = new System.Dynamic.ExpandoObject();
                defConItem.value = "";
                defConItem.name = "全部";
                // The "全部" entry with an empty value goes in at index 0, so it becomes the first
                // map entry, and choosing it sends an empty DAY_在途类型.
                InWays.Insert(0, defConItem);
                // * 在途方式
                InWayMap = InWays.ToDictionary<dynamic, object, object>(k => k.value, v => v.name);
                // * 剂型库
                var JiXingDatas = HisLocalCacheUtil.LoadGroupData("1");
                JiXingMap = JiXingDatas.ToDictionary<dynamic, object, object>(k => k.value, v => v.name);

                // * 单位库
                var UnitDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit, null);
                // Unit keys are turned into strings, like the pharmacy keys.
                UnitMap = UnitDatas.ToDictionary<dynamic, object, object>(k => k.value.ToString(), v => v.name);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 执行刷新
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // The base refresh runs first, and then the refresh parameter is passed on as the page
            // index.
            base.OnCommandRefresh(parameter);

            //查询接收记录
            LoadAcceptRecords(parameter);
        }

        /// <summary>
        /// 接收记录查询
        /// </summary>
        /// <param name="pageIndex"></param>
        private async void LoadAcceptRecords(dynamic pageIndex)
        {
            try
            {
                // With no pharmacy chosen, nothing is requested and the current list stays as it
                // is.
                if (string.IsNullOrEmpty(YaoFangCode))
                {
                    return;
                }

                //通知载入中
                if (null != Loading)
                {
                    Loading.Show();
                }

                // Anything that is not a boxed int, such as the null from AcceptRecordInit, gives
                // page 0.
                PageIndex = pageIndex as int? ?? 0;

                var response = await ServiceRequestV2.Post("Drug.SelectDrugAcceptRecord")
                    .Add(SysConstant.HOSPITAL_CODE, RenneZa.His.Common.His.his.HospitalCode)
                    .Add("DAY_Begin", BeginDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("DAY_End", EndDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("DAY_药房", YaoFangCode)
                    .Add("DAY_在途类型", InWayType)
                    .Add("BIT_IsOk", IsAccepted ? "1" : (IsNotAccepted ? "0" : ""))
                    .Add("DAY_SearchKey", SearchKey)
                    .Add("PageSize", PageSize)
                    .Add("PageIndex", PageIndex)
                    .RequestAsync("");

                // PageTotal and the row list come from the same response.
                PageTotal = response.One<int>("PageTotal", true);
                var listWrap = response.List<System.Dynamic.ExpandoObject>("List", true);

                var list = new List<object>();
                foreach(dynamic wrap in listWrap)
                {
                    // Each row gets IsSelected = false, so selection is cleared on every reload.
                    wrap.IsSelected = false;

                    list.Add(wrap);
                }

                // The whole list is replaced rather than appended to, so only the requested page
                // is held.
                AcceptRecordDatas = list;
            }
            catch (Exception e)
            {
                // Request or parsing errors appear as a warning message, and the finally still
                // hides the loading indicator.
                Messager?.Warning(e.Message);
            }
            finally
            {
                //隐藏加载中
                if (null != Loading)
                {
                    Loading.Hide();
                }
            }
        }

        /// <summary>
        /// 接收记录初始化
        /// </summary>
        /// <param name="obj"></param>
        internal async void AcceptRecordInit(dynamic obj)
        {
            try
            {
                if (string.IsNullOrEmpty(YaoFangCode))
                {
                    return;
                }

                // The user confirms before any loading indicator or request. Cancelling returns at
                // once, and the finally still runs.
                if (!WdWinUtils.WinConfirm("确定要初始化接收记录吗？", "药房"))
                {
                    return;
                }

                //通知载入中
                if (null != Loading)
                {
                    Loading.Show();
                }

                // This sends the same hospital, date, pharmacy and in-transit filters as the
                // query, but not the accepted flags or search key. The created count is read from
                // FormResult.
                var count = await ServiceRequestV2.Post("Drug.FindDrugWaybill")
                    .Add(SysConstant.HOSPITAL_CODE, RenneZa.His.Common.His.his.HospitalCode)
                    .Add("DAY_Begin", BeginDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("DAY_End", EndDate.ToString(DateTimeUtil.DateFormatShort))
                    .Add("DAY_药房", YaoFangCode)
                    .Add("DAY_在途类型", InWayType)
                    .RequestOne<int>("FormResult");

                WdWinUtils.Alert(string.Format("已初始化{0}条接收记录", count), "药房");

                // The list is reloaded from page 0 only when at least one record was created.
                if (count > 0)
                {
                    LoadAcceptRecords(null);
                }
            }
            catch (System.Exception e)
            {
                Messager?.Warning(e.Message);
            }
            finally
            {
                //隐藏加载中
                if (null != Loading)
                {
                    Loading.Hide();
                }
            }
        }

        /// <summary>
        /// 清算（接收）
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="result"></param>
        internal async Task AcceptRecordEdit(List<object> datas, string result, DateTime date)
        {
            //获取IdList
            var idList = new List<string>(); //清算的id列表
            // Each row's value is added to a List<string> through dynamic binding, so a non-string
            // value throws at runtime before any request is sent.
            foreach (dynamic data in datas)
            {
                idList.Add(data.value);
            }

            // The ids, the result text and the short-format date make up the JSON body.
            var parm = new Dictionary<object, object>()
            {
                { "idList", idList },
                { "FormResult", result },
                { "DAY_Date", date.ToString(DateTimeUtil.DateFormatShort) }
            };

            // There is no catch in this method, so service errors go to whoever awaits the
            // returned Task, and the rows are then left unchanged.
            var count =  await ServiceRequestV2.Post("Note.UpdateDrugAccountListResult")
            .Json()
            .AddDataValues(parm, false, false)
            .RequestOne<int>("FormResult");

            // Only after the server call succeeds are the given row objects updated in place, with
            // the same short date string that was sent. No reload is made.
            foreach (dynamic data in datas)
            {
                data.FormResult = result;
                data.DAY_Date = date.ToString(DateTimeUtil.DateFormatShort);
            }

            // The count shown is the server's figure and may differ from datas.Count.
            WdWinUtils.Alert(string.Format("已完成接收{0}条记录", count), "药房");
        }
    }
}
