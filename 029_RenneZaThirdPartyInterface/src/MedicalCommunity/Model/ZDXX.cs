namespace RenneZa.ThirdParty.Interface.MedicalCommunity.Model
{
/// <summary>诊断信息</summary>
public class ZDXX
{
/// <summary>诊断类型代码</summary>
public string ZDLXDM { get; set; }
/// <summary>国标诊断代码</summary>
public string ZDDM { get; set; }
/// <summary>国标诊断名称</summary>
public string ZDMC { get; set; }
/// <summary>医院诊断代码</summary>
public string YNZDDM { get; set; }
/// <summary>医院诊断名称</summary>
public string YNZDMC { get; set; }
/// <summary>中医症候代码</summary>
public string ZYZHDM { get; set; } = "";
/// <summary>中医症候名称</summary>
public string ZYZHMC { get; set; } = "";
/// <summary>医院中医症候代码</summary>
public string YNZYZHDM { get; set; } = "";
/// <summary>医院中医症候名称</summary>
public string YNZYZHMC { get; set; } = "";
/// <summary>诊断类别代码 0未发现1新生儿2孕产妇0925</summary>
public string ZDLBDM { get; set; }
/// <summary>中医主诊断标志 1是0或空不是</summary>
public string ZYZDBZ { get; set; }
/// <summary>优势诊断标志</summary>
public string YSZDBZ { get; set; }
}
}
