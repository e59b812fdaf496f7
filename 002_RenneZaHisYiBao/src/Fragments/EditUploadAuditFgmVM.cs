/*
 * Holds the text fields of a confirmation dialog and puts a yes/no prompt in front of its
 * validation. Type, AuditUserName and Remark are read and written through the inherited keyed
 * store, each under its own property name. Validate asks the user first and runs the base checks
 * only when the answer is Yes.
 */
using System;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using System.Linq.Expressions;
using RenneZa.Common.Model;
using RenneZa.Api.V2;
using RenneZa.Common;
using System.Net.Http;
using System.Windows;
using RenneZa.Common.Model.View;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using NPOI.HSSF.UserModel;
using System.Windows.Controls;

namespace RenneZa.His.YiBao.Fragments
{
    public class EditUploadAuditFgmVM : ModalViewModel
    {
        public EditUploadAuditFgmVM()
        {
            this.Title = "电子病历报告单个人参保确认单";
        }

        public String Type
        {
            get { return GetString("Type"); }
            set { this.SetValue(value, "Type"); }
        }

        public String AuditUserName
        {
            get { return GetString("AuditUserName"); }
            set { this.SetValue(value, "AuditUserName"); }
        }

        public String Remark
        {
            get { return GetString("Remark"); }
            set { this.SetValue(value, "Remark"); }
        }


        public override bool Validate()
        {
            // Any result other than Yes replaces earlier errors with a single one and returns
            // false without ever reaching base.Validate.
            if (WdWinUtils.AskYesNo("是否已经按照患者要求道审核通过", "提示") != System.Windows.MessageBoxResult.Yes)
            {
                ClearError(null);
                AddError("请完成该操作", "");
                return false;
            }
            return base.Validate();
        }

    }
}
