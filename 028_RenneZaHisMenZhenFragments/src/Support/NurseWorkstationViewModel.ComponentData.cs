using System.Threading.Tasks;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class NurseWorkstationViewModel
    {
        /// <summary>
        /// Asks the API server for data another component serves (route "api/{component}/{method}"),
        /// sending args as the JSON body.
        /// </summary>
        private async Task<ComponentResponse> GetComponentData(string component, string method, object args)
        {
            var resp = await ServiceRequestV2.Post("api/" + component + "/" + method).Json().AddDataValues(args).RequestAsync();
            return new ComponentResponse(resp);
        }
    }

    /// <summary>A component's reply as the API server returned it.</summary>
    public class ComponentResponse
    {
        private readonly ResponseEntityV2 response;

        public ComponentResponse(ResponseEntityV2 response)
        {
            this.response = response;
        }

        public CallingResult ToCallingResult()
        {
            return new CallingResult { success = response.Status, message = response.Message, data = response.Data };
        }
    }

    /// <summary>Outcome of a component call: its data node is read by member name.</summary>
    public class CallingResult
    {
        public bool success;
        public string message;
        public dynamic data;
    }
}
