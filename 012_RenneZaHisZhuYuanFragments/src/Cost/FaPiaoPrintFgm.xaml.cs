/*
 * Drives the invoice-print confirmation dialog, where the user keeps the current ticket number or
 * switches to a new one. Turning IsUseNewNo on fetches a fresh number asynchronously for
 * FaPiaoType, and turning it off restores OldPiaoJuNo. When a new number is in use, Validate
 * requires it to be non-empty, asks for confirmation, and then looks up an application id that is
 * stored in PiaoJuFaPiaoNo. Callers should set FaPiaoType and OldPiaoJuNo before toggling
 * IsUseNewNo, because the request reads the type and switching off falls back to the old number.
 */
using System;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Common.Network;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.Common.Constant;
using RenneZa.Common;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    /// <summary>
    /// FaPiaoPrintFgm.xaml 的交互逻辑
    /// </summary>
    public partial class FaPiaoPrintFgm : DialogFragmentModal
    {
        public static readonly int MODULE_ID = 801001;

        public FaPiaoPrintFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }

    public class FaPiaoPrintFgmVM : ModalViewModel
    {
        public FaPiaoPrintFgmVM()
        {
            Title = "打印发票确认";
        }

        public bool IsUseNewNo
        {
            get { return GetBool("IsUseNewNo"); }
            set
            {
                // The flag is stored before the request starts, so a failed request can flip it
                // back through this same setter.
                SetValue(value, "IsUseNewNo");
                if (value)
                {
                         RequestNewPiaoJuNo();
                }
                else
                {
                    PiaoJuNo = OldPiaoJuNo;
                }
            }
        }

        /// <summary>
        /// Nothing awaits this async void method, so PiaoJuNo changes only when the server answers,
        /// and every exception has to be caught here.
        /// </summary>
        private async void RequestNewPiaoJuNo()
        {
            try
            {
                PiaoJuNo = await MenZhenZhuYuanApi.NewTicketNo((short)FaPiaoType);
            }
            catch (Exception e)
            {
                ShowErrorMsg("申请新票据号出错：" + e.Message);
                // Going back through the property also runs the false branch, which puts
                // OldPiaoJuNo back into PiaoJuNo.
                IsUseNewNo = false;
            }
        }

        public string PiaoJuTitle
        {
            get { return GetString("PiaoJuTitle"); }
            set { SetValue(value, "PiaoJuTitle"); }
        }

        public string PiaoJuNo
        {
            get { return GetString("PiaoJuNo"); }
            set { SetValue(value, "PiaoJuNo"); }
        }

        public string PiaoJuFaPiaoNo
        {
            get { return GetString("PiaoJuFaPiaoNo"); }
            set { SetValue(value, "PiaoJuFaPiaoNo"); }
        }

        public string OldPiaoJuNo
        {
            get { return GetString("OldPiaoJuNo"); }
            set
            {
                SetValue(value, "OldPiaoJuNo");
                // Assigning the old number also overwrites the current one, so doing this after
                // the user has edited the number or requested a new one discards that value.
                PiaoJuNo = value;
            }
        }

        /// <summary>
        /// Kept in a plain field rather than through SetValue like the other properties.
        /// </summary>
        private int faPiaoType;
        public int FaPiaoType
        {
            get => faPiaoType;

            set => faPiaoType = value;
        }

        /// <summary>
        /// Returns true straight away when the old number is kept, and only a new number goes
        /// through the checks and the lookup.
        /// </summary>
        public override bool Validate()
        {
            // 如果要启用新票据号，将进行发票使用登记
            if (IsUseNewNo)
            {
                if (string.IsNullOrEmpty(PiaoJuNo))
                {
                    WdWinUtils.Alert("请填写票据号", "提醒");
                    IsUseNewNo = false;
                    PiaoJuNo = OldPiaoJuNo;
                    return false;
                }

                // 询问是否确认启用新的票据号
                if (WdWinUtils.AskYesNo("确认启用新的票据号" + PiaoJuNo + "吗，此操作无法撤销", "提醒")
                    != MessageBoxResult.Yes)
                {
                    // A declined confirmation fails validation without recording an error or
                    // changing any number.
                    return false;
                }

                try {
                    // The lookup runs synchronously, and its id is left in PiaoJuFaPiaoNo for the
                    // caller; only server and network exceptions are turned into an alert and an
                    // error on PiaoJuNo, and any other exception propagates.
                    PiaoJuFaPiaoNo = GyInvoiceUseRecApi.GetApplyId(FaPiaoType, PiaoJuNo);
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

            return true;
        }
    }
}
