using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Markup;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;

namespace RenneZa.His.WeiHu.Dialogs
{
	public class AddOrModifyChuangWeiFragment : DialogFragmentModal, IComponentConnector
	{
		private Action<ZyDictBed> dbd;

		public static int MODULE_ID;

		internal AddOrModifyChuangWeiVM Model;

		private bool _contentLoaded;

		public Action<ZyDictBed> SubmitedAction
		{
			get
			{
				return dbd;
			}
			set
			{
				dbd = value;
			}
		}

		static AddOrModifyChuangWeiFragment()
		{
			cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.MwMi0hXzNdo17();
			MODULE_ID = 202002;
		}

		public AddOrModifyChuangWeiFragment(ZyDictBed dictBed)
		{
			cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.MwMi0hXzNdo17();
			InitializeComponent();
			Model.ModuleId = MODULE_ID;
			Model.DictBed = dictBed;
			if (dictBed.Id == 0)
			{
				Model.Title = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29606);
				return;
			}
			Model.Title = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29618);
		}

		protected override async void OnCommandSubmit(object obj)
		{
			if (await Model.SaveDataAsync())
			{
				SubmitedAction?.Invoke(Model.DictBed);
				base.ParentFragment?.FragmentClose(this);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		public void InitializeComponent()
		{
			if (!_contentLoaded)
			{
				_contentLoaded = true;
				System.Uri resourceLocator = new System.Uri(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29630), System.UriKind.Relative);
				System.Windows.Application.LoadComponent(this, resourceLocator);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			if (connectionId == 1)
			{
				Model = (AddOrModifyChuangWeiVM)target;
			}
			else
			{
				_contentLoaded = true;
			}
		}
	}
	public class AddOrModifyFaPiaoLingYongViewModel : ModalViewModel
	{
		public bool IsAdd
		{
			get
			{
				return GetBool(true, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13228));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13228));
			}
		}

		public GyInvoiceApplyRec GyInvoiceApply
		{
			get
			{
				return (GyInvoiceApplyRec)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29768));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29768));
			}
		}

		public object HospitalCode => RenneZa.His.Common.His.his.HospitalCode;

		public Dictionary<object, object> OperateMap
		{
			get
			{
				return (Dictionary<object, object>)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13940));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13940));
			}
		}

		public Dictionary<object, object> BillTypeMap
		{
			get
			{
				return (Dictionary<object, object>)GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13964));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(13964));
			}
		}

		public AddOrModifyFaPiaoLingYongViewModel()
		{
			cJxwT5Abi5ieaPFhYb.VGBw0HDkD6ecRxNgrT.MwMi0hXzNdo17();
		}

		public void InitData()
		{
			List<object> dataMapList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User);
			OperateMap = dataMapList.ToDictionary((object m) => ((dynamic)m).Id.ToString(), (object m) => ((dynamic)m).Name);
			List<object> dataMap = HisLocalCacheUtil.LoadGroupData(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29800));
			BillTypeMap = dataMap.ToDictionary((object m) => ((dynamic)m).Id, (object m) => ((dynamic)m).Name);
		}

		public async Task<bool> SaveDataAsync()
		{
			string beginCode = "";
			string endCode = "";
			int count = 0;
			GyInvoiceApplyRec GyInvoiceApply = this.GyInvoiceApply;
			if (string.IsNullOrEmpty(GyInvoiceApply.StartNo))
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(60274));
				return false;
			}
			if (string.IsNullOrEmpty(GyInvoiceApply.EndNo))
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(60292));
				return false;
			}
			if (GyInvoiceApply.Type < 1)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(60310));
				return false;
			}
			if (!GyInvoiceApply.UserId.HasValue)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(60328));
				return false;
			}
			beginCode = GyInvoiceApply.StartNo.Trim();
			endCode = GyInvoiceApply.EndNo.Trim();
			int count2 = (count = CalcBillCount(beginCode, endCode));
			if (count2 <= 0)
			{
				return false;
			}
			try
			{
				base.Loading?.Show();
				long num = await ServiceRequestV2.Post(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(60348)).Json().AddDataValues(GyInvoiceApply)
					.RequestOne<long>(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35024));
				if (IsAdd)
				{
					GyInvoiceApply.Id = num;
					GyInvoiceApply.LastNum = count;
					GyInvoiceApply.RecDate = DateTime.Now;
				}
				else
				{
					int? bed = ((!GyInvoiceApply.Num.HasValue) ? ((int?)null) : new int?(count - GyInvoiceApply.Num.GetValueOrDefault()));
					int? num2 = GyInvoiceApply.LastNum;
					GyInvoiceApply.LastNum = ((num2.HasValue && bed.HasValue) ? new int?(num2.GetValueOrDefault() + bed.GetValueOrDefault()) : ((int?)null));
				}
				GyInvoiceApply.Num = count;
				GyInvoiceApply.OperatorId = RenneZa.His.Common.His.his.UserId;
				return true;
			}
			catch (Exception ex)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(45794) + ex.Message);
				return false;
			}
			finally
			{
				base.Loading?.Hide();
			}
		}

		private int CalcBillCount(string beginCode, string endCode)
		{
			if (beginCode.Length != endCode.Length)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29808));
				return -1;
			}
			string numStr = RenneZa.Common.Util.NumberUtil.GetNumStr(beginCode);
			long num = long.Parse(RenneZa.Common.Util.NumberUtil.GetNumStr(endCode)) - long.Parse(numStr) + 1;
			if (num <= 0)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29860));
				return -1;
			}
			if (num > 10000)
			{
				WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29904));
				return -1;
			}
			char[] charArray = beginCode.ToCharArray();
			char[] charArray2 = endCode.ToCharArray();
			for (int i = 0; i < beginCode.Length; i++)
			{
				char c = charArray[i];
				char c2 = charArray2[i];
				if (c != c2 && (!char.IsDigit(c) || !char.IsDigit(c2)))
				{
					WdWinUtils.Alert(base.Messager, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(29932));
					return -1;
				}
			}
			return (int)num;
		}

		public ICommand RadioChangeCommand => new RenneZa.Common.Command.ActionCommand(delegate(object obj)
		{
			GyInvoiceApply.UseMode = int.Parse(obj.ToString());
		});
	}
}
