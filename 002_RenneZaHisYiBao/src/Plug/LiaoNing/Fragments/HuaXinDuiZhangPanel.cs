/*
 * Holds the values shown on a DuiZhang panel: two type codes, a nullable date range, three decimal
 * amounts, an int count, result strings and the DuiZhangCommand the view binds to. Numeric fields
 * go through GetDecimal and GetInt; the dates are cast from GetValue. The dialog only builds its
 * component and sets its module id.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments{
    public class HuaXinDuiZhangPanelVM : ModalViewModel {
        /// <summary>
        /// Backing field for CanDoDuiZhang. Unlike every other member, it is not kept through
        /// GetValue/SetValue but lives only in this instance field.
        /// </summary>
        private bool canDoDuiZhang;
public HuaXinDuiZhangPanelVM()
{
}

public String INSUTYPE
{
get { return GetString("INSUTYPE"); }
set { SetValue(value, "INSUTYPE"); }
}

public String CLR_TYPE
{
get { return GetString("CLR_TYPE"); }
set { SetValue(value, "CLR_TYPE"); }
}

/// <summary>
/// Nullable, so the start and end of the range can each be left unset.
/// </summary>
public DateTime? STMT_BEGNDATE
{
get { return (DateTime?)GetValue("STMT_BEGNDATE"); }
set { SetValue(value, "STMT_BEGNDATE"); }
}

public DateTime? STMT_ENDDATE
{
get { return (DateTime?)GetValue("STMT_ENDDATE"); }
set { SetValue(value, "STMT_ENDDATE"); }
}

public decimal MEDFEE_SUMAMT
{
get { return GetDecimal("MEDFEE_SUMAMT"); }
set { SetValue(value, "MEDFEE_SUMAMT"); }
}

public decimal FUND_PAY_SUMAMT
{
get { return GetDecimal("FUND_PAY_SUMAMT"); }
set { SetValue(value, "FUND_PAY_SUMAMT"); }
}

public decimal ACCT_PAY
{
get { return GetDecimal("ACCT_PAY"); }
set { SetValue(value, "ACCT_PAY"); }
}

public int FIXMEDINS_SETL_CNT
{
get { return GetInt("FIXMEDINS_SETL_CNT"); }
set { SetValue(value, "FIXMEDINS_SETL_CNT"); }
}

public String SETL_OPTINS
{
get { return GetString("SETL_OPTINS"); }
set { SetValue(value, "SETL_OPTINS"); }
}

public String STMT_RSLT
{
get { return GetString("STMT_RSLT"); }
set { SetValue(value, "STMT_RSLT"); }
}

public String STMT_RSLT_DSCR
{
get { return GetString("STMT_RSLT_DSCR"); }
set { SetValue(value, "STMT_RSLT_DSCR"); }
}

/// <summary>
/// The command is stored like any other value; this view model never assigns it, so whoever sets it
/// decides what the DuiZhang action does.
/// </summary>
public ICommand DuiZhangCommand
{
get { return (ICommand)GetValue("DuiZhangCommand"); }
set { SetValue(value, "DuiZhangCommand"); }
}

public bool CanDoDuiZhang
{
get { return canDoDuiZhang; }
set { canDoDuiZhang = value; }
}
    }

    /// <summary>
    /// HuaXinDuiZhangPanel.xaml 的交互逻辑
    /// </summary>
    public partial class HuaXinDuiZhangPanel : DialogFragmentModal
{
public static new int MODULE_ID = -1;

public HuaXinDuiZhangPanel()
{
InitializeComponent();
// Sets the model's ModuleId from the static MODULE_ID, which is -1, after InitializeComponent.
Model.ModuleId = MODULE_ID;
}
}
}
