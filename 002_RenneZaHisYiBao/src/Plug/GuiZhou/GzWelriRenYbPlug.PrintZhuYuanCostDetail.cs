/*
 * Builds an XML request from the patient's insurance fields and a fresh temp-file path, then calls
 * the insurance center service, which is expected to write its result rows into that file. The
 * file is read as GBK text with tab-separated columns, and each row is matched to the hospital's
 * own cost details for the same admission. Matched, center-only and HIS-only entries are put into
 * one list with a comparison state and shown in a cost-detail view. Any failure other than a
 * YBException is stored on the context and rethrown as a YBException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
	public sealed partial class GzWelriRenYbPlug : YBBase
	{
		#region 自定义/自助设备

		/// <summary>
		/// 打印住院患者费用清单[连接中心服务]
		/// </summary>
		public override void PrintZhuYuanCostDetail(YBZhuYuanPatient patient)
		{
			try
			{
				if (patient == null)
				{
					throw new Exception("病人没有登记医保");
				}

				_ = context.Input;

				//医保返回结果保存在该文件中
				string file_path = Path.GetTempFileName();

				StringBuilder sb = new StringBuilder(500);
				sb.Append("     <input CalFlag='0'>").Append(patient.YiBaoId).Append("</input>").AppendLine();
				sb.Append("     <input MedType='0'>").Append(patient.YiLiaoType).Append("</input>").AppendLine();
				sb.Append("     <input MedNo='0'>").Append(patient["YLFKFSband"]).Append("</input>").AppendLine();
				sb.Append("     <input FilePath='").Append(file_path).Append("'></input>").AppendLine();
				// The consume-date element is added only when the patient is non-local and the
				// context holds the key; the value itself is read from the patient.
				if (isNonlocal && context.ContainsKey("consume_start_date"))
				{
					sb.Append("     <input ConsumeDate='").Append(patient["consume_start_date"]).Append("'></input>").AppendLine();
				}
				// The input lines are wrapped by inputFormat, and the result is kept in the shared
				// field astr_jysr_xml.
				astr_jysr_xml = string.Format(inputFormat, sb.ToString());

				string strJYSC = "";

				//调用医保中心服务
				Exception error = CallSvr(context, GZServices.MZTCBXH.JiZhuYiYuan.RenYuanXinXiChaXun, "00", astr_jysr_xml, ref strJYSC, false);
				// CallSvr returns its failure instead of throwing, so it is thrown here and
				// reaches the outer handlers.
				if (error != null)
				{
					throw error;
				}

				//调用his查询
				var items = RenneZa.Api.V2.His.Api.ZyPrescriptionDetailApi.ListPatientCostDetail(RenneZa.His.Common.His.his.HospitalCode, patient.ZhuYuanNo);

				// Every line must split into at least 21 tab-separated columns, or the indexing
				// below throws and the error is wrapped in a YBException. An empty file gives no
				// center rows.
				var lines = File.ReadAllLines(file_path, Encoding.GetEncoding("GBK"));
				List<dynamic> data_items = new List<dynamic>();
				foreach (var line in lines)
				{
					dynamic t = new System.Dynamic.ExpandoObject();
					string[] cols = line.Split('\t');
					t.UseageDate = cols[0];
					t.ExecRate = cols[1];
					t.Spec = cols[2];
					t.Unit = cols[3];
					t.Amount = cols[4];
					t.InvoiceNo = cols[5];
					t.ItemGrade = cols[6];
					t.ItemCode = cols[7];
					t.ItemName = cols[8];
					t.CoverFlag = cols[9];
					t.LtHosShare = cols[10];
					t.HireAmount = cols[11];
					t.CasherName = cols[12];
					t.BigType = cols[13];
					t.CenterShouldpay = cols[14];
					t.GrShould = cols[15];
					t.SelfFund = cols[16];
					t.SelfExpense = cols[17];
					t.ReplyInfo = cols[18];
					t.RetVal = cols[19];
					t.ProjectCode = cols[20];

					// Rows are joined on the second column against the HIS item Id as text; for
					// example, Id 1024 matches a row whose second column is "1024".
					var deatail = items.Find(i => i.Id.ToString() == (string)t.ExecRate);
					if (deatail != null)
					{
						t.HisQuantity = deatail.Quantity;
						t.HisUnitPrice = deatail.ExecUnitPrice;
						t.HisMoney = deatail.Money;
						// HireAmount must parse as a decimal, or this throws. With "12.50" against
						// a HIS money of 12.00, the row is flagged "*".
						t.MoneyDiffFlag = decimal.Parse(t.HireAmount) != t.HisMoney ? "*" : "";
						t.CompareState = "已上传";
						decimal paid = 0;
						// With a HIS money of 20 and a column value of "18.5", MoneyDiff is 1.5. A
						// non-numeric value gives 0.
						if (decimal.TryParse(t.CasherName, out paid))
						{
							t.MoneyDiff = t.HisMoney - paid;
						}
						else
						{
							t.MoneyDiff = 0;
						}
						// Removing the match leaves only unmatched HIS items for the second loop.
						// Because Find takes the first hit, a repeated Id pairs with the next
						// detail.
						items.Remove(deatail);
					}
					else
					{
						t.HisQuantity = "-";
						t.HisUnitPrice = "-";
						t.HisMoney = "-";
						t.MoneyDiffFlag = "";
						t.CompareState = "HIS无此明细";
						t.MoneyDiff = 0;
					}

					data_items.Add(t);
				}

				// These HIS items had no center row. Spec and Unit carry the HIS item code and
				// name, and every center column is left blank.
				foreach (var item in items)
				{
					dynamic t = new System.Dynamic.ExpandoObject();
					t.HisQuantity = item.Quantity.ToString();
					t.HisUnitPrice = item.ExecUnitPrice.ToString();
					t.HisMoney = item.Money;
					t.ExecRate = item.Id.ToString();
					t.Spec = item.ItemCode;
					t.Unit = item.ItemName;
					t.MoneyDiff = 0;
					t.UseageDate = "";
					t.Amount = "";
					t.InvoiceNo = "";
					t.ItemGrade = "";
					t.ItemCode = "";
					t.ItemName = "";
					t.CoverFlag = "";
					t.LtHosShare = "";
					t.HireAmount = "";
					t.CasherName = "";
					t.BigType = "";
					t.CenterShouldpay = "";
					t.GrShould = "";
					t.SelfFund = "";
					t.SelfExpense = "";
					t.ReplyInfo = "";
					t.RetVal = "";
					t.ProjectCode = "";
					t.MoneyDiffFlag = "";
					t.CompareState = "未上传";

					data_items.Add(t);
				}

				List<string> hideCols = new List<string>("InsuAdmDiv,ClinicDocName,InsuAdmDiv,ClinicDocName,ClinicPayCode,CoverFlag,LtHosShare,HireAmount,ProjectCode,RetVal,ReplyInfo,BigType,Unit".Split(','));
				List<string> mergeCols = new List<string>("Id,Type,BabyFlag,RecordDate,State,DeptId,DoctorCode,HospitalCode,ZhuYuanNo,ItemCode,ItemName,HisPriceCode,HisPriceName,Spec,ExecUnitPrice,ExecDispensaryCode".Split(','));

				YiBaoCostDetailListFgmVM.Show(patient.PatientName, data_items, hideCols, mergeCols, "单项费用医保综合查询未上传返回列表", null);
			}
			catch (YBException)
			{
				throw;
			}
			catch (Exception ex)
			{
				// The original exception is kept on the context before the message is wrapped.
				context.Exception = ex;
				throw new YBException(string.Concat("打印住院费用清单失败：", ex.Message), context);
			}
		}
		#endregion
	}
}
