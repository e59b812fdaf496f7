/*
 * Bindable state for the alert page, stored through the base class's GetValue and SetValue
 * helpers. Setting a message longer than 100 characters also turns on IsShowDetail.
 */
using System.Windows.Input;

namespace RenneZa.Common.Fragments
{
    public class ShowAlertMsgViewModel : ModalViewModel
    {
        public string ShowAlterMsg
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);

                // A null message gives a null length, which fails the test. This setter never
                // clears the flag: after a 150-character message, a later 20-character one still
                // leaves IsShowDetail true.
                if (value?.Length > 100)
                {
                    IsShowDetail = true;
                }
            }
        }

        /// <summary>
        /// 取消按钮
        /// </summary>
        public bool IsConfirm
        {
            get
            {
                // An IsConfirm that was never assigned reads as true; only an explicit false turns
                // it off.
                return (bool)(GetValue() ?? true);
            }
            set
            {
                SetValue(value);
            }
        }

        public bool IsAgreeFocus
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }
        /// <summary>
        /// The command properties read as null until the page's InitialCommand assigns them.
        /// </summary>
        public ICommand CommandAgree
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }


        public ICommand CommandDisagree
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// 可取值：Info,Warning,Error,Success
        /// </summary>
        public string ImageType
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
            }
        }

        public ICommand CopyCommand
        {
            get
            {
                return (ICommand)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }


        public bool IsShowDetail
        {
            get
            {
                return GetBool();
            }
            set
            {
                SetValue(value);
            }
        }

     
    }
}
