using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class InsuranceUploadViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Sets up the field-code sets, the default date range, the upload-status choices and the
        /// commands. Duplicate codes in any set initializer collapse into one entry, because
        /// HashSet.Add returns false on a repeat instead of throwing.
        /// </summary>
        public InsuranceUploadViewModel()
        {
            // This set lists "akc048", "akc063" and "aka130" twice, so it holds fewer codes than
            // its initializer lists.
            adminfo_fields = new HashSet<string>
            {
                "akc101", "aaz159", "aka130", "akc106", "aab301", "akc104", "aic104", "aac001", "akc105", "aka220",
                "bkd742", "bkc609", "akc211", "bkg102", "bka709", "bkc215", "bkc213", "ckc269", "bkc399", "aaz393",
                "akc126", "bkc337", "bkc338", "bkc339", "bkc340", "bkc341", "bkc342", "bkc343", "bkc344", "bkc345",
                "bkc346", "bkc347", "bkc348", "bkc349", "bkc350", "bkc351", "bkc352", "bkc353", "bkc354", "bkc355",
                "bkc356", "bkc357", "bkc358", "bkc359", "bkc360", "bkc361", "bkc362", "akc170", "bke099", "bke098",
                "bkc022", "bkc664", "bkc665", "bkc011", "bkc012", "bkc170", "bkc006", "bkc010", "akc268", "bkm005",
                "bkm009", "bkc249", "ckc218", "bkc248", "ckc501", "bkc250", "aae011", "ckc287", "ckc119", "aae036",
                "bkb421", "bkb445", "bkc586", "bkc587", "bkc588", "bkc589", "bkc590", "bkc591", "bkc592", "bkc593",
                "bkc594", "bkc595", "bkc596", "bkc597", "bkc659", "bkh214", "bkh607", "akc047", "akc048", "akc063",
                "bkb914", "cka312", "cka118", "cka310", "cka123", "cka335", "cka315", "cka320", "cka136", "cka139",
                "cka330", "cka155", "akc048", "akc063", "bkc180", "aka025", "aka026", "aka027", "aka125", "aka128",
                "aka130"
            };

            // "bkc903" appears twice here, and "bkc857" appears twice in the next set; each is
            // stored once.
            coursrinfo_fields = new HashSet<string>
            {
                "bkc009", "bkc011", "bkc012", "bkc010", "bkc013", "bkc014", "bkc015", "bkc019", "bkc017", "bkc020",
                "bkc021", "bkc022", "bkc666", "bkc024", "bkm009", "bkm010", "akf517", "akf518", "akf519", "akc048",
                "akc063", "bkc889", "bkc891", "bkc890", "bkc892", "bkc893", "bkc894", "bkc895", "bkc896", "bkc897",
                "bkc898", "bkc899", "bkc900", "akc179", "bkc101", "bkc851", "bkc901", "bkc854", "bkc855", "bkc908",
                "bkc857", "bkc902", "bkc429", "bkc409", "bkc345", "bkc856", "bkc388", "bkc389", "bkc903", "bkc849",
                "bkc390", "bkc931", "bkc850", "bkc932", "bkc933", "bkc391", "bkc122", "bkc124", "bkc903", "ckc299",
                "bkc544", "bkc545", "bkc885", "bkc117", "akc221", "ckc966", "307", "bkc174", "aaz190", "aaz191",
                "aaz192", "aaz193", "aaz194", "aaz195", "aaz196", "aaz292", "bkc181", "ckc967", "aae011"
            };

            oprninfo_fields = new HashSet<string>
            {
                "bkc899", "bkc900", "bkb841", "bkg206", "bkc701", "bkc209", "bkc649", "bkc345", "bkc460", "bkc665",
                "bkc461", "bkc666", "bkc471", "bkc872", "bkc474", "bkc463", "bkb082", "bkb083", "bkb086", "bkc464",
                "bkc491", "bkc857", "bkc108", "bkc847", "bkb120", "bkc882", "bkb131", "bkb135", "bkc857", "bkc498",
                "bkc497", "bkc495", "bkc344", "bkb130", "bkg106", "bkg107", "bkb154", "bkg105", "bkg108", "bkg109",
                "bkb155", "bkb151", "bkb152", "bkb153", "bkb143", "bkc494", "bkb142", "bkb145", "bkb011", "bkb016",
                "bkb018", "bkb020", "bkb010", "bkb088", "bkb089", "bkb061", "bkb062", "bkb063", "bkb064", "bkb065",
                "bkb100", "bkm006", "bkm007", "bkm008", "bkb108", "bkb174", "bkb175", "bkc320", "bkb110", "bkb124",
                "bkb125", "bkb136", "bkb137", "bkb138", "bkb139", "bkb158", "bkb159", "bkb1004", "bkc220", "bkc219",
                "bkc902", "bkc181", "bkc174", "aaz292", "bkc051", "ckc960", "ckc380", "bkb059", "aaz261", "bkb060",
                "aae013", "aae036", "aae030", "bkc048", "bkc175", "bkc421", "bkc424", "aae011", "ckc967"
            };

            rescinfo_fields = new HashSet<string>
            {
                "bkb811", "bkc033", "bkc228", "aka113", "bkb807", "bkb808", "bkb810", "bkc231", "bkc232", "bkc234",
                "bkc235", "bkc236", "bkc237", "bkc230", "bkb809", "bkc238", "bkb823", "bkc239", "bzc244", "bkc245",
                "bkb816", "ckb803", "bkc248", "bkc249", "ckc241", "ckc331", "bkc050", "ckc967", "305"
            };

            dieinfo_fields = new HashSet<string>
            {
                "bkb811", "bkb808", "bkc270", "bkc271", "bkc280", "bkc273", "bkc274", "bkc275", "bkc276", "bkc277",
                "bkc278", "bkc471", "bkc472", "bkc474", "bkc279", "bkc464", "bkc083", "bkc085", "bkc087", "bkc086",
                "bkc092", "bkc089", "bkc484", "bkc096", "bkc209", "eka614", "ekc078", "ekc080", "ekc081", "ekc082",
                "ekc083", "ekc084", "ekc800", "ekc798", "ekc020", "ekc034", "ekc093", "ekc024", "ekc091", "307"
            };

            dscginfo_fields = new HashSet<string>
            {
                "bka881", "aaz327", "bka882", "bkb808", "bka883", "bka907", "bka924", "aaz217", "bka909", "bka891",
                "bkb803", "bkb804", "bka928", "305"
            };


            // The range starts at midnight one month back. AddMonths clamps to the month's last
            // day, so on March 31 it starts on February 28 or 29.
            Begin = DateTime.Now.Date.AddMonths(-1);
            // End keeps the time of day, so the default range ends at the current moment and not
            // at midnight.
            End = DateTime.Now;

            // The keys are the status codes and the values are the labels shown. The empty key is
            // the entry for all statuses.
            UploadStatusMap = new Dictionary<string, string>()
            {
                {"", "全部"},
                {"0", "新增"},
                {"1", "已上传"},
            };

            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UploadCommand = new ActionCommand(o => RegisterPatientInfo(), 2000);
            CommandPage = new ActionCommand(OnCommandPage, 500);
#if false // the upload-settings dialog of another version (OnSettingsCommand, under #if false in LiaoNing's InsuranceUploadViewModel.cs)
            SettingsCommand = new ActionCommand(OnSettingsCommand, 500);
#endif
        }

        private HuaXinMgrPanelVM mgrPanel;
        /// <summary>
        /// Unlike the other properties, this one uses a plain backing field and does not go through
        /// GetValue and SetValue.
        /// </summary>
        public HuaXinMgrPanelVM MgrPanelVm
        {
            get => mgrPanel;
            set => mgrPanel = value;
        }

        /// <summary>
        /// Stored under the key "Begin". The getter and the setter must use the same key string, or
        /// they would read and write different entries.
        /// </summary>
        public DateTime? Begin
        {
            get => (DateTime?)GetValue("Begin");
            set => SetValue(value, "Begin");
        }

        public DateTime? End
        {
            get => (DateTime?)GetValue("End");
            set => SetValue(value, "End");
        }

        public string Key
        {
            get => GetString("Key");
            set => SetValue(value, "Key");
        }

        /// <summary>
        /// These sets are filled only in the constructor. Being readonly, the references cannot be
        /// replaced afterwards.
        /// </summary>
        private readonly HashSet<string> adminfo_fields;
        private readonly HashSet<string> coursrinfo_fields;
        private readonly HashSet<string> oprninfo_fields;
        private readonly HashSet<string> rescinfo_fields;
        private readonly HashSet<string> dieinfo_fields;
        private readonly HashSet<string> dscginfo_fields;
    }

}
