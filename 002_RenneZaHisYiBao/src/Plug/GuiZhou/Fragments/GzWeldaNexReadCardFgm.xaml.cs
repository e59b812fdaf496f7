/*
 * Backs a modal card-reading dialog. The code-behind sends Enter in the card-number box to the
 * view model's read command, and a row double-click to the fragment's submit. The view model holds
 * the card-type, area and redeem lists, the entered card number and the chosen patient. The read
 * itself is left to whoever sets OnReadCard. Init must run to fill the card-type list, and
 * Validate blocks submission until Patient is set.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments
{
    /// <summary>
    /// GzWeldaNexReadCardFgm.xaml 的交互逻辑
    /// </summary>
    public partial class GzWeldaNexReadCardFgm
    {
        public GzWeldaNexReadCardFgm()
        {
            InitializeComponent();
        }

        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.Model.OnReadCardCommand(null);
                // Enter goes through the same path as the read command, so nothing is read while
                // CardNo is empty; marking the key handled stops it from reaching other handlers.
                e.Handled = true;
            }
        }

        private void DataGridRow_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row submits the dialog directly, but Validate still rejects it if
            // Patient has not been set.
            this.OnCommandSubmit(null);
        }
    }

    public class GzWeldaNexReadCardFgmVM : ModalViewModel
    {
        /// <summary>
        /// The caller sets this to perform the read; it receives this view model, and if it is null
        /// a read request does nothing.
        /// </summary>
        public Action<GzWeldaNexReadCardFgmVM> OnReadCard;

        public GzWeldaNexReadCardFgmVM()
        {
            Title = "贵州精麒医保读卡";
            ReadCardCommand = new ActionCommand(OnReadCardCommand,500);

        }
        public Dictionary<string, string> AreaMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string Area
        {
            get => GetString(); set
            {
                // A non-empty Area also overwrites CardNo with the same value; a null or empty
                // Area leaves CardNo as it was.
                SetValue(value);
                if (!string.IsNullOrEmpty(value))
                {
                    CardNo = value;
                }
            }
        }
        public Dictionary<string, string> CardTypeMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string CardType { get => GetString(); set => SetValue(value); }
        public string CardNo { get => GetString(); set => SetValue(value); }
        public ICommand ReadCardCommand { get => (ICommand)GetValue(); set => SetValue(value); }

        public Dictionary<string, string> RedeemMap { get => (Dictionary<string, string>)GetValue(); set => SetValue(value); }
        public string Redeem { get => GetString(); set => SetValue(value); }
        public string familyAccountBalance { get => (string)GetValue(); set => SetValue(value); }

        public List<object> PatientList { get => (List<object>)GetValue(); set => SetValue(value); }

        public dynamic Patient
        {
            get => GetValue(); set => SetValue(value, nameof(Patient));
        }

        public void Init()
        {
            // The empty-string key stands for all types, and CardType is reset to it so it starts
            // on that entry.
            CardTypeMap = new Dictionary<string, string> {
                { "","全部"},
                {NS.电子凭证_身份证,"身份证" },
                { NS.电子凭证_社会保障卡,"社会保障卡"},
                { NS.电子凭证_电子健康卡,"电子健康卡" }};
            CardType = "";
        }

        internal void OnReadCardCommand(object obj)
        {
            // An empty or null CardNo makes the read a no-op, so neither Enter nor the command
            // raises OnReadCard without a number.
            if (!string.IsNullOrEmpty(CardNo))
            {
                OnReadCard?.Invoke(this);
            }
        }
        public override bool Validate()
        {
            if (!base.Validate())
                return false;
            if (Patient == null)
            {
                // Earlier errors are cleared first, so the missing-patient message is the only
                // error reported.
                ClearError();
                AddError("请刷卡登记索引!","Patient");
                return false;
            }
            return true;
        }
    }
}
