using System;
using System.Collections.Generic;
using System.Dynamic;
using Newtonsoft.Json.Linq;
using Renneza.Service.Client.Data;
using Xunit;

namespace Renneza.Service.Client.Tests
{
    public class DataConvertTests
    {
        public class Staff { public string UserCode { get; set; } public int UserId { get; set; } }
        public class StaffView { public string UserCode { get; set; } public long UserId { get; set; } public string Extra { get; set; } }

        private static ExpandoObject Row(string key, object value, string text)
        {
            IDictionary<string, object> row = new ExpandoObject();
            row["code"] = key;
            row["name"] = text;
            row["value"] = value;
            return (ExpandoObject)row;
        }

        [Fact]
        public void ObjectConverterRoundsNumbersFloorsTextAndFormatsDates()
        {
            Assert.Equal(4, new ObjectConverter(3.7).ToInt());
            Assert.Equal(3, new ObjectConverter("3.7").ToInt());
            Assert.Equal(-4, new ObjectConverter("-3.7").ToInt());
            Assert.Equal(0m, new ObjectConverter("null").ToDecimal());
            Assert.Throws<FormatException>(() => new ObjectConverter("abc").ToDecimal());
            Assert.Equal("2024-01-02 03:04:05", new ObjectConverter(new DateTime(2024, 1, 2, 3, 4, 5)).ToString());
            Assert.Equal(12L, new ObjectConverter("12").ToObject("long"));
            Assert.Equal(typeof(string), ObjectConverter.GetType("long"));
        }

        [Fact]
        public void DbColumnsBecomePascalCasePropertiesThatLaterKeysOverride()
        {
            var data = new Dictionary<string, object> { { "user_code", "a" }, { "USER_ID", 5 }, { "_", 1 }, { "x", 2 } };
            Assert.Equal(new[] { "UserCode", "UserId", "X" }, DbDataConvert.ParseCamelCase(data).Keys);
            Assert.Equal(5, DbDataConvert.ParseCamelCase<Staff>(data).UserId);
            Assert.Null(DbDataConvert.ParseCamelCase<Staff>(null));
            var list = DbDataConvert.ParseCameCaseList<Staff>(new List<Dictionary<string, object>> { data, new Dictionary<string, object> { { "user_code", "b" }, { "USER_CODE", "c" } } });
            Assert.Equal("c", list[1].UserCode);
        }

        [Fact]
        public void XmlHasRowsPerRecordAndAnEmptyElementForMissingKeys()
        {
            var rows = new List<Dictionary<string, object>> { new Dictionary<string, object> { { "Id", 1 }, { "At", new DateTime(2024, 5, 6, 7, 8, 9) } } };
            Assert.Equal("<WdData><Row><Id>1</Id><At>2024-05-06 07:08:09</At></Row></WdData>", DataToXmlUtils.DictionaryToXml(rows));
            IDictionary<string, object> one = new Dictionary<string, object> { { "A", null }, { "B", "b" } };
            Assert.Equal("<P><B>b</B><A></A><C></C></P>", DataToXmlUtils.DictionaryToXml(one, new List<string> { "B", "A", "C" }, "P", false));
        }

        [Fact]
        public void ListBuildAddsStandardKeysAndALeadingEntryAndFindsByKey()
        {
            var built = DynamicListUtil.BuildWithFirst(new List<ExpandoObject> { Row("01", 1, "内科"), Row("02", 2, "外科") }, "code", "name");
            var first = (IDictionary<string, object>)built[0];
            Assert.Equal(3, built.Count);
            Assert.Equal("", first["WdKey"]);
            Assert.Equal("全部", first["WdText"]);
            Assert.Equal("外科", ((IDictionary<string, object>)DynamicListUtil.FindBuildItemByKey(built, "02"))["WdText"]);
            Assert.Null(DynamicListUtil.FindBuildItemByKey(built, "09"));
            Assert.Empty(DynamicListUtil.Build(null, "code", "name", null));
        }

