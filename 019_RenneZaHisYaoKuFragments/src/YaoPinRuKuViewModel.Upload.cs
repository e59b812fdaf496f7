using System;
using System.Collections.Generic;

namespace RenneZa.His.YaoKu.Fragments
{
    /// <summary>
    /// The stock-in page's drug-trace upload counters and the fields its purchase-plan pick fills
    /// (YaoPinRuKuFragment.Commands.cs UploadBill, .8.xaml.cs OnInit).
    /// </summary>
    public partial class YaoPinRuKuViewModel
    {
        public int SoldevexAllCount { get { return GetInt(); } set { SetValue(value); } }
        public int SoldevexSuccessCount { get { return GetInt(); } set { SetValue(value); } }
        public int SoldevexFailCount { get { return GetInt(); } set { SetValue(value); } }
        public int SoldevexRepeatCount { get { return GetInt(); } set { SetValue(value); } }
        /// <summary>The refused bills' notes (bill id and the platform's messages).</summary>
        public List<string> SoldevexFailNoteCache { get; } = new List<string>();

        public string AuthorId { get { return GetString(); } set { SetValue(value); } }
        public string AuditorId { get { return GetString(); } set { SetValue(value); } }
        public string SupervisorId { get { return GetString(); } set { SetValue(value); } }
        public DateTime SExpirationDate { get { return GetDateTime(); } set { SetValue(value); } }
        public string PharmacyId { get { return GetString(); } set { SetValue(value); } }
        /// <summary>The trace-code box's prompt.</summary>
        public string ReturnCodeInfo { get { return GetString(); } set { SetValue(value); } }
    }
}
