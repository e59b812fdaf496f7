using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.His.Models.Db;

namespace RenneZa.His.Common.Fragments
{

    public class RefundFgmVM : ModalViewModel
    {
        public RefundFgmVM()
        {

        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public Dictionary<string, string> PayTypeDict
        {
            get { return (Dictionary<string, string>) GetValue(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 选择的支付方式
        /// </summary>
        public string SelPayType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 退费类型
        /// </summary>
        public int BuzType
        {
            get { return GetInt(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// 初始化支付方式
        /// </summary>
        public async void InitData()
        {
            // BuzType 0 lists SysConstant.MZ pay types, and any other value lists SysConstant.ZY.
            // As async void, this returns at the first await, and callers cannot catch its errors,
            // so a failure is shown on the dialog.
            try
            {
                var OptList = await BasePayTypeApi.List(His.his.HospitalCode, BuzType == 0 ? SysConstant.MZ : SysConstant.ZY);

                // ToDictionary throws on a duplicate PayCode, which is shown like a failed request.
                // With an empty list, SelPayType stays null because the default pair's key is null.
                PayTypeDict = OptList.ToDictionary(v => v.PayCode, v => v.PayName);

                // 默认选中第一个
                if (string.IsNullOrEmpty(SelPayType))
                    SelPayType = PayTypeDict?.FirstOrDefault().Key;
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex);
            }


        }
    }
}
