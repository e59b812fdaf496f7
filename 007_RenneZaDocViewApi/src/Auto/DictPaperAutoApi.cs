/*
 * Sends create, update, delete and read requests for DictPaper records to paths under the API
 * root. Insert posts the object as JSON to /dictPaper and Update puts it there. Delete and Get add
 * the id to the path, and Get turns the reply into one DictPaper with One under the name "temp".
 */
using System;
using System.Threading.Tasks;
using Renneza.Service.Client;
using RenneZa.DocView.Models;
 
namespace RenneZa.DocView.Api.Auto
{
    public class DictPaperAutoApi : DocViewApiBase
    {
        public DictPaperAutoApi(string parentModule,string apiRoot):base(parentModule,apiRoot)
        {
        }
        public async Task Insert(DictPaper data)
        {
            await ServiceRequestV2
                .Post(this.ApiRoot + "" + "/dictPaper")
                .Json().AddDataValues(data)
                .RequestAsync();
        }
        public async Task Update(DictPaper data)
        {
            await ServiceRequestV2
                .Put(this.ApiRoot + "" + "/dictPaper")
                .Json().AddDataValues(data)
                .RequestAsync();
        }
        /// <summary>
        /// The id is joined to the path with string concatenation, so any object type works through
        /// its ToString text.
        /// </summary>
        public async Task Delete (object id)
        {
            await ServiceRequestV2
                .Delete(this.ApiRoot+"" + "/dictPaper/"+id)
                .RequestAsync();
        }
        public async Task<DictPaper> Get(object id)
        {
            return (await ServiceRequestV2
                .Get(this.ApiRoot + "" + "/dictPaper/" + id)
                .RequestAsync())
                .One<DictPaper>("temp");
        }
   }
}
