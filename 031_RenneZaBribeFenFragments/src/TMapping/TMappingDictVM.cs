/*
 * Edits a list of named string-to-string dictionaries for a modal view, where each entry pairs a
 * key with its own dictionary. SetDict loads the list from JSON and GetDict returns it in the same
 * shape. Commands add and delete entries, and copy or paste the selected entry's dictionary
 * through the clipboard. Delete, copy and paste do nothing until an entry is selected. All
 * properties are stored through GetValue and SetValue under string-table keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using RenneZa.His.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using StringTable = Resources.StringTable;

namespace RenneZa.BribeFen.Fragments.TMapping
{
    public class TMappingDictVM : ModalViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TMappingDictVM()
        {
            AddDictCommand = new ActionCommand(OnAddDictCommand, 500);
            DeleteDictCommand = new ActionCommand(OnDeleteDictCommand, 500);
            CopyCommand = new ActionCommand(OnCopyCommand, 500);
            PasteCommand = new ActionCommand(OnPasteCommand, 500);
            // The list starts empty, so adding and deleting entries work even before SetDict is
            // called.
            DictList = new List<TMappingDictKV>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPasteCommand(object obj)
        {
            if (SelectedDict == null) { return; }
            string str = Clipboard.GetText();
            if (string.IsNullOrEmpty(str)) { return; }
            // Answering Yes replaces the selection's dictionary with a new empty one. Any other
            // answer merges the pasted pairs into the existing dictionary object, and a pasted key
            // overwrites a key that is already there.
            Dictionary<string, string> dictionary = WdWinUtils.AskYesNo(StringTable.ol99ukmDA(25912), StringTable.ol99ukmDA(18134)) == MessageBoxResult.Yes ? new Dictionary<string, string>() : SelectedDict.Dict;
            // If the command parameter equals a string-table entry, the clipboard text is parsed
            // as a JSON object. Otherwise it is read as tab-separated lines.
            if (StringTable.ol99ukmDA(25972).Equals(obj))
            {
                var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(str);
                foreach (var item in data) { dictionary[item.Key] = item.Value; }
            }
            else
            {
                // Each line is split on tabs after a string-table substring is removed. Only the
                // first two fields are used, so "a\tb\tc" maps a to b. Lines with no tab are
                // skipped.
                foreach (var line in str.Replace(StringTable.ol99ukmDA(25934), "").Split('\n'))
                {
                    var tt = line.Split('\t');
                    if (tt.Length >= 2) { dictionary[tt[0]] = tt[1]; }
                }
            }
            // In both cases the result is stored back through the setter.
            SelectedDict.Dict = dictionary;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCopyCommand(object obj)
        {
            if (SelectedDict == null) { return; }
            try
            {
                // The dictionary is written as a flat JSON object, the same shape the JSON paste
                // branch reads. If serializing or setting the clipboard fails, the message goes to
                // the console and no success message is shown.
                var data = JsonConvert.SerializeObject(SelectedDict.Dict);
                Clipboard.SetText(data);
                ShowSuccessMsg(StringTable.ol99ukmDA(25984));
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }

        public ICommand CopyCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => (ICommand)GetValue(StringTable.ol99ukmDA(24568)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(24568)); }
        public ICommand PasteCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => (ICommand)GetValue(StringTable.ol99ukmDA(24594)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(24594)); }


        /// <summary>
        /// 添加字典命令
        /// </summary>
        public ICommand AddDictCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => (ICommand)GetValue(StringTable.ol99ukmDA(25994)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(25994)); }
        /// <summary>
        /// 删除字典命令
        /// </summary>
        public ICommand DeleteDictCommand { [MethodImpl(MethodImplOptions.NoInlining)] get => (ICommand)GetValue(StringTable.ol99ukmDA(26026)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(26026)); }
        /// <summary>
        /// 字典
        /// </summary>
        public List<TMappingDictKV> DictList { [MethodImpl(MethodImplOptions.NoInlining)] get => (List<TMappingDictKV>)GetValue(StringTable.ol99ukmDA(26064)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(26064)); }

        /// <summary>
        /// 字典
        /// </summary>
        public TMappingDictKV SelectedDict { [MethodImpl(MethodImplOptions.NoInlining)] get => (TMappingDictKV)GetValue(StringTable.ol99ukmDA(26084)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(26084)); }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDeleteDictCommand(object obj)
        {
            if (SelectedDict == null) { return; }
            if (WdWinUtils.AskYesNo(StringTable.ol99ukmDA(26112) + SelectedDict.Key, StringTable.ol99ukmDA(18134)) != MessageBoxResult.Yes) { return; }
            DictList.Remove(SelectedDict);
            // The list is copied into a new instance so the setter receives a different object.
            // Removing the item alone changes the list in place without going through SetValue.
            DictList = new List<TMappingDictKV>(DictList);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnAddDictCommand(object obj)
        {
            // Each new entry gets the same default key from the string table and an empty
            // dictionary, and becomes the selection.
            TMappingDictKV newItem = new TMappingDictKV { Key = StringTable.ol99ukmDA(26126), Dict = new Dictionary<string, string>() };
            DictList.Add(newItem);
            DictList = new List<TMappingDictKV>(DictList);
            SelectedDict = newItem;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDict(string dictJson)
        {
            var dict = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(dictJson);
            // Each top-level JSON property becomes one entry, with its key and inner dictionary
            // kept as parsed.
            DictList = new List<TMappingDictKV>(dict.Select(d => new TMappingDictKV { Key = d.Key, Dict = d.Value }));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Dictionary<string, Dictionary<string, string>> GetDict() { return DictList.ToDictionary(d => d.Key, d => d.Dict); }


        /// <summary>
        /// Key names one dictionary and Dict holds its pairs. Both are stored through GetValue and
        /// SetValue inherited from DictionaryModel.
        /// </summary>
        public class TMappingDictKV : DictionaryModel
        {
            public string Key { [MethodImpl(MethodImplOptions.NoInlining)] get => (string)GetValue(StringTable.ol99ukmDA(26200)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(26200)); }
            public Dictionary<string, string> Dict { [MethodImpl(MethodImplOptions.NoInlining)] get => (Dictionary<string, string>)GetValue(StringTable.ol99ukmDA(25432)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, StringTable.ol99ukmDA(25432)); }
        }
    }
}
