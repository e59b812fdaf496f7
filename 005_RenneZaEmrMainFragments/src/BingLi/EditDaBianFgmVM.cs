/*
 * Backs an edit dialog whose result is the single string PreviewText. SetData parses an incoming
 * value. If the trimmed value exactly matches one of six fixed constants, the matching flag is
 * set; anything else sets IsGuanChang and is split into Before and After. Each fixed flag's setter
 * writes its literal into PreviewText when set true, while IsGuanChang, Before and After all go
 * through BuildGuanChangValue to compose it. Setting one flag never clears the others, so the most
 * recent true setter or Before/After change decides PreviewText.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using System.Security.Cryptography;
using RenneZa.Common.Model;
using RenneZa.His.Models;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Model.View;
using RenneZa.Emr.Models;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public class EditDaBianFgmVM : ModalViewModel
    {
        /// <summary>
        /// These are the exact strings SetData compares against the trimmed input; cm is also the
        /// unit suffix that BuildGuanChangValue appends and SetData strips.
        /// </summary>
        private const string no = "无";
        private const string shijin = "失禁";
        private const string rengong = "人工肛门";
        private const string guanchangzero = "关长0";
        private const string gcOne = "关长1-2";
        private const string gcMore = "关长>2";
        private const string cm = "cm";

        public EditDaBianFgmVM()
        {
            Title = "大便修改";
        }

        /// <summary>
        /// Accepts every state of the fields.
        /// </summary>
        public override bool Validate()
        {
            return true;
        }

        #region 操作

        /// <summary>
        /// Setting false only stores the flag; PreviewText keeps whatever it held.
        /// </summary>
        public bool IsNo
        {
            get { return GetBool("IsNo"); }
            set
            {
                SetValue(value, "IsNo");
                if (value)
                {
                    PreviewText = "无";
                }
            }
        }

        public bool IsShiJin
        {
            get { return GetBool("IsShiJin"); }
            set
            {
                SetValue(value, "IsShiJin");
                if (value)
                {
                    PreviewText = "失禁";
                }
            }
        }

        public bool IsRenGong
        {
            get { return GetBool("IsRenGong"); }
            set
            {
                SetValue(value, "IsRenGong");
                if (value)
                {
                    PreviewText = "人工肛门";
                }
            }
        }

        public bool IsGuanChangZero
        {
            get { return GetBool("IsGuanChangZero"); }
            set
            {
                SetValue(value, "IsGuanChangZero");
                if (value)
                {
                    PreviewText = "关长0";
                }
            }
        }

        public bool IsGuanChangOne
        {
            get { return GetBool("IsGuanChangOne"); }
            set
            {
                SetValue(value, "IsGuanChangOne");
                if (value)
                {
                    PreviewText = "关长1-2";
                }
            }
        }

        public bool IsGuanChangMore
        {
            get { return GetBool("IsGuanChangMore"); }
            set
            {
                SetValue(value, "IsGuanChangMore");
                if (value)
                {
                    PreviewText = "关长>2";
                }
            }
        }

        public bool IsGuanChang
        {
            get { return GetBool("IsGuanChang"); }
            set
            {
                SetValue(value, "IsGuanChang");
                if (value)
                {
                    BuildGuanChangValue();
                }
            }
        }

        /// <summary>
        /// Each change recomposes the preview, which takes effect only while IsGuanChang is true.
        /// </summary>
        public string Before { get { return GetString("Before"); } set { SetValue(value, "Before"); BuildGuanChangValue(); } }
        public string After { get { return GetString("After"); } set { SetValue(value, "After"); BuildGuanChangValue(); } }

        /// <summary>
        /// Composes PreviewText, appending cm only when After is present. Before "3" with After "5"
        /// gives "3, 5cm", only After "5" gives "5cm", only Before "3" gives "3", and both empty
        /// clears it. Writes nothing while IsGuanChang is false.
        /// </summary>
        private void BuildGuanChangValue()
        {
            if (IsGuanChang)
            {
                if (string.IsNullOrEmpty(Before) && string.IsNullOrEmpty(After))
                {
                    PreviewText = "";
                    return;
                }
                if (string.IsNullOrEmpty(Before))
                {
                    PreviewText = After + cm;
                    return;
                }
                if (string.IsNullOrEmpty(After))
                {
                    PreviewText = Before;
                    return;
                }
                PreviewText = Before + ", " + After + cm;
            }
        }

        public string PreviewText { get { return GetString("PreviewText"); } set { SetValue(value, "PreviewText"); } }

        public void SetData(string data)
        {

            // Null or empty input clears the preview and leaves every flag as it was.
            if (string.IsNullOrEmpty(data))
            {
                PreviewText = "";
                return;
            }
            if (no.Equals(data.Trim()))
            {
                IsNo = true;
                return;
            }
            if (shijin.Equals(data.Trim()))
            {
                IsShiJin = true;
                return;
            }
            if (rengong.Equals(data.Trim()))
            {
                IsRenGong = true;
                return;
            }
            if (guanchangzero.Equals(data.Trim()))
            {
                IsGuanChangZero = true;
                return;
            }
            if (gcOne.Equals(data.Trim()))
            {
                IsGuanChangOne = true;
                return;
            }
            if (gcMore.Equals(data.Trim()))
            {
                IsGuanChangMore = true;
                return;

            }
            // IsGuanChang is set before Before and After so that their setters rebuild the
            // preview; in the reverse order BuildGuanChangValue would return without writing.
            IsGuanChang = true;
            // Input with cm is split on the "关长" marker. For "3关长5cm" the replacements give "3,
            // 5", and splitting on ',' yields Before "3" and After " 5", keeping the space after
            // the comma.
            if (data.Trim().Contains(cm))
            {
                string data2 = data.Trim().Replace("关长", ", ").Replace(cm, "");
                if (data2.Contains(", "))
                {
                    var ds = data2.Split(',');
                    if (ds.Length < 2)
                    {
                        Before = "";
                        After = ds[0];
                        return;
                    }
                    Before = ds[0];
                    After = ds[1];
                    return;
                }
                // Without the marker, as in "5cm", the number goes to After so the preview gets
                // its cm back.
                Before = "";
                After = data2;
                return;
            }
            // Input without cm is kept whole in Before, so the preview shows it unchanged with no
            // unit.
            Before = data.Trim();
            After = "";

        }
        #endregion
    }
}
