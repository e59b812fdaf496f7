/*
 * Hosts a settlement screen as a list fragment. The constructor stores request parameters,
 * prescriptions and fee rows, and nothing is done with them until the fragment loads and passes
 * them to the view model's Init. A service shared with other screens, along with a patient and a
 * flag, reaches the model separately through SetYBService. The model's settlement and close
 * handlers are bound to commands when the base class asks for them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.Db;
using RenneZa.Common;

using Renneza.Service.Client;

using RenneZa.His.MenZhen;
using RenneZa.His.MenZhen.Fragments.ShouFei;
using System.Windows.Markup;
using System.Net.Http;

using RenneZa.His.MenZhen.Fragments;
using RenneZa.Admin;
using Newtonsoft.Json;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using Newtonsoft.Json.Linq;


namespace RenneZa.His.MenZhen.Fragments.ShouFei
{
    /// <summary>
    /// YiBaoJieSuanFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YiBaoJieSuanFragment : FragmentList
    {
        private Dictionary<string, object> param;

        private List<MzPrescription> chuFangList;

        private List<MzSettCostViewModel> chuFangFareList;

        private Action<Dictionary<string, object>> actionFragmentSuccClosed;

        /// <summary>
        /// Copied into Model.ModuleId by the parameterless constructor.
        /// </summary>
        public static int MODULE_ID = 101300;

        public Action<Dictionary<string, object>> ActionFragmentSuccClosed { get => actionFragmentSuccClosed; set => actionFragmentSuccClosed = value; }

        public YiBaoJieSuanFragment()
        {
            InitializeComponent();
            // 关键：MODULE_ID必须和导航菜单的那个ID一致，这样才能正确被授权！
            Model.ModuleId = MODULE_ID;
        }

        /// <summary>
        /// The three inputs are only kept in fields here. They reach the model later, in
        /// OnFragmentLoaded, so they must be supplied before the fragment loads. Model.Fragment
        /// lets the model refer back to this view.
        /// </summary>
        public YiBaoJieSuanFragment(Dictionary<string, object> param, List<MzPrescription> chuFangList, List<MzSettCostViewModel> chuFangFareList)
        {
            InitializeComponent();
            Model.Fragment = this;
            Model.Title = "医保结算";
            this.param = param;
            this.chuFangList = chuFangList;
            this.chuFangFareList = chuFangFareList;
        }

        /// <summary>
        /// 因为医保服务是一个界面公用的，所以要在构造函数的时候传入，然后这个界面在被打开的时候，可以在这个服务里面随便取东西
        /// 如果没有医保服务，则这个界面就要被关闭
        /// </summary>
        public void SetYBService(YBService ybService, YBPatient ybPatientInfo = null, bool isBelvoVan = false)
        {
            Model.ybService = ybService;
            // The patient may be null, and isBelvoVan is false, when the caller leaves them out.
            Model.ybPatientInfo = ybPatientInfo;
            Model.isMzBelvoVan = isBelvoVan;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Runs after the base load handling and reads the fields the constructor stored. With
            // the parameterless constructor all three are null.
            Model.Init(param, chuFangList, chuFangFareList);
        }

        protected override void InitialCommand()
        {
            base.InitialCommand();
            // Settlement passes 1000 * 60 = 60000 as the second ActionCommand argument, compared
            // with 500 for close.
            Model.CommandSettlement = new ActionCommand(Model.OnCommandSettlement, 1000 * 60);
            Model.CommandClose = new ActionCommand(Model.OnCommandClose, 500);
        }
    }
}
