using System.Dynamic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.SmartAudit
{
    public partial class SmartAuditService
    {
        private static readonly JsonSerializerSettings SnakeCase = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
        };

        /// <summary>
        /// A record as the audit plug-ins take it: a dynamic map of its fields under snake_case names
        /// (ItemCode as item_code), to which the service adds fields such as is_lis_exec and order_id.
        /// </summary>
        private static T doMap<T>(object record) where T : class
        {
            return JsonConvert.DeserializeObject<ExpandoObject>(JsonConvert.SerializeObject(record, SnakeCase)) as T;
        }

        /// <summary>The variables IsMatchingItem compares an item with.</summary>
        private sealed partial class cf
        {
            internal dynamic yzCost;
            internal dynamic apy;
        }
    }

    /// <summary>业务常量: the order states the audit compares with.</summary>
    public static class YwConstant
    {
        /// <summary>医嘱状态 03 发药确认: orders at this state or later count as executed.</summary>
        public const int SYZT_03_FYQR = 3;
    }
}

namespace RenneZa.ThirdParty.Interface.SmartAudit.Dao
{
    public partial class SmartAuditDao
    {
        /// <summary>
        /// The inpatient's audit data (grxx: insurance person, zdxx: diagnoses, fyxx: fees), read
        /// by name from the reply as SmartAuditCaseAsync does.
        /// </summary>
        public static Task<AuditData> QueryAuditDataAsync(string patientId, object hisPatient)
        {
            return Task.Run(() => new AuditData(ServiceRequestV2.Get("ZySmartAuditCaseInfo")
                .Arg("patientId", patientId)
                .Arg("hisPatient", hisPatient?.ToString())
                .Arg("hosCode", RenneZa.His.Common.His.his.HospitalCode)
                .Request().ResponseEntity));
        }

        public class AuditData
        {
            private readonly ResponseEntityV2 entity;

            public AuditData(ResponseEntityV2 entity)
            {
                this.entity = entity;
            }

            public T GetValue<T>(string name) => entity == null ? default(T) : entity.One<T>(name, true);

            public System.Collections.Generic.List<T> GetList<T>(string name) => entity == null ? null : entity.List<T>(name, true);
        }
    }
}
