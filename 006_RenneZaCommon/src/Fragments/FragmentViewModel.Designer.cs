using System;
using RenneZa.Common.Extension;

namespace RenneZa.Common.Fragments
{
    public class FragmentViewModel : Model.View.ViewModelModule
    {

        public Constant.IconType MessageLevel
        {
            get
            {
                return MessageType;
            }
            set {
                MessageType = value;
                OnPropertyChanged("MessageLevel");
            }
        }

        public void ShowErrorMsg(string msg, Constant.IconType msgLevel = Constant.IconType.Warning)
        {
            Message = msg;
            MessageLevel = msgLevel;
        }

        public void ShowErrorMsg(Exception ex, Constant.IconType msgLevel = Constant.IconType.Warning)
        {
            Message = ex.GetMessage();
            MessageLevel = msgLevel;
        }

        public void ShowInfoMsg(string msg)
        {
            Message = msg;
            MessageLevel = Constant.IconType.Info;
        }

        public void ShowSuccessMsg(string msg)
        {
            Message = msg;
            MessageLevel = Constant.IconType.Success;
        }
    }
}
