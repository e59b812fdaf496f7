/*
 * Holds a user-editable list of string keys, each wrapped in an ExpandoObject with a Key member,
 * so a grid can bind to and edit it. SetExtra loads the list from a set of strings and GetExtra
 * reads the keys back as a set. The add and delete commands change the list in place and then
 * assign a copy of it back to the property.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using StringTable = Resources.StringTable;

namespace RenneZa.BribeFen.Fragments.TMapping {
	public class TMappingExtraListVM: ModalViewModel {
		public TMappingExtraListVM() {
			this.ExtraList = new List<object>();
			this.AddDictCommand = new ActionCommand(this.OnAddDictCommand);
			this.DeleteDictCommand = new ActionCommand(this.OnDeleteDictCommand);
		}
		public List<dynamic> ExtraList {
			// Stored as List<object>; the cast works because List<dynamic> is List<object> at
			// runtime.
			get => (List<object>)this.GetValue(StringTable.GetString(26148));
			set => this.SetValue(value, StringTable.GetString(26148));
		}
		public dynamic SelectedExtra {
			get => this.GetValue(StringTable.GetString(26170));
			set => this.SetValue(value, StringTable.GetString(26170));
		}
		public ICommand AddDictCommand {
			get => (ICommand)this.GetValue(StringTable.GetString(25994));
			set => this.SetValue(value, StringTable.GetString(25994));
		}
		public ICommand DeleteDictCommand {
			get => (ICommand)this.GetValue(StringTable.GetString(26026));
			set => this.SetValue(value, StringTable.GetString(26026));
		}
		private void OnDeleteDictCommand(object obj) {
			if(this.SelectedExtra == null) {
				return;
			}
			// Deletion goes ahead only on a Yes answer; any other result leaves the list as it
			// was.
			if(WdWinUtils.AskYesNo(StringTable.GetString(18120), StringTable.GetString(18134)) != MessageBoxResult.Yes) {
				return;
			}
			this.ExtraList.Remove(this.SelectedExtra);
			// Assigning a fresh copy passes a new list through SetValue rather than only mutating
			// the stored instance; the add command does the same.
			this.ExtraList = new List<object>(this.ExtraList);
		}
		private void OnAddDictCommand(object obj) {
			dynamic newExtra = new ExpandoObject();
			newExtra.Key = StringTable.GetString(26210);
			this.ExtraList.Add(newExtra);
			this.ExtraList = new List<object>(this.ExtraList);
			// The new item starts with a fixed default key and becomes the selection.
			this.SelectedExtra = newExtra;
		}
		public void SetExtra(HashSet<string> extraList) {
			this.ExtraList = new List<dynamic>(extraList.Select(s => {
				dynamic obj = new ExpandoObject();
				obj.Key = s;
				return obj;
			}));
		}
		public HashSet<string> GetExtra() {
			// Duplicate keys entered by the user collapse into one entry here.
			return new HashSet<string>(this.ExtraList.Select(e => (string)e.Key));
		}
	}
}
