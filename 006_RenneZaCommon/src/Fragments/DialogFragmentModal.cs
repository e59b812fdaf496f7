/*
 * Base for modal pages that report a result through callbacks: InitialCommand caches the page's
 * view model, the cancel path fires ActionCancel, and the submit path fires ActionSubmited only
 * after the model validates. Both paths then ask the parent page to close this one.
 */
using System;
using RenneZa.Common.Command;
using RenneZa.Common.Extension;
using RenneZa.Common.Helper;

namespace RenneZa.Common.Fragments
{
    public class DialogFragmentModal : FragmentModal
    {

        private ModalViewModel Model;

        /// <summary>
        /// 弹框成功后返回的事件
        /// </summary>
        public Action<ModalViewModel> ActionSubmited { get; set; }

        /// <summary>
        /// 弹框取消后的事件
        /// </summary>
        public Action ActionCancel { get; set; }

 
        protected override void InitialCommand()
        {
            
            base.InitialCommand();

         

            // DataContext must already be a ModalViewModel when commands are initialised;
            // otherwise Model keeps its earlier value, which starts as null.
            ModalViewModel ViewModel = DataContext as ModalViewModel;


            if (ViewModel != null)
            {
                Model = ViewModel;
            
            }
           


        
        }
         
         


        protected override void OnCommandCancel(object obj)
        {

            ActionCancel?.Invoke();
            ParentFragment?.FragmentClose(this);

        }
        protected override void OnCommandSubmit(object obj)
        {
            if (Model.ValidateWithMessage())
            {

            
                // The callback gets the validated model before the parent is asked to close the
                // page.
                ActionSubmited?.Invoke(Model);
                ParentFragment?.FragmentClose(this);
            }
           
        }
    }
}
