using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen
{
    /// <summary>Names a payment template: the module it belongs to and its kind.</summary>
    public class TagAssign
    {
        public TagAssign(int moduleId, string kind)
        {
            ModuleId = moduleId;
            Kind = kind;
        }

        public int ModuleId { get; }
        public string Kind { get; }
    }

    /// <summary>Marks the payment templates.</summary>
    public class TagPay
    {
    }

    /// <summary>Gives the template registered under a tag.</summary>
    public static class MapManage
    {
        public static object GetMapStatic<TTag>(TagAssign tag)
        {
            return new PmsTemplate(typeof(TTag).Name, tag);
        }
    }

    /// <summary>Carries the screen the template works on.</summary>
    public class BindingHelper
    {
    }

    /// <summary>
    /// A payment template: the API server runs it on the parameters ("api/PmsTemplate/Exec") and
    /// answers with its result (e.g. a "returninfo" node).
    /// </summary>
    public class PmsTemplate
    {
        public const string EXEC_API = "api/PmsTemplate/Exec";

        private readonly string kind;
        private readonly TagAssign tag;

        public PmsTemplate(string kind, TagAssign tag)
        {
            this.kind = kind;
            this.tag = tag;
        }

        public async Task<object> Exec(BindingHelper binding, IDictionary<string, object> param)
        {
            var resp = await ServiceRequestV2.Post(EXEC_API).Json()
                .Add("tag", kind)
                .Add("moduleId", tag.ModuleId)
                .Add("kind", tag.Kind)
                .Add("param", param)
                .RequestAsync("", false);
            return resp.Data as JObject;
        }
    }
}

namespace RenneZa.His.Common.Mvvm
{
    /// <summary>Named parameters handed to a template.</summary>
    public class Param : Dictionary<string, object>
    {
    }
}
