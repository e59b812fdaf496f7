using System;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel
    {
        private readonly MzPatientInfoService patientInfoService = MzPatientInfoService.Instance;

        private readonly MzRegisterDbService _dbService = new MzRegisterDbService();

        /// <summary>The signed-in employee.</summary>
        private EmpInfo Emp => EmpInfo.Current;

        /// <summary>Keeps the insurance settlement of a registration on the API server.</summary>
        private YBMenZhenJieSuan SaveYiBao(YBMenZhenPatient patient, MzRegisterInfo regModel)
        {
            var resp = ServiceRequestV2.Post("YiBao/SaveMzJieSuan").Json()
                .Add("patient", patient, true)
                .Add("register", regModel, true)
                .Request();
            return resp.ResponseEntity?.One<YBMenZhenJieSuan>();
        }

        /// <summary>Makes the insurance synchronisation record of the registration (by its case number).</summary>
        private void MakeYBMenZhenJieSuanSynInfo(string bah)
        {
            ServiceRequestV2.Post("YiBao/MakeMzJieSuanSynInfo").Json()
                .Add("bah", bah)
                .Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode)
                .Request();
        }

        /// <summary>The fee item of a registration signing request: the operator and now.</summary>
        private FyXmZ FYSB(string czy)
        {
            return new FyXmZ { Czy = czy, Sj = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
        }
    }
}

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel
    {
        /// <summary>The read patient's insurance registration (set when the insurance card is read).</summary>
        private YbRegUploadInfo ybRegUploadInfo = new YbRegUploadInfo();
    }
}