        [Fact]
        public void ServiceSqlKeepsPlaceholdersAndParamsAligned()
        {
            var sql = ServiceSql.New().Add("select * from t where 1=1").Add(false, "and a = ?", 1).Add(true, "and b = ?", 2);
            Assert.Equal(" select * from t where 1=1 and b = ? ", sql.GetSql());
            Assert.Equal(new object[] { 2 }, sql.Params);
        }

        [Fact]
        public void TransExpCopiesOnlyMatchingProperties()
        {
            var view = TransExp<Staff, StaffView>.Trans(new Staff { UserCode = "a", UserId = 3 });
            Assert.Equal("a", view.UserCode);
            Assert.Equal(0L, view.UserId);
            Assert.Null(view.Extra);
        }

        public class Keyed { public string Code { get; set; } public List<string> Store { get; protected set; } = new List<string>(); }

        [Fact]
        public void TransExpLeavesPropertiesWithoutPublicSetterToTheNewObject()
        {
            var source = new Keyed { Code = "a" };
            var copy = TransExp<Keyed, Keyed>.Trans(source);
            Assert.Equal("a", copy.Code);
            Assert.NotSame(source.Store, copy.Store);
        }

        [Fact]
        public void DataUtilAndKvListReadDynamicRows()
        {
            var rows = new List<ExpandoObject> { Row("01", 1, "内科") };
            Assert.True(DataUtil.IsNull("  "));
            Assert.Equal("科室 01_`内科`  ", DataUtil.ListToString(rows, "科室", "code", "name"));
            Assert.Equal("科室NIL", DataUtil.ListToString(new List<ExpandoObject>(), "科室", "code", "name"));
            Assert.Equal("", DataUtil.DynamicValueByKey(rows[0], "none"));
            var kv = KVObject<object>.BuildKVList(new List<Dictionary<string, int>> { new Dictionary<string, int> { { "k", 1 }, { "v", 2 } } }, "k", "v");
            Assert.Equal(2, kv[0].Value);
        }

        [Fact]
        public void ReplyFormatsMapToStatusCodeAndResult()
        {
            var t2 = new ResponseEntityV2(JToken.Parse("{\"code\":\"0\",\"success\":false,\"message\":\"m\"}"), 2);
            Assert.False(t2.Status);
            Assert.Equal(200, t2.Code);
            var t3 = new ResponseEntityV2(JToken.Parse("{\"returnCode\":\"0\",\"data\":{\"n\":4}}"), 3);
            Assert.Equal(4, t3.One<int>("n"));
            var t4 = new ResponseEntityV2(JToken.Parse("{\"code\":\"SUCCESS\",\"desc\":\"d\"}"), 4);
            Assert.Equal(400, t4.Code);
            var t5 = new ResponseEntityV2(JToken.Parse("{\"success\":false,\"errorInfo\":{\"errOriginalMsg\":\"坏\"}}"), 5);
            Assert.Equal("坏", t5.Message);
            Assert.True(new ResponseEntityV2(JToken.Parse("{\"success\":true}"), 5).Status);
            var t6 = new ResponseEntityV2(JToken.Parse("{\"code\":\"fail\",\"reason\":\"r\"}"), 6);
            Assert.Equal(0, t6.Code);
            Assert.Equal("{\"a\":1}", new ResponseEntityV2(JToken.Parse("{\"a\":1}"), 7).Data);
            Assert.True(new ResponseEntityV2(JToken.Parse("{\"status\":\"Success\"}"), 8).Status);
            var paged = new ResponseEntityV2(JToken.Parse("{\"code\":200,\"result\":{\"totalRecord\":9,\"data\":[{\"a\":1}]}}"), 1);
            Assert.Equal(9, paged.TotalRecord());
            Assert.Single(paged.Dynamics());
        }
    }
}
