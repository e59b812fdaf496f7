using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renneza.Service.Client;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Interfaces;
using RenneZa.His.Models.Criterion;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Util;

namespace RenneZa.His.Common.Some
{
    /// <summary>
    /// A background job whose result NoticeUtils hands back.
    /// </summary>
    public interface INoticeTask<T>
    {
        Task<T> Run();
    }

    /// <summary>
    /// Runs station loads in the background without a waiting dialog.
    /// </summary>
    public static class NoticeUtils
    {
        /// <summary>Runs the job off the UI thread and returns its result.</summary>
        public static Task<T> RunNotWaitingSingle<T>(INoticeTask<T> task) => Task.Run(() => task.Run());

        /// <summary>A list already at hand is handed back as it is.</summary>
        public static Task<List<T>> RunNotWaitingSingle<T>(List<T> datas) => Task.FromResult(datas);
    }

    /// <summary>
    /// One page of the ward station's patients matching the criterion (and the search model when given).
    /// </summary>
    public class SearchPatientListTask : INoticeTask<Paged<ZhuYuanRegisterInfo>>
    {
        private readonly PatientRecCriterion criterion;
        private readonly PatientModel patientSearch;
        private readonly int pageSize;
        private readonly int pageIndex;

        public SearchPatientListTask(PatientRecCriterion criterion, PatientModel patientSearch, int pageSize, int pageIndex)
        {
            this.criterion = criterion;
            this.patientSearch = patientSearch;
            this.pageSize = pageSize;
            this.pageIndex = pageIndex;
        }

        public async Task<Paged<ZhuYuanRegisterInfo>> Run()
        {
            var req = new ReqV2();
            req.Api("his/zyRegisterInfo/listStationPatient").Json().AddDataValues(criterion).Add("hospCode", BaseContext.HospCode)
                .Add("size", pageSize).Add("page", pageIndex);
            if (patientSearch != null)
                req.AddDataValues(patientSearch);
            return await req.ListPage<ZhuYuanRegisterInfo>();
        }
    }

    /// <summary>
    /// The orders of one patient (Item1).
    /// </summary>
    public class SearchPatientYzTask : INoticeTask<Tuple<List<PatientYiZhuRec>>>
    {
        private readonly ILoading loading;
        private readonly string patientCode;

        public SearchPatientYzTask(ILoading loading, string patientCode, int stationType, bool loadFare)
        {
            this.loading = loading;
            this.patientCode = patientCode;
        }

        public async Task<Tuple<List<PatientYiZhuRec>>> Run()
        {
            var rows = await ZyYzRecApi.ListPatientYz(BaseContext.HospCode, patientCode);
            return Tuple.Create(JsonConvert.DeserializeObject<List<PatientYiZhuRec>>(JsonConvert.SerializeObject(rows)) ?? new List<PatientYiZhuRec>());
        }
    }
}
