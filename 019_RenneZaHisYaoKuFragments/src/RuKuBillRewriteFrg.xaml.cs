/*
 * Backs a modal form that rewrites an existing stock-in bill; on load the fragment links itself to
 * its view model, which builds the submit command. Submitting checks the goods number, the invoice
 * number and the supplier in that order, then asks for confirmation. It then posts the edits with
 * the bill Id, passes the saved values to SaveRewriteAction and closes. The busy indicator is
 * hidden on every path, including a validation stop, a declined confirmation and a service error.
 */
using System;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.Common.Command;
using Renneza.Service.Client;
using RenneZa.Common;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Models;
using RenneZa.Controls;

namespace RenneZa.His.YaoKu.Fragments
{
    public class RuKuBillRewriteModel : ModalViewModel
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
         
        /// <summary>
        /// Identifies the bill being rewritten; it is posted as given, with no blank check.
        /// </summary>
        public string Id
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }

        //购药编号
        public string GoodsNumber
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 发票号
        /// </summary>

        public string InvoiceNumber
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Optional: unlike the other text fields it is never checked, so it may be posted empty or
        /// null.
        /// </summary>
        public string Remark
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// Set by the opener to receive the saved goods number, invoice number, remark and supplier
        /// name, in that order. It is invoked only after the post completes without an exception.
        /// </summary>
        public Action<string, string, string, string> SaveRewriteAction;
        public string SupplierName
        {
            get => GetString();

            set
            {
                SetValue(value);
            }
        }

        public void InitDatas()
        {
            HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
            InitedFocus = true;
            CommandSubmit = new ActionCommand(SaveRewrite, 500)
            {

            };

        }

        public Fragment Fragment { get; internal set; }

        /// <summary>
        /// Each check returns from inside the try, so finally still hides the busy indicator; the
        /// first blank field, in the order shown, is the only one the user is warned about.
        /// </summary>
        private async void SaveRewrite(object obj)
        {
            try
            {
                Loading?.Show();

                string  goodsNumber = GoodsNumber;
                if (string.IsNullOrWhiteSpace(goodsNumber))
                {
                    Messager?.Warning("请输入采购编号！");
                    return;
                }

                string invoiceNumber = InvoiceNumber;
                if (string.IsNullOrWhiteSpace(invoiceNumber))
                {
                    Messager?.Warning("请输入发票编号！");
                    return;
                }

                string supplierName = SupplierName;
                if (string.IsNullOrWhiteSpace(supplierName))
                {
                    Messager?.Warning("请选择供应商！");
                    return;
                }

             

                // The confirmation comes after validation, so the user is asked only about
                // complete input; declining returns without posting.
                if(!WdMessageBox.WinConfirm("确定要修改单据吗？", "入库重写")) return;
                string remark = Remark;
                _ = await ServiceRequestV2.Post("yuaninout/stockIn/modifyStockIn")
                       .Add("goodsNumber", goodsNumber)
                       .Add("invoiceNumber", invoiceNumber)
                       .Add("remark", remark)
                       .Add("supplierName", supplierName)
                       .Add("id", Id)
                       .RequestAsync();
                // Runs before Close, so the opener can update its own data while this fragment is
                // still open.
                SaveRewriteAction?.Invoke(goodsNumber,invoiceNumber, remark, supplierName);
                Fragment.Close();
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message,"入库重写");
            }
            finally
            {
                Loading?.Hide();
            }
        }
    }

    

    public partial class RuKuBillRewriteFrg : FragmentModal
    {
        public RuKuBillRewriteFrg()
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
