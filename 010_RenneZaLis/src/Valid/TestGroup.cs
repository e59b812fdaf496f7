/*
 * Wraps the database lab test group record in editable properties. Each setter stores the raw
 * input under a named key, then passes one rule to Validate with that key. Each rule returns a
 * message for a blank or missing value. When the value is present, the rule copies it into the
 * matching database field, so those fields only change on input that passes. OptType marks the
 * edit as an addition or a modification, and Validate adds nothing beyond the base check.
 */
using RenneZa.Common.Model;
using RenneZa.Lis.Models.Db;

namespace RenneZa.Lis.Valid
{
    /// <summary>
    /// 检验项目信息
    /// </summary>
    public class TestGroup : DbTestGroup
    {
        /// <summary>
        /// 检验项目编辑操作:新增-Add，修改-Modify
        /// </summary>
        public string OptType
        {
            // When nothing has been stored under OptType, the getter falls back to "Add", so a
            // fresh object counts as a new item.
            get { return (string)this.GetValue("OptType") ?? "Add"; }
            set { this.SetValue(value, "OptType"); }
        }

        /// <summary>
        /// 检验项目名称
        /// </summary>
        [ValidateAttribute]
        public string Name
        {
            get { return this.GetString("Name"); }
            set
            {
                // The raw value is stored before the rule runs, so the getter returns what was
                // entered even when it fails the check.
                this.SetValue(value, "Name");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "检验项目【名称】不谁为空";
                    // Only a non-blank name reaches CombinationName; for an input like "  " the
                    // rule returns the message and CombinationName keeps its prior value.
                    this.CombinationName = value;
                    return null;
                } }, "Name");
            }
        }

        /// <summary>
        /// 检验项目类别
        /// </summary>
        [ValidateAttribute]
        public string TestTypeId
        {
            get { return this.GetString("TestTypeId"); }
            set
            {
                this.SetValue(value, "TestTypeId");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "检验项目【检验类别】错误<br/>无效的项目类别";
                    // The category entered here is copied to the base TypeId only after it passes
                    // the blank check, so an empty selection never overwrites it.
                    this.TypeId = value;
                    return null;
                } }, "TestTypeId");
            }
        }

        /// <summary>
        /// 标本原型
        /// </summary>
        [ValidateAttribute]
        public string ExemplarIdExt
        {
            get { return this.GetString("ExemplarIdExt"); }
            set
            {
                this.SetValue(value, "ExemplarIdExt");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (string.IsNullOrWhiteSpace(value))
                        return "检验项目【标本原型】错误<br/>无效的标本类别";
                    // ExemplarIdExt is the input side and ExemplarId the stored field; they only
                    // match after a non-blank value has been set.
                    this.ExemplarId = value;
                    return null;
                } }, "ExemplarIdExt");
            }
        }

        /// <summary>
        /// 标本量
        /// </summary>
        [ValidateAttribute]
        public int? SampleCount
        {
            // The as int? cast makes anything stored under this key that is not an int read back
            // as null rather than throwing.
            get { return this.GetValue("SampleCount") as int?; }
            set
            {
                this.SetValue(value, "SampleCount");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                        return "检验项目【标本量】错误<br/>标本量不能为空";
                    // value.Value is reached only after the HasValue check, so a null count never
                    // writes SampleAmount.
                    this.SampleAmount = value.Value;
                    return null;
                } }, "SampleCount");
            }
        }

        /// <summary>
        /// 检验性别
        /// </summary>
        [ValidateAttribute]
        public int? Sex
        {
            get { return this.GetValue("Sex") as int?; }
            set
            {
                this.SetValue(value, "Sex");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                        return "检验项目【适用性别】错误<br/>无效的适用性别";
                    // As with the count, ApplySex is written only from a non-null value; a null
                    // input leaves the previous sex setting in place.
                    this.ApplySex = value.Value;
                    return null;
                } }, "Sex");
            }
        }

        /// <summary>
        /// 是否手工项目
        /// </summary>
        [ValidateAttribute]
        public int? IsHandWork
        {
            get { return this.GetValue("IsHandWork") as int?; }
            set
            {
                this.SetValue(value, "IsHandWork");
                this.Validate(new System.Func<string>[] { () =>
                {
                    if (!value.HasValue)
                        return "检验项目【是否为手工】<br/>无效的手工标识";
                    this.IsHandWorkItem = value.Value;
                    return null;
                } }, "IsHandWork");
            }
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        public bool IsSelected { get => this.GetBool("IsSelected"); set => this.SetValue(value, "IsSelected"); }

        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Validate()
        {
            // The result is the base class check alone; no extra group-level rule runs here.
            if (!base.Validate())
                return false;
            return true;
        }
    }
}
