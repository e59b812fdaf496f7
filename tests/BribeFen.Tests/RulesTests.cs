using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.TDataWork.Model;
using BribeFen.TMapping;
using BribeFen.TSqlBuilder;
using BribeFen.TValidate;
using Newtonsoft.Json;
using Xunit;

namespace BribeFen.Tests
{
    public class RulesTests
    {
        private const string RulesJson = @"{
  ""rules"": [{ ""rule_id"": ""adult"", ""field_type"": ""number"", ""rule"": "">="", ""value"": 18, ""tip"": ""{field_data} row {row_number}"" }],
  ""fields"": [
    { ""field_name"": ""Age"", ""field_path"": ""age"", ""field_type"": ""decimal"", ""rules"": [{ ""rule_id"": ""adult"" }] },
    { ""field_name"": ""Name"", ""field_path"": ""name"", ""field_type"": ""string"", ""rules"": [
      { ""field_type"": ""string"", ""rule"": ""len"", ""min"": 2, ""max"": 4, ""tip"": ""length"" },
      { ""rule_type"": ""if"",
        ""Arg1"": { ""field_type"": ""string"", ""rule"": ""=="", ""value"": ""Bob"" },
        ""Arg2"": { ""value"": true },
        ""Arg3"": { ""field_type"": ""string"", ""rule"": ""regex"", ""value"": ""^A"", ""tip"": ""starts with A"" } }] },
    { ""field_name"": ""Stay"", ""field_path"": ""begin"", ""rules"": [
      { ""field_type"": ""number"", ""rule"": ""<="", ""value"": 30, ""tip"": ""too long"",
        ""func"": { ""function"": ""days"", ""arg1"": ""#field:begin"", ""arg2"": ""#field:end"" } }] }
  ]
}";

        private static Dictionary<string, object> Row(decimal age, string name, int stayDays) => new Dictionary<string, object>
        {
            ["age"] = age, ["name"] = name,
            ["begin"] = new DateTime(2024, 1, 1), ["end"] = new DateTime(2024, 1, 1).AddDays(stayDays),
        };

        [Fact]
        public void ValidationReportsEachFailedRuleWithItsTip()
        {
            var validation = TRuleManager.Load(RulesJson);
            var rows = new List<Dictionary<string, object>> { Row(20, "Anna", 9), Row(10, "Bob", 60), Row(30, "Zed", 3) };

            var results = validation.Validate(rows);

            Assert.Equal(12, results.Count);
            Assert.Equal(new[] { "Age row 2", "too long", "starts with A" }, results.Where(r => !r.IsPass).Select(r => r.Tip));
            Assert.Equal(60m, results.Single(r => r.Tip == "too long").FieldData);
            Assert.Throws<Exception>(() => TRuleManager.Load(@"{ ""rules"": [{ ""field_type"": ""xml"", ""rule"": ""a"" }], ""fields"": [] }"));
        }

        [Fact]
        public void MappingMovesRowColumnsToBaseFieldsAndUploadNames()
        {
            var table = JsonConvert.DeserializeObject<TMappingBaseTable>(@"{ ""table_code"": ""pat"", ""mapping_list"": [
                { ""base_code"": ""ID"", ""code"": ""pat_id"", ""upload_field"": true, ""upload_field_code"": ""patientId"" },
                { ""base_code"": ""NAME"", ""code"": ""pat_name"", ""upload_field"": true },
                { ""base_code"": ""F0"", ""code"": ""memo"" },
                { ""base_code"": ""F1"" } ] }");
            var row = new Dictionary<string, object> { ["pat_id"] = "7", ["pat_name"] = "Li", ["memo"] = "m", ["extra"] = 1L };

            var model = TMappingModel.FromDbData(table, row);

            Assert.Equal(("7", "Li", "m"), (model.Id, model.Name, model.F0));
            Assert.Equal(new Dictionary<string, object> { ["pat_id"] = "7", ["pat_name"] = "Li", ["memo"] = "m" }, model.ToDbData(table));
            Assert.Equal(new Dictionary<string, object> { ["patientId"] = "7", ["pat_name"] = "Li", ["memo"] = "m", ["extra"] = 1L },
                model.ToUploadData(table));
            Assert.Equal(2, model.ToUploadData(table, false).Count);
        }

        [Fact]
        public void SqlBuilderJoinsTablesAndTakesValuesAsParameters()
        {
            var databases = new List<TDatabase> { new TDatabase { Name = "his", Tables =
            {
                new TTable { Database = "his", Name = "pat" }, new TTable { Database = "his", Name = "visit" },
            } } };
            var project = JsonConvert.DeserializeObject<TSqlBuilderProject>(@"{
              ""code"": ""q1"", ""left_table"": ""his.pat"", ""inner_tables"": [""his.visit""],
              ""table_er_list"": [{ ""left_table"": ""his.pat"", ""right_table"": ""his.visit"",
                                   ""er_columns"": [{ ""left_column"": ""id"", ""right_column"": ""pat_id"" }] }],
              ""query_conditions"": [{ ""left"": ""his.visit"", ""left-column"": ""visit_date"", ""op"": ""between"",
                ""params"": [{ ""code"": ""begin"", ""param_set_type"": ""env"" }, { ""code"": ""end"", ""param_set_type"": ""env"" }] }] }");
            project.ReloadData(databases);
            project.DataFieldList = new List<TDbDataFieldBinding>
            {
                new TDbDataFieldBinding { Code = "pid", TableColumnBindings = new List<TTableColumnBinding> { new TTableColumnBinding { Database = "his", TableName = "pat", TableColumn = "id" } } },
                new TDbDataFieldBinding { Code = "note", DefaultValue = "O'Neil", TableColumnBindings = new List<TTableColumnBinding>() },
            };
            var ps = project.FindAllQueryParams();

            var sql = project.BuildSql(new TDbDataFieldSqlBuilderContext());

            Assert.Equal(new[] { "begin", "end" }, ps.Select(p => p.Code));
            Assert.Equal("SELECT\na.id pid,\n    'O''Neil' note\nFROM his.pat a\n    INNER JOIN his.visit b\n       ON a.id =  b.pat_id  \n"
                         + $"WHERE   b.visit_date between {ps[0].BuildParamName()} and {ps[1].BuildParamName()}\n", sql);
            project.QueryConditions[0].Op = "; drop";
            Assert.Throws<InvalidOperationException>(() => project.BuildSql(new TDbDataFieldSqlBuilderContext()));
        }

        [Fact]
        public void AProjectWhoseMainTableIsGoneReloadsNoNullTableAndBuildsNoSql()
        {
            var project = JsonConvert.DeserializeObject<TSqlBuilderProject>(@"{ ""code"": ""q1"", ""left_table"": ""his.gone"", ""inner_tables"": [""his.pat""] }");
            project.ReloadData(new List<TDatabase> { new TDatabase { Name = "his", Tables = { new TTable { Database = "his", Name = "pat" } } } });
            project.DataFieldList = new List<TDbDataFieldBinding> { new TDbDataFieldBinding { Code = "note", TableColumnBindings = new List<TTableColumnBinding>() } };

            Assert.DoesNotContain(null, project.Tables);
            Assert.Equal("", project.BuildSql(new TDbDataFieldSqlBuilderContext()));
        }

        [Fact]
        public void QueryConditionsKeepTheirConnectivesOperatorsAndCastsApart()
        {
            var maps = new Dictionary<string, string> { ["his.pat"] = "a", ["his.visit"] = "b" };
            var group = JsonConvert.DeserializeObject<TQueryCondition>(@"{ ""condition"": ""and"", ""children"": [
                { ""left"": ""his.pat"", ""left-column"": ""age"", ""op"": ""not between"",
                  ""params"": [{ ""code"": ""lo"", ""param_set_type"": ""env"" }, { ""code"": ""hi"", ""param_set_type"": ""env"" }] },
                { ""condition"": ""or"", ""left"": ""his.pat"", ""left-column"": ""id"", ""left-column-type"": ""SIGNED"",
                  ""right"": ""his.visit"", ""right-column"": ""pat_id"", ""right-column-type"": ""CHAR"", ""op"": ""="" }] }");
            var ps = group.Children[0].Params;

            var sql = group.BuildConditionSql(maps, true);

            Assert.Equal($"  ( a.age not between {ps[0].BuildParamName()} and {ps[1].BuildParamName()} or a.id= cast(b.pat_id as SIGNED) )", sql);
            Assert.Equal("cast(b.code as CHAR)", TQueryCondition.FillColumnCompareType("b.code", "CHAR", "SIGNED"));
        }
    }
}
