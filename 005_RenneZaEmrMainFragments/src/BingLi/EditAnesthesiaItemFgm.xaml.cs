/*
 * Defines a modal dialog fragment and the view model that backs it: a name plus a minutes and
 * seconds duration. Each setter stores its value and then immediately runs its own rule, so errors
 * build up as fields change. The Validate override then narrows any failure to a single message.
 */
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditAnesthesiaItemFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditAnesthesiaItemFgm : DialogFragmentModal
    {
        /// <summary>
        /// Static and shared by every instance, and read only in the constructor, so a new value
        /// affects only dialogs created afterwards.
        /// </summary>
        public static int MODULE_ID = -1;

        public EditAnesthesiaItemFgm()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }

    public class EditAnesthesiaItemFgmVM : ModalViewModel
    {
        public EditAnesthesiaItemFgmVM()
        {
            this.Title = "添加/修改麻醉事件";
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
                // The value is stored before it is checked, so an invalid name such as null or ""
                // is still kept in the model alongside its error.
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
                // Zero fails along with negatives, so a duration needs at least one minute here.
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
                // Unlike Minutes, zero is accepted; only negative seconds fail, so 5 minutes 0
                // seconds is valid.
                this.SetValue(value, "Seconds"); this.Validate(
                    () => value >= 0,
                    "秒数必填!", "Seconds"
                );
            }
        }

        /// <summary>
        /// When the base check fails, only the first error is kept and re-added under an empty
        /// property key, so exactly one message remains.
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
