/*
 * Extends the generated template-content API so template bodies are kept as separate case files.
 * Update uploads Content, blanks it and records the file id with IsZip set, and Get reverses this
 * by downloading the file when IsZip is true. GetPaper fetches one record from the paper/ sub-path
 * of the content URL.
 */
using System.Threading.Tasks;
using RenneZa.Api.V2.Emr.Api.Auto;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using Renneza.Service.Client;
using Newtonsoft.Json.Linq;
using System;
namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// 模板内容应用
    /// </summary>
    public class DictCaseTmplContentApi : DictCaseTmplContentAutoApi
    {
        public static async Task<object> GetPaper(object id)
        {
            // A null id still calls the paper/ path with nothing appended.
            return (await ServiceRequestV2.Get(Common.Config.Get(AppSetting.API_DICT_CASE_TMPL_CONTENT_URL)+"paper/"+id?.ToString()).RequestAsync()).One();
        }

        public static async new Task<DictCaseTmplContent> Get(object id)
        {
            var data = await DictCaseTmplContentAutoApi.Get(id);
            // Records not marked as zipped are returned with their stored Content unchanged.
            if (data.IsZip == true)
                data.Content = await CaseCommonApi.DownloadCaseFile(data.FileId);
            return data;
        }

        public static async new Task Update(DictCaseTmplContent data)
        {
            string file = null;
            file = await CaseCommonApi.UploadCaseFile(data.Content);
            // data is modified in place, so the caller's object keeps the placeholder Content
            // after saving.
            data.Content = CaseCommonApi.EmptyBase64String;
            data.IsZip = true;
            data.FileId = file;
            await DictCaseTmplContentAutoApi.Update(data);
        }

    }

}
