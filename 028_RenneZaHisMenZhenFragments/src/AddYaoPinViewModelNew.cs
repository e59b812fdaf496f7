/*
 * Backs a modal dialog for a drug's usage settings, keeping the drug row, its unit list and focus
 * flags as properties read and written through the base class's GetValue and SetValue. InitDatas
 * fills them from a dynamic row: it builds the title from the drug name, copies the row's unit
 * code into UtilItem, looks up that unit's name and sets SubmitFocus. It also creates
 * CommandGotFocus, which sets SubmitGotFocus from its parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public class AddYaoPinViewModelNew : ModalViewModel
    {
        public object YaoPinRow
        {
            get { return GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public List<object> YaoPinUnitData
        {
            get { return (List<object>)GetValue(); }
            set
            {
                SetValue(value);
            }
        }

        public bool SubmitFocus
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
            }
        }
        public bool SubmitGotFocus
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
            }
        }

        public bool InitFocus
        {
            get { return GetBool(); }
            set
            {
                SetValue(value);
            }
        }

        public string UtilItemName
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
            }
        }

        public ICommand CommandGotFocus
        {
            get { return (ICommand)GetValue(); }
            set { SetValue(value); }
        }



        public string UtilItem
        {
            get { return GetString(); }
            set
            {
                // A blank or non-integer value is dropped and the old value stays, so "5" is
                // stored but "5a" is ignored.
                int r;
                if (string.IsNullOrWhiteSpace(value) || !int.TryParse(value, out r))
                    return;

                SetValue(value);
            }
        }

        internal void InitDatas(dynamic row, List<object> unit)
        {
            YaoPinRow = row;
            YaoPinUnitData = unit;
            Title = string.Format("{0}用药设置", row.YaoPinName);

            UtilItem = row.JiLiangUnit.ToString();

            // Units match on the string forms of UnitID and JiLiangUnit; with no match,
            // UtilItemName becomes null.
            UtilItemName = unit.FirstOrDefault((dynamic a) => a.UnitID.ToString() == row.JiLiangUnit.ToString())?.UnitName;

            SubmitFocus = true;

            CommandGotFocus = new ActionCommand(obj => 
            {
                // Any parameter other than "1" sets the flag to false.
                SubmitGotFocus = "1".Equals(obj.ToString());
            }, 500);
        }
    }
}
