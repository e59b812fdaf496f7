/*
 * Builds the drug-detail part of a prescription XML payload. Each dynamic prescription line
 * becomes a YYXX record, and the string that the base class's getXMLstr returns for it is appended
 * to the result. buzType picks the input shape: 1 reads one set of property names, and any other
 * value reads another. Both branches set the same fixed codes and use the jxMap and unitMap
 * lookups on this instance. Both also run the same three ThirdDictUtils dictionary lookups.
 */
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using RenneZa.ThirdParty.Interface.MedicalCommunity.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Pulg.WeiNing
{
	public partial class WnMCPlug : MCBase
	{
		/// <summary>
		/// Returns one XML fragment per element of drugPDetailList, in input order, and an empty
		/// list yields an empty string; patient must expose age.
		/// </summary>
		private string getPrescriptionXML(dynamic drugPDetailList, dynamic patient, int buzType = 0)
		{
			string text = "";
			if (buzType == 1)
			{
				foreach (dynamic item in drugPDetailList)
				{
					YYXX yyxx = new YYXX();
					yyxx.CFH = item.cfh?.ToString();
					yyxx.CFMXID = item.cfmxid?.ToString();
					yyxx.YZLB = "0";
					yyxx.CFZJE = (decimal)item.hjje;
					// Only an age above 14 gives 1, so age 14 gives 0 and age 15 gives 1.
					yyxx.CFBSDM = (patient.age > 14) ? "1" : "0";
					yyxx.YPYNDM = item.pidDetail;
					yyxx.YPPTZXDM = item.pidDetail;
					yyxx.YPMC = item.pidDetail;
					yyxx.YPDJ = (decimal)item.dj;
					// The line amount is unit price times quantity: dj 2.5 and sl 4 give 10.
					yyxx.YPJE = (decimal)(item.dj * item.sl);
					yyxx.ZYBZ = "0";
					yyxx.YPLXDM = "2";
					yyxx.YPLXMC = "西药";
					yyxx.YNYPJXDM = item.jxid;
					// The form name comes from jxMap only when the code is non-blank and present
					// as a key; otherwise it is 其他.
					if (!string.IsNullOrWhiteSpace(yyxx.YNYPJXDM) && this.jxMap.ContainsKey(yyxx.YNYPJXDM))
					{
						yyxx.YNYPJXMC = this.jxMap[yyxx.YNYPJXDM];
					}
					else
					{
						yyxx.YNYPJXMC = "其他";
					}
					// The local form code is translated through dictionary 140001003; a null
					// result leaves both code and name null through the null-conditional access.
					dynamic dictValueInfo = ThirdDictUtils.getDictValueInfo("140001003", yyxx.YNYPJXDM);
					yyxx.YPJXDM = dictValueInfo?.code;
					yyxx.YPJXMC = dictValueInfo?.value;
					yyxx.YPGG = item.gg;
					yyxx.YNYPSYPLDM = item.pidDetail;
					yyxx.YNYPSYPLMC = item.text;
					dynamic dictValueInfo2 = ThirdDictUtils.getDictValueInfo("K010009", yyxx.YNYPSYPLDM);
					yyxx.YPSYPLDM = dictValueInfo2?.code;
					yyxx.YPSYPLMC = dictValueInfo2?.value;
					yyxx.YPSYCJL = item.izbz;
					yyxx.YPSYJLDW = item.ypdw;
					// Here the dosage value is checked for blank before it is looked up in
					// unitMap.
					if (!string.IsNullOrWhiteSpace(item.dosage) && this.unitMap.ContainsKey(item.dosage?.ToString()))
					{
						yyxx.YPSYSLDW = this.unitMap[item.dosage?.ToString()];
					}
					else
					{
						yyxx.YPSYSLDW = "其他";
					}
					yyxx.YPSYZSL = item.sl;
					yyxx.YNYPSYTJDM = item.yfpc;
					// The route name is left empty in this branch, so only the dictionary fields
					// below carry a route name.
					yyxx.YNYPSYTJMC = "";
					dynamic dictValueInfo3 = ThirdDictUtils.getDictValueInfo("K010027", yyxx.YNYPSYTJDM);
					yyxx.YPSYTJDM = dictValueInfo3?.code;
					yyxx.YPSYTJMC = dictValueInfo3?.value;
					yyxx.KFSJ = item.kfsj;
					yyxx.SFDQCF = "0";
					yyxx.SFXKCF = "0";
					yyxx.KFYSGH = item.userId?.ToString();
					yyxx.KFYSXM = HisUtils.FindDoctorNameById(yyxx.KFYSGH?.ToString(), "");
					text += base.getXMLstr<YYXX>(yyxx);
				}
			}
			else
			{
				// Any buzType other than 1 lands here and reads price, count and totalCost instead
				// of dj, sl and hjje.
				foreach (dynamic item in drugPDetailList)
				{
					YYXX yyxx = new YYXX();
					yyxx.CFH = item.cfh;
					yyxx.CFMXID = item.mcardNo;
					yyxx.YZLB = "0";
					yyxx.CFZJE = (decimal)item.totalCost;
					yyxx.CFBSDM = (patient.age > 14) ? "1" : "0";
					yyxx.YPYNDM = item.pidDetail;
					yyxx.YPPTZXDM = item.pidDetail;
					yyxx.YPMC = item.pidDetail;
					yyxx.YPDJ = (decimal)item.price;
					yyxx.YPJE = (decimal)(item.price * item.count);
					yyxx.ZYBZ = "0";
					yyxx.YPLXDM = "2";
					yyxx.YPLXMC = "西药";
					yyxx.YNYPJXDM = item.jxid;
					if (!string.IsNullOrWhiteSpace(yyxx.YNYPJXDM) && this.jxMap.ContainsKey(yyxx.YNYPJXDM))
					{
						yyxx.YNYPJXMC = this.jxMap[yyxx.YNYPJXDM];
					}
					else
					{
						yyxx.YNYPJXMC = "其他";
					}
					dynamic dictValueInfo = ThirdDictUtils.getDictValueInfo("140001003", yyxx.YNYPJXDM);
					yyxx.YPJXDM = dictValueInfo?.code;
					yyxx.YPJXMC = dictValueInfo?.value;
					yyxx.YPGG = item.remark;
					yyxx.YNYPSYPLDM = item.uid;
					yyxx.YNYPSYPLMC = item.uname;
					dynamic dictValueInfo2 = ThirdDictUtils.getDictValueInfo("K010009", yyxx.YNYPSYPLDM);
					yyxx.YPSYPLDM = dictValueInfo2?.code;
					yyxx.YPSYPLMC = dictValueInfo2?.value;
					yyxx.YPSYCJL = (decimal)item.izbz;
					yyxx.YPSYJLDW = item.unit;
					if (this.unitMap.ContainsKey(item.unitMedicineWay?.ToString()))
					{
						yyxx.YPSYSLDW = this.unitMap[item.unitMedicineWay?.ToString()];
					}
					else
					{
						yyxx.YPSYSLDW = "其他";
					}
					yyxx.YPSYZSL = (decimal)item.count;
					yyxx.YNYPSYTJDM = item.yfpc;
					yyxx.YNYPSYTJMC = item.yfpcmc;
					dynamic dictValueInfo3 = ThirdDictUtils.getDictValueInfo("K010027", yyxx.YNYPSYTJDM);
					yyxx.YPSYTJDM = dictValueInfo3?.code;
					yyxx.YPSYTJMC = dictValueInfo3?.value;
					yyxx.KFSJ = item.nowDate;
					yyxx.SFDQCF = "0";
					yyxx.SFXKCF = "0";
					yyxx.KFYSGH = item.doctor;
					yyxx.KFYSXM = HisUtils.FindDoctorNameById(item.doctor?.ToString());
					// Fragments are concatenated directly, with no separator or wrapping element
					// added by this method.
					text += base.getXMLstr<YYXX>(yyxx);
				}
			}
			return text;
		}
	}
}
