namespace BribeFen.TSqlBuilder;

/// <summary>
/// 数据库数据转换配置字段绑定
/// </summary>
public class TDbDataFieldBinding : TDbDataField
{

}
