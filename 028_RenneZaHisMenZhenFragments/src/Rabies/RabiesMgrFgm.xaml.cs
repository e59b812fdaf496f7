
/*
 * List fragment code-behind: builds the XAML components first, then initializes the inherited
 * Model.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments.Rabies
{
	/// <summary>
	/// RabiesMgrFgm.xaml 的交互逻辑
	/// </summary>
	public partial class RabiesMgrFgm : FragmentList
    {
        public RabiesMgrFgm()
		{
			InitializeComponent();
			Model.Init();
        }
	}
}
