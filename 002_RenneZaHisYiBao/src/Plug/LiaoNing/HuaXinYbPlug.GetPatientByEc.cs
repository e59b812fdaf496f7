/*
 * Reads a patient's medical-insurance electronic voucher and turns the insurance service's reply
 * into YBPatient records, then checks and performs inpatient registration for this plug.
 * GetPatientByEc calls service "2201" and stores the request values (catalogRegion, ecToken) and
 * every field of each insured entry on the patient. ZhuYuanDengJi reads those values back from the
 * YBPatient held in context, so it depends on a patient built by GetPatientByEc. Validate applies
 * the required-field checks for registration. BuildShowProperties orders and filters display
 * properties by ShowFieldMap.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
  public partial class HuaXinYbPlug : YBBase
  {
    /// <summary>
    /// 按医保电子凭证查询
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override List<YBPatient> GetPatientByEc()
    {
      // The voucher read supplies the token, ID data and insurance organisation used in the
      // request and copied onto every patient below.
      YBEcBaseInfo info = HuaXinReadEc.EcQuery("");
      List<YBPatient> list = new List<YBPatient>();
      Dictionary<string, object> parms = new Dictionary<string, object>();
      YBException exception = null;
      string jsonResult = null;
      string apiErrorCode = null;
      string catalogRegion = "370201";
      string ecToken = info.EcToken;
      string insuOrg = info.InsuOrg;
      string returnJson = null;
      Dictionary<string, object> p = new Dictionary<string, object>()
      {
        {"catalogRegion", catalogRegion},
        {"ecToken", ecToken},
        {"serviceTown", ""},
        {"visitDate", DateTime.Now.ToString(DateTimeFormat) },
        {"idType", info.IdType },
        {"idNo", info.IdNo },
        {"personName", info.UserName }
      };
      // A non-zero area type makes CallService receive insuOrg as its last argument; zero passes
      // an empty string instead.
      int areaType = GetAreaType(insuOrg); ;

      parms = new Dictionary<string, object>();
      parms[RCChinaKey.ShiBieXinXi] = p;
      exception = null;
      jsonResult = null;
      apiErrorCode = "000201";
      // The request body nests the identification dictionary p under RCChinaKey.ShiBieXinXi.
      exception = CallService(context, apiErrorCode, "2201", parms, ref jsonResult, areaType != 0 ? insuOrg : "");
      if (exception != null)
      {
        // Any service failure is rethrown with only its message and this plug's context.
        throw new YBException(exception.Message, context);
      }
      // The raw reply is kept before the display names below are added to the parsed tree, so the
      // ReturnJson value stored on each patient is the unmodified response.
      returnJson = jsonResult;
      JObject root = (JObject)JsonConvert.DeserializeObject(jsonResult);
      JObject cardBasicInfo = (JObject)root["cardBasicInfo"];
      JArray insuredInfo = (JArray)root["insuredInfo"];
      JArray subsidyInfo = (JArray)root["subsidyInfo"];
      // The first insured entry gives the default code, which needs at least one entry; the first
      // entry whose insuredFlg is "1" replaces it.
      insuOrg = insuredInfo[0].Value<string>(RCChinaKey.ShanHuCode);
      var insuredItem = insuredInfo.FirstOrDefault(x => x.Value<string>("insuredFlg") == "1");
      if (insuredItem != null)
      {
        insuOrg = insuredItem.Value<string>(RCChinaKey.ShanHuCode);
      }

      // GetFieldValueByKey turns each code into its display name and stores it beside the code;
      // the names added to insured entries are copied into the patient groups by the loop over jo
      // further down.
      cardBasicInfo["certTypeName"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey("idType", cardBasicInfo.Value<string>("idType")));
      cardBasicInfo[RCChinaKey.XingBieMingCheng] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.XingBie, cardBasicInfo.Value<string>(RCChinaKey.XingBie)));
      // A missing ethnic code is looked up as an empty string rather than null.
      cardBasicInfo[RCChinaKey.MingZuMingCheng] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.MingZu, cardBasicInfo.Value<string>(RCChinaKey.MingZu) ?? ""));
      foreach (var item in insuredInfo)
      {
        item["insuTypeName"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.FeiYongLeiBie, item.Value<string>(RCChinaKey.FeiYongLeiBie)));
        item[RCChinaKey.RenYuanLeiBieMingCheng] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.RenYuanLeiBie, item.Value<string>(RCChinaKey.RenYuanLeiBie)));
        item[RCChinaKey.WoLooCunQuanName] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.WoLooCunQuan, item.Value<string>(RCChinaKey.WoLooCunQuan) ?? ""));
        item["orgName"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.TongChouQuHao, item.Value<string>(RCChinaKey.TongChouQuHao)));
      }
      foreach (var item in subsidyInfo)
      {
        item["subsidyTypeName"] = Newtonsoft.Json.Linq.JToken.FromObject(GetFieldValueByKey(RCChinaKey.BuZhuQingKuangLeiBie, item.Value<string>(RCChinaKey.BuZhuQingKuangLeiBie)));
        item[RCChinaKey.BuZhuQingKuanMingCheng] = Newtonsoft.Json.Linq.JToken.FromObject((GetFieldValueByKey(RCChinaKey.BuZhuQingKuang, item.Value<string>(RCChinaKey.BuZhuQingKuang)) ?? ""));
      }
      YBPatient patient = null;
      // One patient is built per insured entry, all sharing the same card data and Id; for
      // example, two entries give two patients with different TongChouQuHao and RenYuanLeiBie
      // values.
      for (int i = 0; i < insuredInfo.Count; i++)
      {
        patient = new YBPatient();
        patient.CardCode = info.EcQrCode;
        patient.Id = cardBasicInfo.Value<string>(RCChinaKey.AAC001);
        patient.IDType = cardBasicInfo.Value<string>("idType");
        patient.IDNo = cardBasicInfo.Value<string>("idNo");
        patient.Name = cardBasicInfo.Value<string>("personName");
        patient.Sex = cardBasicInfo.Value<string>(RCChinaKey.XingBie);
        patient.EthnicGroupCode = cardBasicInfo.Value<string>(RCChinaKey.MingZu);
        // The birth date is parsed only when present, so BirthDay keeps its default for an empty
        // value.
        if (!string.IsNullOrEmpty(cardBasicInfo.Value<string>(RCChinaKey.ChuShengRiQi)))
        {
          patient.BirthDay = DateTime.Parse(cardBasicInfo.Value<string>(RCChinaKey.ChuShengRiQi));
        }
        patient.Age = cardBasicInfo.Value<string>(RCChinaKey.NianLing);

        // These indexer values are read back by ZhuYuanDengJi, which copies catalogRegion and
        // ecToken from the patient into the registration request.
        patient["catalogRegion"] = catalogRegion;
        patient["ecToken"] = ecToken;
        patient["serviceTown"] = "";
        patient[RCChinaKey.KaHao] = "";
        patient["idType"] = info.IdType;
        patient["idNo"] = info.IdNo;
        patient[RCChinaKey.YitiaramosofflineechocETICN] = info.IdNo;
        patient["personName"] = info.UserName;
        patient["visitDate"] = "";
        patient[RCChinaKey.TongChouQuHao] = insuredInfo[i].Value<string>(RCChinaKey.TongChouQuHao);
        patient[RCChinaKey.RenYuanLeiBie] = insuredInfo[i].Value<string>(RCChinaKey.RenYuanLeiBie);
        // Fixed slots 5 to 7 of RCArray hold the region, token and an empty value.
        patient.RCArray[5] = catalogRegion;
        patient.RCArray[6] = ecToken;
        patient.RCArray[7] = "";

        YBPatientGroup group = new YBPatientGroup() { Name = "基本信息", Id = patient.Id };
        patient.Groups.Add(group);
        AddGroupProperty(group, "catalogRegion", catalogRegion);
        AddGroupProperty(group, "ecToken", ecToken);
        AddGroupProperty(group, "serviceTown", "");
        AddGroupProperty(group, RCChinaKey.KaHao, "");
        AddGroupProperty(group, "idType", info.IdType);
        AddGroupProperty(group, "idNo", info.IdNo);
        AddGroupProperty(group, RCChinaKey.YitiaramosofflineechocETICN, info.IdNo);
        string poorObject = "";
        // The subsidy text is rebuilt for each patient from the whole subsidy list, so every
        // patient gets the same text.
        for (int j = 0; j < subsidyInfo.Count; j++)
        {
          JObject sub = (JObject)subsidyInfo[j];
          // visitDate must hold a parseable date, while an empty endTime means the subsidy has no
          // end.
          DateTime startDate = DateTime.Parse(sub.Value<string>("visitDate"));
          DateTime? endDate = null;
          if (!string.IsNullOrEmpty(sub.Value<string>("endTime")))
          {
            endDate = DateTime.Parse(sub.Value<string>("endTime"));
          }
          // A subsidy counts only once started and not yet ended; for example, a start of
          // yesterday with no end is included as its type name, a full-width comma, its detail
          // name and a full-width semicolon.
          if (startDate <= DateTime.Now)
          {
            if (!endDate.HasValue || endDate >= DateTime.Now)
            {
              poorObject += GetFieldValueByKey(RCChinaKey.BuZhuQingKuangLeiBie, sub.Value<string>(RCChinaKey.BuZhuQingKuangLeiBie)) + "，" 
                + GetFieldValueByKey(RCChinaKey.BuZhuQingKuang, sub.Value<string>(RCChinaKey.BuZhuQingKuang)) + "；";
            }
          }
        }
        patient.PoorObject = poorObject;
        JObject jo = (JObject)insuredInfo[i];
        patient.InsureType = jo.Value<string>(RCChinaKey.FeiYongLeiBie);
        patient.Address = jo.Value<string>("admDivName");
        // Every field of the insured entry, including the names added above, becomes both a group
        // property and a patient indexer value, overwriting values set earlier under the same key.
        foreach (var kvp in jo)
        {
          AddGroupProperty(group, kvp.Key, kvp.Value.Value<string>());
          patient[kvp.Key] = kvp.Value.Value<string>();
        }
        // The centre code is the one chosen before the loop, so all patients get the same value.
        patient.CenterCode = insuOrg;
        if (insuredItem != null)
        {
          // The chosen code is added to the group only when a flagged entry exists.
          AddGroupProperty(group, RCChinaKey.ShanHuCode, insuOrg);
        }
        patient.AreaType = areaType;
        if (!string.IsNullOrEmpty(returnJson))
        {
          patient[RCChinaKey.ReturnJson] = returnJson;
        }
        list.Add(patient);
      }
      return list;
    }

    /// <summary>
    /// 数据校验
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override bool Validate(YBValidateType type, object data)
    {
      // Base validation runs first and its false result is returned unchanged.
      bool b = base.Validate(type, data);
      if (!b)
      {
        return b;
      }
      // Only inpatient registration is handled; any other type that passes base validation throws
      // ArgumentOutOfRangeException.
      if (type == YBValidateType.ZhuYuanDengJi)
      {
        YBZhuYuanPatient patient = data as YBZhuYuanPatient;
        // Checks run in a fixed order and stop at the first empty field, so the user sees one
        // message at a time.
        if (string.IsNullOrEmpty(patient.RuYuanZhenDuanCode))
        {
          throw new YBException("请选择疾病诊断！", context);
        }
        if (string.IsNullOrEmpty(patient.ZhuYuanDoctorId))
        {
          throw new YBException("请设置住院医师ID(经治医师)！", context);
        }
        if (string.IsNullOrEmpty(patient.ZhuYuanDoctor))
        {
          throw new YBException("请设置住院医师(经治医师)！", context);
        }
        if (string.IsNullOrEmpty(patient.RuYuanZhenDuan))
        {
          throw new YBException("请设置入院诊断！", context);
        }
        if (string.IsNullOrEmpty(patient.RuYuanKeShi))
        {
          throw new YBException("请设置入院科室！", context);
        }
        if (string.IsNullOrEmpty(patient.RuYuanKeShiName))
        {
          throw new YBException("请设置入院科室名称！", context);
        }
        if (string.IsNullOrEmpty(patient.BedNo))
        {
          throw new YBException("至少设置一个床位！", context);
        }
        bool hasDirDiagnosis = false;
        if (!string.IsNullOrEmpty(patient.RuYuanZhenDuanList))
        {
          // The diagnosis list is a JSON array string; a null parse result leaves hasDirDiagnosis
          // false, so an empty array also fails.
          hasDirDiagnosis = DynamicUtil.ParseJsonArray(JsonConvert.DeserializeObject(patient.RuYuanZhenDuanList))?.Count > 0;
        }
        if (!hasDirDiagnosis)
        { 
          throw new YBException("至少设置一条主要诊断！", context);
        }
      }
      else
      {
        throw new ArgumentOutOfRangeException("type", type, null);
      }
      return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false)
    {
      // Grouping by Code keeps the first property for each code, so duplicate codes do not make
      // ToDictionary throw.
      Dictionary<string, YBProperty> dic = showProperties.GroupBy(x => x.Code).Select(x => x.FirstOrDefault()).ToList()
        .ToDictionary(x => x.Code, y => y);
      List<YBProperty> list = new List<YBProperty>();
      // The result follows ShowFieldMap order; for example, with input codes A, B and map keys B,
      // C, the result is B alone, or B plus a new C with an empty value when isCreateOnNotExists
      // is true.
      foreach (var kvp in ShowFieldMap)
      {
        YBProperty item = null;
        if (dic.ContainsKey(kvp.Key))
        {
          item = dic[kvp.Key];
        }
        else if(isCreateOnNotExists)
        {
          item = new YBProperty()
          {
            Code = kvp.Key,
            ShowName = kvp.Value,
            Value = ""
          };
        }
        if (item != null)
        {
          list.Add(item);
        }
      }
      return list;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void OnSetContextData(YBDataProperty key, object data)
    {
    }


    /// <summary>
    /// 住院登记
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
    {
      try
      {
        var window = new HuaXin2401_2403Fgm();
        FragmentDialogWindow fragmentDialogWindow = new FragmentDialogWindow(window);
        // Closing the dialog without confirming throws a YBException flagged IsCancel, which the
        // catch below rethrows unchanged.
        if (fragmentDialogWindow.ShowDialog() != true)
        {
          throw new YBException("取消", context) { IsCancel = true };
        }

        string psn_spe_cert_type = window.Model.psn_spe_cert_type;
        string local_dise_code = window.Model.local_dise_code;
        string trum_flag = window.Model.trum_flag;
        // The three dialog values are sent as one JSON string under RCChinaKey.ShiBieXinXi.
        string json = JsonConvert.SerializeObject(new Dictionary<string, object>() { 
          {"psn_spe_cert_type", psn_spe_cert_type },
          {"local_dise_code", local_dise_code },
          {"trum_flag", trum_flag },
        });
        var input = context.Input;
        var output = context.Output;
        // The patient stored in context supplies the insurance id, type, region, token and centre
        // code; it carries these keys when it was built by GetPatientByEc.
        YBPatient p = context.GetData<YBPatient>(YBDataProperty.Patient);
        var type = context.GetInput(InputProperty.YiLiaoType);
        patient.YiLiaoType = type.ToString();
        patient.YiBaoPatientId = p.Id;
        patient.InsureType = p[RCChinaKey.FeiYongLeiBie].ToString();

        patient["catalogRegion"] = p["catalogRegion"];
        patient["ecToken"] = p["ecToken"];
        Dictionary<string, object> parms = BuildPatientInfo(patient, false);
        parms[RCChinaKey.ShiBieXinXi] = json;

        YBException exception = null;
        string jsonResult = null;
        string apiErrorCode = "100902";//住院登记
        // The centre code taken from the stored patient selects where service "2902" is called.
        exception = CallService(context, apiErrorCode, "2902", parms, ref jsonResult, p[RCChinaKey.ShanHuCode].ToString());

        if (exception != null)
        {
          throw exception;
        }
        JObject root = JsonConvert.DeserializeObject<JObject>(jsonResult);
        // The registration id is read from the RCChinaKey.FanHuiZhi object of the reply.
        JObject result = root.Value<JObject>(RCChinaKey.FanHuiZhi);

        string ybInHospId = result.Value<string>(RCChinaKey.YiLiaoZuZhiJiGouBianHao);

        // Slot 0 of RCArray receives the region after a successful registration.
        p.RCArray[0] = p["catalogRegion"]?.ToString();
        YBOutputPropertyGroup baseGroup = new YBOutputPropertyGroup()
        {
          Id = patient.ZhuYuanNo,
          Name = "信息"
        };
        List<YBOutputPropertyGroup> list = new List<YBOutputPropertyGroup>();
        list.Add(baseGroup);
        // The output group lists the registration id and dialog values first, then every property
        // from all of the stored patient's groups.
        AddGroupProperty(baseGroup, RCChinaKey.YiLiaoZuZhiJiGouBianHao, ybInHospId);
        AddGroupProperty(baseGroup, "psn_spe_cert_type", psn_spe_cert_type);
        AddGroupProperty(baseGroup, "local_dise_code", local_dise_code);
        AddGroupProperty(baseGroup, "trum_flag", trum_flag);
        p.Groups.ForEach(group =>
        {
          group.Properties.ForEach(item =>
          {
            AddGroupProperty(baseGroup, item.Code, item.Value);
          });
        });
        // The registration id and centre code are published as context outputs for later steps.
        context.SetOutput(OutputProperty.YiBaoId, ybInHospId).SetOutput(OutputProperty.DataCenterCode, p[RCChinaKey.ShanHuCode]);
        return list;
      }
      catch (YBException)
      {
        throw;
      }
      catch (Exception ex)
      {
        // Any other exception is kept on the context and wrapped in a YBException, so callers only
        // ever receive YBException.
        this.context.Exception = ex;
        throw new YBException(ex.Message, this.context);
      }
    }
  }
}
