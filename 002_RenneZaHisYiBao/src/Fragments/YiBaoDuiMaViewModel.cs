/*
 * Backs a screen that pairs hospital charge items with entries of a medical-insurance catalogue.
 * One paged grid lists hospital items and another lists catalogue entries, and commands create or
 * revoke the pairing between the selected row of each. InitDatas must run first: it fills the
 * lookup dictionaries, loads the insurance sub-types from the service and binds the commands, and
 * only at its end sets DataInitSuccFlag, which both loaders check before doing anything. Hospital
 * rows are ExpandoObjects read through dynamic members such as ybDmStatus, hisCode and
 * hisMatchedCode, while catalogue rows are typed YbTordaVioetail objects. DuiMaType chooses
 * between two sets of endpoints in every request, and HospitalYiBao is sent with every query,
 * match and revoke.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.YiBao.Fragments
{
    #region 医保对码主页
    /// <summary>
    /// 医保对码主页 视图模型
    /// </summary>
    public class YiBaoDuiMaViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 标记数据初始化成功
        /// </summary>
        bool DataInitSuccFlag = false;
        /// <summary>
        /// 对码工号
        /// </summary>
        string matchedAuthor = null;

        #region // 属性
        /// <summary>
        /// 获取 或者设置 医业数据
        /// </summary>
        public Dictionary<object, object> HospitalYiBaoDatas
        {
            // Keyed by each insurance sub-type's YlType, with its SubName as the text. The chosen
            // key is stored in HospitalYiBao.
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 本节点医保(发送到云医保方)
        /// </summary>
        public string HospitalYiBao
        {
            // LoadYiBaoDatas requires this value and warns and stops when it is empty. It is also
            // passed as hospitalYiBao to the hospital query and to the match and revoke requests.
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 对码方式 字典
        /// </summary>
        public Dictionary<object, object> DuiMaTypeDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 对码方式(基础对码/临床对码/医院对码维护)
        /// </summary>
        public string DuiMaType
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                // The parameter is read on every assignment. For example, with SYS_PA_100202 set
                // to "1", choosing mode "2" shows the city-level fields and choosing "1" or "3"
                // hides them.
                IsShowCityLevel = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100202, "0", false)) && "2".Equals(value);
            }
        }
        /// <summary>
        /// 获取 或者设置 是否是诊疗项目
        /// </summary>
        public bool IsZhenLiao
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 获取 或者设置 云医保状态
        /// </summary>
        public Dictionary<object, object> YbStatusDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 遵循四大字典匹配时的 状态
        /// </summary>
        public Dictionary<object, object> StatusDatas
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 查询状态
        /// </summary>
        public string YbDmStatus
        {
            // Sent as the ybDmStatus filter of the hospital query. StatusDatas maps the codes it
            // takes, with the empty key labelled as all.
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 医院数据对码情况
        /// </summary>
        public int StateIndex
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 表格数据
        /// </summary>
        public ObservableCollection<object> HopitalDataSource
        {
            get { return (ObservableCollection<object>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取或设置选中的行
        /// </summary>
        public dynamic HospitalDataRow
        {
            // The selected hospital row, an ExpandoObject taken from HopitalDataSource.
            // DataSearchCheck, MatchYiBaoData and DeleteYiBaoMatch read and write its members
            // dynamically, so a member the row lacks fails only at run time.
            get { return GetValue(); }
            set { SetValue(value, nameof(HospitalDataRow)); }
        }
        /// <summary>
        /// 获取 或者设置 医保数据列表
        /// </summary>
        public List<YbTordaVioetail> YbDataSource
        {
            get { return (List<YbTordaVioetail>)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取或设置选中的行
        /// </summary>
        public YbTordaVioetail YbDataItem
        {
            // Set to the first entry after each catalogue load, so a match can be made without
            // picking a row when the first result is the right one.
            get { return (YbTordaVioetail)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 获取 或者设置 机构代码
        /// </summary>
        public string HisCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 名称
        /// </summary>
        public string HisName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 本位码
        /// </summary>
        public string HisAccCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 企业名称
        /// </summary>
        public string HisCompanyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 获取 或者设置 目录编码
        /// </summary>
        public string YbCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 目录名称
        /// </summary>
        public string YbName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医保本位码
        /// </summary>
        public string YbAccCode
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医保企业名称
        /// </summary>
        public string YbCompanyName
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医保规格
        /// </summary>
        public string YbSpecs
        {
            get { return GetString(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 是否显示地市级字段
        /// </summary>
        public bool IsShowCityLevel
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医院端数据搜索 命令
        /// </summary>
        public ICommand CommandLoadHospitalData
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医保端数据搜索 命令
        /// </summary>
        public ICommand CommandLoadYiBao
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 医保匹配搜索 命令
        /// </summary>
        public ICommand CommandSearchYbData
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 匹配医保 命令
        /// </summary>
        public ICommand CommandMatchYbData
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 删除匹配医保医院关系 命令
        /// </summary>
        public ICommand CommandDeleteYbMatch
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }
        /// <summary>
        /// 获取 或者设置 复制表格内容 命令
        /// </summary>
        public ICommand CommandCopyCellValue
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Setting the page size reloads the catalogue from page 0, since the setter calls
        /// LoadYiBaoDatas with no page index.
        /// </summary>
        public int YbPageSize
        {
            get { return GetInt(); }
            set { SetInt(value); LoadYiBaoDatas(); }
        }
        /// <summary>
        /// The catalogue page last requested; LoadYiBaoDatas sets it from its argument before
        /// sending the query.
        /// </summary>
        public int YbPageIndex
        {
            get { return GetInt(); }
            set { SetInt(value); }
        }
        public int YbPageTotal
        {
            get { return GetInt(); }
            set { SetInt(value); }
        }
        public int YbPageStart
        {
            get { return GetInt(); }
            set { SetInt(value); }
        }
        #endregion
        /// <summary>
        /// 初始化界面数据
        /// </summary>
        internal async void InitDatas()
        {
            try
            {
                // Shown only when system parameter SYS_PA_100202 is "1" and DuiMaType is "2"; it is
                // computed again whenever DuiMaType is set.
                IsShowCityLevel = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100202, "0", false)) && "2".Equals(DuiMaType);

                // DataInitSuccFlag is still false at this point, so the reload started by this
                // setter returns without any request.
                YbPageSize = 20;
                Loading?.Show();
                #region ** 基础内容 **
                DuiMaTypeDatas = new Dictionary<object, object>
                {
                    { "1","基础项目对码"} ,
                    { "2","临床项目对码"} ,
                    { "3","医院项目维护"} };
                StatusDatas = new Dictionary<object, object>
                {
                    { "","所有" } ,
                    { "4","未匹配" } ,
                    { "1","已匹配但未审核" } ,
                    { "2","已匹配并审核" } };
                YbStatusDatas = new Dictionary<object, object>
                {
                    { "0","失效" } ,
                    { "1","正常" } ,
                    { "2","未对码" } ,
                    { "3","医疗器械" } ,
                    { "4","未匹配" } };
                #endregion

                // Any failure here, including a duplicate YlType that makes ToDictionary throw,
                // jumps to the catch block. The flag then stays false and neither grid will load.
                var hospitalType = await YbDictSubApi.HospitalYbSub(RenneZa.His.Common.His.his.HospitalCode);
                HospitalYiBaoDatas = hospitalType.ToDictionary(k => (object)k.YlType, v => (object)v.SubName);

                #region // 命令list
                CommandLoadYiBao = new ActionCommand(LoadYiBaoDatas);
                CommandSearchYbData = new ActionCommand(QueryYbDataByMatchData);
                CommandMatchYbData = new ActionCommand(MatchYiBaoData);
                // Assigns the current value back so the DuiMaType setter runs again, recomputing
                // IsShowCityLevel and passing the value through SetValue.
                CommandLoadHospitalData = new ActionCommand(p => DuiMaType = DuiMaType);
                CommandDeleteYbMatch = new ActionCommand(DeleteYiBaoMatch);
                CommandCopyCellValue = new ActionCommand(CopyCellValue);
                await Task.Delay(10);
                #endregion
                // A parameter value of "1" becomes "2". Any other value, such as the default "0",
                // is kept as read and becomes the status written into a row after a successful
                // match.
                matchedAuthor = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100115, "0", false);
                if ("1".Equals(matchedAuthor))
                {
                    matchedAuthor = "2";
                }
                // Mode "1" is the starting selection. It is set after the commands exist, and the
                // flag is set only after it.
                DuiMaType = "1";
                DataInitSuccFlag = true;
            }
            catch (Exception ex)
            {
                // Shows the error and leaves DataInitSuccFlag false, which keeps both loaders
                // inactive.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        /// <param name="parameter"></param>
        public override void OnCommandRefresh(object parameter)
        {
            // The refresh parameter is used as the hospital page index.
            LoadHospitalYbDatas(parameter);
        }
        /// <summary>
        /// 查询本院数据
        /// </summary>
        async void LoadHospitalYbDatas(object pageIndex)
        {
            try
            {
                if (!DataInitSuccFlag)
                {
                    return;
                }
                Loading?.Show();
                string apiPath = HospitalDataApi.HospitalYbApi;
                // Mode "2" queries the basic endpoint and sets IsZhenLiao to true. Modes "1" and
                // "3" use the default endpoint.
                if ("2".Equals(DuiMaType))
                {
                    apiPath = HospitalDataApi.HospitalYbBasicApi;
                    IsZhenLiao = true;
                }

                // Only a boxed int is taken as the page. Null or a value of any other type falls
                // back to page 0.
                PageIndex = pageIndex as int? ?? 0;
                var resp = await ServiceRequestV2.Get(apiPath)
                   .Arg(PageParam.pageSize, PageSize.ToString())
                   .Arg(PageParam.PageIndex, PageIndex.ToString())
                   .Arg("hisCode", HisCode)
                   .Arg("hisName", HisName)
                   .Arg("hisAccCode", HisAccCode)
                   .Arg("hisCompanyName", HisCompanyName)
                   .Arg("ybDmStatus", YbDmStatus)
                   .Arg("hospitalYiBao", HospitalYiBao)
                   .Arg("dmType", DuiMaType)
                   .RequestAsync();
                // The total count comes from totalRecord and the rows from data. A new collection
                // replaces the old one rather than the old one being refilled.
                PageTotal = resp.TotalRecord("totalRecord");
                var tableData = resp.PageList<ExpandoObject>("data");
                HopitalDataSource = new ObservableCollection<object>(tableData);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// 查询医保数据
        /// </summary>
        internal async void LoadYiBaoDatas(object pageIndex = null)
        {
            // Before initialization this returns silently, unlike the two checks below, which warn
            // the user.
            if (DataInitSuccFlag)
            {

                if (string.IsNullOrEmpty(HospitalYiBao))
                {
                    Messager?.Warning("请选择对应医保");
                    return;
                }
                if (string.IsNullOrEmpty(DuiMaType))
                {
                    Messager?.Warning("请选择对码方式");
                    return;
                }
                try
                {
                    Loading?.Show();
                    // Uses the same page rule as the hospital query: anything other than a boxed
                    // int means page 0.
                    YbPageIndex = pageIndex as int? ?? 0;
                    var resp = await ServiceRequestV2.Get("yb://yb/QueryYbTordaVioetail")
                        .Arg(PageParam.PageIndex, YbPageIndex.ToString())
                        .Arg(PageParam.pageSize, YbPageSize.ToString())
                        .Arg("hospitalYiBao", HospitalYiBao)
                        .Arg("dmType", DuiMaType)
                        .Arg("ybCode", YbCode)
                        .Arg("ybName", YbName)
                        .Arg("ybAccCode", YbAccCode)
                        .Arg("ybCompanyName", YbCompanyName)
                        .Arg("ybSpecs", YbSpecs)
                        .RequestAsync();
                    YbPageTotal = resp.TotalRecord("totalRecord");
                    var dataList = resp.PageList<YbTordaVioetail>("data");
                    YbDataSource = dataList;
                    // The condition is false for both a null and an empty list, so YbDataItem
                    // keeps its previous value in those cases.
                    if (dataList?.Count > 0)
                    {
                        YbDataItem = dataList[0];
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
        }

        /// <summary>
        /// 点击 查询医保数据按钮
        /// </summary>
        internal bool DataSearchCheck()
        {
            // Prefills the catalogue search filters from the selected hospital row. It returns
            // false only when no row is selected.
            dynamic no = HospitalDataRow;
            if (no == null)
            {
                return false;
            }
            // YbCode is cleared first so that an unmatched row is searched by its text fields.
            YbCode = "";
            // For an unmatched row ("4"), a row with hisName "X" and hisMatchedStore "123" is
            // searched by YbAccCode "123" alone, with the name cleared. With an empty store value
            // it is searched by name "X".
            if ("4".Equals(no.ybDmStatus))
            {
                YbName = no.hisName;
                YbAccCode = no.hisMatchedStore;
                if (!string.IsNullOrWhiteSpace(YbAccCode))
                {
                    YbName = "";
                }
                // In mode "2" the company and specs are not copied, so they keep whatever they
                // held before.
                if (!"2".Equals(DuiMaType))
                {
                    YbCompanyName = no.hisMatchedCompany;
                    YbSpecs = no.hisMatchedSpecs;
                }
                // This placeholder text is cleared so it is not sent as a company filter.
                if ("无参照医保数据".Equals(YbCompanyName))
                {
                    YbCompanyName = "";
                }
            }
            else
            {
                // For a row in any other status, the search is narrowed to the code it is already
                // matched to, and all text filters are cleared.
                YbCode = no.hisMatchedCode;
                YbName = "";
                YbAccCode = "";
                YbCompanyName = "";
                YbSpecs = "";
            }
            return true;
        }
        /// <summary>
        /// 通过匹配搜索医保对应数据
        /// </summary>
        /// <param name="obj"></param>
        internal void QueryYbDataByMatchData(object obj)
        {
            if (DataSearchCheck())
            {
                LoadYiBaoDatas();
            }
        }

        /// <summary>
        /// 匹配YB-1
        /// </summary>
        /// <param name="obj"></param>
        internal async void MatchYiBaoData(object obj)
        {
            // The checks run in order: a selected hospital row, then a selected catalogue entry.
            // Status "1" is refused, status "2" asks for an extra confirmation, and a final
            // confirmation names both items.
            dynamic no = HospitalDataRow;
            var yBTordaVioetail = YbDataItem;
            if (no == null)
            {
                Messager?.Warning("对象参数为空");
                return;
            }
            if (yBTordaVioetail == null)
            {
                Messager?.Warning("请选择医保目录之后再进行该操作");
                return;
            }
            if ("1".Equals(no.ybDmStatus))
            {
                Messager?.Warning("当前状态不允许重新匹配");
                return;
            }
            if ("2".Equals(no.ybDmStatus) && !WdWinUtils.WinConfirm("是否继续匹配？"))
            {
                return;
            }
            if (!WdWinUtils.WinConfirm(string.Format("是否要把医院项目【{0}({1})】和医保项目【{2}({3})】进行匹配？", new object[] { no.hisName, no.hisCode, yBTordaVioetail.ItemName, yBTordaVioetail.ItemCode })))
            {
                return;
            }
            // The request takes a list, here holding a single ExpandoObject with hisCode, ybCode
            // and hospitalYiBao.
            List<object> detailList = new List<object>();
            dynamic matchData = new ExpandoObject();
            detailList.Add(matchData);
            matchData.hisCode = (string)no.hisCode;
            matchData.ybCode = yBTordaVioetail.ItemCode;
            matchData.hospitalYiBao = HospitalYiBao;

            // Mode "2" posts to the basic matching endpoint; the other modes use the default one.
            string api = HospitalDataApi.HospitalDuiMaApi;
            if ("2".Equals(DuiMaType))
            {
                api = HospitalDataApi.BasicHospitalDuiMaApi;
            }

            try
            {
                await ServiceRequestV2.Post(api).Json()
                    .Add("dmType", DuiMaType, false)
                    .Add("matchedAuthor", matchedAuthor, false)
                    .Add("dataList", detailList, false)
                    .RequestAsync();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
                // On failure the row is left untouched.
                return;
            }

            // After the post succeeds, the selected row object is updated in place instead of the
            // hospital page being reloaded. It takes the catalogue entry's code, name, price
            // limit, charge type, and national and provincial codes.
            no.hisMatchedCode = yBTordaVioetail.ItemCode;
            no.hisMatchedName = yBTordaVioetail.ItemName;
            no.price = yBTordaVioetail.PriceLmt;
            no.chargeType = yBTordaVioetail.ChargeType;
            no.countryDm = yBTordaVioetail.CountryYbCode;
            no.countryName = yBTordaVioetail.CountryYbName;
            no.provinceDm = yBTordaVioetail.ProvinceYbCode;
            no.provinceName = yBTordaVioetail.ProvinceYbName;
            // For example, with SYS_PA_100115 set to "1", the row now holds status "2".
            no.ybDmStatus = matchedAuthor;
            Messager?.Success("匹配成功");
        }
        /// <summary>
        /// 删除医保和本地药品的对码关系
        /// </summary>
        /// <param name="obj"></param>
        internal async void DeleteYiBaoMatch(object obj)
        {
            dynamic no = HospitalDataRow;
            if (no == null)
            {
                Messager?.Warning("对象参数为空");
                return;
            }
            // Statuses "4", "1" and "2" are all rejected, so only rows in some other status reach
            // the revoke request.
            if ("4".Equals(no.ybDmStatus))
            {
                Messager?.Warning("当前项目未匹配，无需删除");
                return;
            }
            if ("1".Equals(no.ybDmStatus))
            {
                Messager?.Warning("当前状态不允许删除匹配");
                return;
            }
            if ("2".Equals(no.ybDmStatus))
            {
                Messager?.Warning("当前状态不允许删除匹配");
                return;
            }
            if (!WdWinUtils.WinConfirm(string.Format("是否要把 医院项目【{0}({1})】和医保项目【{2}({3})】之间的匹配删除？", new object[] { no.hisName, no.hisCode, no.hisMatchedName, no.hisMatchedCode })))
            {
                return;
            }

            try
            {
                //请求数据接口
                string url = "/front2-api-hospital/revoke/hospital";
                // Mode "2" uses the base revoke path, matching the endpoint choice in
                // MatchYiBaoData. The pair sent is the row's hisCode with its hisMatchedCode.
                if ("2".Equals(DuiMaType))
                {
                    url = "/front2-api-hospital/revoke/hospital/base";
                }
                await ServiceRequestV2.Post(url)
                    .Add("hisCode", (string)no.hisCode, false)
                    .Add("ybCode", (string)no.hisMatchedCode, false)
                    .Add("hospitalYiBao", HospitalYiBao, false)
                    .RequestAsync();

                // After the request succeeds, the row is removed from the current page's
                // collection rather than the page being reloaded.
                Messager?.Success("匹配删除成功");
                //更改本地对码信息
                HopitalDataSource.Remove(no);
            }
            catch (Exception ex)
            {
                // On failure the row stays in the grid.
                WdWinUtils.Alert(Messager, ex.Message, IconType.Warning);
            }
        }
        /// <summary>
        /// 复制对码行
        /// </summary>
        /// <param name="parameter"></param>
        internal void CopyCellValue(object parameter)
        {
            // Only a valid DataGridCellInfo is handled; any other parameter is ignored.
            if (!(parameter is DataGridCellInfo cellInfo) || !cellInfo.IsValid)
                return;
            // Only cells whose displayed content is a TextBlock are copied. Content of any other
            // type gives null, and nothing reaches the clipboard.
            var textBlock = cellInfo.Column.GetCellContent(cellInfo.Item) as TextBlock;
            var cellValue = textBlock?.Text;
            if (cellValue != null) Clipboard.SetText(cellValue);
        }
    }
    #endregion
}
