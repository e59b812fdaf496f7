/*
 * Wraps the examine-project database model with edit-time validation. Each validated property
 * first stores the raw input under its own key, then hands Validate a check that returns an error
 * message or null. Only on null does the check copy the value into the underlying model field
 * (ProjectName, ChannelName, ResultType, IsCalc, CalcFormula, Unit, Precision). The checks depend
 * on each other: point count and the calculation flag read ProjectType, the formula reads CalcExt,
 * and choosing a qualitative ProjectType clears PointCount. Dependent checks read whatever those
 * properties hold when they run.
 */
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 检验项目     TB_EXAMINE_PROJECT
    /// </summary>
    public class ExamineProject : DbExamineProject
    {
        /// <summary>
        /// Plain field, not stored through SetValue; when true, choosing a quantitative ProjectType
        /// fills empty reference limits with defaults.
        /// </summary>
        public bool IsAdd { get; set; } = false;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get { return this.GetBool("IsSelected"); }
            set
            {
                this.SetValue(value, "IsSelected");
            }
        }

        /// <summary>
        /// 检验项目名称
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string Name
        {
            get { return this.GetString("Name"); }
            set
            {
                // The raw input is stored before validation, so the property reads back what was
                // typed even when the check rejects it and ProjectName keeps its old value.
                this.SetValue(value, "Name");
                Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return "检验项目名称不能为空";
                    }
                    // Reached only for non-blank input; whitespace-only text such as "  " is
                    // rejected.
                    ProjectName = value;
                    return null;
                } }, "Name");
            }
        }

        /// <summary>
        /// 通道名称
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string ChanName
        {
            get { return this.GetString("ChanName"); }
            set
            {
                this.SetValue(value, "ChanName");
                Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return "通道名称不能为空";
                    }
                    ChannelName = value;
                    return null;
                } }, "ChanName");
            }
        }

        /// <summary>
        /// 项目类型 (0=量性结果 1=质性结果)
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public int? ProjectType
        {
            get { return this.GetValue("ProjectType") as int?; }
            set
            {
                this.SetValue(value, "ProjectType");
                // For a new quantitative item (type 0), empty limits default to 0 and 9999999;
                // limits already entered are kept, and items with IsAdd false get no defaults.
                if (value.HasValue && value == 0 && IsAdd)
                {
                    if (string.IsNullOrEmpty(RefLow))
                    {
                        RefLow = "0";
                    }
                    if (string.IsNullOrEmpty(RefHigh))
                    {
                        RefHigh = "9999999";
                    }
                }
                Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                    {
                        return "请选择项目类型";
                    }
                    // Any type above 0 clears PointCount, which runs PointCount's own check; since
                    // ProjectType is already stored, null passes there and Precision becomes
                    // empty.
                    if (value > 0)
                    {
                        PointCount = null;
                    }
                    ResultType = value.Value;
                    return null;
                } }, "ProjectType");
            }
        }

        /// <summary>
        /// 是否计算
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public int? CalcExt
        {
            // Backed by the "IsCalc" key, while errors are reported under "CalcExt".
            get { return this.GetValue("IsCalc") as int?; }
            set
            {
                this.SetValue(value, "IsCalc");
                Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                    {
                        return "请选中是否计算项目";
                    }
                    // Calculation is allowed only for type 0; with ProjectType null, null != 0 is
                    // true, so CalcExt = 1 is rejected there too.
                    if (value == 1 && ProjectType != 0)
                    {
                        return "量性检验项目不能设置为计算结果";
                    }
                    IsCalc = value.Value;
                    return null;
                } }, "CalcExt");
            }
        }

        /// <summary>
        /// 计算公式
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string CalcFunc
        {
            get { return this.GetString("CalcFunc"); }
            set
            {
                this.SetValue(value, "CalcFunc");
                Validate(new System.Func<string>[] { () =>
                {
                    // A formula is required when CalcExt is 1 and refused when it is 0; with
                    // CalcExt null neither rule applies and any text is copied.
                    if (string.IsNullOrWhiteSpace(value) && CalcExt == 1)
                    {
                        return "计算公式不能为空";
                    }
                    else if (!string.IsNullOrWhiteSpace(value) && CalcExt == 0)
                    {
                        return "请选择是否计算计算项目";
                    }
                    CalcFormula = value;
                    return null;
                } }, "CalcFunc");
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public string UnitExt
        {
            get { return this.GetString("UnitExt"); }
            set
            {
                this.SetValue(value, "UnitExt");
                Validate(new System.Func<string>[] { () =>
                {
                    // No rule here: every value, null included, is copied straight to Unit.
                    Unit = value;
                    return null;
                } }, "UnitExt");
            }
        }

        /// <summary>
        /// 小数点位数
        /// </summary>
        [RenneZa.Common.Model.ValidateAttribute]
        public int? PointCount
        {
            get { return this.GetValue("PointCount") as int?; }
            set
            {
                this.SetValue(value, "PointCount");
                Validate(new System.Func<string>[] { () =>
                {
                    // Nullable comparisons are false when ProjectType is null, so both rules are
                    // skipped then. Examples: type 0 with 2 gives Precision "2"; type 1 with null
                    // gives an empty Precision; type 0 with null is rejected.
                    if (!value.HasValue && ProjectType == 0)
                    {
                        return "量性结果小数点位数不能为空";
                    }
                    else if (value.HasValue && ProjectType > 0)
                    {
                        return "质性结果小数点位数只能为空";
                    }
                    if (!value.HasValue)
                    {
                        Precision = string.Empty;
                    }
                    else
                    {
                        Precision = value.ToString();
                    }
                    return null;
                } }, "PointCount");
            }
        }

        /// <summary>
        /// Adds no rules of its own; returns the base result.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                return false;
            }

            return true;
        }
    }
}
