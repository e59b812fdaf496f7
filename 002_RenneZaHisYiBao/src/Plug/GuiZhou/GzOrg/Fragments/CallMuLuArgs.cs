/*
 * Carries the arguments for a catalogue query as keyed entries in the inherited dictionary model,
 * each stored under its property name. Setting med_list_codg also rewrites six IsShow flags, one
 * per code from 11301 to 11306. As a result, after that setter runs, at most the flag matching the
 * code is true. Each flag is paired with a list property for that code. Further entries hold the
 * API identity, three general lists and an optional fee time.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    using System;
    using System.Collections.Generic;
    using RenneZa.Common.Model;

    public class CallMuLuArgs : DictionaryModel
    {
        public string MuLuApi
        {
            get => GetString("MuLuApi");
            set => SetValue(value, "MuLuApi");
        }

        public string MuLuApiName
        {
            get => GetString("MuLuApiName");
            set => SetValue(value, "MuLuApiName");
        }

        /// <summary>
        /// The setter has side effects on the six IsShow properties; the getter only reads the
        /// stored code.
        /// </summary>
        public string med_list_codg
        {
            get => GetString("med_list_codg");
            set
            {
                // The code is stored first and every flag is cleared before the switch. Switching
                // from one code to another therefore never leaves two flags set.
                SetValue(value, "med_list_codg");
                IsShow11301 = false;
                IsShow11302 = false;
                IsShow11303 = false;
                IsShow11304 = false;
                IsShow11305 = false;
                IsShow11306 = false;
                // Example: setting "11303" leaves IsShow11303 true and the other five false. Any
                // value outside 11301 to 11306, including null, takes the default branch and
                // leaves all six false.
                switch (value)
                {
                    case "11301":
                        IsShow11301 = true;
                        break;
                    case "11302":
                        IsShow11302 = true;
                        break;
                    case "11303":
                        IsShow11303 = true;
                        break;
                    case "11304":
                        IsShow11304 = true;
                        break;
                    case "11305":
                        IsShow11305 = true;
                        break;
                    case "11306":
                        IsShow11306 = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// This and the other list getters cast with (List&lt;dynamic&gt;), which throws if the
        /// entry holds another collection type, such as a JArray.
        /// </summary>
        public List<dynamic> lmtpric_list
        {
            get => (List<dynamic>)GetValue("lmtpric_list");
            set => SetValue(value, "lmtpric_list");
        }

        public List<dynamic> hilist_list
        {
            get => (List<dynamic>)GetValue("hilist_list");
            set => SetValue(value, "hilist_list");
        }

        public List<dynamic> selfpay_array
        {
            get => (List<dynamic>)GetValue("selfpay_array");
            set => SetValue(value, "selfpay_array");
        }

        #region 目录
        /// <summary>
        /// Each IsShow flag is written by the med_list_codg setter. Setting a flag directly can
        /// make it disagree with the stored code until the code is set again.
        /// </summary>
        public bool IsShow11301
        {
            get => GetBool("IsShow11301");
            set => SetValue(value, "IsShow11301");
        }

        /// <summary>
        /// The key list_11301 has an underscore that the keys of the other five lists lack, so code
        /// that reads the dictionary by key must use this exact spelling.
        /// </summary>
        public List<dynamic> list_11301
        {
            get => (List<dynamic>)GetValue("list_11301");
            set => SetValue(value, "list_11301");
        }

        public bool IsShow11302
        {
            get => GetBool("IsShow11302");
            set => SetValue(value, "IsShow11302");
        }

        public List<dynamic> list11302
        {
            get => (List<dynamic>)GetValue("list11302");
            set => SetValue(value, "list11302");
        }

        public bool IsShow11303
        {
            get => GetBool("IsShow11303");
            set => SetValue(value, "IsShow11303");
        }

        public List<dynamic> list11303
        {
            get => (List<dynamic>)GetValue("list11303");
            set => SetValue(value, "list11303");
        }

        public bool IsShow11304
        {
            get => GetBool("IsShow11304");
            set => SetValue(value, "IsShow11304");
        }

        public List<dynamic> list11304
        {
            get => (List<dynamic>)GetValue("list11304");
            set => SetValue(value, "list11304");
        }

        public bool IsShow11305
        {
            get => GetBool("IsShow11305");
            set => SetValue(value, "IsShow11305");
        }

        public List<dynamic> list11305
        {
            get => (List<dynamic>)GetValue("list11305");
            set => SetValue(value, "list11305");
        }

        public bool IsShow11306
        {
            get => GetBool("IsShow11306");
            set => SetValue(value, "IsShow11306");
        }

        public List<dynamic> list11306
        {
            get => (List<dynamic>)GetValue("list11306");
            set => SetValue(value, "list11306");
        }

        #endregion 目录

        /// <summary>
        /// The cast to DateTime? throws if the entry holds another type, such as a date string; a
        /// null entry gives null.
        /// </summary>
        public DateTime? fee_ocur_time
        {
            get => (DateTime?)GetValue("fee_ocur_time");
            set => SetValue(value, "fee_ocur_time");
        }
    }
}
