/*
 * Maps exam-report records (OLApplyStudyInfo) onto rows of the local cache table
 * ol_apply_study_info. CachedOLApplyStudyInfo copies each field from the plain model in its
 * constructor. It names its table through GetTable and identifies its row by id through
 * GetPrimaryWhere. Both classes carry the same eleven properties, so a field added to one also has
 * to be added to the other and to the constructor's copy list.
 */
using System;
using System.Collections.Generic;

namespace RenneZa.DocView.Api.Cache.Model
{
    public class CachedOLApplyStudyInfo : CachedModel<OLApplyStudyInfo, CachedOLApplyStudyInfo>
    {
        /// <summary>
        /// GetTable returns this table name for every instance.
        /// </summary>
        public static readonly string TABLE_NAME = "ol_apply_study_info";

        public long Id { get; set; }
        //检查单号
        public string ReportDocID { get; set; }
        //检查单            
        public string ReportDocName { get; set; }
        //检查日期
        public string ReportDate { get; set; }
        //检查结果
        public string CheckResult { get; set; }
        //阳性检查结果
        public string ResultRemark { get; set; }
        //相关处理意见
        public string HandlingOpinions { get; set; }
        //报告时间
        public string CheckExt3 { get; set; }
        //备用4
        public string CheckExt4 { get; set; }
        //备用5   
        public string CheckExt5 { get; set; }
        //备用6
        public string CheckExt6 { get; set; }
        /// <summary>
        /// Builds an empty instance with no source model, so all properties keep their default
        /// values.
        /// </summary>
        public CachedOLApplyStudyInfo() : base(null)
        {

        }


        /// <summary>
        /// Copies every property from model one by one. A null model ends in an exception before
        /// construction completes.
        /// </summary>
        public CachedOLApplyStudyInfo(OLApplyStudyInfo model) : base(model)
        {
            this.Id = model.Id;
            this.ReportDocID = model.ReportDocID;
            this.ReportDocName = model.ReportDocName;
            this.ReportDate = model.ReportDate;
            this.CheckResult = model.CheckResult;
            this.ResultRemark = model.ResultRemark;
            this.HandlingOpinions = model.HandlingOpinions;
            this.CheckExt3 = model.CheckExt3;
            this.CheckExt4 = model.CheckExt4;
            this.CheckExt5 = model.CheckExt5;
            this.CheckExt6 = model.CheckExt6;
        }

        public override string GetTable()
        {
            return TABLE_NAME;
        }

        /// <summary>
        /// The row is identified only by the lowercase id column, so two records with the same Id
        /// map to the same cached row.
        /// </summary>
        public override Dictionary<string, object> GetPrimaryWhere()
        {
            return new Dictionary<string, object>
            {
                {"id", Id},
            };
        }

        public override OLApplyStudyInfo Parse()
        {
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Plain model holding the same eleven fields as the cached row, without any table or key
    /// information.
    /// </summary>
    public class OLApplyStudyInfo
    {
        public long Id { get; set; }
        //检查单号
        public string ReportDocID { get; set; }
        //检查单            
        public string ReportDocName { get; set; }
        //检查日期
        public string ReportDate { get; set; }
        //检查结果
        public string CheckResult { get; set; }
        //阳性检查结果
        public string ResultRemark { get; set; }
        //相关处理意见
        public string HandlingOpinions { get; set; }
        //报告时间
        public string CheckExt3 { get; set; }
        //备用4
        public string CheckExt4 { get; set; }
        //备用5   
        public string CheckExt5 { get; set; }
        //备用6
        public string CheckExt6 { get; set; }
    }
}
