/*
 * Holds the bindable state of the outpatient registration view model: lists of choices, the
 * selected item for each, and free-text patient fields. Every property reads and writes a
 * name-keyed value store through GetValue/SetValue, or GetString for text, so each getter and
 * setter must use the same string key. Text setters call Validate with a message under the
 * property's own key, but mostly only when that key is listed in requiredFeilds. Changing the age
 * text or age unit calls AgeChange, and a non-null document number calls ZjhmChange, each after
 * the new value is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Models.Db;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using System.Windows;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Fragments;
using RenneZa.Calling;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenGuaHaoViewModel : ListViewModel<object>
    {

        /// <summary>
        /// The stored value is cast on read, so whatever is assigned under "Brlx" must be a
        /// Dictionary&lt;object, object&gt; or the getter throws InvalidCastException.
        /// </summary>
        public Dictionary<object, object> Brlx
        {
            get { return (Dictionary<object, object>)GetValue("Brlx"); }
            set { SetValue(value, "Brlx"); }
        }

        /// <summary>
        /// 年龄单位
        /// </summary>
        public List<CachedBaseDict> Nldw
        {
            get { return (List<CachedBaseDict>)GetValue("Nldw"); }
            set { SetValue(value, "Nldw"); }
        }
        /// <summary>
        /// 选中的年龄单位
        /// </summary>
        public CachedBaseDict SelectedNldw
        {
            get { return (CachedBaseDict)GetValue("SelectedNldw"); }
            set
            {
                // Stored first so that anything AgeChange reads through this property already sees
                // the new unit.
                SetValue(value, "SelectedNldw");
                // AgeChange is skipped for null, but the validation below still runs and records
                // the "age unit cannot be empty" error.
                if (value != null)
                {
                    AgeChange();
                }
                // Unlike the text fields, this check does not depend on requiredFeilds, so a null
                // unit is always flagged.
                Validate(() => { return value != null; }, "年龄单位不能为空", "SelectedNldw");
            }
        }

        /// <summary>
        /// 登记类型
        /// </summary>
        public List<dynamic> Djlx
        {
            get { return (List<dynamic>)GetValue("Djlx"); }
            set { SetValue(value, "Djlx"); }
        }
        /// <summary>
        /// Typed dynamic, so the stored value is returned without a cast and any member access on
        /// it is resolved only at run time.
        /// </summary>
        public dynamic SelectedDjlx
        {
            get { return GetValue("SelectedDjlx"); }
            set { SetValue(value, "SelectedDjlx"); }
        }

        /// <summary>
        /// 挂号类型
        /// </summary>
        public List<CachedBaseDict> Ghlx
        {
            get { return (List<CachedBaseDict>)GetValue("Ghlx"); }
            set { SetValue(value, "Ghlx"); }
        }

        /// <summary>
        /// 选中的挂号类型
        /// </summary>
        public CachedBaseDict SelectedGhlx
        {
            get { return (CachedBaseDict)GetValue("SelectedGhlx"); }
            set { SetValue(value, "SelectedGhlx"); }
        }

        public List<CachedBaseDict> Sex
        {
            get { return (List<CachedBaseDict>)GetValue("Sex"); }
            set { SetValue(value, "Sex"); }
        }

        public Dictionary<object, object> SexDict
        {
            get { return (Dictionary<object, object>)GetValue("SexDict"); }
            set { SetValue(value, "SexDict"); }
        }

        /// <summary>
        /// 选中的性别
        /// </summary>
        public CachedBaseDict SelectedSex
        {
            get { return (CachedBaseDict)GetValue("SelectedSex"); }
            set { SetValue(value, "SelectedSex"); }
        }

        /// <summary>
        /// 就诊状态
        /// </summary>
        public List<CachedBaseDict> Jzzt
        {
            get { return (List<CachedBaseDict>)GetValue("Jzzt"); }
            set { SetValue(value, "Jzzt"); }
        }

        /// <summary>
        /// 选中的就诊状态
        /// </summary>
        public CachedBaseDict SelectedJzzt
        {
            get { return (CachedBaseDict)GetValue("SelectedJzzt"); }
            set { SetValue(value, "SelectedJzzt"); }
        }
        /// <summary>
        /// 支付（结算）方式
        /// </summary>
        public List<BasePayType> PayType
        {
            get { return (List<BasePayType>)GetValue("PayType"); }
            set { SetValue(value, "PayType"); }
        }

        /// <summary>
        /// 选中的支付（结算）方式
        /// </summary>
        public BasePayType SelectedPayType
        {
            get { return (BasePayType)GetValue("SelectedPayType"); }
            set { SetValue(value, "SelectedPayType"); }
        }

        public string QueryKey
        {
            get { return GetString("QueryKey"); }
            set { SetValue(value, "QueryKey"); }
        }

        public string Ylzh
        {
            get { return GetString("Ylzh"); }
            set { SetValue(value, "Ylzh"); }
        }


        /// <summary>
        /// 病人姓名
        /// </summary>
        [ValidateAttribute]
        public string Brxm
        {
            get { return GetString("Brxm"); }
            set
            {
                SetValue(value, "Brxm");
                // Brxm is validated only when listed in requiredFeilds; otherwise any value,
                // including blank, is accepted with no error raised.
                if (requiredFeilds.Contains("Brxm"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写病人姓名", "Brxm");
                }
            }
        }

        /// <summary>
        /// 病人年龄
        /// </summary>
        [ValidateAttribute]
        public string Age
        {
            get { return GetString("Age"); }
            set
            {
                SetValue(value, "Age");
                // Blank or whitespace age text does not call AgeChange, so clearing the field
                // leaves whatever AgeChange last derived untouched.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    AgeChange();
                }
                // The required check runs after AgeChange, and for blank input it is the only step
                // that reacts.
                if (requiredFeilds.Contains("Age"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写病人年龄", "Age");
                }
            }
        }

        /// <summary>
        /// 家庭住址
        /// </summary>
        [ValidateAttribute]
        public string Jtdz
        {
            get { return GetString("Jtdz"); }
            set
            {
                SetValue(value, "Jtdz");
                if (requiredFeilds.Contains("Jtdz"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写家庭地址", "Jtdz");
                }
            }
        }
        [ValidateAttribute]
        public string Zjhm
        {
            get { return GetString("Zjhm"); }
            set
            {
                SetValue(value, "Zjhm");
                // The required check runs before ZjhmChange, so the error state is already set
                // when ZjhmChange runs.
                if (requiredFeilds.Contains("Zjhm"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写证件号码", "Zjhm");
                }
                // Only null is filtered here, so an empty or whitespace string still calls
                // ZjhmChange.
                if (value != null)
                {
                    ZjhmChange();
                }
            }
        }

        public List<CachedBaseDict> Zjlx
        {
            get { return (List<CachedBaseDict>)GetValue("Zjlx"); }
            set { SetValue(value, "Zjlx"); }
        }

        public CachedBaseDict SelectedZjlx
        {
            get { return (CachedBaseDict)GetValue("SelectedZjlx"); }
            // Null assignments are ignored, so the previous selection is kept; the selection
            // cannot be cleared through this setter.
            set { if (value != null) { SetValue(value, "SelectedZjlx"); } }
        }
        [ValidateAttribute]
        public string Lxdh
        {
            get { return GetString("Lxdh"); }
            set
            {
                SetValue(value, "Lxdh");
                // When Lxdh is required, only non-blank is checked; the length rule in the else
                // branch applies only to optional phone numbers.
                if (requiredFeilds.Contains("Lxdh"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写联系电话", "Lxdh");
                }
                else
                {
                    // Blank passes; otherwise the length must be exactly 7, 8 or 11 characters.
                    // For example "12345678" (8) and "13800000000" (11) pass, while "123456789"
                    // (9) fails with this message. Only length is checked, so non-digit text of a
                    // valid length also passes.
                    Validate(() => { return string.IsNullOrWhiteSpace(value) || (value.Length == 7 || value.Length == 8 || value.Length == 11); }, "联系电话需要填写为7位（固定电话），或8位（固定电话），或11位（手机号码）", "Lxdh");
                }

            }
        }

        [ValidateAttribute]
        public string Lxr
        {
            get { return GetString("Lxr"); }
            set
            {
                SetValue(value, "Lxr");
                // Like Brxm, the contact person is checked only for being non-blank and only when
                // "Lxr" is in requiredFeilds.
                if (requiredFeilds.Contains("Lxr"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写联系人", "Lxr");
                }
            }
        }
        [ValidateAttribute]
        public string Fphm
        {
            get { return GetString("Fphm"); }
            set
            {
                SetValue(value, "Fphm");
                // The invoice number follows the same rule: checked only for being non-blank, and
                // only when required.
                if (requiredFeilds.Contains("Fphm"))
                {
                    Validate(() => { return !string.IsNullOrWhiteSpace(value); }, "请填写发票号", "Fphm");
                }
            }
        }
        /// <summary>
        /// Jgid and DeptAddWhere are plain stored strings with no validation or change handling on
        /// set.
        /// </summary>
        public string Jgid
        {
            get { return GetString("Jgid"); }
            set { SetValue(value, "Jgid"); }
        }
        public string DeptAddWhere
        {
            get { return GetString("DeptAddWhere"); }
            set { SetValue(value, "DeptAddWhere"); }
        }
    }
}
