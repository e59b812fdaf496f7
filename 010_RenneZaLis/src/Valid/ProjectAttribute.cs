/*
 * Extends the database project attribute with input-side properties for the sex, age range, value
 * range and range remarks. Each property stores its raw input in the keyed store and then passes a
 * check lambda to Validate under its own key. When that check passes, the lambda copies the value
 * into the matching base field: Sex, MinAge, MaxAge, MinValue, MaxValue, LowExplain or
 * HighExplain. A failing check returns the message and leaves that base field unchanged. The
 * Validate override then adds cross-field rules on top of the base result.
 */
using RenneZa.Common.Model;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    public class ProjectAttribute : DbProjectAttribute
    {
        [Validate]
        public int? SexExt
        {
            // The `as int?` cast yields null when the stored value is missing or is not a boxed
            // int. A null here is exactly what the setter's check rejects.
            get { return GetValue("SexExt") as int?; }
            set
            {
                SetValue(value, "SexExt");
                // The raw value is stored first, so the getter returns what the user entered even
                // when this check fails and Sex keeps its old value.
                Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                    {
                        return "上下限性别不能为空";
                    }
                    Sex = value.Value;

                    return null;
                } }, "SexExt");
            }
        }

        [Validate]
        public string AgeMin
        {
            get { return GetString("AgeMin"); }
            set
            {
                SetValue(value, "AgeMin");
                // The pair rule only fires when AgeMin is set blank while AgeMax has text. Setting
                // AgeMax to "60" while AgeMin is still empty passes AgeMax's own check.
                Validate(new System.Func<string>[] { () =>
                {
                    if (!string.IsNullOrWhiteSpace(AgeMax) && string.IsNullOrWhiteSpace(value))
                    {
                        return "存在高低年龄时，两个年龄都不能为空";
                    }
                    MinAge = value;

                    return null;
                } }, "AgeMin");
            }
        }

        [Validate]
        public string AgeMax
        {
            get { return GetString("AgeMax"); }
            set
            {
                SetValue(value, "AgeMax");
                // This mirrors AgeMin. A blank AgeMax is rejected only while AgeMin holds text.
                Validate(new System.Func<string>[] { () =>
                {
                    if (!string.IsNullOrWhiteSpace(AgeMin) && string.IsNullOrWhiteSpace(value))
                    {
                        return "存在高低年龄时，两个年龄都不能为空";
                    }
                    MaxAge = value;

                    return null;
                } }, "AgeMax");
            }
        }

        [Validate]
        public double? MinVal
        {
            get { return GetDouble("MinVal"); }
            set
            {
                SetValue(value, "MinVal");
                Validate(new System.Func<string>[] { () =>
                {
                    // A null lower bound is refused, and MinValue keeps its previous number.
                    if (!value.HasValue)
                    {
                        return "下限不能为空";
                    }
                    MinValue = value.Value;

                    return null;
                } }, "MinVal");
            }
        }

        [Validate]
        public double? MaxVal
        {
            get { return GetValue("MaxVal") as double?; }
            set
            {
                SetValue(value, "MaxVal");
                Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                    {
                        return "上限不能为空";
                    }
                    MaxValue = value.Value;

                    return null;
                } }, "MaxVal");
            }
        }

        [Validate]
        public string LowRemark
        {
            get { return GetString("LowRemark"); }
            set
            {
                SetValue(value, "LowRemark");
                Validate(new System.Func<string>[] { () =>
                {
                    // Null, empty and whitespace-only remarks are all rejected.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return "下限备注不能为空";
                    }
                    LowExplain = value;

                    return null;
                } }, "LowRemark");
            }
        }

        [Validate]
        public string HightRemark
        {
            get { return GetString("HightRemark"); }
            set
            {
                SetValue(value, "HightRemark");
                Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        return "上限备注不能为空";
                    }
                    HighExplain = value;

                    return null;
                } }, "HightRemark");
            }
        }

        public override bool Validate()
        {
            // The base result is kept rather than returned at once, so the cross-field checks
            // still run and can set their own error.
            var result = base.Validate();

            if (!string.IsNullOrWhiteSpace(AgeMax))
            {
                int maxAge;
                int minAge;
                // Ages are compared only when both parse as whole numbers. For example, AgeMin
                // "60" with AgeMax "18" fails, while a value like "18Y" skips the comparison.
                if (int.TryParse(AgeMax, out maxAge) && int.TryParse(AgeMin, out minAge) && maxAge < minAge)
                {
                    SetError("AgeMin", "最大年龄不能小于最小年龄");
                    return false;
                }
            }

            // The comparison is on nullable doubles, so it is false when either bound is null and
            // the check is skipped. MinVal 10 with MaxVal 5 fails here.
            if(MaxVal < MinVal)
            {
                SetError("MinVal", "范围值上限不能小于下限");
                return false;
            }

            // This line is reached only when neither cross-field rule failed, so the result is the
            // base outcome.
            return result;
        }
    }
}
