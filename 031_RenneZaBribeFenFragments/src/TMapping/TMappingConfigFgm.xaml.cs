/*
 * Lets a user edit mapping fields and the dictionary keys offered for them. A double-click on a
 * grid cell fills in an empty field code: if the field's base code is in a fixed table, the field
 * takes that entry's code, name, type and flags, and otherwise it takes its base code. Selecting
 * the first tab rebuilds the model's dictionary set from the dictionary view model's keys. The
 * constructor links the model to this fragment and initialises it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen.Fragments.TMapping;
using BribeFen.TMapping;
using static Resources.StringTable;

namespace RenneZa.BribeFen.Fragments.TMapping {
	public partial class TMappingConfigFgm: FragmentModal {

		#region 构造器及对象方法
		/// <summary>
		/// The model gets its reference back to this fragment before Init runs, and only after
		/// InitializeComponent has built the XAML.
		/// </summary>
		public TMappingConfigFgm() {
			this.InitializeComponent();
			this.Model.Fgm = this;
			this.Model.Init();
		}
		#endregion

		/// <summary>
		/// Preset fields keyed by base code. Each entry's Code equals its key, and every entry is
		/// hidden and not an upload field, so only the name and type differ between them.
		/// </summary>
		private static readonly Dictionary<string, MappingFieldObject> AutoFieldMap = new Dictionary<string, MappingFieldObject> {
			[GetString(26378)] = new MappingFieldObject {
				Code = GetString(26378),
				Name = GetString(26396),
				Type = GetString(24674),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26408)] = new MappingFieldObject {
				Code = GetString(26408),
				Name = GetString(26430),
				Type = GetString(24674),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26442)] = new MappingFieldObject {
				Code = GetString(26442),
				Name = GetString(26460),
				Type = GetString(24788),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26472)] = new MappingFieldObject {
				Code = GetString(26472),
				Name = GetString(26504),
				Type = GetString(24674),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26520)] = new MappingFieldObject {
				Code = GetString(26520),
				Name = GetString(26556),
				Type = GetString(24674),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26572)] = new MappingFieldObject {
				Code = GetString(26572),
				Name = GetString(26598),
				Type = GetString(24788),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26610)] = new MappingFieldObject {
				Code = GetString(26610),
				Name = GetString(8306),
				Type = GetString(24674),
				IsHidden = true,
				IsUploadField = false
			},
			[GetString(26640)] = new MappingFieldObject {
				Code = GetString(26640),
				Type = GetString(24674),
				Name = GetString(26662),
				IsHidden = true,
				IsUploadField = false
			},
		};
		#region MainDataGrid
		/// <summary>
		/// Only acts when the click lands on a TextBlock and the selected field's Code is null or
		/// empty, so a field that already has a code is never overwritten.
		/// </summary>
		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			if(e.OriginalSource is TextBlock && this.Model.SelectedMappingField != null && string.IsNullOrEmpty(this.Model.SelectedMappingField.Code)) {
				// A matching preset replaces all five properties at once; a base code with no
				// preset only copies itself into Code and leaves name, type and flags unchanged.
				if(AutoFieldMap.ContainsKey(this.Model.SelectedMappingField.BaseCode)) {
					MappingFieldObject newObj = AutoFieldMap[this.Model.SelectedMappingField.BaseCode];
					this.Model.SelectedMappingField.Code = newObj.Code;
					this.Model.SelectedMappingField.Type = newObj.Type;
					this.Model.SelectedMappingField.IsHidden = newObj.IsHidden;
					this.Model.SelectedMappingField.IsUploadField = newObj.IsUploadField;
					this.Model.SelectedMappingField.Name = newObj.Name;
				} else {
					this.Model.SelectedMappingField.Code = this.Model.SelectedMappingField.BaseCode;
				}
			}
		}
		/// <summary>
		/// Runs only when index 0 is the selected tab and an interface is selected; other
		/// selections leave DictMap unchanged.
		/// </summary>
		private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if((sender as TabControl).SelectedIndex == 0 && this.Model.SelectedInterface != null) {
				// The set starts with one fixed entry, then takes each distinct key from DictList;
				// the outer HashSet also drops a key equal to that first entry.
				List<string> dictList = new List<string>() { GetString(0) };
				dictList.AddRange(new HashSet<string>(this.Model.DictVM.DictList.Select(d => d.Key)));
				this.Model.DictMap = new HashSet<string>(dictList);
			}
		}
		#endregion
	}
}
