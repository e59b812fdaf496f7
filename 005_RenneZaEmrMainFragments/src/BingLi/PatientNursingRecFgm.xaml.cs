/*
 * Wires the fragment into its Model: the module id, a back-reference, both report bindings, the
 * colour text box and the first and last controls. Tree selection is forwarded to the template
 * view model, and Init builds one grid column per configured field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenneZa.Controls.Component;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
	/// <summary>
	/// PatientNursingRecFgm.xaml 的交互逻辑
	/// </summary>
	public partial class PatientNursingRecFgm
	{
		public static int MODULE_ID = 901002;

		public PatientNursingRecFgm()
		{
			InitializeComponent();

			this.Model.ModuleId = MODULE_ID;

			this.Model.Fragment = this;

			this.Model.Report.Binding(Report, true, "");

			this.Model.CaldaBexReport.Binding(CaldaBexReport, true, "");

			this.Model.ColorTextBox = txtInfo;

			FirstControl = dtHuLi;

			LastControl = txtInfo;
		}

		private void TemplateTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// A selected item that is not a WDTreeItem is passed on as null.
			Model.TemplateVM.SelectElement(e.NewValue as WDTreeItem);
		}

		internal void Init(PatientNursingRecConfModel config)
		{
			foreach (var child in config.DataNode.Children)
			{
				// Binds by field code into the row's form data, e.g. code "T1" gives the path Data.T1.
				dgHuli.Columns.Add(new DataGridTextColumn()
				{
					Header = child.Name,
					Binding = new Binding(@"Data." + child.Code)
				});
			}
		}

	}
}
