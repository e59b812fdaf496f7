/*
 * Modal fragment whose grid double-click copies the selected third-party dictionary id and its
 * mapped name into the model's code and name.
 */
using System.Windows.Input;
using RenneZa.Common.Fragments;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
	public partial class IdrsDictMgrFgm : FragmentModal
	{
        public IdrsDictMgrFgm()
		{
			InitializeComponent();
			Model.Init();
		}

		private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// An empty or null selection leaves the current name and code unchanged.
			if (!string.IsNullOrEmpty(Model.ThirdDictId))
			{
				Model.DictName = Model.ThirdDictMap[Model.ThirdDictId];
				Model.DictCode = Model.ThirdDictId;
			}
		}
	}
}
