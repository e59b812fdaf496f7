/*
 * Cancels a medical-insurance settlement from the reconciliation view for the patient held in
 * DuiZhangViewModel.YBPatient. The patient must have a card number and be settled, and the user
 * must confirm. Then InitYbDuiZhang runs and the code branches on leixing: type "1" only refunds
 * the settlement, while type "2" refunds and then undoes the registration. Failures are reported
 * through ShowErrorMsg with the exception's message and stack trace.
 */
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Controls;
using System;
using System.Data.SqlClient;
using RenneZa.Common;
namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    public partial class RaldaVioYbPlug : YBBase

	{
		#region 对账

		private void OnDuiZhangJieSuanRefundCommand(object obj)
		{
			dynamic jiuzhenka = DuiZhangViewModel.YBPatient;
			// A null patient or an empty card number stops the method before any refund call.
			if (jiuzhenka == null || "".Equals(jiuzhenka.jiuzhenkahao))
			{
				DuiZhangViewModel.ShowErrorMsg("请先登记后再进行医保结算", IconType.Error);
				return;
			}
			// Only jiesuanzhuangtai "1" counts as settled, so any other value is rejected.
			if (!"1".Equals(jiuzhenka.jiesuanzhuangtai))
			{
				DuiZhangViewModel.ShowErrorMsg("该记录未结算，不能取消", IconType.Error);
				return;
			}
			object typeName = GetFieldValueByKey("jiuzhenleixing", jiuzhenka.leixing);
			if (WdWinUtils.AskYesNo($"您确定要对{typeName}的医院登记数据进行取消操作",
					"对账确认") != MessageBoxResult.Yes)
			{
				return;
			}
			try
			{
				InitYbDuiZhang();
				if ("1".Equals(jiuzhenka.leixing))
				{
					YBMenZhenPatient patient = new YBMenZhenPatient();
					patient.YBJieSuanId = jiuzhenka.jiuzhen_yibaojiesuanid;
					patient.YiBaoDjId = jiuzhenka.yiheid;
					patient.GeRenCode = jiuzhenka.rieyenno;
					patient.YBCenterCode = "";
					MenZhenJieSuanRefund(patient);
					// Clearing the card number makes a repeated cancel stop at the registration
					// check.
					jiuzhenka.jiuzhenkahao = "";
					//门诊结算了 病种登记不用退记
				}
				else if ("2".Equals(jiuzhenka.leixing))
				{
					YBZhuYuanPatient patient = new YBZhuYuanPatient();
					patient.YiBaoId = jiuzhenka.yiheid;
					patient.YBJieSuanId = jiuzhenka.jiuzhen_yibaojiesuanid;
					patient.YiBaoPatientId = jiuzhenka.rieyenno;
					patient["ChuYuanDate"] = "";
					ZhuYuanJieSuanRefund(patient);
					// The undo runs only if the refund returns normally. If the refund throws, the
					// catch reports the error instead.
					ZhuYuanDengJiUndo(patient);
					jiuzhenka.jiuzhenkahao = "";
				}
				else
				{
					// For unsupported types the card number is left unchanged.
					DuiZhangViewModel.ShowErrorMsg($"不支持的类型：{jiuzhenka.leixing}({typeName})", IconType.Error);
				}
			}
			catch (Exception exception)
			{
				DuiZhangViewModel.ShowErrorMsg("取消失败\n" + exception.Message + "\n" + exception.StackTrace, IconType.Error);
				return;
			}
		}
		#endregion
	}
}
