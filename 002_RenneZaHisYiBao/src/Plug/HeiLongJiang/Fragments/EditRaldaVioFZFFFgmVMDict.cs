using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.YiBao.Util;
using RenneZa.Common.Model;
using RenneZa.His.YiBao.Service;
using System.Windows;
using log4net;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Plug;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
	/// <summary>
	/// “费用支付”材料字典修改
	/// </summary>
	public class EditRaldaVioFZFFFgmVMDict : ModalViewModel
	{
		public EditRaldaVioFZFFFgmVMDict()
		{
			// Four code lists come from the shared RaldaVioDict.DICT table by fixed key names.
			// Each key must already be present when this editor is built.
			this.vali_flag = RaldaVioDict.DICT["vali_flag"];
			this.psn_cert_type = RaldaVioDict.DICT["psn_cert_type"];
			this.insutype = RaldaVioDict.DICT["insutype"];
			this.fund_pay_type = RaldaVioDict.DICT["fund_pay_type"];
			// The insured-area list has its own source, YBInsuplcMap, rather than RaldaVioDict.
			this.insu_admdvs = YBInsuplcMap.InsuplcMap; // 获取【医保参保属地】数据字典
		}

		//有效标志
		public Dictionary<string, string> vali_flag
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

		// 人员证件类型
		public Dictionary<string, string> psn_cert_type
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

		// 参保类型
		public Dictionary<string, string> insutype
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

		//基金支付类型
		public Dictionary<string, string> fund_pay_type
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

		// 参保属地
		public Dictionary<string, string> insu_admdvs
		{
			get { return (Dictionary<string, string>)this.GetValue(); }
			set { this.SetValue(value); }
		}

	}
}
