using System;
using RenneZa.Common.Event;
using RenneZa.Common.Fragments;
using RenneZa.Common.Form;
using RenneZa.Common.Model.Query;
using RenneZa.Common.Process;
using RenneZa.Common.User;
using RenneZa.Common.Util;
using RenneZa.Emr.Models.ViewModel;
using RenneZa.His.Common;
using RenneZa.His.Common.Consts;
using RenneZa.His.YiBao.Webapi;
using License = RenneZa.Common.Model.License;
using System.Linq.Expressions;
using RenneZa.Common.Model;
using RenneZa.Api.V2.Model;
using RenneZa.Api.V2;
using BribeFen.Api;
using RenneZa.Common.Connection;
using RenneZa.Common;
using System.Net.Http;
using System.Windows;
using RenneZa.Common.Model.View;
using RenneZa.Api.V2.Util;
using ICSharpCode.SharpZipLib.Zip;
using RenneZa.Common.Constant;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Models.Db;
using NPOI.HSSF.UserModel;
using RenneZa.Common.View;
using System.Windows.Controls;
using RenneZa.Service.Client.BelviVex;
using RenneZa.Service.Client.Model.JobModel;
using RenneZa.Service.Client;
using RenneZa.Service.Client.Model.WxSystemModel;
using RenneZa.Service.Client.Util;
using RenneZa.His.Models.ViewModel;

namespace RenneZa.His.YiBao.Fragments
{
    public class EditUploadAuditFgmVM : ModalViewModel
    {
        public EditUploadAuditFgmVM()
        {
            this.Title = "电子病历报告单个人参保确认单";
        }

        /// <summary>
        /// Values live in the base store under the given key, so the getter and setter keys must
        /// match.
        /// </summary>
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


        /// <summary>
        /// Prompts on every Validate call. Any answer but Yes fails without running base
        /// validation.
        /// </summary>
        public override bool Validate()
        {
            if (WdWinUtils.AskYesNo("是否已经按照患者要求道审核通过", "提示") != System.Windows.MessageBoxResult.Yes)
            {
                // Earlier errors are cleared so this message is the one shown.
                ClearError(null);
                AddError("请完成该操作", "");
                return false;
            }
            // Base validation runs only after the user answers Yes.
            return base.Validate();
        }

    }
}
