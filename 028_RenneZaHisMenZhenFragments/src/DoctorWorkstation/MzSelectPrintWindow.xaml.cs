/*
 * Hosts six print tabs (ChuFangDan, ZhiLiaoDan, FuYaoDan, JianYanDan, JianChaDan, BelvoVanDan) in
 * one window, with Model holding the shared state. The list-taking constructor hands the orders
 * and flow code to Model.InitData, and loading the fragment then triggers
 * Model.LoadDataFromService. LoadPrintData and Print choose a tab control by its MzTyPrintTabIndex
 * value. Closing the window forwards the close to every tab before the base handler runs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.MenZhen.ViewModel;

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    /// <summary>
    /// 门诊通用打印窗口
    /// </summary>
    public partial class MzSelectPrintWindow : FragmentList
    {

        /// <summary>
        /// InitializeComponent runs first, then Model gets this window as its owner and a fixed
        /// title.
        /// </summary>
        public MzSelectPrintWindow()
        {
            InitializeComponent();
            Model.Window = this;
            Model.Title = "门诊打印";

        }

        /// <summary>
        /// Chaining to this() means the components exist and Model.Window is set before InitData
        /// receives the orders and flow code.
        /// </summary>
        public MzSelectPrintWindow(List<MzYzRecViewModel> yzLst, string flowCode) : this()
        {
            Model.InitData(yzLst, flowCode);
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // The service load runs only after the base load handling has finished.
            Model.LoadDataFromService();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, so errors are caught here and shown
        /// with Messager.Error. An index that matches no case does nothing. Only the YzCf tab is
        /// awaited, and it takes just the flow code.
        /// </summary>
        internal async void LoadPrintData(int tabIndex, List<MzYzRecViewModel> yzLst, string flowCode)
        {
            try
            {
                switch (tabIndex)
                {
                    case (int)MzTyPrintTabIndex.YzCf:
                        await ChuFangDan.LoadData(flowCode);
                        break;

                    case (int)MzTyPrintTabIndex.YzZl:
                        ZhiLiaoDan.LoadData(yzLst, flowCode);
                        break;

                    case (int)MzTyPrintTabIndex.YzFy:
                        FuYaoDan.LoadData(yzLst, flowCode);
                        break;

                    case (int)MzTyPrintTabIndex.YzJy:
                        JianYanDan.LoadData(yzLst, flowCode);
                        break;

                    case (int)MzTyPrintTabIndex.YzJc:
                        JianChaDan.LoadData(yzLst, flowCode);
                        break;

                    case (int)MzTyPrintTabIndex.YzHj:
                        BelvoVanDan.LoadData(yzLst, flowCode);
                        break;
                }
            }
            catch (Exception exception)
            {
                Messager.Error(exception.Message);
            }
        }

        /// <summary>
        /// The report parameter is built from Model's jzRec, caseRec and diagRecordList before the
        /// switch. ChuFangDan and ZhiLiaoDan never receive it. The isFk flag reaches only
        /// ZhiLiaoDan, and any error is shown through WdWinUtils.Alert.
        /// </summary>
        internal async void Print(int tabIndex, bool isPrintAll, bool isPreview, bool isFk = false)
        {
            try
            {
                var jzRec = Model.jzRec;
                var caseRec = Model.caseRec;
                var diagRecordList = Model.diagRecordList;

                var param = MzReportUtil.GetMzTyReportParam(jzRec, caseRec, diagRecordList);
                switch (tabIndex)
                {
                    case (int)MzTyPrintTabIndex.YzCf:
                        await ChuFangDan.Print(isPrintAll, isPreview);
                        break;

                    case (int)MzTyPrintTabIndex.YzZl:
                        ZhiLiaoDan.Print(isPrintAll, isPreview, isFk);
                        break;

                    case (int)MzTyPrintTabIndex.YzFy:
                        await FuYaoDan.Print(param, isPrintAll, isPreview);
                        break;

                    case (int)MzTyPrintTabIndex.YzJy:
                        await JianYanDan.Print(param, isPrintAll, isPreview);
                        break;

                    case (int)MzTyPrintTabIndex.YzJc:
                        await JianChaDan.Print(param, isPrintAll, isPreview);
                        break;

                    case (int)MzTyPrintTabIndex.YzHj:
                        await BelvoVanDan.Print(param, isPrintAll, isPreview);
                        break;
                }
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        /// <summary>
        /// Adds nothing beyond the base command setup.
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
        }

        /// <summary>
        /// 关闭通知页面时保存相关设置信息
        /// </summary>
        public override void OnClosing(CancelEventArgs e)
        {
            // Each tab receives null instead of e, so no tab can cancel the close; the base
            // handler runs after all six.
            ChuFangDan.OnClosing(null);
            ZhiLiaoDan.OnClosing(null);
            FuYaoDan.OnClosing(null);
            JianYanDan.OnClosing(null);
            JianChaDan.OnClosing(null);
            BelvoVanDan.OnClosing(null);
            base.OnClosing(e);
        }
    }
}
