using System.Collections.Generic;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Fixed ids of the record-template module tree (BingLiTemplateElementMgrFgmVM); the same
    /// values SaveAsBLTemplateElementFgmVM writes out for its tree.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Hospital code under which the general (all-hospital) templates are kept.
        /// </summary>
        public const string HOSPITAL_CODE = "renneza";

        /// <summary>
        /// Id of the tree's root; the built-in folders hang under it.
        /// </summary>
        public const string HOSPITAL_TEMPLATE_FOLDER_ID = "-99";

        /// <summary>
        /// Built-in department folder (科室文件夹).
        /// </summary>
        public const string TEMPLATE_INDIVIDUAL_ZHKS = "-2";

        /// <summary>
        /// Built-in personal folder (个人文件夹).
        /// </summary>
        public const string TEMPLATE_INDIVIDUAL_ZHGR = "-4";

        /// <summary>
        /// The built-in folders (general, department, ward, personal), made on the client only.
        /// </summary>
        public static readonly List<string> TemplateFolders = new List<string> { "-1", "-2", "-3", "-4" };
    }
}
