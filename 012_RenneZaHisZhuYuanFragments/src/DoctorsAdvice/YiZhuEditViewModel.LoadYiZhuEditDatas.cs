using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Api;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 医嘱编辑视图模型
    /// </summary>
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 关闭医嘱页面
        /// </summary>
        void CloseFragment()
        {
            Fragment.ParentFragment.Close();
        }

#if false // another version's start (HisProviderV2 through InitYzAndFareDatas, QueryClause); the page starts with .22's init, which has the same parameters
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="patientInfo">病人信息</param>
        /// <param name="isAdd">true：在某操作前下医嘱，false:修改操作下的医嘱（执行医嘱、取消医嘱、停止等）</param>
        /// <param name="stationType">1：药房；2：药库</param>
        public async Task InitData(ZhuYuanRegisterInfo patientInfo, bool isAdd, int stationType)
        {
            await InitYzAndFareDatas(patientInfo.PatientId);

            QueryClause = 1;
            // Not awaited, so InitData returns before the edit rows are set and IsBusy is cleared.
            LoadYiZhuEditDatas(true);
        }
#endif

        /// <summary>
        /// 医嘱数据源（医嘱+记费）
        /// </summary>
        internal List<PatientYiZhuRec> YiZhuDatas
        {
            get
            {
                return efe;
            }

            set
            {
                efe = value;
            }
        }

        /// <summary>
        /// 初始化医嘱和记费数据
        /// </summary>
        /// <param name="patientCode"></param>
        /// <returns></returns>
        async Task InitYzAndFareDatas(string patientCode)
        {
            var result = await ZhuYuanUtils.LoadPatientYiZhuRecs(Loading, patientCode, 1, true);

            YiZhuDatas = result;

            YiZhuDatasProcess();
        }

#if false // another version's edit-area load (QueryClause, YzStatusCode, IsRegist, SYSTEM_VIEW, MessageBoxEx, HDictionaryCache, themes); the copy built is .23's YiZhuEditInit
        /// <summary>
        /// 加载编辑区医嘱数据
        /// </summary>
        /// <param name="isRefresh"></param>
        async void LoadYiZhuEditDatas(bool isRefresh = false)
        {
            if (YiZhuDatas == null)
                return;

            #region 查询
            this.BusyText = Strings.GetString("loading");
            this.IsBusy = true;

            // Where is lazy, so this task only builds the query. The filter actually runs later,
            // on the calling thread, each time yzRows is enumerated: once in Any and again when
            // the collection is built.
            var result = await Task.Run(() =>
            {
                //获取符合条件的数据
                if (QueryClause == 1)
                {
                    //已执行后不能修改
                    return YiZhuDatas.Where(t => t.YzStatusCode != "3" && t.YzStatusCode != "4" && t.YzStatusCode != "5" && t.IsRegist && !t.IsValid);
                }
                else
                {
                    return YiZhuDatas.Where(t => t.YzDocName == SYSTEM_VIEW.UserAccount && t.IsRegist && !t.IsValid);
                }
            });

            //【非空判断】
            IEnumerable<PatientYiZhuRec> yzRows = result;
            if (yzRows == null)
            {
                MessageBoxEx.Show(Strings.GetString("loadingFailed"), Strings.GetString("error"), Controls.MessageBoxButton.OK, Controls.MessageBoxImage.Warning);
                IsBusy = false;
                return;
            }
            ObservableCollection<PatientYiZhuRec> _source = null;
            // Themes are read once and then reused from the shared cache under "THEMES".
            if (!HDictionaryCache.Instance.ContainsKey("THEMES"))
                HDictionaryCache.Instance.Add("THEMES", RenneZa.His.Common.InnderHelper.ReadTheme());
            if (HDictionaryCache.Instance["THEMES"] is List<RenneZa.His.Models.View.ThemeManagerInfo> thate)
            {
                foreach (var item in YiZhuDatas)
                {
                    //主题颜色设置
                    if (thate.Any(t => t.SubipNum == item.YzTypeCode))
                        item.ThemeName = thate.SingleOrDefault(t => t.SubipNum == item.YzTypeCode).ThemePath;
                }
            }

            if (!yzRows.Any())
            {
                //清空新增的数据
                _source = new ObservableCollection<PatientYiZhuRec>();
            }
            else
            {
                _source = new ObservableCollection<PatientYiZhuRec>(yzRows);
            }
            // An empty result gives an empty collection rather than null, so the edit list is
            // cleared.
            this.YiZhuEditDatas = _source;

            IsBusy = false;
            #endregion
        }
