#if false // repeat: ChuYuanTypeFgmVM is built from ChuYuanTypeFgmVM.Constructor.cs (the fuller copy)
using RenneZa.Common.Fragments;
using RenneZa.Common.Constant;
using RenneZa.Common.Model;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using ZYEvent = RenneZa.Common.Event.ChuyuanEvent;


namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// Confirmation dialog model; only the title is set here, the rest is inherited.
    /// </summary>
    public class ChuYuanTypeFgmVM : ModalViewModel
    {
        public ChuYuanTypeFgmVM()
        {
            this.Title = "再次确认";
        }
    }
}
#endif
