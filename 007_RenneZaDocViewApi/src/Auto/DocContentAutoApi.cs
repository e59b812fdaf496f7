/*
 * Sends create, update, delete and read requests for DocContent records, each keyed by a patient
 * id and a document id. Insert posts the object as JSON to /docContent and Update puts it there.
 * Delete and Get send both ids as the named arguments patientId and docId instead of path
 * segments. Get turns the reply into one DocContent with One under the name "temp".
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;
 
namespace RenneZa.DocView.Api.Auto
{
    public class DocContentAutoApi : DocViewApiBase
    {
        public DocContentAutoApi(string parentModule,string apiRoot):base(parentModule,apiRoot)
        {
        }
        public async Task Insert(DocContent data)
        {
            await ServiceRequestV2
                .Post(this.ApiRoot + "" + "/docContent")
                .Json().AddDataValues(data)
                .RequestAsync();
        }
        public async Task Update(DocContent data)
        {
            await ServiceRequestV2
                .Put(this.ApiRoot + "" + "/docContent")
                .Json().AddDataValues(data)
                .RequestAsync();
        }
        public async Task Delete (long patientId, int docId)
        {
            await ServiceRequestV2
                .Delete(this.ApiRoot+"" + "/docContent")
                .Arg("patientId",patientId.ToString()).Arg("docId",docId.ToString())
                .RequestAsync();
        }
        /// <summary>
        /// The Get path ends in a slash and the Delete path does not, so the two calls build
        /// slightly different URLs.
        /// </summary>
        public async Task<DocContent> Get(long patientId, int docId)
        {
            return (await ServiceRequestV2
                .Get(this.ApiRoot + "" + "/docContent/")
                .Arg("patientId",patientId.ToString()).Arg("docId",docId.ToString())
                .RequestAsync())
                .One<DocContent>("temp");
        }
   }
}
