/*
 * Wraps the generated template-content API so that content travels through the file service.
 * Update uploads the content and stores only a file id. Get downloads the content back by that id
 * before caching the record.
 */
namespace RenneZa.DocView.Api
{
    using System.Threading.Tasks;
    using RenneZa.DocView.Api.Auto;
    using RenneZa.DocView.Api.Cache;
    using RenneZa.DocView.Models;
    using Renneza.Service.Client;

    public class DictDocTmplContentApi : DictDocTmplContentAutoApi, IDictDocTmplContentApi
    {
        public DictDocTmplContentApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }


        public async new Task<object> GetPaper(
            object id)
        {
            var configEntity = await ServiceRequestV2.Get($"{this.ApiRoot}/dict-doc-tmpl-content/get-paper/{id}")
                .RequestAsync("");
            var jsonResult = configEntity.One();           
            return jsonResult;
        }


        public async new Task<DictDocTmplContent> Get(
            object id)
        {
            var data =await base.Get(id);
            // Records not flagged as zipped are returned with whatever content the base call gave.
            if (data.IsZip==true)
            {
                var content =   await DocApiCommon.FileApi(this.ParentModule).DownloadDocFile(data.FileId);
                data.Content = content;

            }
            // Caching happens after the download, so the cache holds the full content.
            WdCachedDocViewApiFactory.Instance.CachedDictDocTmplContentApi.SaveContent(data);
            return data;
        }

        
        public async new Task Update(DictDocTmplContent data)
        {
            string fileId=await DocApiCommon.FileApi(this.ParentModule).UploadDocFile(data.Content, "application/zip", "");
            // The record sent to the base update carries the empty placeholder, and the real
            // content lives only in the uploaded file.
            data.Content = DocFileApi.EmptyBase64String;
            data.IsZip = true;
            data.FileId = fileId;

            await base.Update(data);
        }
    }
}
