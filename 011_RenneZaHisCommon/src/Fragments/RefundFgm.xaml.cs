/*
 * Code-behind of the refund request dialog. The constructors set the view model's business type,
 * reason and preselected pay type, then start loading pay types. Submit checks the reason, then
 * raises ActionSubmited with the view model and closes the dialog.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;

namespace RenneZa.His.Common.Fragments
{
    /// <summary>
    /// 退费界面
    /// </summary>
    public partial class RefundFgm
    {
        #region Property

        /// <summary>
        /// 视图模型
        /// </summary>
        public RefundFgmVM ViewModel => Model;
        
        #endregion


        #region Constructor
        public RefundFgm() : base()
        {
            InitializeComponent();

            Model.Title = "退费申请";
        }
        
        public RefundFgm(string remark, string payType, int type = 0) : this()
        {
            Model.BuzType = type;
            Model.Remark = remark;
            Model.SelPayType = payType;
            // InitData is async void, so the dialog can appear before the pay-type list arrives.
            Model.InitData();
        }

        #endregion


        #region command

        /// <summary>
        /// 确定
        /// </summary>
        protected override void OnCommandSubmit(object obj)
        {
            var text = Model.Remark;
            if (string.IsNullOrWhiteSpace(text))
            {
                WdWinUtils.Alert("请输入退费原因", "提示");
                return;
            }
            else if (text.Length > 200)
            {
                // A reason of exactly 200 characters passes, and one of 201 is rejected.
                WdWinUtils.Alert("退费原因不能超过200位", "提示");
                return;
            }

            // Subscribers get the view model before the dialog closes.
            ActionSubmited?.Invoke(Model);
            ParentFragment?.FragmentClose(this);
        } 
        #endregion
        
        
    }
}
