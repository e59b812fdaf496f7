/*
 * Backs a modal form that records a payment to a supplier. Once loaded, the fragment hands itself
 * to its view model and builds the submit command. Submitting checks the amount and the supplier,
 * posts them with the pay date to the service, then closes the fragment. A busy indicator wraps
 * the whole submit, and service failures are shown in an alert instead of being thrown.
 */
using System;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common.Util;
using RenneZa.Common;
using RenneZa.Common.Command;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
    public class CurrentAccountAddViewModel : ModalViewModel
    {
        public string HospitalCode
        {
            get
            {
                return GetString();
            }

            set
            {
                SetValue(value);
            }
        }

        public bool InitedFocus
        {
            get
            {
                return GetBool();
            }

            set
            {
                SetValue(value);
            }
        }

        public decimal PayMoney
        {
            get => GetDecimal();

            set
            {
                SetValue(value);
            }
        }

        public DateTime PayDate
        {
            // The getter hands DateTime.Now to GetDateTime, and on submit this value is converted
            // to a long timestamp before posting.
            get => GetDateTime(DateTime.Now);

            set
            {
                SetValue(value);
            }
        }


        public string SupplierName
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }

       

        /// <summary>
        /// Must run after Fragment is set, because the command created here closes Fragment on
        /// success; OnFragmentLoaded keeps that order.
        /// </summary>
        public void InitDatas()
        {
            HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            InitedFocus = true;
            CommandSubmit = new ActionCommand(AcceptSubmit, 500)
            {

            };

        }

        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// Each validation failure returns from inside the try, so the finally block still hides
        /// the busy indicator. An amount of 0 or -5 stops here before the supplier is checked.
        /// </summary>
        private async void AcceptSubmit(Object obj)
        {
            try
            {
                Loading?.Show();

                decimal money = PayMoney;
                if (money <= 0)
                {
                    Messager?.Warning("请正确输入金额！");
                    return;
                }

                string supplierName = SupplierName;
                if (string.IsNullOrWhiteSpace(supplierName))
                {
                    Messager?.Warning("请选择供应商！");
                    return;
                }
                // The response is discarded. Only a thrown exception keeps the form open, because
                // it skips Close and goes to the alert.
                _ = await ServiceRequestV2.Post("yuaninout/elsesupplier/add")
                        .Add("supplierName", supplierName)
                        .Add("payMoney", money)
                        .Add("payDate", DateTimeUtil.DateTimeToLongTimeStamp(PayDate))
                        .RequestAsync();

                Fragment.Close();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "入库重写");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }

    public partial class CurrentAccountAddFragment : FragmentModal
    {
        public CurrentAccountAddFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Set before InitDatas so Fragment is in place before the submit command exists.
            Model.Fragment = this;
            Model.InitDatas();
        }
    }
}
