using System.Collections.Specialized;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel
    {
        /// <summary>API route that undoes a settlement (the one the settlement management screen's refund ends with).</summary>
        public const string REFUND_API = "His.Menzhen.PatientSettlementUndoV3";

        /// <summary>
        /// API route that lists a visit's prescriptions by its charge code (this build's own choice: no request in the
        /// code lists them; named as its neighbours PostMzDetailAndPayList and PostMzYizhuListByFlowNo, answering in "data").
        /// </summary>
        public const string CHUFANG_LIST_API = "PostMzChuFangListByChargeCode";

        private readonly MzSettDataSource mzSetDataSource = new MzSettDataSource();

        /// <summary>The charged patient whose invoice is reprinted.</summary>
        public long SelectPatientId { get => GetLong(); set => SetValue(value); }

        /// <summary>The charged settlement whose invoice is reprinted.</summary>
        public string Id { get => GetString(); set => SetValue(value); }

        /// <summary>The visit the charging desk works on (medical-insurance formulas read it).</summary>
        public object AdmissionContext => SelJieSuanPatientItem;

        /// <summary>The view the desk's dialogs open over.</summary>
        public object Sender => Fragment;

        private void FareList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShowFareInfo();
        }

        private void OnHaveChargedPatientItemChanged(dynamic item)
        {
            if (item == null) return;
            SelectPatientId = RenneZa.Common.Util.NumberUtil.ToLong(item.PatientId?.ToString(), 0);
            Id = item.Id?.ToString();
        }

        /// <summary>Undoes the given charged settlements on the server one by one, then reloads the list.</summary>
        private async Task TuiFei(dynamic items)
        {
            if (items == null) return;
            foreach (dynamic item in items)
            {
                var resp = await ServiceRequestV2.Post(REFUND_API).Json()
                    .Add("jiesuanid", (object)item.Id)
                    .Add("user_code", RenneZa.His.Common.His.his.HospitalCode + RenneZa.His.Common.His.his.UserAccount)
                    .Add("user_name", RenneZa.His.Common.His.his.UserName)
                    .Add("undo_reason", "")
                    .Add("zhifufangshi", (object)item.PayType)
                    .Add("iseinvoice", RenneZa.His.Common.His.his.IsInvoiceEnable ? 1 : 0)
                    .Add("hospitalcode", RenneZa.His.Common.His.his.HospitalCode)
                    .RequestAsync("", false);
                if (!resp.Status)
                {
                    Messager?.Error(resp.Message);
                    return;
                }
            }
            await GetJieSuanPatientList("", TabIndex);
        }
    }
}

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel
    {
        /// <summary>What the fee-row callbacks work on: the picked row, the fee being added and the screen.</summary>
        private sealed partial class FareRowContext
        {
            public object rowItem;
            public RenneZa.His.Models.Model.MzSettCostViewModel costViewModel;
            public MenZhenShouFeiViewModel ide;
        }
    }
}
