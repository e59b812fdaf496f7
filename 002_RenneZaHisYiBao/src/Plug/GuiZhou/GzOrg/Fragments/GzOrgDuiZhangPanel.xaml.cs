/*
 * Keeps the fields of a DuiZhang dialog in a view model whose properties read and write named
 * entries in the ModalViewModel store, and defines a dialog control that links itself to that
 * model. Each accessor uses its own key literal, so the store is the single place the values live.
 * CanDoDuiZhang is the exception and lives in a plain field. The dialog constructor builds its
 * XAML first and only then writes the class-wide module id into Model, so it needs Model to exist
 * once InitializeComponent returns.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using RenneZa.Common.Model.View;
    using RenneZa.Common.Fragments;

    /// <summary>
    /// Model of <see cref="GzOrgDuiZhangPanel"/>
    /// </summary>
    public class GzOrgDuiZhangPanelVM : ModalViewModel
    {
        /// <summary>
        /// Backing field for CanDoDuiZhang: it starts false and, unlike every other property here,
        /// is never written into the keyed store.
        /// </summary>
        bool _CanDoDuiZhang = false;

        /// <summary>
        /// The store is addressed by the key literal, not the property name, so a rename must keep
        /// the string unchanged or the property will point at a different entry.
        /// </summary>
        public string INSUTYPE
        {
            get { return this.GetString("INSUTYPE"); }
            set { this.SetValue(value, "INSUTYPE"); }
        }


        public string CLR_TYPE
        {
            get { return this.GetString("CLR_TYPE"); }
            set { this.SetValue(value, "CLR_TYPE"); }
        }

        public DateTime? STMT_BEGNDATE
        {
            // The entry is cast, not converted, so it must hold a DateTime or null; any other
            // stored type throws InvalidCastException.
            get { return (DateTime?)(this.GetValue("STMT_BEGNDATE")); }
            set { this.SetValue(value, "STMT_BEGNDATE"); }
        }

        public DateTime? STMT_ENDDATE
        {
            get { return (DateTime?)(this.GetValue("STMT_ENDDATE")); }
            set { this.SetValue(value, "STMT_ENDDATE"); }
        }

        public decimal MEDFEE_SUMAMT
        {
            get { return base.GetDecimal("MEDFEE_SUMAMT"); }
            set { this.SetValue(value, "MEDFEE_SUMAMT"); }
        }

        public decimal FUND_PAY_SUMAMT
        {
            get { return base.GetDecimal("FUND_PAY_SUMAMT"); }
            set { this.SetValue(value, "FUND_PAY_SUMAMT"); }
        }

        public decimal ACCT_PAY
        {
            get { return base.GetDecimal("ACCT_PAY"); }
            set { this.SetValue(value, "ACCT_PAY"); }
        }

        public int FIXMEDINS_SETL_CNT
        {
            get
            {
                // The count comes through GetInt, so whatever that helper does with a missing or
                // non-integer entry decides the value seen here.
                return base.GetInt("FIXMEDINS_SETL_CNT");
            }
            set
            {
                this.SetValue(value, "FIXMEDINS_SETL_CNT");
            }
        }

        public string SETL_OPTINS
        {
            get { return this.GetString("SETL_OPTINS"); }
            set { this.SetValue(value, "SETL_OPTINS"); }
        }

        public string STMT_RSLT
        {
            get { return this.GetString("STMT_RSLT"); }
            set { this.SetValue(value, "STMT_RSLT"); }
        }

        public string STMT_RSLT_DSCR
        {
            get { return this.GetString("STMT_RSLT_DSCR"); }
            set { this.SetValue(value, "STMT_RSLT_DSCR"); }
        }

        public System.Windows.Input.ICommand DuiZhangCommand
        {
            get
            {
                // The same direct cast applies: a stored object that is not an ICommand throws,
                // while a null entry yields a null command.
                return (ICommand)(this.GetValue("DuiZhangCommand"));
            }
            set
            {
                this.SetValue(value, "DuiZhangCommand");
            }
        }


        public bool CanDoDuiZhang { get => _CanDoDuiZhang; set => _CanDoDuiZhang = value; }
    }

    /// <summary>
    /// GzOrgDuiZhangPanel.xaml 的交互逻辑
    /// </summary>
    public partial class GzOrgDuiZhangPanel : DialogFragmentModal
    {
        #region code for model of this user control

        /// <summary>
        /// The model id of this user control
        /// </summary>
        public static int MODULE_ID = -1;
        public GzOrgDuiZhangPanel()
        {
            InitializeComponent();
            // MODULE_ID is read only at this point, so it must be set before the panel is created;
            // otherwise it stays -1, and later changes do not reach existing panels.
            this.Model.ModuleId = GzOrgDuiZhangPanel.MODULE_ID;
        }

        #endregion
    }
}
