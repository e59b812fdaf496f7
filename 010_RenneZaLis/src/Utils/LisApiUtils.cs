using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Lis.Models;
using RenneZa.Lis.Net;
using RenneZa.Lis.Valid;
using Renneza.Service.Client;

namespace RenneZa.Lis.Utils
{
  public partial class LisApiUtils
  {
    /// <summary>
    /// Every method here sends nameof(LisApiUtils) and its own name as the request target. Renaming
    /// the class or a method therefore changes which server action is called. Likewise, the
    /// anonymous-object property names are the wire parameter names.
    /// </summary>
    public static async Task<List<ExamineType>> SendTypdDatas(
      StateType stateType,
      bool global = false)
    {
      // The state is boxed as object here, whereas most siblings cast it to int. Its wire form
      // then follows the serializer's enum handling.
      return JsonHelper.Util.DataConvert<ExamineType>(await LisClient.This.Request(nameof (LisApiUtils), nameof (SendTypdDatas), new
      {
        type = (object) stateType,
        global = global
      }));
    }

    public static async Task<List<TestType>> TestTypdDatas(StateType stateType, bool global = false) => JsonHelper.Util.DataConvert<TestType>(await LisClient.This.Request(nameof (LisApiUtils), nameof (TestTypdDatas), new
    {
      type = (int) stateType,
      global = global
    }));

    public static async Task<List<ExemplarInfo>> BiaoBenTypdDatas(StateType stateType) => JsonHelper.Util.DataConvert<ExemplarInfo>(await LisClient.This.Request(nameof (LisApiUtils), nameof (BiaoBenTypdDatas), new
    {
      type = (int) stateType
    }));

    public static async Task<List<ExamineProject>> QueryHospitalProjects() => JsonHelper.Util.DataConvert<ExamineProject>(await LisClient.This.Request(nameof (LisApiUtils), nameof (QueryHospitalProjects)));

    /// <summary>
    /// The methods that return ResponseEntityV2 hand back the raw response unchecked, so callers
    /// must inspect success themselves.
    /// </summary>
    public static Task<ResponseEntityV2> TordaVioatas(
      StateType stateType,
      int pageSize = 200,
      int pageIndex = 0,
      string key = "")
    {
      // This one also passes the enum uncast. Note the parameter order (pageSize, pageIndex, key),
      // which differs from the equipment and group queries where key comes first, so positional
      // callers must follow each signature.
      return LisClient.This.Request(nameof (LisApiUtils), nameof (TordaVioatas), new
      {
        type = stateType,
        pageSize = pageSize,
        pageIndex = pageIndex,
        key = key
      });
    }

    /// <summary>
    /// The result is read from the reply's result, as the save and machine-number calls do.
    /// </summary>
    public static async Task<ExamineProject> ProjectFindById(string id) => JsonHelper.Util.Serializer<ExamineProject>((await LisClient.This.Request(nameof (LisApiUtils), nameof (ProjectFindById), new
    {
      id = id
    })).Data);

    public static Task<ResponseEntityV2> GroupTordaVioatas(string groupId) => LisClient.This.Request(nameof (LisApiUtils), nameof (GroupTordaVioatas), new
    {
      groupId = groupId
    });

    public static Task<ResponseEntityV2> BaseEquipmentDatas(
      StateType stateType,
      string key = "",
      int pageSize = 200,
      int pageIndex = 0,
      string typeId = "",
      bool global = false)
    {
      return LisClient.This.Request(nameof (LisApiUtils), nameof (BaseEquipmentDatas), new
      {
        type = (int) stateType,
        key = key,
        pageSize = pageSize,
        pageIndex = pageIndex,
        typeId = typeId,
        global = global
      });
    }

    public static Task<ResponseEntityV2> HospitalEquipmentDatas(
      StateType stateType,
      string key = "",
      int pageSize = 200,
      int pageIndex = 0,
      string typeId = "")
    {
      return LisClient.This.Request(nameof (LisApiUtils), nameof (HospitalEquipmentDatas), new
      {
        type = (int) stateType,
        key = key,
        pageSize = pageSize,
        pageIndex = pageIndex,
        typeId = typeId
      });
    }

    public static Task<ResponseEntityV2> EquipmentGroupDatas() => LisClient.This.Request(nameof (LisApiUtils), nameof (EquipmentGroupDatas));

