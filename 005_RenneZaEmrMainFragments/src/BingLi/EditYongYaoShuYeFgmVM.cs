/*
 * Holds the fields of the medication-note dialog: name, type, dose, unit, use type, and a
 * begin/end time window checked against the surgery times. Callers set SurgeryBegin and
 * SurgeryEnd, then call Init, which copies them into Begin and End. The Type setter switches
 * IsTag, IsSpan and IsNotSpan, and IsNotSpan decides whether End is required. Validate() reduces
 * any failures to the first error, re-added with a save-failure text.
 */
using System;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.Common.Constant;
using RenneZa.Api.V2;


namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class EditYongYaoShuYeFgmVM : ModalViewModel
    {
        public EditYongYaoShuYeFgmVM()
        {
            Title = "编辑用药说明";
            // This start state matches the else branch of Type, so End counts as required until
            // one of the three tagged types is chosen.
            IsSpan = true;
            IsNotSpan = false;
        }

        public void Init()
        {
            try
            {
                // Begin equals SurgeryBegin here, so it passes its own rule. An unset SurgeryBegin
                // is DateTime.MinValue on both sides.
                Begin = SurgeryBegin;
                End = SurgeryEnd;
            }
            catch (Exception e)
            {
                ShowErrorMsg("初始化失败：" + e.Message);
            }
        }
        [Validate]
        public string Name
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "请输入药品名称");
            }
        }

        public bool IsSpan
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        public bool IsNotSpan
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        [Validate]
        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
                // >= binds before ==, so this reads !((value >= SurgeryBegin) == false). With
                // SurgeryBegin at 10:00, a value of 09:30 fails, 10:00 passes, and null fails,
                // because a lifted comparison with null is false. SurgeryEnd is not checked.
                Validate(() => !(value >= SurgeryBegin == false), "请输入正确的开始时间范围");
            }
        }
        [Validate]
        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set
            {
                SetValue(value);
                // The rule reads IsNotSpan at assignment time, so set Type before End. A later
                // Type change does not re-run this setter.
                Validate(() => IsNotSpan || value.HasValue, "请输入结束时间");
            }
        }
        [Validate]
        public double YongLiang
        {
            get { return GetDouble(); }
            set
            {
                SetValue(value);
                // Zero passes; only negative doses fail.
                Validate(() => value >= 0, "请输入正确的药量");
            }
        }

        public string Unit
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        public string UseType
        {
            get { return GetString(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Plain auto-properties that do not go through SetValue; they must be set before Init and
        /// before Begin is assigned.
        /// </summary>
        public DateTime SurgeryBegin { get; set; }
        public DateTime SurgeryEnd { get; set; }

        [Validate]
        public string Type
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                Validate(() => !string.IsNullOrEmpty(value), "请选择药品类型");
                // These three types set IsTag and IsNotSpan, which makes End optional. Other
                // types set both flags back to false.
                if ("BH" .Equals(value) || "CH".Equals(value) || "WH".Equals(value))
                {
                    IsTag = true;
                    IsNotSpan = true;
                    IsSpan = false;
                }
                else
                {
                    IsTag = false;
                    IsNotSpan = false;
                    IsSpan = true;
                }
            }
        }

        public bool IsTag
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Same reduction as the baby dialog: the first error is kept, the rest are cleared, and it
        /// is re-added with the save-failure text.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                var error = Errors.First();
                ClearError();
                AddError(error, "保存失败：");
                return false;
            }
            return true;
        }
    }
}
