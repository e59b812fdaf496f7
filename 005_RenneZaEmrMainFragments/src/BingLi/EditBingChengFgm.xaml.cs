/*
 * Defines a modal dialog fragment and its view model, which hold a date and a user name. Only the
 * date is validated. The constructor fills the date with the current time, so a freshly opened
 * dialog already passes.
 */
using System;
using System.Linq;
using System.Text;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// EditBingChengFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditBingChengFgm : DialogFragmentModal
    {
        public static int MODULE_ID = -1;
        
        public EditBingChengFgm()
        {
            InitializeComponent();

            this.Model.ModuleId = MODULE_ID;
        }
    }

    public class EditBingChengFgmVM : ModalViewModel
    {
        public EditBingChengFgmVM()
        {
            this.Title = "保存病程";
            // Assigning through the setter also runs its validation, so the dialog opens with a
            // valid date already recorded.
            this.BingChengDate = DateTime.Now;
        }

        [Validate]
        public DateTime? BingChengDate
        {
            // The stored value is cast back to a nullable DateTime, so an unset or cleared date
            // reads as null.
            get { return (DateTime?)this.GetValue("BingChengDate"); }
            set
            {
                // Only a null date fails; no range is checked, so any past or future time is
                // accepted.
                this.SetValue(value, "BingChengDate"); this.Validate(
                    () => value.HasValue,
                    "病程创建时间必填!", "BingChengDate"
                );
            }
        }

        public string UserName
        {
            get { return this.GetString("UserName"); }
            set
            {
                // Stored without validation, so an empty name never blocks saving.
                this.SetValue(value, "UserName");
            }
        }

        /// <summary>
        /// On failure, only the first error is kept, under an empty property key.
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
