using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class EditWork3101FgmVM : ModalViewModel
    {
        /// <summary>
        /// Only sets the dialog title; this view model holds no other state.
        /// </summary>
        public EditWork3101FgmVM()
        {
            Title = "住院预结算";
        }
    }
}