    public static Task<ResponseEntityV2> GroupDatas(
      StateType stateType,
      string key = "",
      int pageSize = 200,
      int pageIndex = 0,
      string typeId = "",
      bool global = false)
    {
      return LisClient.This.Request(nameof (LisApiUtils), nameof (GroupDatas), new
      {
        type = (int) stateType,
        key = key,
        pageSize = pageSize,
        pageIndex = pageIndex,
        typeId = typeId,
        global = global
      });
    }

    public static Task<ResponseEntityV2> GroupOutDatas(string orgCode) => LisClient.This.Request(nameof (LisApiUtils), nameof (GroupOutDatas), new
    {
      orgCode = orgCode
    });

    public static Task<ResponseEntityV2> ProjectExtDatas(string projectId, bool isDingLiang) => LisClient.This.Request(nameof (LisApiUtils), nameof (ProjectExtDatas), new
    {
      projectId = projectId,
      isDingLiang = isDingLiang
    });

    /// <summary>
    /// Here the state goes out under the key stateType, not type as in the other queries.
    /// </summary>
    public static async Task<List<WorkStation>> WorkSiteDatas(StateType stateType) => JsonHelper.Util.DataConvert<WorkStation>(await LisClient.This.Request(nameof (LisApiUtils), nameof (WorkSiteDatas), new
    {
      stateType = (int) stateType
    }));

    public static Task<ResponseEntityV2> EquipChannelChangeDatas(
      int pageSize = 200,
      int pageIndex = 0,
      string key = "")
    {
      return LisClient.This.Request(nameof (LisApiUtils), nameof (EquipChannelChangeDatas), new
      {
        pageSize = pageSize,
        pageIndex = pageIndex,
        key = key
      });
    }

    public static Task<ResponseEntityV2> OutSysMathcDatas(int pageSize = 200, int pageIndex = 0, string key = "") => LisClient.This.Request(nameof (LisApiUtils), nameof (OutSysMathcDatas), new
    {
      pageSize = pageSize,
      pageIndex = pageIndex,
      key = key
    });

    public static async Task<List<WdDict>> MonitorTypeDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (MonitorTypeDatas)));

    public static async Task<List<WdDict>> SerialPortDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (SerialPortDatas)));

    public static async Task<List<WdDict>> CommuSpeedDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (CommuSpeedDatas)));

    public static async Task<List<WdDict>> SampleStateDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (SampleStateDatas)));

    public static async Task<List<WdDict>> ResultTypeDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (ResultTypeDatas)));

    public static async Task<List<WdDict>> OutSysTypeDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (OutSysTypeDatas)));

    public static async Task<List<WdDict>> PointCountDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (PointCountDatas)));

    public static async Task<List<WdDict>> SampleCountDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (SampleCountDatas)));

    public static async Task<List<WdDict>> AgeUnitDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (AgeUnitDatas)));

    public static async Task<List<WdDict>> DataBitsDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (DataBitsDatas)));

    public static async Task<List<WdDict>> ParityDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (ParityDatas)));

    public static async Task<List<WdDict>> StopBitsDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (StopBitsDatas)));

    public static async Task<List<WdDict>> SexDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (SexDatas)));

    public static async Task<List<WdDict>> RuleDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (RuleDatas)));

    public static async Task<List<WdDict>> EmergencyLevelDatas() => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (EmergencyLevelDatas)));

#if false // repeat: WdDictDatas is built from LisApiUtils.GetSysParam.cs
    public static async Task<List<WdDict>> WdDictDatas(string groupId) => JsonHelper.Util.DataConvert<WdDict>(await LisClient.This.Request(nameof (LisApiUtils), nameof (WdDictDatas), new
    {
      groupId = groupId
    }));
