/*
 * A view model whose properties each read and write a value in the base class's store under a key
 * equal to the property's name. Setting ShenGao or TiZhong recomputes BMI from the pair. Setting
 * ICDList stores the list and then calls Fragment1.SetIDCList, so Fragment1 must be assigned
 * before any list is set. CheckVitalSigns checks the numeric text fields against fixed ranges and
 * reports the first failure through Fragment.Messager. GetQtDiag joins the diagnoses after the
 * first into semicolon-separated strings, and the command properties bind UI actions to handler
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
	public partial class MenZhenBingLiControlViewModel : ListViewModel<object>
	{
		private dynamic patientInfo;

		private MzCaseRec caseRec;

		/// <summary>
		/// Used only by CheckNumeric to show warnings, so it must be set before a check can fail.
		/// </summary>
		public Fragment Fragment;

		/// <summary>
		/// The ICDList setter calls into this control, so it must be non-null by the time ICDList
		/// is assigned.
		/// </summary>
		public MenZhenBingLiControl Fragment1
		{
			get;
			internal set;
		}

		/// <summary>
		/// The key string passed to GetString and SetValue must match the property name exactly, or
		/// reads and writes use different entries.
		/// </summary>
		public string ZhuSu
		{
			get { return base.GetString("ZhuSu"); }
			set { base.SetValue(value, "ZhuSu"); }
		}

		public string BingShi
		{
			get { return base.GetString("BingShi"); }
			set { base.SetValue(value, "BingShi"); }
		}

		public string JiWangShi
		{
			get { return base.GetString("JiWangShi"); }
			set { base.SetValue(value, "JiWangShi"); }
		}

		public string GuoMingShi
		{
			get { return base.GetString("GuoMingShi"); }
			set { base.SetValue(value, "GuoMingShi"); }
		}

		public string TiWen
		{
			get { return base.GetString("TiWen"); }
			set { base.SetValue(value, "TiWen"); }
		}

		public string MaiBo
		{
			get { return base.GetString("MaiBo"); }
			set { base.SetValue(value, "MaiBo"); }
		}

		public string HuXi
		{
			get { return base.GetString("HuXi"); }
			set { base.SetValue(value, "HuXi"); }
		}

		public string XueYang
		{
			get { return base.GetString("XueYang"); }
			set { base.SetValue(value, "XueYang"); }
		}

		public string XueTang
		{
			get { return base.GetString("XueTang"); }
			set { base.SetValue(value, "XueTang"); }
		}

		public string CanHouXueTang
		{
			get { return base.GetString("CanHouXueTang"); }
			set { base.SetValue(value, "CanHouXueTang"); }
		}

		/// <summary>
		/// BMI is recomputed after every assignment, even while TiZhong is still blank.
		/// </summary>
		public string ShenGao
		{
			get { return base.GetString("ShenGao"); }
			set
			{
				base.SetValue(value, "ShenGao");
				CalculateBMI();
			}
		}

		public string TiZhong
		{
			get { return base.GetString("TiZhong"); }
			set
			{
				base.SetValue(value, "TiZhong");
				CalculateBMI();
			}
		}

		/// <summary>
		/// Leaves BMI unchanged when either input is blank or not positive, and when conversion
		/// throws, so an earlier result can remain. Example: ShenGao "170" and TiZhong "65" give
		/// 1.7 m, then 65 / 2.89 = 22.491..., stored as "22.49".
		/// </summary>
		private void CalculateBMI()
		{
			if (!string.IsNullOrWhiteSpace(ShenGao) && !string.IsNullOrWhiteSpace(TiZhong))
			{
				try
				{
					decimal heightMetres = NumberUtil.ToDecimal(ShenGao) / 100m;
					decimal weight = NumberUtil.ToDecimal(TiZhong);
					// Checking that both values are positive keeps the division from failing on a
					// zero height.
					if (heightMetres > 0m && weight > 0m)
					{
						decimal d = weight / (heightMetres * heightMetres);
						// Math.Round on a decimal rounds a midpoint to the even digit by default.
						// ToString follows the current culture.
						BMI = Math.Round(d, 2).ToString();
					}
				}
				catch
				{
				}
			}
		}

		public string YiShiZhuangTai
		{
			get { return base.GetString("YiShiZhuangTai"); }
			set { base.SetValue(value, "YiShiZhuangTai"); }
		}

		public string XinLv
		{
			get { return base.GetString("XinLv"); }
			set { base.SetValue(value, "XinLv"); }
		}

		public string SuiJiXueTang
		{
			get { return base.GetString("SuiJiXueTang"); }
			set { base.SetValue(value, "SuiJiXueTang"); }
		}

		public string BMI
		{
			get { return base.GetString("BMI"); }
			set { base.SetValue(value, "BMI"); }
		}

		public string YouYanShiLi
		{
			get { return base.GetString("YouYanShiLi"); }
			set { base.SetValue(value, "YouYanShiLi"); }
		}

		public string YouYanJiaoZhengShiLi
		{
			get { return base.GetString("YouYanJiaoZhengShiLi"); }
			set { base.SetValue(value, "YouYanJiaoZhengShiLi"); }
		}

		public string YouYanYanYa
		{
			get { return base.GetString("YouYanYanYa"); }
			set { base.SetValue(value, "YouYanYanYa"); }
		}

		public string ZuoYanShiLi
		{
			get { return base.GetString("ZuoYanShiLi"); }
			set { base.SetValue(value, "ZuoYanShiLi"); }
		}

		public string ZuoYanJiaoZhengShiLi
		{
			get { return base.GetString("ZuoYanJiaoZhengShiLi"); }
			set { base.SetValue(value, "ZuoYanJiaoZhengShiLi"); }
		}

		public string ZuoYanYanYa
		{
			get { return base.GetString("ZuoYanYanYa"); }
			set { base.SetValue(value, "ZuoYanYanYa"); }
		}

		public string XueYaDi
		{
			get { return base.GetString("XueYaDi"); }
			set { base.SetValue(value, "XueYaDi"); }
		}

		public string XueYaGao
		{
			get { return base.GetString("XueYaGao"); }
			set { base.SetValue(value, "XueYaGao"); }
		}

		public string PingJunYa
		{
			get { return base.GetString("PingJunYa"); }
			set { base.SetValue(value, "PingJunYa"); }
		}

		public string TiJian
		{
			get { return base.GetString("TiJian"); }
			set { base.SetValue(value, "TiJian"); }
		}

		public ObservableCollection<MzDiagRecord> ICDList
		{
			get
			{
				// The cast fails if the store holds a value of another type under this key.
				return (ObservableCollection<MzDiagRecord>)base.GetValue("ICDList");
			}
			set
			{
				base.SetValue(value, "ICDList");
				Fragment1.SetIDCList();
			}
		}

		public string ChuLi
		{
			get { return base.GetString("ChuLi"); }
			set { base.SetValue(value, "ChuLi"); }
		}

		public bool IsGuoMingShi
		{
			get { return base.GetBool("IsGuoMingShi"); }
			set { base.SetValue(value, "IsGuoMingShi"); }
		}

		public bool IsPreview
		{
			get { return base.GetBool("IsPreview"); }
			set { base.SetValue(value, "IsPreview"); }
		}

		public Dictionary<object, object> DiagTypeDict
		{
			get { return (Dictionary<object, object>)base.GetValue("DiagTypeDict"); }
			set { base.SetValue(value, "DiagTypeDict"); }
		}

		public string SelDiagTypeValue
		{
			get { return base.GetString("SelDiagTypeValue"); }
			set { base.SetValue(value, "SelDiagTypeValue"); }
		}

		public bool IsEnableCRB
		{
			get { return base.GetBool("IsEnableCRB"); }
			set { base.SetValue(value, "IsEnableCRB"); }
		}

		public bool IsShowBtnZYGBL
		{
			get { return base.GetBool("IsShowBtnZYGBL"); }
			set { base.SetValue(value, "IsShowBtnZYGBL"); }
		}

		/// <summary>
		/// Index 0 is skipped, so with entries A, B and C the outputs hold only B and C, as "B;C".
		/// A list of zero or one entries gives two empty strings. A separator is added to both
		/// strings whenever either one is non-empty, so the codes and names stay aligned position
		/// by position.
		/// </summary>
		private void GetQtDiag(out string qtDiagCode, out string qtDiagName)
		{
			qtDiagCode = "";
			qtDiagName = "";
			if (ICDList.Count <= 1)
			{
				return;
			}
			for (int i = 1; i < ICDList.Count; i++)
			{
				if (!string.IsNullOrWhiteSpace(qtDiagCode) || !string.IsNullOrWhiteSpace(qtDiagName))
				{
					qtDiagCode += ";";
					qtDiagName += ";";
				}
				qtDiagName += ICDList[i].IcdName;
				qtDiagCode += ICDList[i].Icd;
			}
		}

		/// <summary>
		/// Each read of a command property builds a new ActionCommand instance.
		/// </summary>
		public ICommand CommandSaveBingLi => new ActionCommand(new Action<object>(o => OnSaveClick()), 0L, null);

		public ICommand CommandPrintBingLi => new ActionCommand(new Action<object>(Print), 0L, null);

		public ICommand CommandSaveToTemplate => new ActionCommand(new Action<object>(SaveAsCaseTemplate), 0L, null);

		public ICommand CommandImportTemplate => new ActionCommand(new Action<object>(SelectCaseTemplate), 0L, null);

		public ICommand CommandVisitZYGBL => new ActionCommand(new Action<object>(OpenEyeInspectionResults), 0L, null);

		/// <summary>
		/// Because &amp;&amp; short-circuits, checking stops at the first invalid field, so only
		/// one warning is shown per call. Blank fields pass.
		/// </summary>
		internal bool CheckVitalSigns()
		{
			return CheckNumeric("体温", TiWen, 30f, 48f) && CheckNumeric("脉搏", MaiBo, 35f, 200f) && CheckNumeric("呼吸", HuXi, 8f, 60f) && CheckNumeric("血氧", XueYang, 50f, 100f) && CheckNumeric("末梢血糖", XueTang, 1f, 40f) && CheckNumeric("餐后血糖", CanHouXueTang, 1f, 40f) && CheckNumeric("身高", ShenGao, 30f, 280f) && CheckNumeric("体重", TiZhong, 1f, 400f) && CheckNumeric("心率", XinLv, 35f, 200f) && CheckNumeric("末梢血糖", SuiJiXueTang, 1f, 40f) && CheckNumeric("右眼视力", YouYanShiLi, 0f, 5f) && CheckNumeric("右眼矫正视力", YouYanJiaoZhengShiLi, 0f, 5f) && CheckNumeric("右眼眼压", YouYanYanYa, 5f, 40f) && CheckNumeric("左眼视力", ZuoYanShiLi, 0f, 5f) && CheckNumeric("左眼矫正视力", ZuoYanJiaoZhengShiLi, 0f, 5f) && CheckNumeric("左眼眼压", ZuoYanYanYa, 5f, 40f) && CheckNumeric("最低血压", XueYaDi, 10f, 300f) && CheckNumeric("最高血压", XueYaGao, 10f, 300f) && CheckNumeric("平均压", PingJunYa, 10f, 200f);
		}

		/// <summary>
		/// Returns true for blank text. Otherwise the text must parse as a float
		/// (culture-dependent) and lie within the inclusive range [min, max]. Example: TiWen "48"
		/// passes, while "52" shows the range warning and returns false.
		/// </summary>
		private bool CheckNumeric(string name, string value, float min, float max)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return true;
			}
			if (!float.TryParse(value, out var result))
			{
				Fragment.Messager.Warning(name + "不是数字");
				return false;
			}
			if (result < min || result > max)
			{
				Fragment.Messager.Warning($"{name}应介于{min}至{max}之间");
				return false;
			}
			return true;
		}
	}
}
