/*
 * Collects an advance-deposit payment in a dialog. Init reads a system parameter and, when it
 * equals "1", shows the invoice fields and fetches a new ticket number of type 3. The PayCost and
 * PiaoJuNo setters check their rule each time they are assigned. Validate then requires the base
 * validation to pass, obtains an invoice application id when invoices are shown, and finally asks
 * the user to confirm the amount.
 */
using System;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Common.Network;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.Common;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// PayYuJiaoJinFgm.xaml 的交互逻辑
    /// </summary>
    public partial class PayYuJiaoJinFgm : DialogFragmentModal
    {
        public PayYuJiaoJinFgm()
        {
            InitializeComponent();
        }
    }

    public class PayYuJiaoJinFgmVM : ModalViewModel
    {
        public PayYuJiaoJinFgmVM()
        {
            Title = "付预交金";
        }
        
        /// <summary>
        /// Must be set before PiaoJuNo, because the PiaoJuNo rule reads this flag at assignment
        /// time; Init keeps that order.
        /// </summary>
        public bool IsShowFaPiao
        {
            get { return GetBool("IsShowFaPiao"); }
            set { SetValue(value, "IsShowFaPiao"); }
        }

        /// <summary>
        /// 姓名
        /// </summary>
        public string PatientName
        {
            get { return GetString("PatientName"); }
            set { SetValue(value, "PatientName"); }
        }

        /// <summary>
        /// 住院号
        /// </summary>
        public string ZhuYuanNo
        {
            get { return GetString("ZhuYuanNo"); }
            set { SetValue(value, "ZhuYuanNo"); }
        }

        /// <summary>
        /// 住院号
        /// </summary>
        public string ZyCode
        {
            get { return GetString("ZyCode"); }
            set { SetValue(value, "ZyCode"); }
        }

        /// <summary>
        /// 缴款时间
        /// </summary>
        public string PayDateTime
        {
            get { return GetString("PayDateTime"); }
            set { SetValue(value, "PayDateTime"); }
        }

        /// <summary>
        /// 缴款人
        /// </summary>
        public string PayUserName
        {
            get { return GetString("PayUserName"); }
            set { SetValue(value, "PayUserName"); }
        }

        /// <summary>
        /// 缴款类型
        /// </summary>
        public string PayType
        {
            get { return GetString("PayType"); }
            set { SetValue(value, "PayType"); }
        }

        /// <summary>
        /// 缴款金额
        /// </summary>
        [ValidateAttribute]
        public decimal PayCost
        {
            get { return GetDecimal("PayCost"); }
            set
            {
                SetValue(value, "PayCost");
                // The value is stored before it is checked, so an invalid amount stays in place
                // with an error attached; for example, 0 and 100001 fail, while 0.01 and 100000
                // pass.
                Validate(() => value > 0 && value <= 100000, "缴款金额范围为0-10万", "PayCost");
            }
        }

        /// <summary>
        /// 发票票据号
        /// </summary>
        [ValidateAttribute]
        public string PiaoJuNo
        {
            get { return GetString("PiaoJuNo"); }
            set
            {
                SetValue(value, "PiaoJuNo");
                // Reduces to "invoices hidden or number non-empty", and it is only checked when
                // PiaoJuNo is assigned, so changing IsShowFaPiao later does not re-check it.
                Validate(() => !IsShowFaPiao || (IsShowFaPiao && !string.IsNullOrEmpty(value)),
                    "发票号不能为空", "PiaoJuNo");
            }
        }

        /// <summary>
        /// Filled only by Validate, from the application-id lookup.
        /// </summary>
        private string piaoJuFaPiaoNo;
        /// <summary>
        /// 发票申请ID
        /// </summary>
        public string PiaoJuFaPiaoNo
        {
            get => piaoJuFaPiaoNo;

            set => piaoJuFaPiaoNo = value;
        }

        /// <summary>
        /// 缴款类型
        /// </summary>
        public string PayTypeName
        {
            get { return GetString("PayTypeName"); }
            set { SetValue(value, "PayTypeName"); }
        }

        public CostDomain Domain
        {
            get { return (CostDomain) GetValue("Domain"); }
            set { SetValue(value, "Domain"); }
        }

        /// <summary>
        /// Nothing awaits this async void method; the finally block clears the wait message whether
        /// the fetch succeeds or fails. Any parameter value other than exactly "1", including the
        /// "" default, leaves the invoice fields hidden.
        /// </summary>
        public async void Init()
        {
            try
            {
                WaitMessage = "正在初始化...";
                //判断是否需要票据号
                if ("1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100113, "")))
                {
                    IsShowFaPiao = true;
                    // Uses the same type 3 that Validate later passes to GetApplyId.
                    PiaoJuNo = await MenZhenZhuYuanApi.NewTicketNo(3);
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化票据号出错：" + e.Message);
            }
            finally
            {
                WaitMessage = null;
            }
        }


        public override bool Validate()
        {
            // The server lookup and the confirmation run only after the base validation passes.
            bool validate = base.Validate();
            if (!validate)
            {
                return validate;
            }

            if (IsShowFaPiao)
            {
                try
                {
                    // The call is synchronous and its failures are recorded on PiaoJuNo; exception
                    // types other than these two propagate to the caller.
                    PiaoJuFaPiaoNo = GyInvoiceUseRecApi.GetApplyId(3,
                        PiaoJuNo);
                }
                catch (ServerException e)
                {
                    WdWinUtils.Alert(e.Message, "提醒");
                    AddError(e.Message, "PiaoJuNo");
                    return false;
                }
                catch (NetworkException e)
                {
                    WdWinUtils.Alert("网络错误：" + e.Message, "提醒");
                    AddError(e.Message, "PiaoJuNo");
                    return false;
                }
            }


            // This runs after the application id is obtained, so declining here still leaves
            // PiaoJuFaPiaoNo set; with PayCost 500 the prompt reads "确认充值500元 吗?".
            if (WdWinUtils.AskYesNo(string.Format("确认充值{0}元 吗?", PayCost),
                    "提醒") != MessageBoxResult.Yes)
            {
                // The cancellation is recorded with an empty property name rather than against a
                // field.
                AddError("操作取消", "");
                return false;
            }

            return true;
        }
    }
}
