/*
 * Sets up a WPF query screen for dispensed and returned drug records, then exports whichever
 * result set matches the selected query mode. When the fragment loads, InitData fills the shared
 * Model with a default date range, lookup dictionaries taken from local caches, and the option
 * lists for the filter controls. It then wires the query and export commands. OnExportExcel reads
 * the QueryTypeA–E flags on the same Model to pick which collection to write to Excel.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Util;

namespace RenneZa.His.YaoFang.Fragments
{
    /// <summary>
    /// FaTuiYaoChaXunFragment.xaml 的交互逻辑
    /// </summary>
    public partial class FaTuiYaoChaXunFragment : FragmentList
    {
        /// <summary>
        /// Copied into each instance's Model.ModuleId by the constructor.
        /// </summary>
        public static int MODULE_ID = 306000;
        public FaTuiYaoChaXunFragment()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the Model is already in place before the fragment
            // is loaded.
            Model.ModuleId = MODULE_ID;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            // The base handling runs first; InitData then fills the Model, so cached lookups are
            // read each time the fragment loads.
            base.OnFragmentLoaded(sender, e);
            InitData();
        }

        async void InitData()
        {
            try
            {
                // Loading is null-checked, so a Model without a loading indicator still
                // initialises.
                Model.Loading?.Show();

                // This sets a seven-day window ending now; opened at 10:00, BeginDate is 10:00
                // seven days earlier. EndDate reads the clock separately, so it is a moment later.
                Model.BeginDate = DateTime.Now.AddDays(-7);
                Model.EndDate = DateTime.Now;
                Model.HisCode = RenneZa.His.Common.His.his.HospitalCode;
                // This makes prescription-level querying the default mode, which is also the first
                // branch checked by OnExportExcel.
                Model.QueryTypeA = true;

                // Enumerable.ToDictionary throws on a duplicate or null key. Any such exception
                // here or below jumps to the catch, leaving the remaining lookups and both
                // commands unset.
                Model.SexDict = HisLocalCacheUtil.LoadBaseDict("Xingbie").ToDictionary<CachedBaseDict, object, object>(t=>t.Id,t=>t.Name);
                Model.YaoPinUnit = CommDataCache.ProjectUnit?.ToDictionary(t => t.id.ToString(), t => t.name);
                Model.DeptDatas = LocalCachedQuery<CachedDepartment>.New().Query()?.ToDictionary<CachedDepartment, dynamic, dynamic>(t => t.Id.ToString(), t => t.Name);

                Model.OperatorDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User, null, "");
                // Maps each account to its display name; a repeated account throws and ends
                // initialisation.
                Model.Operator = Model.OperatorDatas?.ToDictionary(a => a.account, a => a.name);

                Model.OpenDoctor = LocalCachedQuery<CachedDoctor>.New().Query()?.ToDictionary<CachedDoctor, object, object>(a => a.Id, a => a.Name);

                // The same insurance data is loaded twice: PatientType keys it by the raw id,
                // while PatientTypes keys it by NumberUtil.ToInt of the id. This lets lookups
                // succeed with either key type.
                Model.PatientType = HisLocalCacheUtil.HospitalYiBaoDatas()?.ToDictionary<dynamic, object, object>(k => k.id, v => v.name);
                Model.YaoFang = HisLocalCacheUtil.YaoKuMap();

                Model.PatientTypes = HisLocalCacheUtil.HospitalYiBaoDatas()?.ToDictionary<dynamic, object, object>(k => NumberUtil.ToInt(k.id), v => v.name);

                // Builds the same string-keyed unit map as YaoPinUnit, held under a second
                // property.
                Model.ValuationUnit = CommDataCache.ProjectUnit?.ToDictionary(a => a.id.ToString(), a => a.name);


                var yaopinType = HisLocalCacheUtil.LoadGroupData("CHUFANGLEIXING");
                Model.YaoPinTypeDatas = yaopinType;
                // Unlike the jixing map below, this call has no null-conditional, so a null group
                // result throws into the catch.
                Model.YaoPinType = yaopinType.ToDictionary(k => k.id.ToString(), v => v.name);


                var jiXing = HisLocalCacheUtil.LoadGroupData("jixing");
                Model.JiXingDatas = jiXing;
                Model.YaoPinJiXing = jiXing?.ToDictionary(k => k.id.ToString(), v => v.name);



                // Each option is a dictionary with "Value" and "Name" keys. The same Value codes
                // appear in several lists, so a code only has meaning within its own list.
                Model.QueryType = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "按处方查询" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "按剂型汇总" } },
                    new Dictionary<string, object>{ { "Value", "CHUFANGLEIXING" }, { "Name", "按药品类型汇总" } },
                    new Dictionary<string, object>{ { "Value", "D" }, { "Name", "按药品汇总" } },
                    new Dictionary<string, object>{ { "Value", "E" }, { "Name", "按处方汇总" } },
                };

                Model.JiYaoType = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "" }, { "Name", "全部" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "西药" } },
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "中药" } },
                };

                Model.YaoPinState = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "" }, { "Name", "全部" } },
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "未退处方" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "已退处方" } },
                    new Dictionary<string, object>{ { "Value", "CHUFANGLEIXING" }, { "Name", "已退非全数处方" } },
                    new Dictionary<string, object>{ { "Value", "D" }, { "Name", "已退全数处方" } },
                };

                Model.DateType = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "日期" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "退药日期" } },
                };

                Model.BusinessType = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "全部" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "收费" } },
                    new Dictionary<string, object>{ { "Value", "CHUFANGLEIXING" }, { "Name", "挂号" } },
                };

                Model.JieSuanType = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>{ { "Value", "" }, { "Name", "全部" } },
                    new Dictionary<string, object>{ { "Value", "A" }, { "Name", "已结算" } },
                    new Dictionary<string, object>{ { "Value", "jixing" }, { "Name", "未结算" } },
                };

                // Model.OnCommandQuery performs the query; the second argument is passed to
                // ActionCommand as given.
                Model.CommandQuery = new ActionCommand(Model.OnCommandQuery, 500);
                Model.CommandExportPatient = new ActionCommand(this.OnExportExcel);

            }
            catch (Exception ex)
            {
                // Shows the failure on the Model instead of rethrowing, so the screen stays open
                // with whatever was set before the error.
                Model.Message = "加载异常：" + ex.Message;
                Model.MessageLevel = IconType.Error;
            }

            // Placed after the try/catch, so the loading indicator is hidden on both success and
            // failure.
            Model.Loading?.Hide();
            Model.QueryTypeFocus = true;

        }

        //导出
        public void OnExportExcel(object obj)
        {
            // The flags are tested in A–E order and only the first true one exports. If none is
            // set, nothing is written.
            if (Model.QueryTypeA)
            {
                //按处方
                ExcelExport.ExportExcel(this, DetailDatas, "处方明细");
            }
            else if (Model.QueryTypeB)
            {
                //按类型汇总 剂型、类型、药品
                ExcelExport.ExportExcel(this, JiaGeCollectData, "价格统计");
            }
            else if (Model.QueryTypeC)
            {
                // The C mode exports GuiGeCollectDatas under the given sheet name.
                ExcelExport.ExportExcel(this, GuiGeCollectDatas, "药品类型");
            }
            else if (Model.QueryTypeD)
            {
                ExcelExport.ExportExcel(this, NameCollectDatas, "药品统计");
            }
            else if (Model.QueryTypeE)
            {
                ExcelExport.ExportExcel(this, ChuFangHaoCollectDatas, "按处方统计");
            }
        }

        protected override bool OnFocusMoveOutside()
        {
            // Sends focus back to the query-type control whenever focus tries to leave the
            // fragment, and returns true to the FragmentList base.
            Model.QueryTypeFocus = true;
            return true;
        }
    }
}
