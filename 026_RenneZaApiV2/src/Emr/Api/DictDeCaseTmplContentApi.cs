/*
 * Reads and writes template content records whose text may live in a separate case file. Get loads
 * the record and, when it is flagged as zipped, swaps in the downloaded file text. Update does the
 * reverse. It uploads the text, then stores a placeholder, isZip = 1 and the file id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Emr.Models;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Emr.Models.Db;
using RenneZa.Api.V2.Emr.Api.Auto;

namespace RenneZa.Api.V2.Emr.Api
{
    public class DictDeCaseTmplContentApi : Auto.DictDeCaseTmplContentAutoApi
    {
        /// <summary>
        /// 获取单个
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static async Task<DictDeCaseTmplContent> Get(object id)
        {
            var d = await DictDeCaseTmplContentAutoApi.Get(id);
            // Only an IsZip of true triggers the download. Otherwise Content is returned as
            // stored.
            if (d.IsZip == true)
            {
                d.Content = await CaseCommonApi.DownloadCaseFile(d.FileId);
            }
            return d;
        }

        public static async Task Update(Dictionary<string, object> data)
        {
            // data must hold a string under "content", or the indexer or cast throws before any
            // request is sent.
            var fileId = await CaseCommonApi.UploadCaseFile((string)data["content"],CaseFileTypes.DictDeCaseTmplContentTxt);
            data["content"] = CaseCommonApi.EmptyBase64String;
            data["isZip"] = 1;
            data["fileId"] = fileId;

            var r = await ServiceRequestV2.Put("/emr/dictDeCaseTmplContentSerivce")
                    .Json()
                    .AddDataValues(data, true, false)
                    .RequestAsync("");
        }
    }
}
