namespace RenneZa.His.YiBao.Model
{
    /// <summary>
    /// 医保结算属性
    /// </summary>
    public class YBJieSuanProperty : YBProperty
    {
    }

    /// <summary>
    /// 医保结算属性实体类
    /// </summary>
    public class YBJieSuanPropertyGroup : YBPropertyGroup<YBProperty>
    {
    }
}
