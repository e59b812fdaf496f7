using RenneZa.DocView.Api.Auto;
using System;
using System.Collections.Generic;
using Renneza.Service.Client;
using RenneZa.DocView.Api.Cache;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace RenneZa.DocView.Api
{
    public class DocContentApi : DocContentAutoApi, IDocContentApi
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DocContentApi(string parentModule, string apiRoot)
            : base(parentModule, apiRoot)
        {

        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public async Task<object> FindDocContentByDocId(long patientId, int docId, bool fromTmpl = false,long? templateId =null)
        {
			// When fromTmpl is false it is sent as an empty string, not "false".
			ResponseEntityV2 asyncReturn这是强制转换方法21050315功能= await ServiceRequestV2.Get(ApiRoot + "/p_对应任务xml").Arg("patientId", patientId.ToString()).Arg("docId", docId.ToString()).Arg("fromTmpl", fromTmpl ? "true" : "").RequestAsync("", true,1);
			dynamic asyncResult = asyncReturn这是强制转换方法21050315功能.One();
			if (fromTmpl) {
				// A zipped body (isZip set) is replaced by its uploaded file, fetched through fileId.
				string fileId = ZippedFileId(asyncResult);
				if (fileId != null)
				{
					string content = await DocApiCommon.FileApi(ParentModule).DownloadDocFile(fileId);
					asyncResult.content = content;
				}
				// This runs whether or not a download happened. A null templateId is cached under
				// 0.
				WdCachedDocViewApiFactory.Instance.CachedDictDocTmplContentApi.UpdateContent(
templateId.GetValueOrDefault(), asyncResult);
			} else {
				string fileId = ZippedFileId(asyncResult);
				if (fileId != null)
				{
					string content = await DocApiCommon.FileApi(ParentModule).DownloadDocFile(fileId);
					asyncResult.content = content;
				}
			}
			return asyncResult;
        }

		// The save (DocInfoApi) keeps only an empty marker in content, with isZip 1 and the uploaded
		// file's fileId; as DocHistoryApi.GetContent does, a zipped reply is read from that file.
		private static string ZippedFileId(IDictionary<string, object> reply)
		{
			return reply != null && reply.TryGetValue(Literal.IsZip, out object isZip) && ("1".Equals(isZip + "") || true.Equals(isZip))
				&& reply.TryGetValue(Literal.FileId, out object fileId) ? fileId as string : null;
		}

    }
}
