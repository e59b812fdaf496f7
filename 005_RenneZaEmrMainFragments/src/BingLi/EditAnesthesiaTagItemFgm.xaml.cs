/*
 * Defines a modal dialog fragment and its view model for a name, a minutes and seconds duration,
 * and two kind flags, IsDrug and IsEvent. The name and duration setters store their value and then
 * run their own rule right away. The flags are plain stored values with no checks. Any failed
 * validation is reduced to its first error.
 */
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditAnesthesiaTagItemFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditAnesthesiaTagItemFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditAnesthesiaTagItemFgm()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }

    public class EditAnesthesiaTagItemFgmVM : ModalViewModel
    {
        public EditAnesthesiaTagItemFgmVM()
        {
            this.Title = "添加/修改药物标签";
            // New instances start marked as drug; IsEvent is not set here, and nothing in this
            // class keeps the two flags in step.
            IsDrug = true;
        }

        public void Init()
        {
        }

        [Validate]
        public string Name
        {
            get { return this.GetString("Name"); }
            set
            {
                // The name is stored even when the check fails; null and "" both fail.
                this.SetValue(value, "Name"); this.Validate(
                    () => !string.IsNullOrEmpty(value),
                    "事件名称不能为空!", "Name"
                );
            }
        }

        [Validate]
        public int Minutes
        {
            get { return this.GetInt("Minutes"); }
            set
            {
                // Minutes must be above zero, so 0 is rejected.
                this.SetValue(value, "Minutes"); this.Validate(
                    () => value > 0,
                    "分钟必填!", "Minutes"
                );
            }
        }

        [Validate]
        public int Seconds
        {
            get { return this.GetInt("Seconds"); }
            set
            {
                // Seconds may be zero; only values below zero fail.
                this.SetValue(value, "Seconds"); this.Validate(
                    () => value >= 0,
                    "秒数必填!", "Seconds"
                );
            }
        }

        public bool IsDrug
        {
            get { return this.GetBool("IsDrug"); }
            set
            {
                this.SetValue(value, "IsDrug");
            }
        }

        /// <summary>
        /// Set independently of IsDrug, so both flags can be true together unless the caller
        /// prevents it.
        /// </summary>
        public bool IsEvent
        {
            get { return this.GetBool("IsEvent"); }
            set
            {
                this.SetValue(value, "IsEvent");
            }
        }

        /// <summary>
        /// A failed base check is cut down to its first error, re-added under an empty key.
        /// </summary>
        public override bool Validate()
        {
            if (!base.Validate())
            {
                var err = Errors.First();
                this.ClearError();
                this.AddError(err, string.Empty);

                return false;
            }

            return true;
        }
    }
}
