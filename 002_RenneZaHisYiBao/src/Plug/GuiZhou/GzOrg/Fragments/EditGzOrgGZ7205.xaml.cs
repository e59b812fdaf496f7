/*
 * Backs a modal form for an authorization letter, with entrusting and entrusted parties,
 * certificate types, a relationship code, a date range and up to four attached files. The
 * constructor fills the creator, operator and institution fields from the current His session and
 * sets the default dates and dropdown choices. The file command opens a file picker and stores the
 * chosen path in one of four file slots. Every property is kept through the base class's
 * GetValue/SetValue, and only the two date setters run validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using His = RenneZa.His.Common.His;

    public class EditGzOrgGZ7205VM : ModalViewModel
    {
        public EditGzOrgGZ7205VM()
        {
            Title = "贵州省医疗保障局授权委托办理委托书";

            // CertTypeMap comes from the "certtype" dictionary; the First() call further down
            // throws if that dictionary is empty.
            CertTypeMap = GzOrgDict.GetDict("certtype");
            // Relationship codes map to parent, spouse, child and other; Last() below picks the
            // final enumerated entry, which is "4" for these inserts.
            BindRltsMap = new Dictionary<string, string>() {
                { "1","父母"},
                { "2","配偶"},
                { "3","子女"},
                { "4","其他"}
            };
            // The creator and operator start as the same logged-in user and institution; the user
            // can change these bound fields later.
            crteOptinsNo = His.his.PointOrgCode;
            optinsNo = His.his.PointOrgCode;
            crterId = His.his.UserIdString;
            crterName = His.his.UserName;
            opterId = His.his.UserIdString;
            opterName = His.his.UserName;
            // Dates default to a ten-day window, for example today through ten days from today;
            // both are non-null, so their validation passes at once.
            begnDate = DateTime.Now;
            endDate = DateTime.Now.AddDays(10);

            entrustCertType = CertTypeMap.First().Key;
            entrustedCertType = CertTypeMap.First().Key;
            bindRlts = BindRltsMap.Last().Key;

            SelectFileCommand = new ActionCommand(OnSelectFileCommand, 500);
        }

        /// <summary>
        /// The command parameter picks the slot: "1" through "4" write file1 through file4. A
        /// cancelled dialog returns null and changes nothing. Any other parameter, including a
        /// non-string such as the integer 1 (because "1".Equals compares against a string), is
        /// ignored.
        /// </summary>
        private void OnSelectFileCommand(object obj)
        {
            var fileName = OpenFile("", "打开文件", "所有文件(*.*)|*.*");
            if (!string.IsNullOrEmpty(fileName))
            {
                if ("1".Equals(obj))
                {
                    file1 = fileName;
                }
                else if ("2".Equals(obj))
                {
                    file2 = fileName;
                }
                else if ("3".Equals(obj))
                {
                    file3 = fileName;
                }
                else if ("4".Equals(obj))
                {
                    file4 = fileName;
                }
            }
        }

        #region 绑定的属性
        /// <summary>
        /// Each date setter stores the value and then validates it, so clearing a date in the UI
        /// raises the given message for that property.
        /// </summary>
        [Validate]
        public DateTime? begnDate { get => GetValue<DateTime?>(); set { SetValue(value); Validate(value.HasValue, "起始日期", "begnDate"); } }
        public DateTime? endDate { get => GetValue<DateTime?>(); set { SetValue(value); Validate(value.HasValue, "结束日期", "endDate"); } }
        public string memo { get => GetString(); set => SetValue(value); }
        public string entrustedName { get => GetString(); set => SetValue(value); }
        public string entrustedCertno { get => GetString(); set => SetValue(value); }
        public string entrustedCertType { get => GetString(); set => SetValue(value); }
        public Dictionary<string,string> CertTypeMap { get => GetValue<Dictionary<string, string>>(); set => SetValue(value); }
        public string crterId { get => GetString(); set => SetValue(value); }
        public string crterName { get => GetString(); set => SetValue(value); }
        public Dictionary<string, string> BindRltsMap { get => GetValue<Dictionary<string, string>>(); set => SetValue(value); }
        public string bindRlts { get => GetString(); set => SetValue(value); }
        public string entrustName { get => GetString(); set => SetValue(value); }
        public string entrustCertno { get => GetString(); set => SetValue(value); }
        public string entrustCertType { get => GetString(); set => SetValue(value); }
        public string crteOptinsNo { get => GetString(); set => SetValue(value); }
        public string opterId { get => GetString(); set => SetValue(value); }
        public string opterName { get => GetString(); set => SetValue(value); }
        public string optinsNo { get => GetString(); set => SetValue(value); }
        public string tel { get => GetString(); set => SetValue(value); }
        public string files { get => GetString(); set => SetValue(value); }
        public string file1 { get => GetString(); set => SetValue(value); }
        public string file2 { get => GetString(); set => SetValue(value); }
        public string file3 { get => GetString(); set => SetValue(value); }
        public string file4 { get => GetString(); set => SetValue(value); }
        public ICommand SelectFileCommand { get => GetValue<ICommand>(); set => SetValue(value); }
        #endregion

        /// <summary>
        /// Returns the selected path, or null when the user closes the dialog without OK.
        /// RestoreDirectory puts the process's current directory back after the dialog closes.
        /// </summary>
        public static string OpenFile(string fileName = "", string title = "打开文件", string filter = "所有文件(*.*)|*.*")
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = title;
            dialog.RestoreDirectory = true;
            dialog.Filter = filter;
            dialog.FileName = fileName;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dialog.FileName;
            }
            return null;
        }
    }

    public partial class EditGzOrgGZ7205 : DialogFragmentModal
    {
        public EditGzOrgGZ7205()
        {
            InitializeComponent();
        }
    }
}
