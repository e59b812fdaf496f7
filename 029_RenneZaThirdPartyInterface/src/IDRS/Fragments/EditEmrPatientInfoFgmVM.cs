/*
 * Holds one patient's record as 37 data properties plus VMDict, and moves the record in and out as
 * dynamic objects. Every property reads and writes through the inherited GetValue, GetString and
 * SetValue calls, using its own name from nameof as the key. That makes the property name, the
 * storage key and the dynamic member name the same string. SetData copies 31 of the fields from an
 * incoming dynamic object, and GetData builds a new ExpandoObject carrying all 37. Because the
 * member names match, GetData's result can be passed straight back into SetData.
 */
using System;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// Declares no fields of its own. All of its state lives behind the GetValue, GetString and
    /// SetValue calls inherited from ModalViewModel, keyed by property name.
    /// </summary>
    public class EditEmrPatientInfoFgmVM : ModalViewModel
    {
        /// <summary>
        /// NoInlining tells the JIT never to inline this method. The constructor, every property
        /// accessor, SetData and GetData all carry it, so each stays a separate call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EditEmrPatientInfoFgmVM()
        {
            // Fills VMDict at construction, so the VMDict getter returns this object from the
            // start rather than whatever GetValue yields for a key that was never set.
            VMDict = new EditEmrPatientInfoFgmVMDict();
        }

        /// <summary>
        /// The getter casts the stored object directly. Null passes the cast, but any other type
        /// stored under the key "VMDict" throws InvalidCastException when read.
        /// </summary>
        public EditEmrPatientInfoFgmVMDict VMDict { [MethodImpl(MethodImplOptions.NoInlining)]get => (EditEmrPatientInfoFgmVMDict)GetValue(nameof(VMDict)); [MethodImpl(MethodImplOptions.NoInlining)]set => SetValue(value, nameof(VMDict)); }

        // 1. 唯一标识（建议用HIS域渠道或HIS病案号等系统唯一编码) 
        public string ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(ID)); }

        // 2. 患者姓名 
        public string PATIENT_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(PATIENT_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(PATIENT_NAME)); }

        // 3. 证件类别代码 
        public string ID_CARD_TYPE_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(ID_CARD_TYPE_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(ID_CARD_TYPE_CODE)); }

        // 4. 证件类别名称 
        public string ID_CARD_TYPE_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(ID_CARD_TYPE_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(ID_CARD_TYPE_NAME)); }

        // 5. 证件号码 
        public string ID_CARD
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(ID_CARD)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(ID_CARD)); }

        // 6. 性别代码 
        public string GENDER_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(GENDER_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(GENDER_CODE)); }

        // 7. 性别名称 
        public string GENDER_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(GENDER_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(GENDER_NAME)); }

        // 8. 出生日期 
        public DateTime? BIRTH_DATE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => (DateTime?)GetValue(nameof(BIRTH_DATE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(BIRTH_DATE)); }

        // 9. 国籍代码 
        public string NATIONALITY_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NATIONALITY_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NATIONALITY_CODE)); }

        // 10. 国籍名称 
        public string NATIONALITY_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NATIONALITY_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NATIONALITY_NAME)); }

        // 11. 民族代码 
        public string NATION_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NATION_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NATION_CODE)); }

        // 12. 民族名称 
        public string NATION_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NATION_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NATION_NAME)); }

        // 13. 户籍地址行政区划代码 
        public string PERMANENT_ADDR_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(PERMANENT_ADDR_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(PERMANENT_ADDR_CODE)); }

        // 14. 户籍地址行政区划名称 
        public string PERMANENT_ADDR_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(PERMANENT_ADDR_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(PERMANENT_ADDR_NAME)); }

        // 15. 户籍地址（详细地址） 
        public string PERMANENT_ADDR_DETAIL
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(PERMANENT_ADDR_DETAIL)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(PERMANENT_ADDR_DETAIL)); }

        // 16. 现住址行政区划代码 
        public string CURRENT_ADDR_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(CURRENT_ADDR_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(CURRENT_ADDR_CODE)); }

        // 17. 现住地址行政区划名称 
        public string CURRENT_ADDR_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(CURRENT_ADDR_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(CURRENT_ADDR_NAME)); }

        // 18. 现住地址（详细地址） 
        public string CURRENT_ADDR_DETAIL
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(CURRENT_ADDR_DETAIL)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(CURRENT_ADDR_DETAIL)); }

        // 19. 工作单位 
        public string WORKUNIT
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(WORKUNIT)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(WORKUNIT)); }

        // 20. 婚姻状况LOV代码 
        public string MARITAL_STATUS_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(MARITAL_STATUS_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(MARITAL_STATUS_CODE)); }

        // 21. 婚姻状况LOV值 
        public string MARITAL_STATUS_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(MARITAL_STATUS_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(MARITAL_STATUS_NAME)); }

        // 22. 文化程度LOV代码 
        public string EDUCATION_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(EDUCATION_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(EDUCATION_CODE)); }

        // 23. 文化程度LOV值 
        public string EDUCATION_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(EDUCATION_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(EDUCATION_NAME)); }

        // 24. 国抗类型代码 
        public string NULTITUDE_TYPE_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NULTITUDE_TYPE_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NULTITUDE_TYPE_CODE)); }

        // 25. 国抗类型名称 
        public string NULTITUDE_TYPE_NAME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NULTITUDE_TYPE_NAME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NULTITUDE_TYPE_NAME)); }

        // 26. 国抗类型其他 
        public string NULTITUDE_TYPE_OTHER
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(NULTITUDE_TYPE_OTHER)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(NULTITUDE_TYPE_OTHER)); }

        // 27. 联系电话 
        public string TEL
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(TEL)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(TEL)); }

        // 28. 联系人 
        public string CONTACTS
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(CONTACTS)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(CONTACTS)); }

        // 29. 联系人电话 
        public string CONTACTS_TEL
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(CONTACTS_TEL)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(CONTACTS_TEL)); }

        // 30. 操作人ID 
        public string OPERATOR_ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(OPERATOR_ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(OPERATOR_ID)); }

        // 31. 操作时间 
        public DateTime? OPERATION_TIME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => (DateTime?)GetValue(nameof(OPERATION_TIME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(OPERATION_TIME)); }

        // 32. 上传用户ID 
        public string UPLOAD_USER_ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(UPLOAD_USER_ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(UPLOAD_USER_ID)); }

        // 33. 上传时间 
        public string UPLOAD_TIME
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(UPLOAD_TIME)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(UPLOAD_TIME)); }

        // 34. 医院代码 
        public string HOSPITAL_CODE
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(HOSPITAL_CODE)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(HOSPITAL_CODE)); }

        // 35. HIS门诊流水号 
        public string HIS_MZ_REGISTER_ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(HIS_MZ_REGISTER_ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(HIS_MZ_REGISTER_ID)); }

        // 36. HIS住院登记号
        public string HIS_ZY_REGISTER_ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(HIS_ZY_REGISTER_ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(HIS_ZY_REGISTER_ID)); }

        // 37. HIS账务号（对方无HIS账务号，可传HIS住院流水号）
        public string HIS_ZY_PATIENT_ID
        { [MethodImpl(MethodImplOptions.NoInlining)]get => GetString(nameof(HIS_ZY_PATIENT_ID)); [MethodImpl(MethodImplOptions.NoInlining)] set => SetValue(value, nameof(HIS_ZY_PATIENT_ID)); }

        /*
        全部字段解释：
        *        
        *唯一标识（建议用HIS域渠道或HIS病案号等系统唯一编码）
        患者姓名
        证件类别代码
        证件类别名称
        证件号码
        性别代码
        性别名称
        出生日期
        国籍代码
        国籍名称
        民族代码
        民族名称
        户籍地址行政区划代码
        户籍地址行政区划名称
        户籍地址（详细地址）
        现住址行政区划代码
        现住地址行政区划名称
        现住地址（详细地址）
        工作单位
        婚姻状况LOV代码
        婚姻状况LOV值
        文化程度LOV代码
        文化程度LOV值
        国抗类型代码
        国抗类型名称
        国抗类型其他
        联系电话
        联系人
        联系人电话
        操作人ID
        操作时间
        上传用户ID
        上传时间
        医院代码
        HIS门诊流水号
        HIS住院登记号
        HIS账务号（对方无HIS账务号，可传HIS住院流水号）
*        
*        
        */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetData(dynamic data)
        {
            // Each data member is bound at run time. If data lacks a member, for example an
            // ExpandoObject without PATIENT_NAME, the binder throws RuntimeBinderException. The
            // assignments run top to bottom, so a throw partway through leaves the fields above
            // already overwritten and the fields below unchanged.
            PATIENT_NAME = data.PATIENT_NAME;
            // The string properties accept a string or null from data. A value of another type,
            // such as an int, has no implicit conversion to string and fails at run time with
            // RuntimeBinderException.
            ID_CARD_TYPE_CODE = data.ID_CARD_TYPE_CODE;
            ID_CARD_TYPE_NAME = data.ID_CARD_TYPE_NAME;
            ID_CARD = data.ID_CARD;
            // Code and name pairs such as GENDER_CODE and GENDER_NAME are copied independently,
            // and nothing here checks that a name matches its code. A data object must carry both
            // members, or the missing one throws.
            GENDER_CODE = data.GENDER_CODE;
            GENDER_NAME = data.GENDER_NAME;
            // BIRTH_DATE is converted at run time to DateTime?. A DateTime or null works, but a
            // date held as text has no implicit conversion and throws RuntimeBinderException.
            BIRTH_DATE = data.BIRTH_DATE;
            NATIONALITY_CODE = data.NATIONALITY_CODE;
            NATIONALITY_NAME = data.NATIONALITY_NAME;
            NATION_CODE = data.NATION_CODE;
            NATION_NAME = data.NATION_NAME;
            PERMANENT_ADDR_CODE = data.PERMANENT_ADDR_CODE;
            PERMANENT_ADDR_NAME = data.PERMANENT_ADDR_NAME;
            PERMANENT_ADDR_DETAIL = data.PERMANENT_ADDR_DETAIL;
            CURRENT_ADDR_CODE = data.CURRENT_ADDR_CODE;
            CURRENT_ADDR_NAME = data.CURRENT_ADDR_NAME;
            CURRENT_ADDR_DETAIL = data.CURRENT_ADDR_DETAIL;
            WORKUNIT = data.WORKUNIT;
            MARITAL_STATUS_CODE = data.MARITAL_STATUS_CODE;
            MARITAL_STATUS_NAME = data.MARITAL_STATUS_NAME;
            EDUCATION_CODE = data.EDUCATION_CODE;
            EDUCATION_NAME = data.EDUCATION_NAME;
            // The three NULTITUDE_TYPE fields are copied as separate strings. NULTITUDE_TYPE_OTHER
            // is taken as given whatever the code holds.
            NULTITUDE_TYPE_CODE = data.NULTITUDE_TYPE_CODE;
            NULTITUDE_TYPE_NAME = data.NULTITUDE_TYPE_NAME;
            NULTITUDE_TYPE_OTHER = data.NULTITUDE_TYPE_OTHER;
            TEL = data.TEL;
            CONTACTS = data.CONTACTS;
            CONTACTS_TEL = data.CONTACTS_TEL;
            // The three HIS identifiers are copied as given. None is checked for null or empty
            // text.
            HIS_MZ_REGISTER_ID = data.HIS_MZ_REGISTER_ID;
            HIS_ZY_REGISTER_ID = data.HIS_ZY_REGISTER_ID;
            // This is the last field SetData reads. ID, OPERATOR_ID, OPERATION_TIME,
            // UPLOAD_USER_ID, UPLOAD_TIME and HOSPITAL_CODE are never read from data, so after the
            // call they keep whatever values they held before it.
            HIS_ZY_PATIENT_ID = data.HIS_ZY_PATIENT_ID;
        }

        /// <summary>
        /// Builds a new ExpandoObject on each call as a snapshot of the current values. Editing the
        /// returned object does not write back into this view model, and setting a property
        /// afterwards does not change an object already returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public dynamic GetData()
        {
            // ExpandoObject creates a member the first time it is assigned. The member names below
            // therefore come straight from the left-hand sides and equal the property names,
            // including the six that SetData does not read.
            dynamic data = new System.Dynamic.ExpandoObject();
            // ID is written out even though SetData never loads it. Outside SetData, it must be
            // given a value through its own property setter, or it goes out as whatever GetString
            // returns for an unset key.
            data.ID = ID;
            data.PATIENT_NAME = PATIENT_NAME;
            data.ID_CARD_TYPE_CODE = ID_CARD_TYPE_CODE;
            data.ID_CARD_TYPE_NAME = ID_CARD_TYPE_NAME;
            data.ID_CARD = ID_CARD;
            data.GENDER_CODE = GENDER_CODE;
            data.GENDER_NAME = GENDER_NAME;
            // BIRTH_DATE is stored as a boxed DateTime or as null, and a consumer reading it back
            // must expect either.
            data.BIRTH_DATE = BIRTH_DATE;
            data.NATIONALITY_CODE = NATIONALITY_CODE;
            data.NATIONALITY_NAME = NATIONALITY_NAME;
            data.NATION_CODE = NATION_CODE;
            data.NATION_NAME = NATION_NAME;
            data.PERMANENT_ADDR_CODE = PERMANENT_ADDR_CODE;
            data.PERMANENT_ADDR_NAME = PERMANENT_ADDR_NAME;
            data.PERMANENT_ADDR_DETAIL = PERMANENT_ADDR_DETAIL;
            data.CURRENT_ADDR_CODE = CURRENT_ADDR_CODE;
            data.CURRENT_ADDR_NAME = CURRENT_ADDR_NAME;
            data.CURRENT_ADDR_DETAIL = CURRENT_ADDR_DETAIL;
            data.WORKUNIT = WORKUNIT;
            data.MARITAL_STATUS_CODE = MARITAL_STATUS_CODE;
            data.MARITAL_STATUS_NAME = MARITAL_STATUS_NAME;
            data.EDUCATION_CODE = EDUCATION_CODE;
            data.EDUCATION_NAME = EDUCATION_NAME;
            data.NULTITUDE_TYPE_CODE = NULTITUDE_TYPE_CODE;
            data.NULTITUDE_TYPE_NAME = NULTITUDE_TYPE_NAME;
            data.NULTITUDE_TYPE_OTHER = NULTITUDE_TYPE_OTHER;
            data.TEL = TEL;
            data.CONTACTS = CONTACTS;
            data.CONTACTS_TEL = CONTACTS_TEL;
            // OPERATOR_ID through HOSPITAL_CODE are filled only in this output, never by SetData.
            // Each reflects the last value assigned through its setter.
            data.OPERATOR_ID = OPERATOR_ID;
            // OPERATION_TIME goes out as a DateTime or null. UPLOAD_TIME, two lines below, is a
            // string property and goes out as text, so the two time fields have different types in
            // the result.
            data.OPERATION_TIME = OPERATION_TIME;
            data.UPLOAD_USER_ID = UPLOAD_USER_ID;
            // UPLOAD_TIME is passed through exactly as stored, with no parsing or formatting here.
            data.UPLOAD_TIME = UPLOAD_TIME;
            data.HOSPITAL_CODE = HOSPITAL_CODE;
            data.HIS_MZ_REGISTER_ID = HIS_MZ_REGISTER_ID;
            data.HIS_ZY_REGISTER_ID = HIS_ZY_REGISTER_ID;
            data.HIS_ZY_PATIENT_ID = HIS_ZY_PATIENT_ID;

            // The return type is dynamic, so member access on the result is late-bound. A
            // misspelled member name compiles, and on this ExpandoObject it throws
            // RuntimeBinderException at run time.
            return data;
        }
    }
}
