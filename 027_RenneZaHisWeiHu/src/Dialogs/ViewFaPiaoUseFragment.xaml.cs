/*
 * Read-only dialog that lists the usage records of one invoice batch detail. The constructor makes
 * the view model the data context and starts loading. Loading first builds lookup maps from the
 * local cache: user id to name, ticket category id to name, and fixed state codes to labels. It
 * then requests the records by id and replaces the bound collection with them. A failed request
 * shows a warning, and the wait message is cleared in every case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net.Appender;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// RenneZa.His.WeiHu.Dialogs
    /// 
    /// 票据发放使用界面
    /// </summary>
    public partial class ViewFaPiaoUseFragment : DialogFragmentModal
    {
        /// <summary>
        /// Created in the constructor and used as the view's data context.
        /// </summary>
        internal ViewFaPiaoUseViewModel Model;

        public static int MODULE_ID = 209002;
        public ViewFaPiaoUseFragment(long id)
        {
            Model = new ViewFaPiaoUseViewModel();
            InitializeComponent();
            DataContext = Model;
            // The view model becomes the data context only here, so the close command is wired
            // here (FragmentModal wires it only for a data context present at initialization).
            InitialCommand();
            Model.ModuleId = MODULE_ID;
            // InitData is async void, so the constructor returns before the records arrive, and
            // the list stays empty until then.
            Model.InitData(id);
        }
    }

    public class ViewFaPiaoUseViewModel : ModalViewModel
    {
        public ObservableCollection<GyInvoiceUseRec> BillUseDetailsDatas
        {
            get { return (ObservableCollection<GyInvoiceUseRec>)GetValue(); }
            set { SetValue(value); }
        }
        public Dictionary<object, object> OperateMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> BillTypeMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public Dictionary<object, object> BillStateMap
        {
            get { return (Dictionary<object, object>)GetValue(); }
            set { SetValue(value); }
        }

        public async void InitData(long id)
        {
            // Keys are the user ids turned into strings. A duplicate id makes ToDictionary throw,
            // and because this runs before the try block, that exception does not become a
            // warning.
            OperateMap = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Hospital_User).ToDictionary(k => k.Id.ToString(), v => v.Name);
            var billTypes = HisLocalCacheUtil.LoadGroupData("ticketCate");
            // Unlike OperateMap, these keys keep the type of the cached Id values.
            BillTypeMap = billTypes.ToDictionary(k => k.Id, v => v.Name);
            // State codes are the strings "0" to "3"; any other code has no label.
            BillStateMap = new Dictionary<object, object>()
            {
                { "0" , "未使用" },
                { "1" , "使用中" },
                { "2" , "已上交" },
                { "3" , "已作废" },
            };
            try
            {
                // The server reply is expected to hold the record list under its "data" key.
                var bus = await ServiceRequestV2.Get(ServiceUrl.GYYSZ_PIAOJU_FIND_USE_DETAIL)
                    .Arg("invoiceBatchDetailId", id.ToString())
                    .RequestList<GyInvoiceUseRec>("data");
                BillUseDetailsDatas = new ObservableCollection<GyInvoiceUseRec>(bus);
            }
            catch (Exception e)
            {
                // If Messager is null, the error is dropped without any message.
                Messager?.Warning(e.Message);
            }
            finally
            {
                // Runs after both success and failure.
                WaitMessage = null;
            }
        }
    }
}
