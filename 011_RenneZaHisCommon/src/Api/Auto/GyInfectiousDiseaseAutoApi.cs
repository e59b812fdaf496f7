using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.Common.Api.Auto
{
    public class GyInfectiousDiseaseAutoApi
    {
        /// <summary>
        /// The id is appended to the path.
        /// </summary>
        public static async Task Delete(object id)
        {
            await ServiceRequestV2.Delete(Text.GyInfectiousDisease_Api + "/" + id).RequestAsync();
        }
    }
}
