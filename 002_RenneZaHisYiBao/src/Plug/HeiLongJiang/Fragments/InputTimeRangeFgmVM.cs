/*
 * View model holding the bounds of a time range as nullable dates, so either end may be left
 * unset. It does no check of Begin against End.
 */
using RenneZa.Common.Fragments;
using System;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public class InputTimeRangeFgmVM : ModalViewModel
    {
        public InputTimeRangeFgmVM()
        {
            Title = "查询时间";
        }

        public DateTime? Begin
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }

        public DateTime? End
        {
            get { return (DateTime?)GetValue(); }
            set { SetValue(value); }
        }
    }
}
