namespace RenneZa.His.YaoKu.Model
{
    /// <summary>
    /// Keys under which the count rows store their columns; each key is the column name itself.
    /// </summary>
    public static class G
    {
        public const string 合计 = "合计";
        public const string 备注 = "备注";
        public const string 库存成本 = "库存成本";
        public const string 数量 = "数量";
        public const string 是否盘盈 = "是否盘盈";
        public const string 生产批号 = "生产批号";
        public const string 盈亏成本金额 = "盈亏成本金额";
        public const string 盈亏数量 = "盈亏数量";
        public const string 盈亏零售金额 = "盈亏零售金额";
        public const string 盘亏数量 = "盘亏数量";
        public const string 盘点序号 = "盘点序号";
        public const string 盘盈数量 = "盘盈数量";
        public const string 类别 = "类别";
        public const string 药品供应商 = "药品供应商";
        public const string 药品名称 = "药品名称";
        public const string 药品编号 = "药品编号";
        public const string 药品规格 = "药品规格";
        public const string 计价单位 = "计价单位";
        public const string 辅助单位 = "辅助单位";
        public const string 辅助实存数量 = "辅助实存数量";
        public const string 零售单价 = "零售单价";
    }
}
