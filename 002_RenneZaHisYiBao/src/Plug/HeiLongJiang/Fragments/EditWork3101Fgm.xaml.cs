/*
 * Code-behind for a modal dialog whose layout is defined in XAML. It adds no logic of its own and
 * only exposes named elements of that layout as read-only properties, so other code can reach the
 * tabs and one scroll viewer directly.
 */
using System.Windows.Media.Effects;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    using System.Windows;
    using System.Windows.Controls;
    using RenneZa.Common;
    using RenneZa.Common.Fragments;
    using RenneZa.His.Models;

    /// <summary>
    /// EditWork3101Fgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditWork3101Fgm : DialogFragmentModal
    {
        /// <summary>
        /// 初始化一个可供XmlSerializer使用的类。
        /// </summary>
        public EditWork3101Fgm()
        {
            // Loads the XAML and assigns the named fields returned by the properties below; before
            // this runs they would be null.
            InitializeComponent();
        }

        /// <summary>
        /// 基本信息
        /// </summary>
        public TabItem DataItem
        {
            get
            {
                // Hands out the element itself, not a copy, so anything a caller changes on it
                // shows in the open dialog.
                return data;
            }
        }

        /// <summary>
        /// 患者信息
        /// </summary>
        public TabItem PatientDtos
        {
            get
            {
                return patient_dtos;
            }
        }

        /// <summary>
        /// 药品信息
        /// </summary>
        public ScrollViewer FsiEncounterDtos
        {
            get
            {
                // Unlike its neighbours this returns a ScrollViewer rather than a TabItem, so
                // callers get the scrolling container and not a tab.
                return fsi_encounter_dtos;
            }
        }

        /// <summary>
        /// 诊断信息
        /// </summary>
        public TabItem FsiDiagnoseDtos
        {
            get
            {
                return fsi_diagnose_dtos;
            }
        }

        /// <summary>
        /// 医嘱目录表
        /// </summary>
        public TabItem FsiOrderDtos
        {
            get
            {
                return fsi_order_dtos;
            }
        }

        /// <summary>
        /// 手术目录表
        /// </summary>
        public TabItem FsiOperationDtos
        {
            get
            {
                return fsi_operation_dtos;
            }
        }

        /// <summary>
        /// 结果判断明细表
        /// </summary>
        public TabItem Result
        {
            get
            {
                return result;
            }
        }

        /// <summary>
        /// 结果判断说明
        /// </summary>
        public TabItem Judge_result_detail_dtos
        {
            get
            {
                return judge_result_detail_dtos;
            }
        }
    }
}
