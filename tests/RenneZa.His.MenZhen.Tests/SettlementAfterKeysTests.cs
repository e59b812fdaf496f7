using System.Collections.Generic;
using System.Dynamic;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using Xunit;

namespace RenneZa.His.MenZhen.Tests
{
    public class SettlementAfterKeysTests
    {
        [Fact]
        public void SettledVisit_GivesTheAfterStepTheVisitTheRecordAndTheServersSettlementId()
        {
            dynamic visit = new ExpandoObject();
            visit.Name = "张三"; visit.IDNo = "110101199001010011"; visit.Sex = "1"; visit.Age = "35"; visit.Telephone = "13800000000"; visit.CardNo = "C9";
            // As the self-pay screen leaves the map: the record it settled and the server's settlement id.
            var param = new Dictionary<string, object>
            {
                [MzSetttlementProper._MZ_SETTLEMENT] = new MzSettlement { Id = "REC", InvoiceNo = "F0001", ShiShouMoney = 12.5m, PersonCode = "P7" },
                [FeeCostViewRow.TABLE_NAME] = "S42",
                [MzSetttlementProper.YB_PATIENT] = new YBPatient { WorkUnit = "某单位" },
            };
            MzSettlementAfterKeys.Fill(param, visit, "自费", "收费员");

            Assert.Equal("S42", param["id"]);
            Assert.Equal("F0001", param["kbill_n"]);
            Assert.Equal("张三|110101199001010011|1|35|13800000000|C9", string.Join("|", param["kcasename"], param["shenfen_no"], param["ksex"], param["nl"], param["mobile_no"], param["creditNo"]));
            Assert.Equal(12.5m, param["real_money"]);
            Assert.Equal("自费|某单位||收费员|P7", string.Join("|", param["brxzname"], param["yb_dwmc"], param["CCKUnitCode"], param["operatorname"], param[KeyConst.KEY_YB_GRBH]));

            // The insured screen's reply carries no id: the record's own is used.
            param.Remove(FeeCostViewRow.TABLE_NAME);
            MzSettlementAfterKeys.Fill(param, visit, "职工医保", "收费员");
            Assert.Equal("REC", param["id"]);
        }
    }
}
