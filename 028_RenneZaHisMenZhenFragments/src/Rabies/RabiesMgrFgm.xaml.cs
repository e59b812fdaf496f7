using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Builder;
using RenneZa.His.Common;
using RenneZa.Models.Emr;

using RenneZa.Api.V2.Clients;
using RenneZa.Authorize;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models.Db;
using RenneZa.Emr.View;
using RenneZa.Models;
using RenneZa.HISPlatform;
using RenneZa.His.MedicalRecord;
using RenneZa.Models.Db;
using RenneZa.Tree;
using RenneZa.ThirdParty.Interface;
using RenneZa.Utils;
using RenneZa.Models.V6;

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
			// Model is the view model created by InitializeComponent from the XAML, so Init must
			// run after it or Model is still null.
			Model.Init();
        }
	}
}
