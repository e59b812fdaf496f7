/*
 * Runs a payment dialog that passes a scanned barcode back to its opener through a callback, plus
 * a list fragment that sets up its model once loaded. PayFragment stores the order it was created
 * with and binds a lost-focus command to the barcode handler. PayModel holds the bindable values
 * that the view and the fragment share. OnScanCodeAction must be set before the barcode field
 * loses focus, or the code is dropped.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.Pay.Model;

namespace RenneZa.ThirdParty.Interface.Pay.Fragments
{
    /// <summary>
    /// GznxPayCompareFragment.xaml 的交互逻辑
    /// </summary>
    public partial class GznxPayCompareFragment : FragmentList
    {
        public GznxPayCompareFragment()
        {
            InitializeComponent();
        }
        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling, so the model is set up only once the fragment has
            // loaded.
            Model.InitData();
        }
    }
    public class PayModel : ModalViewModel
    {
        /// <summary>
        /// Each property reads and writes through the base view model's value store, so a getter
        /// returns whatever its setter last stored.
        /// </summary>
        public OrderModel PayData
        {
            get => (OrderModel)GetValue();
            set => SetValue(value);
        }
        public string PayBarCode
        {
            get => GetString();
            set => SetValue(value);
        }
        public bool PayCodeFocus
        {
            get => GetBool();
            set => SetValue(value);
        }
        /// <summary>
        /// 条码失去焦点
        /// </summary>
        public System.Windows.Input.ICommand CommandCodeLostFocus
        {
            get => (System.Windows.Input.ICommand)GetValue();
            set => SetValue(value);
        }
        /// <summary>
        /// 关闭支付窗口
        /// </summary>
        public System.Windows.Input.ICommand CommandClosePay
        {
            get => (System.Windows.Input.ICommand)GetValue();
            set => SetValue(value);
        }
        public PayModel()
        {
        }
    }
    /// <summary>
    /// PayFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PayFragment : DialogFragmentModal
    {
        /// <summary>
        /// 扫码回掉函数
        /// </summary>
        public System.Action<string> OnScanCodeAction;
        public PayFragment(OrderModel orderModel)
        {
            InitializeComponent();
            // The given order becomes PayData as is; a null order is stored without a check.
            Model.PayData = orderModel;
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Binds the lost-focus command to CodeLostFocus and passes 500 as ActionCommand's
            // second argument.
            Model.CommandCodeLostFocus = new Common.Command.ActionCommand(CodeLostFocus, 500);
        }
        /// <summary>
        /// 关闭支付界面
        /// </summary>
        private void ClosePay(object obj)
        {
            // Sends the same fixed code that CodeLostFocus uses when no barcode is present.
            OnScanCodeAction?.Invoke("00000000000");
        }
        /// <summary>
        /// 条码失去焦点
        /// </summary>
        private void CodeLostFocus(object obj)
        {
            // A null barcode is replaced by the fixed code, so the callback always receives a
            // non-null string; an empty string is passed through unchanged.
            OnScanCodeAction?.Invoke(Model.PayBarCode ?? "00000000000");
        }
    }
}
