using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;
using System.Threading.Tasks;
using RenneZa.His.Models.Model;
using RenneZa.ThirdParty.Interface.SmartAudit;
using RenneZa.ThirdParty.Interface.SmartAudit.Interface;
using Xunit;

namespace RenneZa.ThirdParty.Interface.Tests
{
    public class SmartAuditTests
    {
        private class KeptPlug : SmartAuditBase
        {
            public object Registered;
            public override void Init() { }
            public override Task<bool> RegisterPrescription(object patientInfo, List<object> drugs) { Registered = patientInfo; return Task.FromResult(true); }
            public string Level(string code) => GetHilistLv(code);
        }

        [Fact]
        public void TheSanJiALevelCodeGivesItsOwnLevel()
        {
            Assert.Equal("Ⅲ", new KeptPlug().Level("31"));
        }

        [Fact]
        public async Task OutpatientChargeOfAPatientWithoutMedicalTypeIsRegisteredAsOutpatient()
        {
            var plug = new KeptPlug();
            var service = (SmartAuditService)Activator.CreateInstance(typeof(SmartAuditService), true);
            typeof(SmartAuditService).GetField("Interface", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, plug);
            IDictionary<string, object> patient = new ExpandoObject();
            patient["name"] = "张三";

            Assert.True(await service.MzShouFeiRegister(patient, new List<MzYzCostRecViewModel>()));
            Assert.Equal("11", ((IDictionary<string, object>)plug.Registered)["medical_type_code"]);
        }
    }
}
