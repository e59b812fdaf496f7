/*
 * Loads the Heilongjiang visual e-invoice settings from one semicolon-separated system parameter
 * into static fields, then defers to the base initialisation; the static constructor registers a
 * PosApi logger under ID.
 */
using System;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;


namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 可视电子发票接口(黑龙江)
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// Static, so every instance shares the values the latest Init stored.
        /// </summary>
        private static string url;
        private static string appId;
        private static string appkey;
        private static string placeCode;

        static readonly int ID = 13201;

        private decimal? toatalAmt;

        static HljElectronicInvoicePlug()
        {
            BiiLogger.RegisterLog(ID, log4net.LogManager.GetLogger("PosApi"));
        }

        public override bool Init()
        {
			try
			{
				string HLJ_URL_SYS_PARAM = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100071, "", false);
				if (string.IsNullOrWhiteSpace(HLJ_URL_SYS_PARAM)) { throw new Exception(); }
				// Fields 2 to 5 are used; fewer than six parts throws, which the catch turns into
				// the configuration error.
				string[] tempHlj = HLJ_URL_SYS_PARAM.Split(';');
                url = tempHlj[2];
				appId = tempHlj[3];
				appkey = tempHlj[4];
                placeCode = tempHlj[5];

            }
			catch (Exception)
			{
			// Blank or malformed parameters both end here.
			throw new Exception("请配置可视化电子发票底层接口！");
			}

            return base.Init();
        }
        public override bool IsConnection()
        {
            return base.IsConnection();
        }
    }
}
