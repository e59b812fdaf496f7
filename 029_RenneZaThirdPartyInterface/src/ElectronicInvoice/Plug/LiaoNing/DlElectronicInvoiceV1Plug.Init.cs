/*
 * Reads this plug's connection settings from a HIS system parameter during Init and stores them in
 * static fields shared by all instances, then defers to the base class; a static constructor
 * registers the logger first.
 */
using System;
using System.Runtime.CompilerServices;using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 辽宁东软医疗发票接口。
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        private static string url;
        private static string appId;
        private static string appkey;
        [MethodImpl(MethodImplOptions.NoInlining)]
		static DlElectronicInvoiceV1Plug()
        {
			ID = 5202;
			BiiLogger.RegisterLog(ID, log4net.LogManager.GetLogger("东软医疗发票"));
		}
		private static readonly int ID;
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool Init()
		{
			try
			{
				string param = His.Common.HisModule.HisParam(ModuleUtil.MODULE_ID, His.Common.HisSysParam.SYS_PA_100071, "",false);
				if (string.IsNullOrWhiteSpace(param)) {
					// A blank parameter is thrown here so the same catch reports it.
					throw new Exception();
				}
				// For "a;b;u;i;k", url is "u", appId "i" and appkey "k"; with fewer than five
				// fields the indexing throws, and the catch reports it as a configuration error.
				string[] res = param.Split(new char[] { ';' });
				url = res[2];
				appId = res[3];
				appkey = res[4];
			}
			catch (Exception)
			{
				throw new Exception("参数配置错误");
			}
			return base.Init();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool IsConnection()
		{
			return base.IsConnection();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string GetInvoiceType()
		{
			return "6";
		}
		private decimal? toatalAmt;//记录到底总额
	}
}