#endif

        /// <summary>
        /// 医嘱数据处理
        /// </summary>
        void YiZhuDatasProcess()
        {
            // Works on the rows currently in YiZhuEditDatas, not on YiZhuDatas. A null collection
            // is treated as empty.
            foreach (var yiZhuRow in YiZhuEditDatas??new ObservableCollection<PatientYiZhuRec>())
            {
                yiZhuRow.IsRowEdit = false;
                yiZhuRow.IsExecuteDeptEdit = false;
                yiZhuRow.SetDisenableColumn();

                string typeName = RowTypeName(yiZhuRow);

                if (this.YiZhuType == 1)
                {
                    typeName = "耗材_" + typeName;
                }
                else
                {
                    typeName = "药品_" + typeName;
                }

                var recvDept = HisLocalCacheUtil.HospitalDeptsByYzType(typeName);
                yiZhuRow.RecvDeptDict = recvDept;

                // Stays 0 for rows outside the branch, so any of their charges with the same
                // ItemCode and a nonzero Quantity turns the total red.
                decimal quan = 0;

                //新增的药品数量做处理
                if (typeName.Contains("口服药品") || typeName.Contains("注射药品") || typeName.Contains("输液药品") || typeName.Contains("医技") || typeName.Contains("一次性用药") || typeName.Contains("药品"))
                {
                    var packDesc = OpenYiZhuDatas.FirstOrDefault(a => a.Value("ITEM_CODE") == yiZhuRow.ItemCode);

                    yiZhuRow.PackageSetting = PackageSetting(packDesc);

                    // TotalNum must have a value, because reading Value on an empty nullable
                    // throws.
                    var totalInfo = TotalBigInfo(yiZhuRow.ItemCode, yiZhuRow.TotalNum.Value, yiZhuRow.SingleNum);
                    yiZhuRow.SellTotalInfo = totalInfo["SellTotalInfo"].ToString();

                    quan = Convert.ToDecimal(totalInfo["PrintQuantity"]);
                }

                //记费
                foreach (var fareReg in yiZhuRow.YzFareDatas ?? new ObservableCollection<ZyYzCostRecExt>())
                {
                    // Every charge row shares the order's receiving-department dictionary.
                    fareReg.RecvDeptMap = recvDept;
                    fareReg.IsFareQuantEdit = false;
                    fareReg.IsPriceEdit = false;
                    fareReg.IsFareRowEdit = false;
                    // Each charge needs a non-null ItemCode for this comparison.
                    if (fareReg.ItemCode.Equals(yiZhuRow.ItemCode) && fareReg.Quantity != quan)
                    {
                        // Only ever set to Red here. A row flagged earlier is never reset by this
                        // loop.
                        yiZhuRow.SellTotalColor = "Red";
                    }
                }
            }
        }

        private string PackageSetting(dynamic rowData)
        {
            // An item with no match in OpenYiZhuDatas gets empty package text.
            if (rowData == null)
                return "";

            string result = "";
            string packageDesc = rowData.PACKAGE_DESC;
            string selfUnit = rowData.SELF_UNIT;

            // PACKAGE_DESC must be non-null whenever a row is found.
            if (!packageDesc.Equals(selfUnit))
            {
                result = string.Format("{0}={1}{2}", rowData.PACKAGE_DESC, packageDesc, selfUnit);
            }

            if (!string.IsNullOrEmpty(rowData.PACK_UNIT?.ToString()))
            {
                string packUnitName = JiLiangUtilDatas[rowData.PACK_UNIT];
                if (!packUnitName.Equals(packageDesc))
                {
                    // The comma is added only when package text already exists.
                    bool isResultEmpty = string.IsNullOrWhiteSpace(result);
                    result += string.Format(@"{0}{1}={2}{3}{1}", isResultEmpty ? "" : ",", rowData.PACK_QTY, packUnitName, packageDesc, isResultEmpty ? "" : ";");
                }
            }

            return result;
        }

        /// <summary>
        /// 加载记费信息
        /// </summary>
        void LoadFareDatas()
        {
            // Deleting is disabled again every time charges are reloaded.
            IsDelFareData = false;
            var yzRow = YiZhuEditRow;
            if (yzRow == null)
            {
                IsNewFareData = false;
                this.FareInfoDatas = null;
                return;
            }

            try
            {
                this.FareInfoDatas = yzRow.YzFareDatas;
                // Selects the first charge, or null when there are none.
                this.FareInfoRow = FareInfoDatas?.Count>0?FareInfoDatas[0]:null;

                // Charges cannot be added to orders without a type code, to IsZt orders, or to 医技
                // orders.
                if (string.IsNullOrEmpty(yzRow.YzTypeCode) || yzRow.IsZt || string.Equals("医技", RowTypeName(yzRow)))
                {
                    this.IsNewFareData = false;
                    return;
                }
                this.IsNewFareData = true;
            }
            catch
            {
                // Any failure clears the charges but leaves IsNewFareData at its previous value.
                this.FareInfoDatas = null;
                this.FareInfoRow = null;
            }
        }
    }
}
