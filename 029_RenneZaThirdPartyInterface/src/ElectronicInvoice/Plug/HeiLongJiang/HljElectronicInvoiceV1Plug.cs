/*
 * Reads the Heilongjiang electronic invoice settings from system parameter 100071 into static
 * fields during Init, then hands off to the base class's Init. The constructor registers a log4net
 * logger under ID. Because the settings are static, every instance shares the values loaded by the
 * latest Init call.
 */
using System;
using log4net;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 电子票据EPG/全程无纸化
    /// </summary>
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 地址
        /// </summary>
        private static string url;
        /// <summary>
        /// 医院Id
        /// </summary>
        private static string appId;
        /// <summary>
        /// token---密钥
        /// </summary>
        private static string appkey;
        /// <summary>
        /// 机构代码
        /// </summary>
        private static string agencyCode;
        /// <summary>
        /// 省代码
        /// </summary>
        private static string regionCode;
        /// <summary>
        /// 机构代码
        /// </summary>
        private static string placeCode;
        /// <summary>
        /// 门诊发票号的前八位
        /// </summary>
        private static string mzBillCode;
        /// <summary>
        /// 住院发票号的前八位
        /// </summary>
        private static string zyBillCode;
        /// <summary>
        /// 模块ID
        /// </summary>
        private static readonly int ID;
        /// <summary>
        /// 挂号票据总费用
        /// </summary>
        private decimal? toatalAmt = 0.00M;

        /// <summary>
        /// Each construction registers a logger under the same ID.
        /// </summary>
        public HljElectronicInvoiceV1Plug()
        {
            BiiLogger.RegisterLog(ID, LogManager.GetLogger("黑龙江电子票据EPG接口 Log"));
        }

        public override bool Init()
        {
            try
            {
                // The parameter is one semicolon-separated string; an empty or whitespace-only
                // value stops Init here.
                string xsyh_params = RenneZa.His.Common.HisModule.HisParam(ModuleUtil.MODULE_ID, RenneZa.His.Common.HisSysParam.SYS_PA_100071, "", false);
                if (string.IsNullOrWhiteSpace(xsyh_params))
                {
                    throw new Exception("系统参数[100071]-黑龙江电子票据接口异常");
                }
                string[] xsyhConfig = xsyh_params.Split(';');
                // Exactly ten fields are required, such as
                // "x;y;url;appId;key;place;agency;region;mz;zy". Fields 0 and 1 are never read,
                // and a value with nine or eleven fields is rejected.
                if (xsyhConfig.Length != 10)
                {
                    throw new Exception("十项配置不完整或者不对");
                }
                url = xsyhConfig[2];
                appId = xsyhConfig[3];
                appkey = xsyhConfig[4];
                placeCode = xsyhConfig[5];
                agencyCode = xsyhConfig[6];
                regionCode = xsyhConfig[7];
                mzBillCode = xsyhConfig[8];
                zyBillCode = xsyhConfig[9];
            }
            catch (Exception e)
            {
                // Callers get a plain Exception that carries only the original message.
                throw new Exception(e.Message);
            }
            // The base Init runs only after all eight settings have been assigned.
            return base.Init();
        }

        public override bool IsConnection()
        {
            // This class adds no check of its own and returns the base result unchanged.
            return base.IsConnection();
        }
    }
}
