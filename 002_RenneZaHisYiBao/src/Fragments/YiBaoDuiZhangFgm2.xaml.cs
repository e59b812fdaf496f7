/*
 * Drives a WPF medical-insurance reconciliation screen through a view model and its fragment.
 * Setting YBType loads the matching insurance service and hands it this view model for
 * reconciliation setup. The overrides take field maps and patient lists and push them into the
 * fragment's three grids and its panel host. The fragment constructor links itself as Fragment
 * before calling Init, so the grids are reachable by the time the overrides run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Controls;
using RenneZa.Emr.Models;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgm2VM : YBDuiZhangVMBase
    {
        public Dictionary<object, object> YBTypeMap
        {
            get { return (Dictionary<object, object>)GetValue("YBTypeMap"); }
            set { SetValue(value, "YBTypeMap"); }
        }

        public string YBType
        {
            get { return GetString("YBType"); }
            set
            {
                SetValue(value, "YBType");
                if (!string.IsNullOrEmpty(value))
                {
                    // The value must be an integer string: parsing happens here, before
                    // InitYiBao's try block, so only errors raised while loading the service reach
                    // ShowErrorMsg. An empty value stores the type without loading anything.
                    InitYiBao(int.Parse(value));
                }
            }
        }

        private void InitYiBao(int ybid)
        {
            try
            {
                YBService.NewStatic(ybid).InitDuiZhang(this);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化医保模块出错:" + ex.Message, IconType.Error);
            }
        }

        private YiBaoDuiZhangFgm2 _fragment;

        public YiBaoDuiZhangFgm2 Fragment
        {
            get { return _fragment; }
            set { _fragment = value; }
        }


        private List<object> _ybResultPatients;

        public List<object> YBResultPatients
        {
            get { return _ybResultPatients; }
            set { _ybResultPatients = value; }
        }


        /// <summary>
        /// When YBResultDetail changes, the stored list is passed back through SetYBResultPatients
        /// so the grid's flag defaults and refund filter are applied again.
        /// </summary>
        private void OnPropertyChangedEx(object sender, PropertyChangedEventArgs e)
        {
            if ("YBResultDetail".Equals(e.PropertyName))
            {
                SetYBResultPatients(YBResultPatients);
            }
        }

        /// <summary>
        /// Columns are rebuilt from scratch, so a null or empty map leaves the grid with no
        /// columns. Each key is the binding path and each value is the header; for example, an
        /// entry "name" to "姓名" gives a text column titled 姓名 bound to name.
        /// </summary>
        private void BuildDataGridField(DataGrid dg, Dictionary<string, string> map)
        {
            dg.Columns.Clear();
            if (map == null || map.Count == 0)
            {
                return;
            }

            foreach (var v in map)
            {
                dg.Columns.Add(new DataGridTextColumn
                {
                    Header = v.Value, Binding = new System.Windows.Data.Binding(v.Key)
                });
            }
        }

        public override void SetPatientFieldMap(Dictionary<string, string> map)
        {
            BuildDataGridField(Fragment.dgPatients, map);
        }

        public override void SetYBResultPatientFieldMap(Dictionary<string, string> map)
        {
            BuildDataGridField(Fragment.dgYBPatients, map);
        }

        public override void SetHisResultPatientFieldMap(Dictionary<string, string> map)
        {
            BuildDataGridField(Fragment.dgHisPatients, map);
        }

        public override void SetDuiZhangPanel(Fragment dzPanel)
        {
            // Clearing first keeps exactly one reconciliation panel in the host.
            Fragment.gDuiZhangPanel.Children.Clear();
            Fragment.gDuiZhangPanel.Children.Add(dzPanel);
        }

        public override void SetPatients(List<object> patients)
        {
            Patients = patients;
            Fragment.dgPatients.ItemsSource = patients;
        }

        public override void SetYBResultPatients(List<object> patients)
        {
            if (patients != null)
            {
                // Each row must be castable to IDictionary<string, object>, such as an
                // ExpandoObject, or the cast throws. Rows without sFlag are marked 正常 so the
                // filter below can read the flag.
                foreach (dynamic patient in patients)
                {
                    IDictionary<string, object> dictionary = (IDictionary<string, object>)patient;
                    if (!dictionary.ContainsKey("sFlag"))
                    {
                        dictionary["sFlag"] = "正常";
                    }
                }
            }

            YBResultPatients = patients;
            // YBResultPatients keeps the full list, while the grid shows only rows flagged 正常
            // unless ShowYBRefundPatient is set. A null list leaves the grid with no source.
            Fragment.dgYBPatients.ItemsSource =
                !ShowYBRefundPatient ? patients?.FindAll(p => ((dynamic)p).sFlag == "正常") : patients;
        }

        public override void SetHisResultPatients(List<object> patients)
        {
            Fragment.dgHisPatients.ItemsSource = patients;
        }

        public override YBContext NewYbContext()
        {
            return YBPanelVM.NewContext(null);
        }
    }

    public partial class YiBaoDuiZhangFgm2 : FragmentModal
    {
        /// <summary>
        /// Static, so every instance created afterwards takes the same module id; it has to be
        /// assigned before construction.
        /// </summary>
        public static int MODULE_ID;

        public YiBaoDuiZhangFgm2()
        {
            InitializeComponent();
            // Fragment is assigned before Init, so anything Init triggers can reach the grids.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
