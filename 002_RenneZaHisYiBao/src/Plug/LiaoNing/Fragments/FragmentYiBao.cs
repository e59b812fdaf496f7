/*
 * Argument models for several numbered calls. Each model keeps its values in the DictionaryModel
 * base under string keys: getters read through GetString, GetBool or GetValue, and setters write
 * through SetValue. Most keys are produced by nameof, so renaming such a property also renames its
 * stored key; a few properties use fixed keys instead. Getters that cast need the stored value to
 * be exactly that type or null. In CallMuLuArgs, assigning MuLuApi also rewrites the six IsShow
 * flags, so that property drives which catalogue group is flagged.
 */
using System;
using System.Collections.Generic;
using RenneZa.Common.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class Call1901Args : DictionaryModel
    {
        /// <summary>
        /// 类型=1字典=2疾病=3医保事项=4手术编码 = 5 药品 = 6 耗材 = 7诊疗项目（对应做医保的项目归类）
        /// </summary>
        public string ItemType
        {
            // Stored under "type", not "ItemType". AdministrativeDivisionCode and Date below also
            // use their own keys.
            get => GetString("type");
            set => SetValue(value, "type");
        }

        /// <summary>
        /// The key comes from nameof and keeps the lower-case spelling, so renaming this property
        /// changes the key it reads and writes.
        /// </summary>
        public string parentValue
        {
            get => GetString(nameof(parentValue));
            set => SetValue(value, nameof(parentValue));
        }

        public string AdministrativeDivisionCode
        {
            get => GetString("admdvs");
            set => SetValue(value, "admdvs");
        }

        public DateTime? Date
        {
            // The cast works when the stored value is a boxed DateTime or null. Any other stored
            // type, such as a date string, throws InvalidCastException on read.
            get => (DateTime?)GetValue("date");
            set => SetValue(value, "date");
        }
        
        /// <summary>
        /// Unlike Date, this is a plain bool, so it cannot express an unset value. What GetBool
        /// returns for a missing key depends on the base class.
        /// </summary>
        public bool valiFlag
        {
            get => GetBool(nameof(valiFlag));
            set => SetValue(value, nameof(valiFlag));
        }

        public Newtonsoft.Json.Linq.JArray Items
        {
            // Stored under its own name, so the manager panel's list hears the change. The getter
            // only casts, so the value must be a JArray or null.
            get => (Newtonsoft.Json.Linq.JArray)GetValue(nameof(Items));
            set => SetValue(value, nameof(Items));
        }
    }
    
    /// <summary>
    /// Carries only the fee detail list. Call5102Args below stores its fee detail list under the
    /// same "feedetail" key.
    /// </summary>
    public class Call5101Args : DictionaryModel
    {
        /// <summary>
        /// 费用明细
        /// </summary>
        public Newtonsoft.Json.Linq.JArray feedetail
        {
            // Same rule as the other JArray properties: the stored value must be a JArray or null,
            // or the cast throws.
            get => (Newtonsoft.Json.Linq.JArray)GetValue(nameof(feedetail));
            set => SetValue(value, nameof(feedetail));
        }
    }
    
    /// <summary>
    /// Each key is the exact snake_case property name through nameof. Renaming a property to C#
    /// naming style would also change the key stored in the dictionary.
    /// </summary>
    public class Call5102Args : DictionaryModel
    {
        /// <summary>
        /// 是	（建议字典码维）人员类别	D.ChPeopleType
        /// </summary>
        public string prac_psn_type
        {
            get => GetString(nameof(prac_psn_type));
            set => SetValue(value, nameof(prac_psn_type));
        }
        /// <summary>
        /// 个人证件类型	D.IdentificationType
        /// </summary>
        public string psn_cert_type
        {
            get => GetString(nameof(psn_cert_type));
            set => SetValue(value, nameof(psn_cert_type));
        }
        /// <summary>
        /// 证件号	
        /// </summary>
        public string certno
        {
            get => GetString(nameof(certno));
            set => SetValue(value, nameof(certno));
        }
        /// <summary>
        /// 姓名（模糊查询大于 2 个字符 模糊）	
        /// </summary>
        public string prac_psn_name
        {
            get => GetString(nameof(prac_psn_name));
            set => SetValue(value, nameof(prac_psn_name));
        }
        /// <summary>
        /// 医师职业代码（模糊查询大于 2 个字符	模糊）	
        /// </summary>
        public string prac_psn_code
        {
            get => GetString(nameof(prac_psn_code));
            set => SetValue(value, nameof(prac_psn_code));
        }
        /// <summary>
        /// 费用明细
        /// </summary>
        public Newtonsoft.Json.Linq.JArray feedetail
        {
            get => (Newtonsoft.Json.Linq.JArray)GetValue(nameof(feedetail));
            set => SetValue(value, nameof(feedetail));
        }
    }
    
    public class CallMuLuArgs : DictionaryModel
    {
        /// <summary>
        /// 目录接口编号
        /// </summary>
        public string MuLuApi
        {
            get => GetString(nameof(MuLuApi));
            // The new code is stored first. Next, all six flags are cleared, and then at most one
            // is set, so after any assignment no more than one IsShow flag is true. For example,
            // "0003" leaves only IsShow11303 true.
            set
            {
                SetValue(value, nameof(MuLuApi));
                IsShow11301 = false;
                IsShow11302 = false;
                IsShow11303 = false;
                IsShow11304 = false;
                IsShow11305 = false;
                IsShow11306 = false;

                // Codes with no case leave every flag false. This includes null, "0006" and any
                // code above "0007". Note that "0007", not "0006", maps to IsShow11306.
                switch (value)
                {
                    case "0001":
                        IsShow11301 = true;
                        break;
                    case "0002":
                        IsShow11302 = true;
                        break;
                    case "0003":
                        IsShow11303 = true;
                        break;
                    case "0004":
                        IsShow11304 = true;
                        break;
                    case "0005":
                        IsShow11305 = true;
                        break;
                    case "0007":
                        IsShow11306 = true;
                        break;
                }
            }
        }

        /// <summary>
        /// 目录名称
        /// </summary>
        public string MuLuApiName
        {
            get => GetString(nameof(MuLuApiName));
            set => SetValue(value, nameof(MuLuApiName));
        }

        /// <summary>
        /// 对应做医保的编码
        /// </summary>
        public string med_list_codg
        {
            get => GetString(nameof(med_list_codg));
            set => SetValue(value, nameof(med_list_codg));
        }
        /// <summary>
        /// 价格列表
        /// </summary>
        public List<object> lmtpric_list
        {
            // The cast needs a List<object> or null. A List<string> or a JArray stored here throws
            // on read, even though the Call1901 and Call13203 lists use JArray.
            get => (List<object>)GetValue(nameof(lmtpric_list));
            set => SetValue(value, nameof(lmtpric_list));
        }

        public List<object> hilist_list
        {
            get => (List<object>)GetValue(nameof(hilist_list));
            set => SetValue(value, nameof(hilist_list));
        }

        public List<object> selfpay_array
        {
            get => (List<object>)GetValue(nameof(selfpay_array));
            set => SetValue(value, nameof(selfpay_array));
        }

        /// <summary> 
        /// 医疗服务项目目录内容
        /// </summary>
        public bool IsShow11301
        {
            get => GetBool(nameof(IsShow11301));
            set => SetValue(value, nameof(IsShow11301));
        }

        /// <summary>
        /// 医疗服务项目目录内容
        /// </summary>
        public List<object> Group11301Items
        {
            // This list is stored under "list_11301". The other five catalogue lists use their
            // property names (for example "list11302"), so code that reads the dictionary by key
            // must use this spelling for 11301 only.
            get => (List<object>)GetValue("list_11301");
            set => SetValue(value, "list_11301");
        }

        /// <summary>
        /// 省级药品目录内容
        /// </summary>
        public bool IsShow11302
        {
            get => GetBool(nameof(IsShow11302));
            set => SetValue(value, nameof(IsShow11302));
        }

        /// <summary>
        /// 省级药品目录内容
        /// </summary>
        public List<object> list11302
        {
            get => (List<object>)GetValue(nameof(list11302));
            set => SetValue(value, nameof(list11302));
        }

        /// <summary>
        /// 国家医用耗材目录内容
        /// </summary>
        public bool IsShow11303
        {
            get => GetBool(nameof(IsShow11303));
            set => SetValue(value, nameof(IsShow11303));
        }

        /// <summary>
        /// 国家医用耗材目录内容
        /// </summary>
        public List<object> list11303
        {
            get => (List<object>)GetValue(nameof(list11303));
            set => SetValue(value, nameof(list11303));
        }

        /// <summary>
        /// 省级医用耗材目录内容
        /// </summary>
        public bool IsShow11304
        {
            get => GetBool(nameof(IsShow11304));
            set => SetValue(value, nameof(IsShow11304));
        }

        /// <summary>
        /// 省级医用耗材目录内容
        /// </summary>
        public List<object> list11304
        {
            get => (List<object>)GetValue(nameof(list11304));
            set => SetValue(value, nameof(list11304));
        }

        /// <summary>
        /// 医疗服务设施目录
        /// </summary>
        public bool IsShow11305
        {
            get => GetBool(nameof(IsShow11305));
            set => SetValue(value, nameof(IsShow11305));
        }

        /// <summary>
        /// Like the other catalogue lists, the getter casts to List&lt;object&gt;, so the stored
        /// value must be that exact type or null.
        /// </summary>
        public List<object> list11305
        {
            get => (List<object>)GetValue(nameof(list11305));
            set => SetValue(value, nameof(list11305));
        }

        /// <summary>
        /// 县及县以下医疗机构
        /// </summary>
        public bool IsShow11306
        {
            get => GetBool(nameof(IsShow11306));
            set => SetValue(value, nameof(IsShow11306));
        }

        public List<object> list11306
        {
            get => (List<object>)GetValue(nameof(list11306));
            set => SetValue(value, nameof(list11306));
        }

        /// <summary>
        /// 收费日期
        /// </summary>
        public DateTime? fee_ocur_time
        {
            // The same cast rule as Date applies: only a boxed DateTime or null reads back without
            // an exception.
            get => (DateTime?)GetValue(nameof(fee_ocur_time));
            set => SetValue(value, nameof(fee_ocur_time));
        }
    }

    /// <summary>
    /// 灵活用工人员登记
    /// </summary>
    public class Call13203Args : DictionaryModel
    {
        /// <summary>
        /// Start date for the registration. The nullable cast lets an unset value read back as
        /// null, provided the key holds null or a DateTime.
        /// </summary>
        public DateTime? begndate
        {
            get => (DateTime?)GetValue(nameof(begndate));
            set => SetValue(value, nameof(begndate));
        }

        public Newtonsoft.Json.Linq.JArray Data
        {
            // Stored under its own name, so the manager panel's list hears the change. The value
            // must be a JArray or null for the cast to succeed.
            get => (Newtonsoft.Json.Linq.JArray)GetValue(nameof(Data));
            set => SetValue(value, nameof(Data));
        }
    }
}
