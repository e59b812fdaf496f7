/*
 * View model for a modal dialog that edits one patient diagnosis record. SetInfo copies a
 * PatientDiagnosisRec into bindable properties, LoadData fills the dropdown dictionaries and the
 * search parameter strings, and SaveInfo copies the edited values back into a record. Every
 * property keeps its value in the base class's named store through GetString, GetValue and
 * SetValue. The constructor reads two code blacklists from a system parameter, and choosing a
 * search result then compares its codes against them to set the two upload flags.
 */
using RenneZa.Api.V2;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLi {
  public class EditZhenDuanFgmVM : ModalViewModel {
    /// <summary>
    /// Last non-empty code given to ZhenDuanICD; the getter falls back to it when the stored value
    /// is empty.
    /// </summary>
    private string _icd;


    /// <summary>
    /// 构造
    /// </summary>
    public EditZhenDuanFgmVM() {
      // Both upload flags start true, and the blacklists are loaded here so they exist before any
      // search result is selected.
      Title = "编辑诊断";
      ZhenDuanDate = DateTime.Now;
      IsUploadYb = true;
      IsUploadCase = true;
      InitZBAndQDBlackList();
    }

    /// <summary>
    /// 初始化黑名单
    /// </summary>
    public void InitZBAndQDBlackList() {
      try {
        // Both lists start empty so that an empty parameter or a failure leaves them empty, which
        // the SelectedZhenDuan setter treats as no restriction.
        ZBZDBlacklist = new List<string>();
        QDZDBlacklist = new List<string>();
        // Entries are split on ";;" and each is read as "TYPE:code;code". For example, "ZBZD: A01
        // ; B02;;QDZD:C03" gives ZBZD [A01, B02] and QDZD [C03]. Entries with no colon and unknown
        // types are skipped, and a repeated type replaces the earlier list.
        string blacklist = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100368, "", false);
        if (!string.IsNullOrWhiteSpace(blacklist)) {
          foreach (var line in blacklist.Split(new[] { ";;" }, StringSplitOptions.None)) {
            if (!string.IsNullOrWhiteSpace(line)) {
              // The limit of 2 splits only on the first colon, so codes may themselves contain
              // colons.
              var parts = line.Split(new[] { ':' }, 2);
              if (parts.Length == 2) {
                var type = parts[0].Trim();
                var items = parts[1].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToList();
                if (type.Equals("ZBZD", StringComparison.OrdinalIgnoreCase)) {
                  ZBZDBlacklist = items;
                } else if (type.Equals("QDZD", StringComparison.OrdinalIgnoreCase)) {
                  QDZDBlacklist = items;
                }
              }
            }
          }
        }
      } catch (Exception ex) {
        // The error is shown and swallowed, so construction goes on with whatever lists were set
        // before it.
        WdWinUtils.Alert(ex.Message, "初始化黑名单失败");
      }
    }

    /// <summary>
    /// 设置参数
    /// </summary>
    public void SetInfo(PatientDiagnosisRec info) {
      ZhenDuanName = info.Name;
      ZhenDuanICD = info.Code;
      ZhenDuanType = info.Type;
      ZhenDuanDate = info.DiagDate;
      TreatmentEffectCode = info.ChuYuanStatus;
      InConditionCode = info.RuYuanStatus;
      Surgery = info.SurgeryName;
      SurgeryICD = info.SurgeryCode;
      Remark = info.Remark;
      YbName = info.YbName;
      YbCode = info.YbCode;
      // Only a value equal to false turns a flag off; any other value, including an unset nullable
      // one, reads as true.
      IsUploadYb = !(info.IsUploadYb == false);
      IsUploadCase = !(info.IsUploadCase == false);
    }


    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData() {
      // Defaults are fromWays '10' for diagnosis search and '20' for surgery search. Setting
      // ZhenDuanTypeName later rewrites only the diagnosis string.
      ZhenDuanParamsStr = "{fromWays:'10',wsjCodes:'" + His.Common.His.his.HospitalCode + "',ruleType:'0'}";
      SurgeryParamsStr = "{fromWays:'20',wsjCodes:'" + His.Common.His.his.HospitalCode + "',ruleType:'0'}";

      // ToDictionary throws if the cached dictionary repeats an Id.
      ZhenDuanTypeList = HisLocalCacheUtil.LoadBaseDict("ZDLB").ToDictionary(k => k.Id, v => v.Name);
      TreatmentEffectList = HisLocalCacheUtil.LoadBaseDict("CYQK").ToDictionary(k => k.Id, v => v.Name);
      InConditionList = HisLocalCacheUtil.LoadBaseDict("RYBQ").ToDictionary(k => k.Id, v => v.Name);
    }


    /// <summary>
    /// 保存信息
    /// </summary>
    public void SaveInfo(PatientDiagnosisRec info) {
      // Values are written back as they are, with no check of the validation state.
      info.Name = ZhenDuanName;
      info.Code = ZhenDuanICD;
      info.Type = ZhenDuanType;
      info.DiagDate = ZhenDuanDate;
      info.ChuYuanStatus = TreatmentEffectCode;
      info.RuYuanStatus = InConditionCode;
      info.SurgeryName = Surgery;
      info.SurgeryCode = SurgeryICD;
      info.Remark = Remark;
      info.YbName = YbName;
      info.YbCode = YbCode;
      info.IsUploadYb = IsUploadYb;
      info.IsUploadCase = IsUploadCase;
    }


    /// <summary>
    /// 诊断
    /// </summary>
    [Validate]
    public string ZhenDuanName {
      get => GetString("ZhenDuanName");
      set {
        SetValue(value, "ZhenDuanName");
        Validate(() => !string.IsNullOrEmpty(value), "诊断不能为空", "ZhenDuanName");
      }
    }


    /// <summary>
    /// 诊断编码
    /// </summary>
    public string ZhenDuanICD {
      get {
        // If the stored code has been cleared, the last non-empty code is still returned, even
        // though the setter has already flagged the empty value.
        var name = GetString("ZhenDuanICD");
        if (!string.IsNullOrEmpty(name)) {
          return name;
        }
        return _icd;
      }
      set {
        SetValue(value, "ZhenDuanICD");
        Validate(() => !string.IsNullOrEmpty(value), "诊断编码不能为空", "ZhenDuanICD");
        if (!string.IsNullOrEmpty(value)) {
          _icd = value;
        }
      }
    }


    /// <summary>
    /// 诊断类别
    /// </summary>
    [Validate]
    public string ZhenDuanType {
      get => GetString("ZhenDuanType");
      set {
        SetValue(value, "ZhenDuanType");
        Validate(() => !string.IsNullOrEmpty(value), "诊断类别不能为空", "ZhenDuanType");
      }
    }

    /// <summary>
    /// 诊断类别
    /// </summary>
    public string ZhenDuanTypeName {
      get => GetString("ZhenDuanTypeName");
      set {
        SetValue(value, "ZhenDuanTypeName");
        // "门诊诊断" gives "1", "住院诊断" gives "2", and any other value, null included, gives "3".
        string rule = "门诊诊断".Equals(value) ? "1" : "住院诊断".Equals(value) ? "2" : "3";
        ZhenDuanParamsStr = "{fromWays:'" + rule + "',wsjCodes:'" + His.Common.His.his.HospitalCode + "',ruleType:'0'}";
      }
    }


    /// <summary>
    /// 诊断时间
    /// </summary>
    [Validate]
    public DateTime? ZhenDuanDate {
      get => GetValue<DateTime?>("ZhenDuanDate");
      set {
        SetValue(value, "ZhenDuanDate");
        Validate(() => value.HasValue, "诊断日期不能为空", "ZhenDuanDate");
      }
    }


    /// <summary>
    /// 出院情况
    /// </summary>
    [Validate]
    public string TreatmentEffectCode {
      get => GetString("TreatmentEffectCode");
      set {
        SetValue(value, "TreatmentEffectCode");
        // Only null fails here, so an empty string passes, unlike the other validated fields.
        Validate(() => value != null, "出院情况不能为空", "TreatmentEffectCode");
      }
    }

    /// <summary>
    /// 入院情况
    /// </summary>
    public string InConditionCode {
      get => GetString("InConditionCode");
      set => SetValue(value, "InConditionCode");
    }

    /// <summary>
    /// 手术
    /// </summary>
    public string Surgery {
      get => GetString("Surgery");
      set => SetValue(value, "Surgery");
    }

    /// <summary>
    /// 手术ICD
    /// </summary>
    public string SurgeryICD {
      get => GetString("SurgeryICD");
      set => SetValue(value, "SurgeryICD");
    }


    /// <summary>
    /// 备注
    /// </summary>
    public string Remark {
      get => GetString("Remark");
      set => SetValue(value, "Remark");
    }


    /// <summary>
    /// 诊断类型列表
    /// </summary>
    public Dictionary<string, string> ZhenDuanTypeList {
      get => GetValue<Dictionary<string, string>>("ZhenDuanTypeList");
      set => SetValue(value, "ZhenDuanTypeList");
    }

    /// <summary>
    /// 治疗效果
    /// </summary>
    public Dictionary<string, string> TreatmentEffectList {
      get => GetValue<Dictionary<string, string>>("TreatmentEffectList");
      set => SetValue(value, "TreatmentEffectList");
    }

    /// <summary>
    /// 入院状态
    /// </summary>
    public Dictionary<string, string> InConditionList {
      get => GetValue<Dictionary<string, string>>("InConditionList");
      set => SetValue(value, "InConditionList");
    }

    /// <summary>
    /// 诊断搜索参数
    /// </summary>
    public string ZhenDuanParamsStr {
      get => GetString("ZhenDuanParamsStr");
      set => SetValue(value, "ZhenDuanParamsStr");
    }

    /// <summary>
    /// 手术搜索参数
    /// </summary>
    public string SurgeryParamsStr {
      get => GetString("SurgeryParamsStr");
      set => SetValue(value, "SurgeryParamsStr");
    }

    /// <summary>
    /// Insurance name and code, filled from a selected search result or from the record.
    /// </summary>
    public string YbName {
      get => GetString("YbName");
      set => SetValue(value, "YbName");
    }

    public string YbCode {
      get => GetString("YbCode");
      set => SetValue(value, "YbCode");
    }

    public bool IsUploadYb {
      get => GetBool("IsUploadYb");
      set => SetValue(value, "IsUploadYb");
    }

    public bool IsUploadCase {
      get => GetBool("IsUploadCase");
      set => SetValue(value, "IsUploadCase");
    }

    public dynamic SelectedZhenDuan {
      get => GetValue("SelectedZhenDuan");
      set {
        SetValue(value, "SelectedZhenDuan");
        if (value != null) {
          // A value that is not an IDictionary is still stored but changes no other field.
          var item = value as IDictionary<string, object>;
          if (item != null) {
            // The item must carry all three keys, because the IDictionary indexer throws on a
            // missing key.
            YbCode = item["YB_ICD_CODE"]?.ToString();
            YbName = item["YB_ICD_NAME"]?.ToString();
            var code = item["ICD_CODE"]?.ToString();
            // The ZBZD list holds diagnosis ICD codes. With ZBZD [A01], choosing ICD_CODE "A01"
            // sets IsUploadCase to false, and an empty list leaves the flag true.
            IsUploadCase = (ZBZDBlacklist != null && ZBZDBlacklist.Count > 0) ? !ZBZDBlacklist.Contains(code) : true;
            // The check uses the YbCode just taken from the item, so the QDZD list is matched
            // against insurance codes rather than ICD codes.
            IsUploadYb = (QDZDBlacklist != null && QDZDBlacklist.Count > 0) ? !QDZDBlacklist.Contains(YbCode) : true;
          }
        }
      }
    }

        /// <summary>
        /// The blacklists are kept as store-backed properties and are replaced as whole lists by
        /// InitZBAndQDBlackList.
        /// </summary>
        public List<string> ZBZDBlacklist { get => GetValue<List<string>>("ZBZDBlacklist"); set => SetValue(value, "ZBZDBlacklist"); }
        public List<string> QDZDBlacklist { get => GetValue<List<string>>("QDZDBlacklist"); set => SetValue(value, "QDZDBlacklist"); }

    }
}
