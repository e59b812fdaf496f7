/*
 * Builds the row list shown by a modal patient-document dialog. LoadData copies each child of a
 * DocTypeNode that passes the caller's DocFilter into an ExpandoObject. Each row holds every key
 * and value of the child's CaseInfo, plus a Selected flag set to false. AllSelected pushes its
 * value onto every row's Selected flag, and SelectedItems gathers the rows whose flag is true.
 * Validate succeeds only when at least one row is selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Main.Fragments.HuanZhe;
using RenneZa.Emr.Models.Db;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class PatientBLDocListFgmVM : ModalViewModel
    {
        public PatientBLDocListFgmVM()
        {
            this.DataList = new ObservableCollection<object>();
            this.Title = "患者文档";
            this.SelectedDataItem = null;
            this.AllSelected = false;
        }

        public void LoadData(DocTypeNode type, DocFilter filter)
        {
            try
            {
                // Clearing comes first, so an empty type yields an empty list; DocType is then
                // left pointing at the previously loaded type.
                DataList.Clear();
                if (type.Children.Count == 0)
                {
                    return;
                }
                DocType = type;
                for (int i = 0; i < type.Children.Count; i++)
                {
                    BingLiDocNode node = type.Children[i];
                    if (filter(node))
                    {
                        CaseInfo info = node.Info;
                        IDictionary<string, object> doc = new ExpandoObject();
                        foreach (KeyValuePair<string, object> kv in info.KeyValues)
                        {
                            doc[kv.Key] = kv.Value;
                        }
                        // This is set after the copy, so any "Selected" key coming from KeyValues
                        // is overwritten with false.
                        doc["Selected"] = false;
                        this.DataList.Add(doc);
                    }
                }
            }
            catch (Exception e)
            {
                Message = "错误信息:" + e.Message;
                MessageLevel = IconType.Error;
            }
            finally
            {
                // This runs on success, on the early return and on error alike, so the wait
                // message is always cleared.
                WaitMessage = null;
            }
        }

        public override bool Validate()
        {
            return base.Validate() && this.SelectedItems.Count > 0;
        }

        /// <summary>
        /// 文档数据源.
        /// </summary>
        public ObservableCollection<object> DataList
        {
            get { return (ObservableCollection<object>)this.GetValue("DataList"); }
            set { this.SetValue(value, "DataList"); }
        }

        /// <summary>
        /// 当前的选中项
        /// </summary>
        public dynamic SelectedDataItem
        {
            get { return this.GetValue("SelectedDataItem"); }
            set { this.SetValue(value, "SelectedDataItem"); }
        }

        public bool AllSelected
        {
            get { return this.GetBool("AllSelected"); }
            set
            {
                this.SetValue(value, "AllSelected");
                // Only rows already in DataList change; rows added later by LoadData start
                // unselected whatever AllSelected holds.
                foreach (dynamic doc in DataList)
                {
                    doc.Selected = value;
                }
            }
        }

        public DocTypeNode DocType { get; private set; }

        public List<object> SelectedItems
        {
            // The list is rebuilt on every access from a copy of DataList, for example two checked
            // rows out of three give two items; every row must carry a Selected flag, which
            // LoadData sets.
            get { return DataList.ToList().FindAll(doc => ((dynamic)doc).Selected); }
        }
    }

    /// <summary>
    /// PatientBLDocListFgm.xaml 的交互逻辑 病历浏览列表
    /// </summary>
    public partial class PatientBLDocListFgm : DialogFragmentModal
    {
        public static int MODULE_ID = 901007;

        public PatientBLDocListFgm()
        {
            InitializeComponent();

            Model.ModuleId = MODULE_ID;
        }
    }
}
