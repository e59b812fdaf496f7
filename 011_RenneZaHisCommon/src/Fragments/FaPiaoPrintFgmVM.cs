/*
 * Holds the invoice-print dialog's state: the ticket number to print with, the old number it
 * started from, and a switch that fetches a fresh number from the server. FaPiaoType should be set
 * before the switch is used, and OldPiaoJuNo before showing, because setting OldPiaoJuNo also
 * fills PiaoJuNo. Turning IsUseNewNo on asks GyInvoiceUseRecApi for a new number, and turning it
 * off restores the old one. Validate passes at once when the switch is off. Otherwise it asks the
 * user to confirm, checks the chosen number with the server and stores the matching invoice number
 * in PiaoJuFaPiaoNo.
 */
using System;
using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Common.Constant;

using RenneZa.Common;
using RenneZa.Common.Model;
using RenneZa.His.Common.Helper;
using RenneZa.Common.Network;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.Common.Fragments
{
    public class FaPiaoPrintFgmVM : ModalViewModel
    {
        public FaPiaoPrintFgmVM() 
        {
            Title = "发票打印";
        }


        public bool IsUseNewNo 
        {
            get { return GetBool("IsUseNewNo"); }
            set
            {
                SetValue(value, "IsUseNewNo");

                // The request is not awaited, so the setter returns before the new number arrives
                // and PiaoJuNo keeps its previous value for a moment.
                if (value)
                    RequestNewPiaoJuNo();
                else
                    PiaoJuNo = OldPiaoJuNo;
            }
        }

        private async void RequestNewPiaoJuNo()
        {
            try
            {

                string newNo = await GyInvoiceUseRecApi.NewTicketNo(FaPiaoType);
                // Drops the reply if the user switched back to the old number while the request
                // was in flight.
                if (IsUseNewNo)
                    PiaoJuNo = newNo;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("请求新票据号出错：" + ex.Message, IconType.Error);
                // Unchecking runs through the setter, which copies OldPiaoJuNo back into PiaoJuNo.
                IsUseNewNo=false;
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
                PiaoJuNo = value;
            }
        }

        /// <summary>
        /// Stored in a plain field rather than through SetValue; both server calls pass it as the
        /// ticket type.
        /// </summary>
        private int _FaPiaoType;
        public int FaPiaoType { get { return _FaPiaoType; } set { _FaPiaoType = value; } }

        public override bool Validate()
        {
            if (IsUseNewNo)
            {
                // PiaoJuNo is empty here when the new-number request failed or has not returned
                // yet.
                if (string.IsNullOrEmpty(PiaoJuNo))
                {
                    WdWinUtils.Alert("无票据新号可选", "错误");
                    IsUseNewNo = false;
                    PiaoJuNo = OldPiaoJuNo;
                    return false;
                }

                if (WdWinUtils.AskYesNo($"使用新票据号[{PiaoJuNo}]打印？\r\n注意：使用新票据号会退回当前发票号，若是处方是不能退回处方的。", "请选择") != MessageBoxResult.Yes)
                    return false;

                // Only ServerException and NetworkException are caught here; any other exception
                // propagates out of Validate.
                try
                {
                    string fapiaoNo = "";
                    if (!GyInvoiceUseRecApi.CheckTicketNoValid(FaPiaoType, PiaoJuNo, ref fapiaoNo))//返回输入票据号对应的发票号
                    {
                        WdWinUtils.Alert("所选票据验证失败，建议重启应用后试一下？", "错误");
                        AddError("所选票据验证失败，建议重启应用后试一下？", "PiaoJuNo");
                        return false;
                    }
                    PiaoJuFaPiaoNo = fapiaoNo;
                }
                catch (ServerException se)
                {
                    WdWinUtils.Alert(se.Message, "错误");
                    AddError(se.Message, "PiaoJuNo");
                    return false;
                }
                catch (NetworkException ne)
                {
                    WdWinUtils.Alert("获取失败，状态异常. " + ne.Message, "错误");
                    AddError(ne.Message, "PiaoJuNo");
                    return false;
                }
            }
            return true;
        }
    }
}
