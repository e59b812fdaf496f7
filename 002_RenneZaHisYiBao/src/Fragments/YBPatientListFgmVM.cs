/*
 * Backs a selection dialog where DataList holds the YBPatient entries and SelectedDataItem holds
 * the chosen one. The constructor clears the selection, so Validate fails and shows an error until
 * an item is picked.
 */
using System.Collections.Generic;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public class YBPatientListFgmVM : ModalViewModel
    {
        public YBPatientListFgmVM()
        {
            this.Title = "参保选择";
            SelectedDataItem = null;
        }

        public override bool Validate()
        {
            if (SelectedDataItem == null)
            {
                ShowErrorMsg("请选择本次业务参保信息", IconType.Error);
            }
            // base.Validate runs first in every case, and a missing selection still makes the
            // result false.
            return base.Validate() && SelectedDataItem != null;
        }

        public List<YBPatient> DataList
        {
            get { return (List<YBPatient>) GetValue(); }
            set { this.SetValue(value); }
        }

        public YBPatient SelectedDataItem
        {
            get { return (YBPatient) GetValue(); }
            set { this.SetValue(value); }
        }
    }
}
