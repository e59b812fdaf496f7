/*
 * GroupBindFragment is a modal fragment that links its model back to itself and starts the model's
 * data loading once it is loaded. ConfigTypeViewModel holds two flags in the base model's keyed
 * value store. Setting either flag to true writes that option's code (1 or 2) into ResultVal,
 * which ConfigTypeFragment reads and also seeds directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenneZa.His.WeiHu.Dialogs
{
    /// <summary>
    /// 用于对诊断项目，检查项目 绑定成套材料
    /// </summary>
    public partial class GroupBindFragment : RenneZa.Common.Fragments.FragmentModal
    {
        /// <summary>
        /// 初始化类的新实例。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters",
            MessageId =
                "RenneZa.Common.Fragments.ModalViewModel..ctor(System.Windows.Window,System.String,System.String,System.Windows.ResizeMode)"
            )]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public GroupBindFragment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises the <see cref="E:OnFragmentLoaded" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs">routed event args</see>.</param>
        protected override void OnFragmentLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The base load handling runs first. Fragment is assigned before InitDatas, so the
            // back-reference already exists when data loading starts.
            base.OnFragmentLoaded(sender, e);
            Model.Fragment = this;
            Model.InitDatas();



        }
        /// <summary>
        /// Called when focus is moved outside of the top-level control.
        /// </summary>
        /// <returns>
        /// <c>true</c> to allow the focus move to happen; <c>false</c> to prevent it.
        /// </returns>
        protected override bool OnFocusMoveOutside()
        {
            // Focus leaving the fragment raises SelectBoxFocus on the model. Returning true still
            // lets the move happen.
            Model.SelectBoxFocus = true;
         
            return true;
        }
    }

    /// <summary>
    /// ConfigTypeViewModel.
    /// </summary>
    public class ConfigTypeViewModel : RenneZa.Common.Fragments.ModalViewModel
    {
         /// <summary>
         /// Holds 1 after IfZfjk is set true and 2 after IfYbjk is set true. Setting a flag to
         /// false leaves it unchanged.
         /// </summary>
         public int ResultVal { get; set; }

         public bool IfZfjk
         {
            // When the flag was never stored, it reads as true, while IfYbjk defaults to false.
            get { return this.GetBool(true, "IfZfjk"); }
            set
            {
                this.SetValue(value, "IfZfjk");
                // Neither setter clears the other flag, so both can read true at once. ResultVal
                // follows whichever was set true last.
                if (value) { ResultVal = 1; }
            }
         }
         public bool IfYbjk
        {
            get { return this.GetBool(false, "IfYbjk"); }
            set
            {
                this.SetValue(value, "IfYbjk");
                if (value) { ResultVal = 2; }
            }
        }

    }

}
