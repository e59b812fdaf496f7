/*
 * Fills the outpatient charging view model's invoice-number label and patient fields from lookups.
 * The invoice number comes from the electronic invoice service when the invoice parameter is "1"
 * and that service uses invoice numbers, and from a shared utility otherwise. The patient lookup
 * sends a medical card or ID card to a service command and copies the returned record into the
 * form fields. The health-code check caches its result in a shared map and fills the ID number and
 * name. All three methods are async void, so callers cannot await them.
 */
using System;
using System.Windows;
using System.Dynamic;
using Renneza.Service.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao;
using Newtonsoft.Json.Serialization;
using RenneZa.ThirdParty.Api.GzHealthCode;
using RenneZa.ThirdParty.Api.GzHealthCode.Response;



namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject> {

        /// <summary>
        /// 申请发票号
        /// </summary>
        /// <param name="codeName"></param>
        private async void getFPcode(object codeName)
        {
            string code;

            //电子发票号码判断
            if (string.Equals(HisUtils.GetElectronicInvoiceParam(),"1") && ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().IsUseInvoiceNo())   //且使用电子发票号码
            {
                code = ThirdParty.Interface.ElectronicInvoice.InvoiceService.New().GetElectronicInvoiceNo(SysConstant.MZ);
            }
            else
            {
                code = await CommUtil.GetFPcode((short)SysConstant.MZ);
            }

            // A null or empty number still sets the label, leaving only the prefix.
            if (string.IsNullOrEmpty(code))
            {
                InvoiceNumberInfo = "发票号码：";
            }
            else
            {
                InvoiceNumberInfo = "发票号码：" + code;
            }
        }

        /// <summary>
        /// 根据就诊卡或身份证查询数据库中就诊人信息
        /// </summary>
        /// <param name="idCard"></param>
        private async void FindRegInfo(string idCard) {/*身份证或医疗证2*/
            // When the card field is not editable, no lookup runs and nothing is reset.
            if (!IsEditYLZH)
                return;
            try
            {
                // Reset first, so a blank or failed lookup leaves an empty record instead of the
                // previous patient's.
                LastMzRegisterInfo = new MzRegisterInfo();
                MzRegisterInfo rep = null;
                //1、先调用his中本院对应的身份证信息
                if (!string.IsNullOrWhiteSpace(YiLiaoCode) || !string.IsNullOrWhiteSpace(ShenFenZhengCode))
                {
                    // The identifyCode argument always carries the medical card, while ybCard
                    // carries the ID card only when the medical card is blank. For example, a
                    // blank medical card and ID card "A" send identifyCode blank and ybCard "A".
                    rep = await Renneza.Service.Client.ServiceRequestV2.Get("FindRegInfoCmd").Arg("areaCode", RenneZa.His.Common.His.his.HospitalCode).Arg("identifyCode", YiLiaoCode).Arg("ybCard", string.IsNullOrWhiteSpace(YiLiaoCode)? ShenFenZhengCode : null).RequestOne<MzRegisterInfo>("查询就诊卡信息");
                }


                if (rep != null)
                {
                   
                    LastMzRegisterInfo = rep;
                    // The record's identify code fills the ID card field and its ybCard fills the
                    // medical card field.
                    ShenFenZhengCode = rep.IdentifyCode;
                    BingRenName = rep.Name;
                    Lxdh = rep.Phone;
                    YiLiaoCode= rep.YbCard;
                }
            }
            catch (Exception ex)
            {
                Messager?.Warning(ex.Message);
            }
        }

        /// <summary>
        /// 根据身份证号查询健康码
        /// </summary>
        /// <returns></returns>
        private async void S_FindHealthCode(string idCard)
        {
            try
            {
                var healthCode= await HealthCodeUtil.HealthCodeVerify("ID_CARD_PLACEHOLDER");
 
                // The indexer overwrites any earlier entry for the same ID number.
                HealthCodeUtil.IdNoHealthCodeMap[healthCode.IdNumber] = healthCode;
                ShenFenZhengCode = healthCode.IdNumber;
                BingRenName = healthCode.Name;
            }
            catch (Exception ex)
            {
                // Failures in the verification call or in reading its result become a warning, and
                // the form fields keep their values.
                Messager?.Warning(ex.Message);
            }
        }
    }
}
