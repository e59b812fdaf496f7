/*
 * Adds a constructor that links Model to this dialog and stores the settings file path, plus a
 * Close that submits the dialog.
 */
using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class CardReaderFgm
    {
        public CardReaderFgm(string iniPath) : this()
        {
            Model.Fragment = this;
            Model.iniPath = iniPath;
        }
        public void Close(object obj) {
            OnCommandSubmit(obj);
        }
    }
}
