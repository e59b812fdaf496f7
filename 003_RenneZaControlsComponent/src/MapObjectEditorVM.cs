/*
 * The view model behind MapObjectEditor holds the editable rows in Items and records whether the
 * editor is open in IsOpen. It writes the rows back to the control only when the OK command runs.
 * OnOkCommand sets IsUpdateValue around its write to Editor.Value, so the control's change handler
 * does not rebuild Items from the dictionary that was just produced. The copy and paste commands
 * move rows through the clipboard as tab-separated lines, one pair per line. Editor must be
 * assigned before OK runs; the control's constructor assigns it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Model;
 
using RenneZa.Common.Fragments;
namespace RenneZa.Controls.Component
{
    public class MapObjectEditorVM :ModalViewModel{

        #region
        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue("OpenCommand"); }
            set { SetValue(value, "OpenCommand"); }
        }
        public bool IsOpen
        {
            get { return GetBool("IsOpen"); }
            set { SetValue(value, "IsOpen"); }
        }
        public ObservableCollection<MapObject> Items
        {
            get { return (ObservableCollection<MapObject>)GetValue("Items"); }
            set { SetValue(value, "Items"); }
        }
        public MapObject SelectedItem
        {
            get {return (MapObject)GetValue("SelectedItem"); }
            set { SetValue(value, "SelectedItem"); }
        }
        public ICommand OkCommand
        {
            get { return (ICommand)GetValue("OkCommand"); }
            set { SetValue(value, "OkCommand"); }
        }
        public bool UpdateFromControl
        {
            get { return GetBool("UpdateFromControl"); }
            set { SetValue(value, "UpdateFromControl"); }
        }
        #endregion

        /// <summary>
        /// True only while OnOkCommand writes back; MapObjectEditor.OnValueChanged returns early
        /// while it is set.
        /// </summary>
        public bool IsUpdateValue
        {
            get { return GetBool("IsUpdateValue"); }
            set { SetValue(value, "IsUpdateValue"); }
        }

        /// <summary>
        /// The control whose Value property OnOkCommand replaces.
        /// </summary>
        public MapObjectEditor Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }
        MapObjectEditor _editor;

        public string ShowText
        {
            get { return GetString("ShowText"); }
            set { SetValue(value, "ShowText"); }
        }

        #region
        public MapObjectEditorVM()
        {
            // Items is created once here; the rest of this class clears and refills it rather than
            // replacing it, so the same collection instance is kept.
            Items = new ObservableCollection<MapObject>();
        
            OpenCommand = new ActionCommand(OnOpenCommand);
            OkCommand = new ActionCommand(OnOkCommand);
            CopyCommand = new ActionCommand(OnCopyCommand);
            PasteCommand = new ActionCommand(OnPasteCommand);
        }

        public ICommand CopyCommand
        {
            get { return (ICommand)GetValue("CopyCommand"); }
            set { SetValue(value, "CopyCommand"); }
        }
         
        public ICommand PasteCommand
        {
            get { return (ICommand)GetValue("PasteCommand"); }
            set { SetValue(value, "PasteCommand"); }
        }

        #endregion

        void OnOkCommand(object obj)
        {
            IsUpdateValue = true;

            try
            {
                Dictionary<string, string>  dict = new Dictionary<string, string>();

                // Rows with a null or empty key are dropped. When keys repeat, the later row
                // overwrites the earlier one, so a=1 followed by a=2 yields a=2.
                for (int i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];

                    if (!string.IsNullOrEmpty(item.Key) )
                    {
                        dict[item.Key] = item.Value;
                    }
                }

                // A new dictionary is built each time, so the Value property registers a change
                // even when the contents are the same as before.
                Editor.Value = dict;
                RebuildShowText();
            }
            catch (Exception ex)
            {
                ShowText = "出错";
                Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the flag never stays set and the editor
                // closes even after an error.
                IsUpdateValue = false;
                IsOpen = false;
            }
         
        }

        /// <summary>
        /// Each row is written as key=value between commas, and the last character is cut off; with
        /// no rows the result is an empty string.
        /// </summary>
        public void RebuildShowText()
        {
            string text = "";

            for (int i = 0; i < this.Items.Count; i++)
            {
                text += "," + this.Items[i].Key + "=" + this.Items[i].Value + ",";
            }

       
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Substring(0, text.Length - 1);
            }

            ShowText = text;
        }

        void OnPasteCommand(object obj)
        {
            var text = Clipboard.GetText();

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Carriage returns are removed first, so text with CRLF and text with LF line endings
            // split into the same lines.
            var source = text.Replace("\r", "").Split('\n');

            var target = new List<MapObject>();

            foreach (var kv in source)
            {
                var item = kv.Split('\t');

                // Lines without a tab are skipped, including the empty line left by a trailing
                // newline; fields after the second are ignored.
                if (item.Length > 1)
                {
                    target.Add(new MapObject() {Key=item[0],Value=item[1]}  );
                }
            }

            // When the clipboard holds no usable line, there is no prompt and no change.
            if (target.Count == 0)
            {
                return;
            }

            if (MessageBox.Show("要覆盖原有的数据彖,确定要粘贴么！", "提示", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return;
            }

            // Pasting replaces every row; Editor.Value and ShowText change only when OK runs
            // afterwards.
            Items.Clear();

          
            foreach (var item in target)
            {
                Items.Add(item);
            }
        }

        void OnCopyCommand(object obj)
        {
            var text = "";

            // Writes the same tab-and-newline layout that OnPasteCommand reads, so rows copied
            // here can be pasted back.
            foreach (var kv in this.Items)
            {
                text += kv.Key + "\t" + kv.Value + "\r\n";
            }

            try
            {
                // Clipboard access can throw while another process holds the clipboard; the error
                // is only logged.
                Clipboard.SetText(text);
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
            }
        }

        void OnOpenCommand(object obj)
        {
            IsOpen = true;
        }
    }
}
