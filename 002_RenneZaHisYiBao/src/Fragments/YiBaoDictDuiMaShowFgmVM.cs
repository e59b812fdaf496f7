/*
 * Loads three reference lists for a code-matching view and shows a filtered copy of one of them:
 * diagnoses, surgical operations, and chronic or special outpatient conditions. InitData builds
 * the three type rows and pages the surgery list from a service. It then fetches the chronic list,
 * keyed on a derived hospital code, and takes diagnoses from the local HIS cache. Only after that
 * does it select the diagnosis type. Setting SelTypeRow or SearchKey reruns FilterDatas, which
 * picks the list matching the selected row's Type and rebuilds DiagnosisDatas, so the private
 * lists must be filled before a type is selected for any rows to appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Fragments
{
    public class YiBaoDictDuiMaShowFgmVM : ListViewModel<ExpandoObject>
    {


        // 疾病诊断数据
        private List<object> IllnessDatas;
        // 手术操作数据
        private List<object> SurgeryDatas;
        // 慢特病数据
        private List<object> ChronicDiseDatas;


        /// <summary>
        /// 类型字典
        /// </summary>
        public Dictionary<object, object> DiagTypeDict { get => (Dictionary<object, object>)GetValue("DiagTypeDict"); set => SetValue(value, "DiagTypeDict"); }


        /// <summary>
        /// 类型列表
        /// </summary>
        public List<object> TypeList { get => (List<object>)GetValue("TypeList"); set => SetValue(value, "TypeList"); }

        /// <summary>
        /// 搜索框关键字
        /// </summary>
        public string SearchKey
        {
            get => GetString();
            set
            {
                // The value is stored before FilterDatas runs, because FilterDatas reads SearchKey
                // back to get the key.
                SetValue(value);
                FilterDatas();
            }
        }


        /// <summary>
        /// 值列表
        /// </summary>
        public ObservableCollection<object> DiagnosisDatas { get => (ObservableCollection<object>)GetValue("DiagnosisDatas"); set => SetValue(value); }

        /// <summary>
        /// 上方选中的类型
        /// </summary>
        public dynamic SelTypeRow
        {
            get { return GetValue(); }
            set
            {
                // The value is stored first because FilterDatas and SetHeader read SelTypeRow back
                // to choose the list and footer text.
                SetValue(value, nameof(SelTypeRow));
                FilterDatas();
            }
        }


        /// <summary>
        /// 国家对码表头
        /// </summary>
        public string GjCodeHeader { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 医保对码表头
        /// </summary>
        public string GjNameHeader { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 代码头对应表头
        /// </summary>
        public string CodeHeader { get => GetString(); set => SetValue(value); }


        /// <summary>
        /// 名称头对应表头
        /// </summary>
        public string NameHeader { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 类型对应表头
        /// </summary>
        public string TypeHeader { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// 脚部信息
        /// </summary>
        public string FootFromat { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// Runs as fire-and-forget, so the outer catch keeps any exception from escaping the async
        /// void method, and the finally hides the loading indicator whatever happens.
        /// </summary>
        internal async void InitData()
        {
            try
            {
                Loading?.Show("初始化数据。。。");

                // Each type row carries Name for display, Code, and Type, which SetHeader and
                // FilterDatas compare against "1", "2" and "3".
                var typeDatas = new List<object>();
                dynamic diagType1 = new ExpandoObject();
                diagType1.Name = "疾病诊断";
                diagType1.Code = "Illness";
                diagType1.Type = "1";
                typeDatas.Add(diagType1);

                dynamic diagType2 = new ExpandoObject();
                diagType2.Name = "手术操作";
                diagType2.Code = "Surgery";
                diagType2.Type = "2";
                typeDatas.Add(diagType2);

                dynamic diagType3 = new ExpandoObject();
                diagType3.Name = "门慢特";
                diagType3.Code = "ChronicDise";
                diagType3.Type = "3";
                typeDatas.Add(diagType3);

                TypeList = typeDatas;

                // Each source is loaded in its own try, so a failure in one only posts a warning
                // and the other lists still load.
                try
                {
                    var pageSize = 2000;
                    var pageTotal = 0;
                    var req = new ReqV2
                    {
                        Method = ReqV2.METHOD_GET
                    };
                    // Page 0 is fetched here to learn the total count, and the same request object
                    // is reused for later pages by overwriting its page argument.
                    req.Api("DogIllness/Page").Arg("page", 0).Arg("pageSize", pageSize);
                    var pageR = await req.ListPageDynamics();
                    pageTotal = pageR.Total;
                    SurgeryDatas = pageR.DataList;
                    Messager?.Info($"总共需要获取：{pageTotal}");

                    // SurgeryNextDatas contains no await and blocks on each page, so it runs to
                    // its end on the pool thread and this await returns only after all pages are
                    // appended.
                    await Task.Run(() => SurgeryNextDatas(pageSize, req, pageTotal));
                }
                catch (Exception e)
                {
                    Messager?.Warning("手术操作获取失败：" + e.Message);
                }


                try
                {
                    // 获取门慢特数据数据
                    var hosCode = Common.His.his.ParentHosCode;
                    // Derives a six-character code. A code of up to four characters is
                    // right-padded with '0', e.g. "12" becomes "120000". A longer code keeps its
                    // first four characters, e.g. "12345678" becomes "123400". A null code throws
                    // and ends in the warning below.
                    if (hosCode.Length <= 4)
                    {
                        hosCode = hosCode.PadRight(6, '0');
                    }
                    else
                    {
                        hosCode = hosCode.Substring(0, 4).PadRight(6, '0');
                    }
                    var req = ServiceRequestV2.Get("GetDrugLargessPreferentialList").Arg("Plat_JKID", hosCode);
                    ChronicDiseDatas = await req.RequestList();
                }
                catch (Exception e)
                {
                    Messager?.Warning("门慢特获取失败：" + e.Message);
                }


                // 等待数据缓存更新完成
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                // Diagnoses come from the local cache rather than a request, so the wait above
                // must finish before this read.
                IllnessDatas = HisLocalCacheUtil.FindIllnessDatas();

                // Assigning the property triggers FilterDatas, so the diagnosis list is shown only
                // once all sources have been loaded.
                SelTypeRow = diagType1;
            }
            catch (Exception)
            {
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 分页获取剩余的手术操作数据，每页最多尝试3次
        /// </summary>
        private async void SurgeryNextDatas(int pageSize, ReqV2 req, int pageTotal)
        {
            // Ceiling division for the page count. For example, a pageTotal of 4500 with a
            // pageSize of 2000 gives 2, plus 1 for the remainder, so 3 pages. The loop starts at 1
            // because page 0 came from InitData, so only pages 1 and 2 are fetched here.
            var needPage = pageTotal / pageSize;
            needPage += pageTotal % pageSize > 0 ? 1 : 0;

            for (var i = 1; i < needPage; i++)
            {
                // Makes up to three attempts per page, and break stops after the first success.
                // After three failures that page's rows are absent from SurgeryDatas.
                for (var j = 0; j < 3; j++)
                {
                    try
                    {
                        req.Arg("page", i);
                        var r0 = req.RequestList().GetAwaiter().GetResult();
                        SurgeryDatas.AddRange(r0);
                        break;
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// 根据类型设置脚部信息
        /// </summary>
        private void SetHeader()
        {
            // Any Type other than "2" or "3", including a null SelTypeRow, falls through to the
            // diagnosis text.
            if (SelTypeRow?.Type == "2")
            {
                FootFromat = "手术操作数据，请双击要保存的数据";
            }
            else if (SelTypeRow?.Type == "3")
            {
                FootFromat = "门慢特数据，请双击要保存的数据";
            }
            else
            {
                FootFromat = "疾病诊断数据，请双击要保存的数据";
            }
        }

        /// <summary>
        /// 筛选数据
        /// </summary>
        private void FilterDatas()
        {
            Loading?.Show();
            try
            {
                SetHeader();
                // Resetting to an empty collection first means every early return below leaves the
                // view empty rather than still showing the previous type's rows.
                DiagnosisDatas = new ObservableCollection<object>();

                // A null, empty or whitespace key matches every row in the predicates below.
                var key = SearchKey?.Trim();
                if (SelTypeRow == null)
                {
                    return;
                }

                if (SelTypeRow?.Type == "1")
                {
                    if ((IllnessDatas?.Count ?? 0) == 0)
                    {
                        return;
                    }
                    DiagnosisDatas = new ObservableCollection<object>(IllnessDatas.FindAll(item => string.IsNullOrWhiteSpace(key) || FindContainsKey(item, key)));
                }
                else if (SelTypeRow?.Type == "2")
                {
                    if ((SurgeryDatas?.Count ?? 0) == 0)
                    {
                        return;
                    }
                    // Surgery rows can also match on Type1Name, through the filterType flag.
                    DiagnosisDatas = new ObservableCollection<object>(SurgeryDatas.FindAll(item => string.IsNullOrWhiteSpace(key) || FindContainsKey(item, key, true)));
                }
                else
                {
                    if ((ChronicDiseDatas?.Count ?? 0) == 0)
                    {
                        return;
                    }
                    // The chronic list is shown whole, and the search key is not applied to it.
                    DiagnosisDatas = new ObservableCollection<object>(ChronicDiseDatas);
                }
            }
            finally
            {
                // Runs on each early return too, so the indicator shown at the start of this
                // method is hidden again.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 查询包含值
        /// </summary>
        /// <param name="item"></param>
        /// <param name="key"></param>
        /// <param name="filterType"></param>
        /// <returns></returns>
        private bool FindContainsKey(object item, string key, Boolean filterType = false)
        {
            // Returns true when the key is a substring of any listed field. string.Contains
            // compares ordinally and is case-sensitive. Type1Name is checked only when filterType
            // is true.
            if (DataUtil.GetItemValue(item, "Code").Contains(key)
                || DataUtil.GetItemValue(item, "Name").Contains(key)
                || DataUtil.GetItemValue(item, "Py").Contains(key)
                || DataUtil.GetItemValue(item, "MccodeName").Contains(key)
                || DataUtil.GetItemValue(item, "OprnShortname").Contains(key)
                || filterType && DataUtil.GetItemValue(item, "Type1Name").Contains(key)
            )
            {
                return true;
            }
            return false;
        }

        public YiBaoDictDuiMaShowFgmVM()
        {
        }
    }
}
