using System.Collections.Specialized;
using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel
    {
        /// <summary>API route that refunds charged settlement rows.</summary>
        public const string REFUND_API = "mz.sett.refund";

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

        /// <summary>Refunds the given charged settlement rows, then reloads the list.</summary>
        private async Task TuiFei(dynamic items)
        {
            if (items == null) return;
            var resp = await ServiceRequestV2.Post(REFUND_API).Json()
                .Add("items", (object)items)
                .Add("operatorId", RenneZa.His.Common.His.his.UserId)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .RequestAsync("", false);
            if (!resp.Status)
            {
                Messager?.Error(resp.Message);
                return;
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
