/*
 * Holds the bindable state of a list screen: filter flags, a search key, selection indexes and
 * values, lookup dictionaries, command objects and a YkInventoryRec model. No property has its own
 * field. Each getter reads, and each setter writes, the base class's value store under the
 * property's name, using typed helpers for bool, int and string and a cast for the rest. The
 * constructor sets nothing, so commands, dictionaries and the model must be assigned before
 * anything relies on them.
 */
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;

namespace RenneZa.His.YaoKu.Fragments
{
	/// <summary>
	/// Inherits the keyed value store and its GetBool, GetInt, GetString and GetValue accessors
	/// from ListViewModel, here with dynamic as the type argument.
	/// </summary>
	public class PanDianViewModel : ListViewModel<dynamic>
	{
		public bool IsYingKui
		{
			// nameof ties the store key to the property name, so getter and setter share one key
			// even after a rename; hand-typed strings that differed would split the value into two
			// entries.
			get { return base.GetBool(nameof(IsYingKui)); }
			set { this.SetValue(value, nameof(IsYingKui)); }
		}

		public bool IsNonZero
		{
			get { return base.GetBool(nameof(IsNonZero)); }
			set { this.SetValue(value, nameof(IsNonZero)); }
		}

		public string SearchKey
		{
			get { return base.GetString(nameof(SearchKey)); }
			set { this.SetValue(value, nameof(SearchKey)); }
		}

		public int PlaceIndex
		{
			get { return base.GetInt(nameof(PlaceIndex)); }
			set { this.SetValue(value, nameof(PlaceIndex)); }
		}

		public int ClassIndex
		{
			get { return base.GetInt(nameof(ClassIndex)); }
			set { this.SetValue(value, nameof(ClassIndex)); }
		}

		/// <summary>
		/// ClassIndex and ClassValue are separate entries, as are BasicIndex and BasicValue;
		/// nothing here keeps either pair in agreement, so setting one leaves the other unchanged.
		/// </summary>
		public string ClassValue
		{
			get { return base.GetString(nameof(ClassValue)); }
			set { this.SetValue(value, nameof(ClassValue)); }
		}

		public int BasicIndex
		{
			get { return base.GetInt(nameof(BasicIndex)); }
			set { this.SetValue(value, nameof(BasicIndex)); }
		}

		public string BasicValue
		{
			get { return base.GetString(nameof(BasicValue)); }
			set { this.SetValue(value, nameof(BasicValue)); }
		}

		public IDictionary<string, IDictionary<object, object>> KVColumns
		{
			// The stored object is cast on every read, so a non-null value of another type stored
			// under this key would throw InvalidCastException here.
			get { return (IDictionary<string, IDictionary<object, object>>)this.GetValue(nameof(KVColumns)); }
			set { this.SetValue(value, nameof(KVColumns)); }
		}

		public Dictionary<object, object> Units
		{
			get { return (Dictionary<object, object>)this.GetValue(nameof(Units)); }
			set { this.SetValue(value, nameof(Units)); }
		}

		public Dictionary<object, object> Places
		{
			get { return (Dictionary<object, object>)this.GetValue(nameof(Places)); }
			set { this.SetValue(value, nameof(Places)); }
		}

		public Dictionary<object, object> Classes
		{
			get { return (Dictionary<object, object>)this.GetValue(nameof(Classes)); }
			set { this.SetValue(value, nameof(Classes)); }
		}

		public Dictionary<object, object> Basics
		{
			get { return (Dictionary<object, object>)this.GetValue(nameof(Basics)); }
			set { this.SetValue(value, nameof(Basics)); }
		}

		public ActionCommand CommandEdit
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandEdit)); }
			set { this.SetValue(value, nameof(CommandEdit)); }
		}

		public ActionCommand CommandSave
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandSave)); }
			set { this.SetValue(value, nameof(CommandSave)); }
		}

		public ActionCommand CommandSaveAll
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandSaveAll)); }
			set { this.SetValue(value, nameof(CommandSaveAll)); }
		}

		public ActionCommand CommandClear
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandClear)); }
			set { this.SetValue(value, nameof(CommandClear)); }
		}

		public ActionCommand CommandSearch
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandSearch)); }
			set { this.SetValue(value, nameof(CommandSearch)); }
		}

		public ActionCommand CommandExcel
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandExcel)); }
			set { this.SetValue(value, nameof(CommandExcel)); }
		}

		public ActionCommand CommandPrint
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandPrint)); }
			set { this.SetValue(value, nameof(CommandPrint)); }
		}

		public ActionCommand CommandDetail
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandDetail)); }
			set { this.SetValue(value, nameof(CommandDetail)); }
		}

		public ActionCommand CommandStatistics
		{
			get { return (ActionCommand)this.GetValue(nameof(CommandStatistics)); }
			set { this.SetValue(value, nameof(CommandStatistics)); }
		}

		/// <summary>
		/// Typed as ICommand rather than ActionCommand, so any ICommand implementation can be
		/// assigned here, unlike the command properties above.
		/// </summary>
		public ICommand CommandUpdateStatistics
		{
			get { return (ICommand)this.GetValue(nameof(CommandUpdateStatistics)); }
			set { this.SetValue(value, nameof(CommandUpdateStatistics)); }
		}

		public YkInventoryRec Model
		{
			get { return (YkInventoryRec)this.GetValue(nameof(Model)); }
			set { this.SetValue(value, nameof(Model)); }
		}

		public PanDianViewModel()
		{
		}
	}
}
