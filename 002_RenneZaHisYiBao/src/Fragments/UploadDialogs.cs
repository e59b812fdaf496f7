/*
 * View models and code-behind for two modal dialogs. The first holds a string-to-string field map
 * together with a chosen field name and value. The second holds PSN_NO, SETL_ID and STAS_TYPE,
 * plus a map of STAS_TYPE choices. Every property reads and writes through the ModalViewModel
 * GetValue/GetString/SetValue store under a string key, so each key must stay identical in its
 * getter and setter. The second view model's Validate puts a yes/no confirmation ahead of the base
 * validation.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Xaml;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.Emr.Models.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class HuaXinYbCostUpload : IUploadYbCostDetailInterface
    {
    }

    public class SelectDialogFgmVM : ModalViewModel
    {
        public SelectDialogFgmVM()
        {
            Title = "选择上传信息源";
        }

        public Dictionary<string, string> FieldMap
        {
            // The getter casts whatever is stored under this key, so a value of any other type
            // stored there throws InvalidCastException.
            get { return (Dictionary<string, string>)GetValue("FieldMap"); }
            set { SetValue(value, "FieldMap"); }
        }

        public string FieldName
        {
            get { return GetString("FieldName"); }
            set { SetValue(value, "FieldName"); }
        }

        public string FieldValue
        {
            get { return GetString("FieldValue"); }
            set { SetValue(value, "FieldValue"); }
        }
    }

    /// <summary>
    /// SelectDialogFgm.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDialogFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        /// <summary>
        /// Public and static, so callers can set it before constructing the dialog; each new
        /// instance copies the current value into Model.ModuleId, and later changes do not reach
        /// dialogs already built.
        /// </summary>
        public static int MODULE_ID = -1;

        public SelectDialogFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }

    public class EditUploadCostDetailStatusFgmVM : ModalViewModel
    {
        public EditUploadCostDetailStatusFgmVM()
        {
            Title = "修改上传费用状态";

        }
        public string PSN_NO
        {
            get { return GetString("PSN_NO"); }
            set { SetValue(value, "PSN_NO"); }
        }

        public string SETL_ID
        {
            get { return GetString("SETL_ID"); }
            set { SetValue(value, "SETL_ID"); }
        }

        public string STAS_TYPE
        {
            get { return GetString("STAS_TYPE"); }
            set { SetValue(value, "STAS_TYPE"); }
        }

        public Dictionary<string, string> STAS_TYPE_Map
        {
            get { return (Dictionary<string, string>)GetValue("STAS_TYPE_Map"); }
            set { SetValue(value, "STAS_TYPE_Map"); }
        }

        public override bool Validate()
        {
            // Any answer other than Yes ends validation here: earlier errors are cleared and one
            // stop message is added, so the dialog shows only that reason, and base.Validate is
            // never reached.
            if (WdWinUtils.AskYesNo("修改费用上传状态危险操作，确认继续？", "请谨慎操作，需硬件已人工处理") != MessageBoxResult.Yes)
            {
                ClearError(null);
                AddError("修改费用上传状态操作提示", "操作已经停止");
                return false;
            }
            return base.Validate();
        }
    }

    /// <summary>
    /// EditUploadCostDetailStatusFgm.xaml 的交互逻辑
    /// </summary>
    public partial class EditUploadCostDetailStatusFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public static int MODULE_ID = -1;

        public EditUploadCostDetailStatusFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
