/*
 * Edits the given row's unit in a modal fragment: the row and unit list from the constructor go
 * into the model when the fragment loads, Enter walks focus through the fields and then sets
 * submit focus, and submit rescales the row's count, price and amount before notifying the caller
 * and closing the parent.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments {
    /// <summary>
    /// AddYaoPinFragmentNew.xaml 的交互逻辑
    /// </summary>
    public partial class AddYaoPinFragmentNew : FragmentModal {

        public Action FragmentSubmitAction;

        private object yaoPinRow;

        private List<object> unit;

        /// <summary>
        /// 单据的模块ID
        /// </summary>
        public static new int MODULE_ID = 101601;
        public AddYaoPinFragmentNew(object yaoPinRow, List<object> unit) {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            this.yaoPinRow = yaoPinRow;
            this.unit = unit;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e) {
            base.OnFragmentLoaded(sender, e);
            // The dynamic cast lets the row's runtime type decide which InitDatas overload is
            // called.
            Model.InitDatas((dynamic)yaoPinRow, unit);
        }

        protected override void OnCommandMoveFocus(object obj) {
            if (obj is KeyEventArgs e) {
                if (e.Key == Key.Return && !e.Handled) {
                    // Enter on a list item returns without marking the key handled.
                    if (e.OriginalSource is ListBoxItem) { return; }
                    e.Handled = true;
                    FocusUtil.MoveFocusToNext(this, () => { return OnFocusMoveOutside(); });
                }
            }
        }

        protected override bool OnFocusMoveOutside() {
            this.Model.SubmitFocus = true;
            return true;
        }

        protected override void OnCommandSubmit(object obj) {
            // Submit stops here if the selected unit text is empty or not an integer.
            if (string.IsNullOrWhiteSpace(Model.UtilItem) || !int.TryParse(Model.UtilItem, out var index)) {
                return;
            }
            dynamic row = yaoPinRow;
            var rowConvCount = new ObjectConverter(row.AutoSyncProperty).ToInt();
            if (rowConvCount > 1) {
                // With factor 10, a count of 2 becomes 20 when the chosen unit differs from the
                // row's unit.
                if (!string.Equals(Model.UtilItem, row.unit)) {
                    row.count = int.Parse(row.count?.ToString()) * rowConvCount;
                }
                row.price = decimal.Parse(row.unitPrice?.ToString()).ToString("0.00");
                // The amount is the rounded price times the count, for example 1.50 × 20 = 30.00.
                row.amount = decimal.Parse(row.price) * int.Parse(row.count?.ToString());
            }
            // The base submit runs before the callback fires and the parent closes.
            base.OnCommandSubmit(obj);
            FragmentSubmitAction?.Invoke();
            ParentFragment.Close();
        }
    }
}