#endif

    /// <summary>
    /// Departments and doctors are returned as untyped objects, with no model type applied.
    /// </summary>
    public static async Task<List<object>> HospitalDeptDatas() => JsonHelper.Util.DataConvert<object>(await LisClient.This.Request(nameof (LisApiUtils), nameof (HospitalDeptDatas)));

    public static async Task<List<object>> HospitalDocotorDatas() => JsonHelper.Util.DataConvert<object>(await LisClient.This.Request(nameof (LisApiUtils), nameof (HospitalDocotorDatas)));

    /// <summary>
    /// Note the default page size of 10 here, while the other paged queries default to 200.
    /// </summary>
    public static Task<ResponseEntityV2> ApplyPatientDatas(
      string date,
      int pageIndex = 0,
      int pageSize = 10)
    {
      return LisClient.This.Request(nameof (LisApiUtils), nameof (ApplyPatientDatas), new
      {
        date = date,
        pageIndex = pageIndex,
        pageSize = pageSize
      });
    }

    /// <summary>
    /// Patient, bill and groups go out in one request. The saved record is read back from the
    /// response data field.
    /// </summary>
    public static async Task<ApplyPatientInfo> SaveApplyData(
      PatientInfo patient,
      ApplyBill applyBill,
      List<AppplyGroup> groups)
    {
      return JsonHelper.Util.Serializer<ApplyPatientInfo>((await LisClient.This.Request(nameof (LisApiUtils), nameof (SaveApplyData), new
      {
        patient = patient,
        applyBill = applyBill,
        groups = groups
      })).Data);
    }

    /// <summary>
    /// The bill is sent under the key applyInfo, whereas SaveApplyData sends it as applyBill.
    /// Nothing is returned; the response only passes through CheckRseponse.
    /// </summary>
    public static async Task UpdateApplyData(PatientInfo patient, ApplyBill applyInfo) => JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof (LisApiUtils), nameof (UpdateApplyData), new
    {
      patient = patient,
      applyInfo = applyInfo
    }));

    public static async Task<EquipMachineNumber> GetMachineNumber(string equipmentId) => JsonHelper.Util.Serializer<EquipMachineNumber>((await LisClient.This.Request(nameof (LisApiUtils), nameof (GetMachineNumber), new
    {
      equipmentId = equipmentId
    })).Data);

    /// <summary>
    /// The whole machine-number entity is sent under the key equipMachine, and the result goes
    /// through CheckRseponse only.
    /// </summary>
    public static async Task UpdateMachineNumber(EquipMachineNumber equipMachine) => JsonHelper.Util.CheckRseponse(await LisClient.This.Request(nameof (LisApiUtils), nameof (UpdateMachineNumber), new
    {
      equipMachine = equipMachine
    }));

    /// <summary>
    /// Three outcomes collapse into a bool. Success means the number exists. Code -1 returns false
    /// quietly, and any other failure shows an alert before also returning false, so callers cannot
    /// tell "not taken" from a failed request.
    /// </summary>
    public static async Task<bool> MachineNumberExists(string applyDate, string no)
    {
      var res = await LisClient.This.Request(nameof (LisApiUtils), nameof (MachineNumberExists), new
      {
        applyDate = applyDate,
        no = no
      });
      if (res.Status)
        return true;
      if (res.Code == -1)
        return false;
      res.AlertCaption(LisClient.This);
      return false;
    }

    /// <summary>
    /// Both isLoadEquip and equipId are forwarded together, and the count covers applyDate through
    /// endDate as the server interprets them.
    /// </summary>
    public static async Task<int> DayMachineApplyCount(
      string applyDate,
      string endDate,
      bool isLoadEquip,
      string equipId)
    {
      // The data field is read as a nullable int, so a null count comes back as 0 rather than
      // throwing.
      return JsonHelper.Util.Serializer<int?>((await LisClient.This.Request(nameof (LisApiUtils), nameof (DayMachineApplyCount), new
      {
        applyDate = applyDate,
        endDate = endDate,
        isLoadEquip = isLoadEquip,
        equipId = equipId
      })).Data).GetValueOrDefault();
    }

    /// <summary>
    /// This call takes the paging values positionally after the dates. The data field is
    /// deserialized as a list of apply records.
    /// </summary>
    public static async Task<List<ApplyPatientInfo>> DayMachineApplyDatas(
      string applyDate,
      string applyDateEnd,
      int pageIndex,
      int pageSize,
      string applyId,
      bool isLoadEquip,
      string equipId = "")
    {
      return JsonHelper.Util.Serializer<List<ApplyPatientInfo>>((await LisClient.This.Request(nameof (LisApiUtils), nameof (DayMachineApplyDatas), new
      {
        applyDate = applyDate,
        applyDateEnd = applyDateEnd,
        pageIndex = pageIndex,
        pageSize = pageSize,
        applyId = applyId,
        isLoadEquip = isLoadEquip,
        equipId = equipId
      })).Data);
    }
  }
}
