/*
 * Calls the regional medical-insurance service on behalf of the plug. It handles undoing and
 * querying chronic-disease records, printing an outpatient settlement slip, setting up the
 * reconciliation screen, uploading an inpatient case and updating a cost-detail status. Most
 * service methods build an inner parameter map, wrap it under one shared looked-up key and pass it
 * to CallService on the shared context with two looked-up service identifiers. Any YBException
 * that CallService returns is rethrown. The query and print methods then parse the JSON text that
 * CallService writes back through its ref argument. InitDuiZhang resets the context through Init,
 * then wires the reconciliation view model's maps, panel and commands to handlers of this class.
 */
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Net.Security;
using RenneZa.Common.Command;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
  public partial class HuaXinYbPlug : YBBase
  {
    /// <summary>
    /// Copies three values from data into the parameter map and reads a fourth as the text argument
    /// for CallService. A missing key or a null value in data throws before the call, and the
    /// generic catch below turns that into a YBException. Returns true only when CallService
    /// reports no error.
    /// </summary>
    public override bool ChronicDiseaseRecUndo(IDictionary<string, object> data)
    {
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary[StringTable.StringLookup.Lookup(205870)] = data[StringTable.StringLookup.Lookup(206014)].ToString();
        dictionary[StringTable.StringLookup.Lookup(193098)] = data[StringTable.StringLookup.Lookup(206036)].ToString();
        dictionary[StringTable.StringLookup.Lookup(196202)] = data[StringTable.StringLookup.Lookup(206062)].ToString();
        string text = data[StringTable.StringLookup.Lookup(206078)].ToString();
        Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
        dictionary2[StringTable.StringLookup.Lookup(191184)] = dictionary;
        YBException ex = null;
        string dataStr = null;
        string a = StringTable.StringLookup.Lookup(206102);
        string b = StringTable.StringLookup.Lookup(206114);
        // Unlike the other calls in this class, this one passes a non-empty sixth argument, the
        // value read from data just above.
        ex = CallService(context, a, b, dictionary2, ref dataStr, text, false, "");
        if (ex != null)
        {
          throw ex;
        }
        return true;
      }

      catch (YBException)
      {
        // A YBException, including one returned by CallService, is rethrown unchanged so its own
        // context survives; only other exceptions are wrapped below.
        throw;
      }

      catch (Exception ex2)
      {
        // The original exception is kept on context because the new YBException carries only its
        // message.
        context.Exception = ex2;
        throw new YBException(ex2.Message, context);
      }
    }

    /// <summary>
    /// Queries records for the single person value taken from data and maps each element of the
    /// response array into a YBChronicDisease.
    /// </summary>
    public override List<YBChronicDisease> ChronicDiseaseRecQuery(IDictionary<string, object> data)
    {
      try
      {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary[StringTable.StringLookup.Lookup(193098)] = data[StringTable.StringLookup.Lookup(206036)].ToString();
        Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
        dictionary2[StringTable.StringLookup.Lookup(191184)] = dictionary;
        YBException ex = null;
        string dataStr = null;
        string a = StringTable.StringLookup.Lookup(206136);
        string b = StringTable.StringLookup.Lookup(206148);
        ex = CallService(context, a, b, dictionary2, ref dataStr, "", false, "");
        if (ex != null)
        {
          throw ex;
        }
        // If the response has no array under this key, jArray is null and the foreach throws,
        // which the generic catch wraps into a YBException.
        JArray jArray = JsonConvert.DeserializeObject<JObject>(dataStr).Value<JArray>(StringTable.StringLookup.Lookup(195442));
        List<YBChronicDisease> list = new List<YBChronicDisease>();
        foreach (JToken item in jArray)
        {
          YBChronicDisease yBChronicDisease = new YBChronicDisease();
          yBChronicDisease.Code = item.Value<string>(StringTable.StringLookup.Lookup(192566));
          yBChronicDisease.Name = item.Value<string>(StringTable.StringLookup.Lookup(192598));
          yBChronicDisease.Begndate = item.Value<DateTime>(StringTable.StringLookup.Lookup(205794));
          // Read as nullable, so an absent end date becomes null instead of failing the
          // conversion.
          yBChronicDisease.Enddate = item.Value<DateTime?>(StringTable.StringLookup.Lookup(205834));
          list.Add(yBChronicDisease);
        }
        return list;
      }

      catch (YBException)
      {
        throw;
      }

      catch (Exception ex2)
      {
        context.Exception = ex2;
        throw new YBException(ex2.Message, context);
      }
    }

    /// <summary>
    /// Fetches settlement detail for the patient and fills a report dictionary. It holds every
    /// field of the response object, translated through FieldValueMap where a code mapping exists,
    /// plus a joined list from the detail array, a constant 1 and an insured-region name. It then
    /// prints it through ReportHelper. There is no try block, so any error reaches the caller
    /// unwrapped.
    /// </summary>
    public override void PrintJieSuanDan(YBMenZhenPatient patient)
    {
      Dictionary<string, object> dictionary = new Dictionary<string, object>();
      // Seeded before the response fields are copied, so a response field with the same key
      // overwrites this value.
      dictionary[StringTable.StringLookup.Lookup(206170)] = patient.YBJieSuanId;
      Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
      dictionary2[StringTable.StringLookup.Lookup(193098)] = patient.GeRenCode;
      dictionary2[StringTable.StringLookup.Lookup(193748)] = patient.YiBaoDjId;
      dictionary2[StringTable.StringLookup.Lookup(197798)] = patient.YBJieSuanId;
      string a = StringTable.StringLookup.Lookup(205144);
      Dictionary<string, object> dictionary3 = new Dictionary<string, object>();
      dictionary3[StringTable.StringLookup.Lookup(191184)] = dictionary2;
      YBException ex = null;
      string dataStr = null;
      string b = StringTable.StringLookup.Lookup(205156);
      ex = CallService(context, a, b, dictionary3, ref dataStr, "", false, "");
      if (ex != null)
      {
        throw ex;
      }
      JObject jObject = JsonConvert.DeserializeObject<JObject>(dataStr);
      JObject jObject2 = jObject.Value<JObject>(StringTable.StringLookup.Lookup(197110));
      if (jObject2 == null)
      {
        // A response that lacks this object is reported as a failure with a looked-up message.
        throw new YBException(StringTable.StringLookup.Lookup(206194), context);
      }
      foreach (KeyValuePair<string, JToken> item in jObject2)
      {
        string key = item.Key;
        string text = item.Value.Value<string>();
        // A field value is translated only when it is non-blank and FieldValueMap has both the
        // field key and that code. For example, code "1" under a mapped field becomes its label,
        // while blank or unmapped values are stored as the raw string.
        if (!string.IsNullOrWhiteSpace(text) && FieldValueMap.ContainsKey(key) && FieldValueMap[key].ContainsKey(text))
        {
          text = FieldValueMap[key][text];
        }
        dictionary[key] = text;
      }
      JArray jArray = jObject.Value<JArray>(StringTable.StringLookup.Lookup(197748));
      List<string> list = new List<string>();
      // Collects distinct values in first-seen order. For example, detail values A, B, A give the
      // list [A, B], which is then joined with the looked-up separator.
      foreach (JObject item2 in jArray)
      {
        if (!list.Contains(item2.Value<string>(StringTable.StringLookup.Lookup(206218))))
        {
          list.Add(item2.Value<string>(StringTable.StringLookup.Lookup(206218)));
        }
      }
      string value = string.Join(StringTable.StringLookup.Lookup(194886), list);
      dictionary[StringTable.StringLookup.Lookup(206250)] = value;
      dictionary[StringTable.StringLookup.Lookup(206278)] = 1;
      // The key read here must already have been copied from the response object, or the
      // dictionary indexer throws. A null value is passed on as an empty string.
      dictionary[StringTable.StringLookup.Lookup(206296)] = GetInsuplcAdmdvsName(dictionary[StringTable.StringLookup.Lookup(205418)]?.ToString() ?? "");
      ReportHelper.Print(StringTable.StringLookup.Lookup(206332), dictionary, true, (Action<object>)null, (string)null, (Dictionary<string, object>)null, 1);
    }

    public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
    {
    }

    /// <summary>
    /// Prepares the reconciliation view model and stores it, together with the panel's model, on
    /// this instance so the command handlers can reach them later.
    /// </summary>
    public override void InitDuiZhang(YBDuiZhangVMBase vm)
    {
      Init(new YBContext());
      vm.IsHaveRefund = true;
      DuiZhangViewModel = vm;
      // FieldValueMap must already contain both of these entries, or the indexer throws.
      vm.InsureTypeMap = FieldValueMap[StringTable.StringLookup.Lookup(131102)];
      vm.QingSuanTypeMap = FieldValueMap[StringTable.StringLookup.Lookup(129524)];
      Dictionary<string, string> dictionary = new Dictionary<string, string>();
      dictionary[StringTable.StringLookup.Lookup(206370)] = StringTable.StringLookup.Lookup(206396);
      dictionary[StringTable.StringLookup.Lookup(206408)] = StringTable.StringLookup.Lookup(206430);
      dictionary[StringTable.StringLookup.Lookup(206450)] = StringTable.StringLookup.Lookup(206470);
      dictionary[StringTable.StringLookup.Lookup(206488)] = StringTable.StringLookup.Lookup(206500);
      dictionary[StringTable.StringLookup.Lookup(206508)] = StringTable.StringLookup.Lookup(206520);
      dictionary[StringTable.StringLookup.Lookup(206532)] = StringTable.StringLookup.Lookup(206544);
      dictionary[StringTable.StringLookup.Lookup(206560)] = StringTable.StringLookup.Lookup(206580);
      dictionary[StringTable.StringLookup.Lookup(206596)] = StringTable.StringLookup.Lookup(206630);
      dictionary[StringTable.StringLookup.Lookup(206638)] = StringTable.StringLookup.Lookup(206660);
      dictionary[StringTable.StringLookup.Lookup(206672)] = StringTable.StringLookup.Lookup(206686);
      dictionary[StringTable.StringLookup.Lookup(206700)] = StringTable.StringLookup.Lookup(206710);
      dictionary[StringTable.StringLookup.Lookup(206720)] = StringTable.StringLookup.Lookup(206732);
      dictionary[StringTable.StringLookup.Lookup(206744)] = StringTable.StringLookup.Lookup(206762);
      dictionary[StringTable.StringLookup.Lookup(206778)] = StringTable.StringLookup.Lookup(206792);
      dictionary[StringTable.StringLookup.Lookup(206806)] = StringTable.StringLookup.Lookup(206822);
      dictionary[StringTable.StringLookup.Lookup(206838)] = StringTable.StringLookup.Lookup(206854);
      dictionary[StringTable.StringLookup.Lookup(206870)] = StringTable.StringLookup.Lookup(206890);
      // The same mapping is supplied for both the patient list and the HIS result list.
      vm.SetPatientFieldMap(dictionary);
      vm.SetHisResultPatientFieldMap(dictionary);
      // Most pairs map a field to itself. Two keys map onto a target already used by another key,
      // so two response fields end up in the same column.
      vm.SetYBResultPatientFieldMap(new Dictionary<string, string>
      {
        {
          StringTable.StringLookup.Lookup(206902),
          StringTable.StringLookup.Lookup(206902)
        },
        {
          StringTable.StringLookup.Lookup(198024),
          StringTable.StringLookup.Lookup(198024)
        },
        {
          StringTable.StringLookup.Lookup(198012),
          StringTable.StringLookup.Lookup(198012)
        },
        {
          StringTable.StringLookup.Lookup(206914),
          StringTable.StringLookup.Lookup(206914)
        },
        {
          StringTable.StringLookup.Lookup(206932),
          StringTable.StringLookup.Lookup(206932)
        },
        {
          StringTable.StringLookup.Lookup(206944),
          StringTable.StringLookup.Lookup(206932)
        },
        {
          StringTable.StringLookup.Lookup(206966),
          StringTable.StringLookup.Lookup(206966)
        },
        {
          StringTable.StringLookup.Lookup(206982),
          StringTable.StringLookup.Lookup(206966)
        },
        {
          StringTable.StringLookup.Lookup(199150),
          StringTable.StringLookup.Lookup(199150)
        },
        {
          StringTable.StringLookup.Lookup(207008),
          StringTable.StringLookup.Lookup(207008)
        },
        {
          StringTable.StringLookup.Lookup(207022),
          StringTable.StringLookup.Lookup(207022)
        },
        {
          StringTable.StringLookup.Lookup(207038),
          StringTable.StringLookup.Lookup(207038)
        },
        {
          StringTable.StringLookup.Lookup(207054),
          StringTable.StringLookup.Lookup(207054)
        }
      });
      HuaXinDuiZhangPanel huaXinDuiZhangPanel = new HuaXinDuiZhangPanel();
      DuiZhangPanelVM = huaXinDuiZhangPanel.Model;
      vm.SetDuiZhangPanel(huaXinDuiZhangPanel);
      // Every command is built with 500L as its second argument. The search command ignores its
      // parameter and starts PerformDuiZhangAsync.
      vm.SearchCommand = new ActionCommand(o => PerformDuiZhangAsync(), 500L);
      vm.JieSuanUndoCommand = new ActionCommand(OnDuiZhangJieSuanUndoCommand, 500L);
      vm.JieSuanSearchCommand = new ActionCommand(OnDuiZhangJieSuanSearchCommand, 500L);
      // Forwards the command parameter as the sender, with null event arguments.
      vm.RepairDataCommand = new ActionCommand(o => WdBtnRepairData_Click(o, null), 500L);
      vm.JieSuanRefundCommand = new ActionCommand(OnDuiZhangJieSuanRefundCommand, 500L);
      vm.DeleteChuYuanCommand = new ActionCommand(OnDuiZhangDeleteChuYuanCommand, 500L);
      vm.DeleteRuYuanCommand = new ActionCommand(OnDuiZhangDeleteRuYuanCommand, 500L);
      huaXinDuiZhangPanel.Model.DuiZhangCommand = new ActionCommand(o => DuiZhang(), 500L);
      // The empty key is the entry selected by default just below; the other three keys come from
      // the string table.
      vm.GuiShuTypeMap = new Dictionary<string, string>
      {
        {
          "",
          StringTable.StringLookup.Lookup(207066)
        },
        {
          StringTable.StringLookup.Lookup(798),
          StringTable.StringLookup.Lookup(207074)
        },
        {
          StringTable.StringLookup.Lookup(804),
          StringTable.StringLookup.Lookup(207082)
        },
        {
          StringTable.StringLookup.Lookup(125596),
          StringTable.StringLookup.Lookup(207090)
        }
      };
      vm.GuiShuType = "";
    }

    /// <summary>
    /// Returns a new HuaXinParamsPanel on every call and ignores data.
    /// </summary>
    public override YBContextPanel BuildContextPanel(object data = null)
    {
      return new HuaXinParamsPanel();
    }

    /// <summary>
    /// Sends caseInfo as the request body exactly as given, without the wrapping key that the other
    /// calls add. Returns boxed true when no error comes back.
    /// </summary>
    public override object UploadZyCase(IDictionary<string, object> caseInfo)
    {
      try
      {
        string b = StringTable.StringLookup.Lookup(207098);
        string dataStr = null;
        string b2 = StringTable.StringLookup.Lookup(207110);
        YBException ex = CallService(context, b, b2, caseInfo, ref dataStr, "", false, "");
        if (ex != null)
        {
          throw ex;
        }
        return true;
      }

      catch (YBException)
      {
        throw;
      }

      catch (Exception ex2)
      {
        context.Exception = ex2;
        throw new YBException(ex2.Message, context);
      }
    }

    /// <summary>
    /// Sends a one-element list holding two case identifiers and the new status, wrapped under the
    /// shared parameter key.
    /// </summary>
    public override void UpdateCaseCostDetailStatus(YBUploadCostDetailStatus statusInfo)
    {
      try
      {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // CaseInfo is read through dynamic, so a missing property only fails at run time, and the
        // generic catch wraps that failure into a YBException.
        dictionary[StringTable.StringLookup.Lookup(193098)] = ((dynamic)statusInfo.CostDetail.CaseInfo).GuiZeGuiDingBianHao;
        dictionary[StringTable.StringLookup.Lookup(197798)] = ((dynamic)statusInfo.CostDetail.CaseInfo).ChuangCi;
        dictionary[StringTable.StringLookup.Lookup(189202)] = statusInfo.NewStatus;
        List<Dictionary<string, object>> arr = new List<Dictionary<string, object>>();
        arr.Add(dictionary);
        Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
        dictionary2[StringTable.StringLookup.Lookup(207130)] = arr;
        Dictionary<string, object> dictionary3 = new Dictionary<string, object>();
        dictionary3[StringTable.StringLookup.Lookup(191184)] = dictionary2;
        YBException ex = null;
        string dataStr = null;
        string a = StringTable.StringLookup.Lookup(207152);
        string b = StringTable.StringLookup.Lookup(207164);
        ex = CallService(context, a, b, dictionary3, ref dataStr, "", false, "");
        if (ex != null)
        {
          throw ex;
        }
      }

      catch (YBException)
      {
        throw;
      }

      catch (Exception ex2)
      {
        context.Exception = ex2;
        throw new YBException(ex2.Message, context);
      }
    }
  }
}
