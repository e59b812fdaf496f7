/*
 * Overrides the generated paper API's list call with a direct request to the dict-paper list
 * endpoint.
 */
namespace RenneZa.DocView.Api
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using RenneZa.DocView.Api.Auto;
    using RenneZa.DocView.Models;
    using Renneza.Service.Client;

    public class DictPaperApi : DictPaperAutoApi, IDictPaperApi
    {
        public DictPaperApi(string parentModule, string apiRoot) : base(parentModule, apiRoot) { }


        public async new Task<List<DictPaper>> List()
        {
            var configEntity = await ServiceRequestV2.Get($"{this.ApiRoot}/dict-paper/list")
                .RequestAsync("");
            // The papers are read from the response field named data1.
            var jsonList = configEntity.List<DictPaper>("data1");
            return jsonList;

        }
    }
}
