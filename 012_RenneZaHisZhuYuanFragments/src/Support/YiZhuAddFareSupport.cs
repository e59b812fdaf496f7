using System;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// Marks a handler that follows a property's change (the fee entry's ItemTypeChanged follows FareInfoRow); the
    /// page's command (CommandItemTypeChanged) runs it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class NotifyPropertyChangedAttribute : Attribute
    {
        public NotifyPropertyChangedAttribute(string propertyName, int delay)
        {
            PropertyName = propertyName;
            Delay = delay;
        }

        public string PropertyName { get; }

        public int Delay { get; }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class YiZhuAddFareViewModel
    {
        /// <summary>
        /// The fee-code filter's captured values: the code looked for and the page whose pharmacy list it reads.
        /// </summary>
        private sealed partial class FareCodeFilter
        {
            internal string fareCode;

            internal YiZhuAddFareViewModel owner;
        }
    }
}

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    /// <summary>
    /// The fee entry's service calls, made through the program's request class (ServiceRequestV2): a refused answer comes
    /// back as an answer (Status false, the server's Message) for the caller to show.
    /// </summary>
    internal static class HttpApi
    {
        public static readonly HttpApiService Service = new HttpApiService();

        /// <summary>
        /// The answer read back from its text; a refused answer shows the server's message and gives null.
        /// </summary>
        public static Renneza.Service.Client.ResponseEntityV2 CheckResponse(string response)
        {
            var entity = string.IsNullOrEmpty(response) ? null : new Renneza.Service.Client.ResponseEntityV2(Newtonsoft.Json.Linq.JObject.Parse(response), 1);
            if (entity != null && !entity.Status)
            {
                RenneZa.His.Common.WdWinUtils.Alert(entity.Message);
                return null;
            }
            return entity;
        }
    }

    internal class HttpApiService
    {
        public async System.Threading.Tasks.Task<Renneza.Service.Client.ResponseEntityV2> PostAsync(string api, object data)
        {
            try
            {
                return await Renneza.Service.Client.ServiceRequestV2.Post(api).Json().AddDataValues(data).RequestAsync();
            }
            catch (RenneZa.Common.Network.ServerException ex)
            {
                return Refused(ex);
            }
        }

        /// <summary>
        /// A refused answer (the request class throws it as a ServerException) as an answer with its message.
        /// </summary>
        internal static Renneza.Service.Client.ResponseEntityV2 Refused(RenneZa.Common.Network.ServerException ex)
        {
            return new Renneza.Service.Client.ResponseEntityV2(new Newtonsoft.Json.Linq.JObject { ["code"] = 500, ["message"] = ex.Message }, 1);
        }

        /// <summary>
        /// A GET with the object's values as the query, the answer as text (a refusal as an answer with its message).
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetStringAsync(string api, object args)
        {
            var request = Renneza.Service.Client.ServiceRequestV2.Get(api);
            foreach (var property in Newtonsoft.Json.Linq.JObject.FromObject(args).Properties())
            {
                request.Arg(property.Name, property.Value);
            }
            Renneza.Service.Client.ResponseEntityV2 entity;
            try
            {
                entity = await request.RequestAsync();
            }
            catch (RenneZa.Common.Network.ServerException ex)
            {
                entity = Refused(ex);
            }
            // The answer's text in the server's own form (code, message, result), as CheckResponse reads it back.
            return new Newtonsoft.Json.Linq.JObject
            {
                ["code"] = entity.Code,
                ["message"] = entity.Message,
                ["result"] = entity.Data == null ? null : Newtonsoft.Json.Linq.JToken.FromObject(entity.Data),
            }.ToString();
        }
    }

    internal static class ConfigHelper
    {
        /// <summary>
        /// The running program's version (the entry assembly's), empty when none.
        /// </summary>
        public static string GetSysVersion()
        {
            return System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
        }
    }

    internal static class WdMessengerNames
    {
        /// <summary>
        /// The message the fee page shows when the fees are saved (chosen text).
        /// </summary>
        public const string FareAddLoad = "费用保存成功";
    }
}
