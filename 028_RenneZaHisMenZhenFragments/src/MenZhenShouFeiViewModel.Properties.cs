/*
 * Exposes the view model's bindable state as properties that all read and write through GetValue
 * and SetValue, keyed by a string equal to the property name. Most are plain pass-throughs. Two
 * setters add logic: choosing a settlement patient passes through a check and a follow-up call,
 * and choosing an order search row adds that row rather than storing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models.Model;

namespace RenneZa.His.MenZhen.Fragments {
	public partial class MenZhenShouFeiViewModel : ListViewModel<object> {
		public dynamic SelJieSuanPatientItem {
			get { return this.GetValue("SelJieSuanPatientItem"); }
			set {
				// The check runs before the null test, so JieSuanSelChangeBefore also receives
				// null and can reject a selection before anything is stored.
				if (!JieSuanSelChangeBefore(value))
				{
					return;
				}
				// A null that passes the check is dropped, so the stored selection cannot be
				// cleared through this setter.
				if (value == null)
				{
					return;
				}
				// The value is stored before JieSuanSelChange is called with it, so the getter
				// already returns the new selection during that call.
				this.SetValue(value, "SelJieSuanPatientItem");
				JieSuanSelChange(value);
			}
		}

		public ObservableCollection<MzPrescriptionViewModel> ChuFangList {
			// Each getter casts the stored object to its declared type, so a value of another type
			// stored under the same key throws InvalidCastException here.
			get { return ((ObservableCollection<MzPrescriptionViewModel>)this.GetValue("ChuFangList")); }
			set { this.SetValue(value, "ChuFangList"); }
		}

		public MzPrescriptionViewModel SelChuFangItem {
			get { return ((MzPrescriptionViewModel)this.GetValue("SelChuFangItem")); }
			set { this.SetValue(value, "SelChuFangItem"); }
		}

		public ObservableCollection<MzSettCostViewModel> FareList {
			get { return ((ObservableCollection<MzSettCostViewModel>)this.GetValue("FareList")); }
			set { this.SetValue(value, "FareList"); }
		}

		public MzSettCostViewModel SelFareItem {
			get { return ((MzSettCostViewModel)this.GetValue("SelFareItem")); }
			set { this.SetValue(value, "SelFareItem"); }
		}
		/// <summary>
		/// The key string must match in the getter and the setter, or the getter reads a different
		/// slot than the setter writes.
		/// </summary>
		public Dictionary<object,object> BiaoShiDict { get{ return ((Dictionary<object,object>)this.GetValue("BiaoShiDict")); } set{ this.SetValue(value, "BiaoShiDict"); } } 
		public Dictionary<object,object> DwDict { get{ return ((Dictionary<object,object>)this.GetValue("DwDict")); } set{ this.SetValue(value, "DwDict"); } } 
		public Dictionary<object,object> FylbDict { get{ return ((Dictionary<object,object>)this.GetValue("FylbDict")); } set{ this.SetValue(value, "FylbDict"); } } 
		public Dictionary<object,object> JxDict { get{ return ((Dictionary<object,object>)this.GetValue("JxDict")); } set{ this.SetValue(value, "JxDict"); } } 
		public Dictionary<object,object> KsDict { get{ return ((Dictionary<object,object>)this.GetValue("KsDict")); } set{ this.SetValue(value, "KsDict"); } } 
		public List<Object> JieDanKeShiDatas { get{ return ((List<Object>)this.GetValue("JieDanKeShiDatas")); } set{ this.SetValue(value, "JieDanKeShiDatas"); } } 

		public bool IsPrintFaPiao {
			// Flag values are read with GetBool rather than a cast, unlike the object-typed
			// properties above.
			get { return  GetBool("IsPrintFaPiao"); }
			set { this.SetValue(value, "IsPrintFaPiao"); }
		}

		public bool IsPrintChuFangDan {
			get { return  GetBool("IsPrintChuFangDan"); }
			set { this.SetValue(value, "IsPrintChuFangDan"); }
		}

		public bool IsPrintQingDan {
			get { return  GetBool("IsPrintQingDan"); }
			set { this.SetValue(value, "IsPrintQingDan"); }
		}

		public bool IsPrintYiBaoJieSuanDan {
			get { return  GetBool("IsPrintYiBaoJieSuanDan"); }
			set { this.SetValue(value, "IsPrintYiBaoJieSuanDan"); }
		}

		public bool IsChargedPrint {
			get { return  GetBool("IsChargedPrint"); }
			set { this.SetValue(value, "IsChargedPrint"); }
		}

		public int ColumnCount {
			get { return  GetInt("ColumnCount"); }
			set { this.SetValue(value, "ColumnCount"); }
		}

		public string NameItemStyle {
			get { return  GetString("NameItemStyle"); }
			set { this.SetValue(value, "NameItemStyle"); }
		}

		public bool YzThingFocus {
			get { return  GetBool("YzThingFocus"); }
			set { this.SetValue(value, "YzThingFocus"); }
		}

		public string YzThing {
			get { return  GetString("YzThing"); }
			set { this.SetValue(value, "YzThing"); }
		}
		public List<Object> OpenYiZhuViewDatas { get{ return ((List<Object>)this.GetValue("OpenYiZhuViewDatas")); } set{ this.SetValue(value, "OpenYiZhuViewDatas"); } } 

		public dynamic YiZhuNameSeachRow {
			get { return this.GetValue("YiZhuNameSeachRow"); }
			set {
				// A null row is ignored.
				if (value != null)
				{
					// The search text is cleared before the row is added. The row itself is never
					// stored by this setter, so the getter returns only what some other code
					// stored under this key.
					YzThing = "";
					this.AddSelectedRow(value);
				}
			}
		}

		public ActionCommand CommandQuery {
			get { return ((ActionCommand)this.GetValue("CommandQuery")); }
			set { this.SetValue(value, "CommandQuery"); }
		}

		public ActionCommand CommandReadYBCard {
			get { return ((ActionCommand)this.GetValue("CommandReadYBCard")); }
			set { this.SetValue(value, "CommandReadYBCard"); }
		}

		public ICommand CommandGzHealthCodeVerify {
			// This command is typed ICommand rather than ActionCommand, so any ICommand
			// implementation can be assigned to it.
			get { return ((ICommand)this.GetValue("CommandGzHealthCodeVerify")); }
			set { this.SetValue(value, "CommandGzHealthCodeVerify"); }
		}

		public ActionCommand CommandSettlement {
			get { return ((ActionCommand)this.GetValue("CommandSettlement")); }
			set { this.SetValue(value, "CommandSettlement"); }
		}
	}
}
