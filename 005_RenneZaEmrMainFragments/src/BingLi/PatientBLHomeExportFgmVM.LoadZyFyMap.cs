using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
        // 住院费用数据加载
        private static async Task LoadZyFyMap(string patientCode, IDictionary<string, object> detail)
        {
            dynamic rbl = await ZyPrescriptionDetailApi.FindPatientN43CostMap(His.Common.His.his.HospitalCode, patientCode);

            // 初始化所有费用字段
            var costFields = new[]
            {
                "totalSum", "zhenliao", "kangshengsu", "tongueng", "kangshengs1", "kangsheng1", "bingli", "xuelizha",
                "xueyese", "supei", "ganyanm", "zhensuon", "xinzang", "nzengy", "yaoping", "yaowu", "x_chi", "weiqiu",
                "yizhiliao", "qita"
            };
            foreach (var field in costFields)
            {
                // Categories with no returned record still export as zero.
                detail[field] = decimal.Zero;
            }

            foreach (var item in rbl)
            {
                // A repeated charge type keeps the last price, and a name outside the list adds a
                // new key. A null price is taken as zero.
                detail[item.chargeTypeName] = decimal.Parse((item.price ?? 0) + "");
            }
        }
    }
}
