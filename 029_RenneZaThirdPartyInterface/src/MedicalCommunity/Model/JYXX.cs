using System;

namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
/// <summary>就医相关</summary>
public class JYXX
{
/// <summary>就医流水号</summary>
public string JYLSH { get; set; }
/// <summary>就医医院等级代码</summary>
public string JYYNSFDM { get; set; }
/// <summary>就医手术项目名称</summary>
public string JYSFXMMC { get; set; }
/// <summary>就医医保手术代码</summary>
public string JYYBSFDM { get; set; } = "";
/// <summary>就医普通卫生手术代码</summary>
public string JYPTZXSFDM { get; set; }
/// <summary>就医医院住院号</summary>
public string JYYNZTDM { get; set; } = "";
/// <summary>就医医院住院号名称</summary>
public string JYYNZTMC { get; set; } = "";
/// <summary>就医普通卫生住院号代码</summary>
public string JYPTZTDM { get; set; } = "";
/// <summary>会诊项目代码</summary>
public string HRXMDM { get; set; } = "";
/// <summary>医保名称 会诊项目名称</summary>
public string HRXMMC { get; set; } = "";
/// <summary>医保/普通卫生：手术金额 会诊金额</summary>
public decimal XMJE { get; set; } = 0;
/// <summary>申请医疗机构代码</summary>
public string SQYLJGDM { get; set; }
/// <summary>申请医疗机构名称</summary>
public string SQYLJGMC { get; set; }
/// <summary>医院申请科室代码</summary>
public string YNSQKSBM { get; set; }
/// <summary>医院申请科室名称</summary>
public string YNSQKSMC { get; set; }
/// <summary>申请科室代码</summary>
public string SQKSDM { get; set; }
/// <summary>申请科室名称</summary>
public string SQKSMC { get; set; }
/// <summary>申请医生工号</summary>
public string SQYSGH { get; set; }
/// <summary>申请医生姓名</summary>
public string SQYSXM { get; set; }
/// <summary>申请时间</summary>
public DateTime? SQSJ { get; set; }
}
}
