/*
 * Keeps documents in a local cache instead of calling a service, saving, reading and removing
 * records through HisCache operator and query objects looked up by patient id and document id. Add
 * and UpdateContent first turn the incoming dictionary into models by serializing it to JSON and
 * deserializing that JSON into the needed types. UpdateContent reads the current record through
 * Get, so its version bump and its choice between insert and update depend on what is already
 * cached. It also writes an apply-study record built from the document's structured JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using RenneZa.DocView.Models;
using RenneZa.DocView.Api.Cache.Model;
using RenneZa.His.Common.HisCache;
using HisCache = RenneZa.His.Common.HisCache;
using Newtonsoft.Json;
using RenneZa.DocView.Common;
using Newtonsoft.Json.Linq;

namespace RenneZa.DocView.Api.Cache.Api
{
    public class CachedDocInfoApi  :DocViewApiBase,ICachedDocInfoApi
    {
        public CachedDocInfoApi(string parentModule, string apiRoot)
            :
            base(parentModule, apiRoot)
        {
        }

        public Task<string> Add(Dictionary<string, object> postData)
        {
            return Task.Run<string>(() =>
            {
                //正文
                var strJson = JsonConvert.SerializeObject(postData);
                // The same JSON fills both the info and content models, so any key in postData
                // that matches either type's properties populates it.
                var info = Newtonsoft.Json.JsonConvert.DeserializeObject<DocInfo>(strJson);
                var con = Newtonsoft.Json.JsonConvert.DeserializeObject<DocContent>(strJson);

                //创建新文档时重置文档ID
                info.DocId = 1;
                con.DocId = 1;

                var cachedInfo = new CachedDocInfo(info);
                var cachedContent = new CachedDocContent(con);

                //缓存文档信息和文档正文
                HisCache.LocalCachedOperator<CachedDocContent>.New().Delete(cachedContent);
                // Deleting first clears an earlier cached entry matching this content before the
                // new one is written; the info record below follows the same order.
                HisCache.LocalCachedOperator<CachedDocContent>.New().Insert(cachedContent);

                HisCache.LocalCachedOperator<CachedDocInfo>.New().Delete(cachedInfo);
                HisCache.LocalCachedOperator<CachedDocInfo>.New().Insert(cachedInfo);
                return info.DocId.ToString();
            });


        }


        /// <summary>
        /// Builds a record carrying only the patient and document ids to identify the cached info
        /// entry; cached content for the document is not removed here.
        /// </summary>
        public Task Delete(long patientId, int docId)
        {
            return Task.Run(() =>
            {
                var info = new CachedDocInfo(new DocInfo() { PatientId = patientId, DocId = docId });
                HisCache.LocalCachedOperator<CachedDocInfo>.New().Delete(info);
            });
        }

        public Task<DocInfo> Get(long patientId, int docId)
        {
            return Task.Run<DocInfo>(() =>
            {
                var info = HisCache.LocalCachedQuery<CachedDocInfo>.New()
                 .Where(nameof(CachedDocInfo.PATIENT_ID), patientId)
                 .Where(nameof(CachedDocInfo.DOC_ID), docId)
                 .QueryOne();
                if (info != null)
                {

                    return info.Parse();
                }
                return null;
            });
        }

        /// <summary>
        /// Returns null when no record is cached or its version is unset; otherwise the stored
        /// version is cast to int.
        /// </summary>
        public async Task<int?> GetVersion(long patientId, int docId)
        {
            var docinfo = await this.Get(patientId, docId);
            if (docinfo != null && docinfo.DocVersion.HasValue)
            {
                return (int)docinfo.DocVersion.Value;
            }
            return default(int?);
        }

        public Task<List<DocInfo>> List(string hospCode, long patientId, string userId = null, string standardId = null)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// 更新文档内容
        /// </summary>
        /// <param name="postData">
        /// <para>DocId:文档ID</para>
        /// <para>ModifyContent:文档新内容(base64)</para>
        /// <para>DocVersion:文档版本</para>
        /// </param>
        public async Task UpdateContent(Dictionary<string, object> postData)
        {
            //正文
            var strJson = JsonConvert.SerializeObject(postData);
            var con = JsonConvert.DeserializeObject<DocContent>(strJson);

            // A document not yet cached counts as new, and its info record is built from the
            // content's patient and document ids.
            var docinfo = await this.Get(con.PatientId, con.DocId);
            var isNew = docinfo == null;
            if (isNew)
            {
                docinfo = new DocInfo() { PatientId = con.PatientId, DocId = con.DocId };
            }
            // The version counts saves: an unset version becomes 1, and a cached version of 3
            // becomes 4.
            docinfo.DocVersion = (docinfo.DocVersion ?? 0) + 1;
            docinfo.LastDate = DateTime.Now;
            docinfo.LastUserId = DocSysParam.UserId;
            docinfo.LastUserName = DocSysParam.UserName;
          docinfo.Status= docinfo.Status == 0 ? 1 : docinfo.Status;//0:未储存，1：已储存
            //将报告结果写入到申请单对象
            JObject jObj = JsonConvert.DeserializeObject<JObject>(Encoding.UTF8.GetString(Convert.FromBase64String(con.DocStructured)));
            //检查结论赋值
            OLApplyStudyInfo boApplyStudy = new OLApplyStudyInfo();
            // The apply-study record uses the document's patient id as its Id, and the current
            // system user is recorded as the reporter.
            boApplyStudy.Id = docinfo.PatientId;
            boApplyStudy.ReportDocID = DocSysParam.UserId.ToString();
            boApplyStudy.ReportDocName = DocSysParam.UserName;
            boApplyStudy.ReportDate = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Each of these fields comes from the decoded DocStructured JSON; a key absent there
            // leaves the field null.
            boApplyStudy.CheckResult = jObj.Value<string>("CheckResult");
            boApplyStudy.ResultRemark = jObj.Value<string>("CheckResultRemark");
			boApplyStudy.HandlingOpinions = jObj.Value<string>("HandlingOpinions");
            boApplyStudy.CheckExt3 = jObj.Value<string>("CheckExt3");
            boApplyStudy.CheckExt4 = jObj.Value<string>("CheckExt4");
            boApplyStudy.CheckExt5 = jObj.Value<string>("CheckExt5");
            boApplyStudy.CheckExt6 = jObj.Value<string>("CheckExt6");

            // A new document gets an insert of its info and a delete-then-insert of its content;
            // an already cached document has both updated in place.
            if (isNew)
            {
                HisCache.LocalCachedOperator<CachedDocInfo>.New().Insert(new CachedDocInfo(docinfo));
                HisCache.LocalCachedOperator<CachedDocContent>.New().Delete(new CachedDocContent(con));
                HisCache.LocalCachedOperator<CachedDocContent>.New().Insert(new CachedDocContent(con));
            }
            else
            {
                HisCache.LocalCachedOperator<CachedDocInfo>.New().Update(new CachedDocInfo(docinfo));
                HisCache.LocalCachedOperator<CachedDocContent>.New().Update(new CachedDocContent(con));
            }
            // The apply-study record is always updated, never inserted, whether or not the
            // document was new.
            HisCache.LocalCachedOperator<CachedOLApplyStudyInfo>.New().Update(new CachedOLApplyStudyInfo(boApplyStudy));
        }
    }
}
