/*
 * After an outpatient registration is settled, this code collects settlement and registration
 * fields into one dictionary. For a positive total it can then issue an electronic invoice and
 * offer a paper invoice print, and it prints a registration slip according to a module parameter
 * before reporting success. The same dictionary feeds both the invoice print and the slip print.
 * The method is async void, so callers cannot await it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.MenZhen.Util;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;


namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<Object>
    {
        private async void CreateBill(MzSettlement settModel, MzRegisterInfo regModel)
		{
			int.Parse(this.SelBrlxValue);
			// TotalMoney must hold a value here, because .Value throws InvalidOperationException
			// on null.
			decimal totalMoney = settModel.TotalMoney.Value;
			// The index initializer assigns through the indexer, so repeated keys such as BrXm or
			// KeShi overwrite the earlier value instead of throwing.
			Dictionary<string, Object> dictionary = new Dictionary<string, Object>
			{
				["JieSuanID"] = settModel.Id,
				["BrXm"] = settModel.PatientName,
				["BrXb"] = settModel.PatientSex,
				["BrNl"] = settModel.PatientAge,
				["JingE"] = settModel.TotalMoney,
				["ShiShouJinE"] = settModel.ShiShouMoney ?? 0m,
				["BaoXiaoJinE"] = settModel.YbReimburse ?? 0m,
				["ZhangHuZhiFu"] = settModel.YbAccountPay ?? 0m,
				["JiChuTongChou"] = settModel.YbBasicOverall ?? 0m,
				["QiTaBaoXiao"] = settModel.YbOtherReimburse ?? 0m,
				["YiBaoKH"] = settModel.YbCard,
				["GuaHaoHM"] = regModel.MzHm,
				["GuaHaoXH"] = regModel.RegisterId,
				["FaPiaoHM"] = settModel.InvoiceNo,
				["BingRenLeiXing"] = this.Brlx[this.SelBrlxValue],
				["BingZhongDM"] = settModel.MedicalTypeCode ?? 0,
				["BeiZhu"] = (settModel.Remark ?? ""),
				["DanYuan"] = "",
				["KeShi"] = this.SelectedDept + "",
				["JieSuanYuan"] = ((this.SelectedDoctor == null) ? Common.His.his.UserName : (this.SelectedDoctor + "")),
				["JieSuanFangShi"] = (this.SelectedPayType.PayName ?? ""),
				["MeiHuoYouHui"] = settModel.DiscountReduction,
				["ZhengJuHM"] = "",
				["GuaHaoBianHao"] = regModel.RegisterId,
				["ZuHuiId"] = settModel.Id,
				["BrXm"] = settModel.PatientName,
				["BrXb"] = settModel.PatientSex,
				["BrNl"] = settModel.PatientAge,
				["KeShi"] = this.SelectedDept + "",
				["JieSuanYuan"] = ((this.SelectedDoctor == null) ? Common.His.his.UserName : (this.SelectedDoctor + "")),
				["JingE"] = settModel.TotalMoney,
				["BingZhongFenLei"] = "",
				["QiTa"] = ""
			};
			// A zero or negative total skips every invoice step, but the slip printing below still
			// runs.
			if (totalMoney > 0m)
			{
				string electronicInvoiceParam = HisUtils.GetElectronicInvoiceParam();
				string config = HisConfiguration.GetConfig("SYS_INVOICE_ELECTRONIC_TYPE", "");
				// Electronic invoicing runs only when both the system config and the invoice
				// parameter equal "1". The finally block hides the loading indicator even when the
				// call fails, and a failure only shows an alert.
				if ("1" == config && "1" == electronicInvoiceParam)
				{
					try
					{
						base.Loading.Show("正在开票，请稍候...");
						InvoiceInfo invoiceInfo = new InvoiceInfo();
						invoiceInfo.JieSuanID = dictionary["JieSuanID"].ToString();
						invoiceInfo.InvoiceNo = dictionary["FaPiaoHM"].ToString();
						await InvoiceService.New().MzJieSuanKaiPiao(invoiceInfo);
					}
					catch (Exception ex)
					{
						WdWinUtils.Alert("开票错误：" + ex.Message, "提示");
					}
					finally
					{
						base.Loading.Hide();
					}
				}
				// Module parameter SYS_PA_100039 set to "1" turns on the paper invoice prompt.
				if (HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100039, "", false).Equals("1"))
				{
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append(regModel.Name).Append("请先开发一发票再挂号？");
					decimal paidMoney = settModel.ShiShouMoney ?? 0m;
					// A null paid amount counts as 0, so no prompt is shown.
					if (paidMoney > 0m)
					{
						stringBuilder.AppendLine();
						stringBuilder.Append("实收金额：");
						stringBuilder.AppendLine();
						stringBuilder.Append(settModel.ShiShouMoney).Append("请点击“是”开发票，点击“否”不开发票，直接挂号！");
						if (MessageBoxResult.Yes == System.Windows.MessageBox.Show(stringBuilder.ToString(), "提示", MessageBoxButton.YesNo))
						{
							try
							{
								// If IsHavePrint returns true, InvoiceService prints by settlement
								// id. Otherwise the report helper prints from the dictionary.
								if (InvoiceService.New().IsHavePrint())
								{
									InvoiceService.New().Print(dictionary["JieSuanID"].ToString(), SysConstant.MZ, false);
								}
								else
								{
									MzReportUtil.MzFyFaPiaoPrint(dictionary, this.IsPreview);
								}
							}
							catch (Exception ex2)
							{
								WdWinUtils.Alert("开票错误：" + ex2.Message, "提示");
							}
						}
					}
					// Fphm is replaced by a freshly fetched outpatient code only when it already
					// has a value.
					if (!string.IsNullOrEmpty(this.Fphm))
					{
						this.Fphm = await CommUtil.GetFPcode((short)SysConstant.MZ);
					}
				}
			}
			// SYS_PA_100020 set to "1" asks before printing the slip and "2" prints without
			// asking. Any other value prints nothing.
			if (HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100020, "", false).Equals("1"))
			{
				if (System.Windows.MessageBox.Show("是否要打印挂号小票？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					MzReportUtil.MzGhXiaoPiaoPrint(dictionary, this.IsPreview);
				}
			}
			else if (HisModule.HisParam(base.ModuleId, HisSysParam.SYS_PA_100020, "", false).Equals("2"))
			{
				MzReportUtil.MzGhXiaoPiaoPrint(dictionary, this.IsPreview);
			}
			// The success message appears even after an invoice error alert.
			base.Messager.Info("挂号成功");
		}
    }
}
