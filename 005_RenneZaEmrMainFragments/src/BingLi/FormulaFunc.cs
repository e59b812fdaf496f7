namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// 数据元“表达式”属性（Propertys["Func"]）可取的公式函数
    /// </summary>
    public sealed class FormulaFunc
    {
        /// <summary>
        /// 字段求和：对 Cells 列出的表格单元求合计（属性值与文书编辑器的 "Sum" 一致）
        /// </summary>
        public static readonly FormulaFunc 字段求和 = new FormulaFunc("Sum");

        private FormulaFunc(string value)
        {
            Value = value;
        }

        /// <summary>
        /// 写在数据元 Func 属性里的值
        /// </summary>
        public string Value { get; }
    }
}
