namespace RenneZa.Emr.Main.Model
{
    /// <summary>
    /// 提纲 and 复杂 use 3 and 4 here but 2 and 3 in DataElementMode. Casting one enum to the other by
    /// number mismatches them.
    /// </summary>
    public enum DataElementTypeEnum
    {
        单选 = 1,
        多选 = 2,

        数值 = 12,//数字数值加减乘除
        日期 = 11,//当前，昨日等

        /// <summary>
        /// 文本类数据元
        /// </summary>
        文本 = 13,

        提纲 = 3,
        复杂 = 4,
        有无选择 = 5,//Checked
    }
}
