using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.Models.View;
using Xunit;

namespace RenneZa.His.Models.Tests
{
    public class ModelTests
    {
        [Fact]
        public void Record_reads_and_writes_server_json_with_java_dates_and_flags()
        {
            long millis = 1700000000000;
            var json = "{\"id\":5,\"pid\":1,\"name\":\"t\",\"isDir\":1,\"recDate\":" + millis + ",\"hospitalCode\":\"H1\",\"orderNo\":3}";

            var rec = JsonConvert.DeserializeObject<MzCaseTemplate>(json);

            Assert.Equal(5, rec.Id);
            Assert.True(rec.IsDir);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(millis).LocalDateTime, rec.RecDate);
            Assert.Equal("H1", rec.HospitalCode);
            var back = JObject.Parse(JsonConvert.SerializeObject(rec));
            Assert.Equal(1, (int)back["IsDir"]);
            Assert.Equal(millis, (long)back["RecDate"]);
            Assert.Equal(3, (long)back["OrderNo"]);
        }

        [Fact]
        public void Each_property_reads_back_what_was_set_under_its_own_key()
        {
            var auth = new GyHospAuthorization { Id = "1", HospName = "n", HospCode = "c" };
            var apply = new YjApplyRec { ApplyId = 7, PrintOperator = "p", OperatorId = 9, SickName = "s" };
            var settle = new YbQingSuanRecord { HospitalCode = "h", ClrNumber = "c", TotalCost = 1.5m };
            var cure = new MzCureRegisterRec { SerialNo = "a", FlowNo = "b" };
            var stock = JsonConvert.DeserializeObject<WzInStockRec>("{\"status\":\"1\"}");

            Assert.Equal(new[] { "1", "n", "c" }, new[] { auth.Id, auth.HospName, auth.HospCode });
            Assert.Equal(7, apply.ApplyId);
            Assert.Equal("p", apply.PrintOperator);
            Assert.Equal(9, apply.OperatorId);
            Assert.Equal("h", settle.HospitalCode);
            Assert.Equal(1.5m, settle.TotalCost);
            Assert.Equal("a", cure.SerialNo);
            Assert.Equal("b", cure.FlowNo);
            Assert.Equal("1", stock.Status);
            Assert.True(stock.KeyValues.ContainsKey("audit_date"));
        }

        [Fact]
        public void Validate_fills_blank_int_type_strings_with_zero_only()
        {
            var type = new BaseHospitalType { ParentId = "", Rank = " ", Layer = "2", Descr = "" };

            Assert.True(type.Validate());

            Assert.Equal("0", type.ParentId);
            Assert.Equal("0", type.Rank);
            Assert.Equal("2", type.Layer);
            Assert.Equal("", type.Descr);
        }

        [Fact]
        public void Returned_count_is_held_to_the_row_maximum_and_copied_to_the_row()
        {
            var row = new ZyYaoFangPrescriptionDetail { MaxBackCoun = 5 };
            var line = new TuiYaoModel(row);

            line.DrugBackCount = 8;
            Assert.Equal(5, line.DrugBackCount);
            line.DrugBackCount = 0;
            Assert.Equal(1, row.BackCount);
            line.DrugBackCount = 3;
            Assert.Equal(3, row.BackCount);
        }

        [Fact]
        public void Listed_columns_are_locked_and_the_others_reopened()
        {
            var yz = new PatientYiZhuRec();
            yz.SetDisenableColumn();

            yz.SetDisenableColumn("total,gypl");

            Assert.False(yz.IsTotailCountEdit);
            Assert.False(yz.IsPinLvEdit);
            Assert.True(yz.IsTuJinEdit);
            Assert.True(yz.IsOnceCountEdit);
            Assert.False(yz.IsPiShiEdit);
        }

        [Fact]
        public void A_trailing_comma_in_the_column_list_locks_no_other_column()
        {
            var yz = new PatientYiZhuRec();
            yz.SetDisenableColumn("total,");

            Assert.False(yz.IsTotailCountEdit);
            Assert.True(yz.IsTuJinEdit);
            Assert.True(yz.IsPinLvEdit);
        }

        [Fact]
        public void A_new_register_record_is_not_out_of_hospital()
        {
            var info = new ZhuYuanRegisterInfo();

            Assert.Equal(0, info.IsSettlement);
            Assert.False(info.IsOutHospital);
        }

        [Fact]
        public void A_text_dispensing_operator_leaves_the_id_null_and_serializes()
        {
            var detail = new MzSettlementDetail { FaDrugPerson = "Y001" };

            Assert.Null(detail.FaDrugPersonId);
            Assert.Equal("Y001", (string)JObject.Parse(JsonConvert.SerializeObject(detail))["FaDrugPerson"]);
        }

        [Fact]
        public void A_settlement_detail_keeps_its_insurance_name_apart_from_the_insurance_code()
        {
            var detail = new MzSettlementDetail { YbCode = "C01", YbName = "drug" };

            Assert.Equal(("C01", "drug"), (detail.YbCode, detail.YbName));
        }

        [Fact]
        public void Trace_row_conversion_copies_its_fields_and_reads_null_for_a_missing_one()
        {
            var row = new YfTracingCode { TracingCode = "T1", ItemName = "drug" };

            dynamic conv = row.GetConversion();
            var basic = (System.Collections.Generic.IDictionary<string, object>)row.GetConversion2();
            basic["FYDW"] = "box";

            Assert.Equal("T1", (string)conv.tracingCode);
            Assert.Null(conv.Rel);
            Assert.Equal("drug", basic["ItemName"]);
            Assert.False(row.KeyValues.ContainsKey("FYDW"));
        }
    }
}
