/*
 * Supplies a modal edit dialog: the view model holds the record as dynamic Data and copies some of
 * its fields into others as they change, and the view sets its model's module ID.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2;
using System.Collections.Generic;
using System.ComponentModel;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    public class EditYbProjectFgmVM : RenneZa.Common.Fragments.ModalViewModel
    {
        public EditYbProjectFgmVM()
        {
            //此处可以根据需要绑定不同的标头标题
            Title = "编辑诊疗项目信息";
        }

        public dynamic Data
        {
            get { return GetValue("Data"); }
            set
            {
                // Changes are watched only when the record raises notifications, and it must then
                // also convert to a string-keyed dictionary for the name-based reads and writes.
                this.SetValue(value, "Data"); if (value is System.ComponentModel.INotifyPropertyChanged data)
                {
                    IDictionary<string, object> source = value;
                    data.PropertyChanged += delegate (object s, PropertyChangedEventArgs e)
                    {
                        if ("ProjectName".Equals(e.PropertyName))
                        {
                            source["ProjectName"] = source["ProjectName"];
                            // Editing ProjectName to X makes CustomProjectName X too.
                            source["CustomProjectName"] = source["ProjectName"];
                        }
                        else if ("NotSecond".Equals(e.PropertyName))
                        {
                            // NotSecond is copied unchanged, not inverted, into both fields.
                            source["IsSecond"] = source["NotSecond"];
                            source["SecField"] = source["NotSecond"];
                        }
                    };
                }
            }
        }
    }

    /// <summary>
    /// EditYbProjectFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditYbProjectFgm : DialogFragmentModal
    {
        /// <summary>
        /// Only read in the constructor, so it must be set before a dialog is created.
        /// </summary>
        public static int MODULE_ID = -1;

        public EditYbProjectFgm()
        {
            InitializeComponent();
            //将ID跟View关联起来
            this.Model.ModuleId = MODULE_ID;
        }
    }
}
