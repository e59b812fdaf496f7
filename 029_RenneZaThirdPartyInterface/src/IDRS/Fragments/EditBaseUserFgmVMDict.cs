/*
 * Modal view model holding a fixed map of staff type codes to display labels, set once in the
 * constructor and kept in the base value store.
 */
using RenneZa.Common;
using RenneZa.Common.Fragments;
using BribeFen;
using RenneZa.BribeFen;
using log4net;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public class EditBaseUserFgmVMDict : ModalViewModel
    {
        public EditBaseUserFgmVMDict() : base()
        {
            USER_TYPE_CODEs = new Dictionary<string, string>()
            {
                { "2", "开医嘱医师"},
                { "3", "执行医嘱医师"}
            };
        }

        #region 医疗人员类型字典
        public Dictionary<string, string> USER_TYPE_CODEs
        {
            // Stored under USER_TYPE_CODE_MAP, not the property name, so both accessors must use
            // that key.
            get { return (Dictionary<string, string>)GetValue("USER_TYPE_CODE_MAP"); }
            set { SetValue(value, "USER_TYPE_CODE_MAP"); }
        }

        #endregion
    }
}
