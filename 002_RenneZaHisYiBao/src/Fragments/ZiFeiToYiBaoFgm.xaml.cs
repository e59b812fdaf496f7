using RenneZa.Common;
using RenneZa.Common.Event;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Common.View;
using RenneZa.His.YiBao.Common;
using RenneZa.His.YiBao.Model;
using RenneZa.Service.Client;
using RenneZa.Service.Client.Model.HisModel;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class ZiFeiToYiBaoFgm : DialogFragmentModal
    {
        /// <summary>
        /// Public static, not const. Each new dialog copies the current value into its model.
        /// </summary>
        public static int MODULE_ID = 500008;
        public ZiFeiToYiBaoFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }

    }
}
