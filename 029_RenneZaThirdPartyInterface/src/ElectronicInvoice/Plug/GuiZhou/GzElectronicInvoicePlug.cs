/*
 * Loads invoice-service settings from a semicolon-separated system parameter into static fields
 * that all instances share, and registers a logger under a fixed ID once per type. Connection
 * checks go to the base class.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    /// <summary>
    /// 贵阳市大数据电子发票插件
    /// </summary>
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 请求参数：接口地址、appID、appKey
        /// </summary>
        private static string url, appId, appkey,mzPlaceCode,zyPlaceCode;
        private static readonly int ID;
        private decimal? toatalAmt;
        /// <summary>
        /// Runs once per type, before first use, so the logger for ID 5202 exists before any
        /// instance logs.
        /// </summary>
        static GzElectronicInvoicePlug()
        {
            ID = 5202;
            BiiLogger.RegisterLog(
               ID,
               log4net.LogManager.GetLogger("大数据中心发票接口-" + ID));
        }

        public override bool Init()
        {
            try
            {
                var urlStr = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071, "", false);
                if (string.IsNullOrWhiteSpace(urlStr))
                {
                    // A blank parameter is routed into the catch so that it raises the same
                    // settings error.
                    throw new Exception();
                }
                // Parts 0 and 1 are ignored. With fewer than six parts the indexing throws, which
                // surfaces as the settings error. For "a;b;u;i;k;m" the inpatient code falls back
                // to "m".
                var vs = urlStr.Split(';');
                url = vs[2];
                appId = vs[3];
                appkey = vs[4];
                mzPlaceCode = vs[5];
                zyPlaceCode = vs.Length < 7 ? mzPlaceCode : vs[6];
            }
            catch (Exception)
            {
                throw new Exception("请检查大数据电子发票收费参数设置");
            }
            return base.Init();
        }

        public override bool IsConnection()
        {
            return base.IsConnection();
        }
    }
}
