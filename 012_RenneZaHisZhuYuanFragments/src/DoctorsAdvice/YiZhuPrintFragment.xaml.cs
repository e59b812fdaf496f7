/*
 * Builds a modal dialog for printing long-term and temporary orders: the static entry point
 * creates it, passes in the caller's patient info, then initializes the model, after the
 * constructor has bound each report control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models;
using RenneZa.His.Common.Helper;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// 长期医嘱 临时医嘱 打印
    /// </summary>
    public partial class YiZhuPrintFragment : DialogFragmentModal
    {
        /// <summary>
        /// 模块ID
        /// </summary>
        public static int MODULE_ID = 805000;

        public YiZhuPrintFragment()
        {
            // Must run first so the named report controls exist before they are configured.
            InitializeComponent();
            Model.ModuleId = MODULE_ID;//埋点所需  请在构造函数中设置此值避免获取不到
            // Long-term display pages hold 29 rows, temporary ones 21.
            ChangQiDisplayReport.RowsPerPage = 29;
            LinShiDisplayReport.RowsPerPage = 21;
            Model.ChangQiDisplayReport.Binding(ChangQiDisplayReport);
            // Only the three print reports chain PrinterToViewer.
            Model.ChangQiPrintReport.Binding(ChangQiPrintReport).PrinterToViewer();
            Model.ChangQiByStopPrintReport.Binding(ChangQiByStopPrintReport).PrinterToViewer();
            Model.LinShiDisplayReport.Binding(LinShiDisplayReport);
            Model.LinShiPrintReport.Binding(LinShiPrintReport).PrinterToViewer();
        }

        #region 入驻窗口对外方法

        /// <summary>
        /// 获取输出院医嘱打印视图 参数：0：PROPERTY_PATIENTINFO
        /// </summary>
        public static DependencyObject OnGetHisZhuYuanYiZhuPrintView(object[] Params)
        {
            // Params[0] must be a Dictionary<string, Object>; another type makes the cast throw.
            var Doca = new YiZhuPrintFragment
            {
                Model =
                {
                    PatientInfo = (Dictionary<string, Object>) Params[0]//根据调用入驻的参数0 传入病人信息 
                }
            };
            // Called after PatientInfo is set.
            Doca.Model.Init();
            return Doca;
        }

        #endregion 入驻窗口对外方法
    }
}
