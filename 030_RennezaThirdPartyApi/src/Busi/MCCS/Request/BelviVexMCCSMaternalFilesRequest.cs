/*
 * Declares the maternal-records request, tied to BelviVexMCCSMaternalFilesResponse through the
 * generic argument of MCCSReqBase. It adds two things of its own: a constructor that forwards a
 * token, and an override that returns this record kind's field descriptors. Nothing in this class
 * reads the list; it only supplies the contents for MCCSReqBase to use. Each descriptor pairs an
 * upper-case JSON key with a Chinese display label.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
    /// <summary>
    /// Request for maternal health records, answered with BelviVexMCCSMaternalFilesResponse. Each
    /// call to the field list builds a new list, so no list is shared between requests.
    /// </summary>
    public class BelviVexMCCSMaternalFilesRequest : MCCSReqBase<BelviVexMCCSMaternalFilesResponse>
    {
        /// <summary>
        /// Passes the token to the base constructor unchanged and adds no state of its own.
        /// </summary>
        public BelviVexMCCSMaternalFilesRequest(string token) : base(token)
        {
            
        }

        /// <summary>
        /// Returns 41 descriptors in a fixed order. Each key is a literal string handed to
        /// ValidFieldJsonObj, so renaming or respelling one produces a different key. That includes
        /// keys such as PREGNANT_WHEEK or CONTRACEPTIVE_MEHTHOD_ID.
        /// </summary>
        protected override List<JObject> GetMustExistFieldList()
        {
            // DATE_BIRTH and BIRTH_DATE both carry the label 出生日期 but are separate keys, so both
            // are listed. FIELD_33 to FIELD_41 have generic numbered labels and are otherwise
            // ordinary entries like the rest.
            return new List<JObject>()
            {
                new ValidFieldJsonObj("PERSON_CODE", "人员编码"),
                new ValidFieldJsonObj("BARCODE", "条形码"),
                new ValidFieldJsonObj("CHILD_BIRTH_DATE", "孕产妇分娩日期"),
                new ValidFieldJsonObj("DISCHARGE_DATE", "出院日期"),
                new ValidFieldJsonObj("CLINIC_DATE", "收治日期"),
                new ValidFieldJsonObj("GESTATION_WEEKS", "分娩孕周"),
                new ValidFieldJsonObj("IS_CHILD_DEATH", "孕产妇是否出现死亡"),
                new ValidFieldJsonObj("LIVE_IN_ADDRESS", "孕产妇现住地"),
                new ValidFieldJsonObj("AGE", "年龄"),
                new ValidFieldJsonObj("BIRTH_DATE", "出生日期"),
                new ValidFieldJsonObj("PRODUCTION", "孕产次"),
                new ValidFieldJsonObj("PERSON_NAME", "姓名"),
                new ValidFieldJsonObj("ID_CARD", "身份证件号"),
                new ValidFieldJsonObj("OLD_ID_CARD", "原身份证信息"),
                new ValidFieldJsonObj("PREGNANT_NUMBER", "怀孕次数"),
                new ValidFieldJsonObj("PREGNANT_WHEEK", "停经时间--孕周数+天"),
                new ValidFieldJsonObj("PREGNANT_STATE", "孕产检类型"),
                new ValidFieldJsonObj("MARRIAGE", "婚姻状况"),
                new ValidFieldJsonObj("NATION", "民族"),
                new ValidFieldJsonObj("PARTURITION_NUMBER", "分娩原因"),
                new ValidFieldJsonObj("PHONENUMBER", "电话号码"),
                new ValidFieldJsonObj("CONTRACEPTIVE_MEHTHOD_ID", "避孕方式id"),
                new ValidFieldJsonObj("CONTRACEPTIVE_METHOD", "避孕方式"),
                new ValidFieldJsonObj("SICK_DATE", "发病日期"),
                new ValidFieldJsonObj("LINKMAN_NAME", "联系人名称"),
                new ValidFieldJsonObj("LINK_PHONE_NUMBER", "联系人电话"),
                new ValidFieldJsonObj("SUBMIT_DATE", "送检日期"),
                new ValidFieldJsonObj("DATE_BIRTH", "出生日期"),
                new ValidFieldJsonObj("RED_CELL_DATE", "末次月经"),
                new ValidFieldJsonObj("UNREED_CELL_DATE", "未月经原因"),
                new ValidFieldJsonObj("ID", "孕产妇标识"),
                new ValidFieldJsonObj("AFFILIATED_IS", "归属地"),
                new ValidFieldJsonObj("FIELD_33", "字段33"),
                new ValidFieldJsonObj("FIELD_34", "字段34"),
                new ValidFieldJsonObj("ADDRESS", "家庭常住住址"),
                new ValidFieldJsonObj("FIELD_36", "字段36"),
                new ValidFieldJsonObj("FIELD_37", "字段37"),
                new ValidFieldJsonObj("FIELD_38", "字段38"),
                new ValidFieldJsonObj("FIELD_39", "字段39"),
                new ValidFieldJsonObj("FIELD_40", "字段40"),
                new ValidFieldJsonObj("FIELD_41", "字段41"),
            };
        }
    }
}
