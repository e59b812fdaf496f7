using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Emr.Main.Fragments.QualityControl;
using Xunit;

namespace RenneZa.Emr.Main.Tests
{
    /// <summary>Quality control: a rule's lock warning stopping an edit, and the doctor's warning list.</summary>
    public class QualityControlTests
    {
        [Fact]
        public async Task ALockedRecordRaisesTheWarningAndIsNotOpenedForEditing()
        {
            string reply = "[{\"Id\":5,\"IsLock\":1}]", body = null;
            using (new EmrServer((method, path, query, b) => { body = b; return EmrServer.Ok(reply); }))
            {
                // The record pages call this before a record opens for editing and show the message.
                var ex = await Assert.ThrowsAsync<Exception>(() => PatientCaseQcRecApi.CheckDocIsLocked("H1", 42, 7));
                Assert.Equal("病例归档已被锁定，无法修改文书", ex.Message);
                var sent = JObject.Parse(body);
                Assert.Equal(new object[] { 42L, 7L, "locked" }, new object[] { (long)sent["patientId"], (long)sent["docId"], (string)sent["status"] });

                reply = "[]";
                await PatientCaseQcRecApi.CheckDocIsLocked("H1", 42, 8);
            }
        }

        [Fact]
        public async Task TheDoctorsWarningsShowLockedAppliedAndUnlockedWithTheOverdueDays()
        {
            // Picking a row (the Doc setter binds dynamically over the WPF base) can't run under Mono, so the
            // apply-for-unlock command has no test here.
            using (new EmrServer((method, path, query, b) => EmrServer.Ok(
                "[{\"Id\":1,\"DocumentPreaudit\":-3,\"IsLock\":1,\"IsApply\":0,\"UnlockTime\":null,\"ApplyTime\":null}," +
                "{\"Id\":2,\"DocumentPreaudit\":2,\"IsLock\":1,\"IsApply\":1,\"UnlockTime\":null,\"ApplyTime\":\"2024-05-01\"}," +
                "{\"Id\":3,\"DocumentPreaudit\":1,\"IsLock\":1,\"IsApply\":1,\"UnlockTime\":\"2024-05-02\",\"ApplyTime\":\"2024-05-01\"}]")))
            {
                var vm = new BingLiWarnQueryFgmV2VM();
                vm.Init();
                for (int i = 0; i < 100 && !(vm.DocList?.Last() is IDictionary<string, object> last && last.ContainsKey("ApplyState")); i++) await Task.Delay(50);

                List<dynamic> rows = vm.DocList.Cast<dynamic>().ToList();
                Assert.Equal(new[] { "-1", "2", "1" }, rows.Select(r => (string)r.Status));
                Assert.Equal(3L, (long)rows[0].OverdueValue);
                Assert.Equal("-", (string)rows[0].RemainValue);
                Assert.Equal(new[] { "未申请", "已申请", "已申请" }, rows.Select(r => (string)r.ApplyState));
            }
        }
    }
}
