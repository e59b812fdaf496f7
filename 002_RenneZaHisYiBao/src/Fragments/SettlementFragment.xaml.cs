/*
 * Builds a modal that configures its view model and fills a data grid. The constructor links the
 * model to the fragment before calling Init. PostParams sets QingSuanEnabled from the query
 * parameters. ShowPatient rebuilds the grid's columns from the result's ShowFields map.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.Controls;
using RenneZa.Common;
using RenneZa.Api.V2;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoSettlementViewModel : ModalViewModel
    {
    }

    public partial class SettlementFragment : FragmentModal
    {
        public SettlementFragment()
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.Init();
        }

        public void PostParams(object type)
        {
            NameValueCollection param = type as NameValueCollection;
            if (param == null)
                param = new NameValueCollection();
            // A null parameter or a missing qingSuanType key gives true; only the exact value
            // "qingSuanZhuYuan" gives false.
            Model.QingSuanEnabled = param["qingSuanType"] == null || !"qingSuanZhuYuan".Equals(param["qingSuanType"].ToString());
        }

        public void ShowPatient(YBZhuYuanPatientQueryResult data, int tabIndex)
        {
            // Only tab 0 rebuilds the columns; other indexes leave the grid unchanged.
            if (tabIndex == 0)
            {
                DataGridTextColumn headerCell = new DataGridTextColumn() { Header = "结算记录", Binding = new Binding("SettRecord") };
                DataGrid grid = dgSettInfo;
                // Clearing first means repeated calls replace the columns instead of adding more.
                grid.Columns.Clear();
                grid.Columns.Add(headerCell);
                // Each key is used as the binding path and each value as the column header.
                foreach (KeyValuePair<string, string> pair in data.ShowFields)
                {
                    grid.Columns.Add(new DataGridTextColumn() { Header = pair.Value, Binding = new Binding(pair.Key) });
                }
            }
        }
    }
}
