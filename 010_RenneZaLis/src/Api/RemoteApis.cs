using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RenneZa.Lis.Models.Db;
using RenneZa.Lis.Valid;

namespace RenneZa.Lis.Api
{
    // The laboratory service's remote interfaces, reached through RenneZa.Lis.Net.LisApi.GetClient
    // (each method is a call to the service named after the interface).

    /// <summary>病人信息查询</summary>
    public interface IPatientInfoApi
    {
        Task<PatientInfo> GetPatientInfo(PatientInfoApiRequest request);
    }

    /// <summary>HIS 申请单：按病人取申请单与项目、相似申请单</summary>
    public interface IHisApplyApi
    {
        Task<HisApplyBill> GetApplyBill(ApplyBillApiRequest request);

        Task<List<HisApplyBill>> SimilarApplyDatas(PatientInfo patient, int pageIndex, int pageSize, string equipId);
    }

    /// <summary>医院申请单：设备组套、接收审核、报告打印、按流水号查申请单</summary>
    public interface IHospitalApplyApi
    {
        Task<EquipTestGroupDatas> LoadEquipDatas(int pageIndex, int pageSize, string equipId);

        Task<bool> ReportPrinted(string applySerial);

        Task AcceptApply(ApplyBill apply, IList<ApplyProject> projects, int status);

        Task<ApplyBill> FindApplyBill(string applySerial);
    }

    /// <summary>检验项目（HIS 项目与 LIS 项目的对照）</summary>
    public interface IProjectApi
    {
        Task<List<PartApply>> MatchProjects(List<PartApply> hisProjects);
    }

    /// <summary>申请单组合：添加/删除设备组合</summary>
    public interface ICombinationApi
    {
        Task HospitalApplyGroup(string equipId, string groupId, bool isAdd, int orderNo);

        Task<List<PartApply>> MatchCombinations(List<PartApply> projects);
    }

    /// <summary>结果上传（驱动审核通过后的体检结果回传）</summary>
    public interface IHrApi
    {
        Task<bool> HrMainBody(string fileId, string vid, string patientName, string patientSex, string birthDay, string applySerial, string inputDate, string driveResult, bool isUpload);
    }

    /// <summary>病人信息查询条件</summary>
    public class PatientInfoApiRequest
    {
        public string ClientNo { get; set; }

        public string ClientType { get; set; }

        public string RecordSeq { get; set; }

        public string RecordSeqType { get; set; }

        public string HisWebProject { get; set; }

        public string YiBaoInfo { get; set; }
    }

    /// <summary>HIS 申请单查询条件</summary>
    public class ApplyBillApiRequest
    {
        public PatientInfo PatientInfo { get; set; }

        public string YiBaoInfo { get; set; }
    }

    /// <summary>HIS 申请单：申请单与它的全部项目</summary>
    public class HisApplyBill
    {
        public ApplyBill ApplyInfo { get; set; }

        public List<PartApply> ApplyAllProjects { get; set; }
    }

    /// <summary>设备组套数据：医院组合、设备组合与检验类型</summary>
    public class EquipTestGroupDatas
    {
        public ObservableCollection<TestGroup> TestGroups { get; set; }

        public List<DbEquipTestGroup> EquipTestGroups { get; set; }

        public List<TestType> HosTestTypes { get; set; }
    }
}
