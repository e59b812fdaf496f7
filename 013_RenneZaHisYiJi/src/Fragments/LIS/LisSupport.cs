using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.Helper;
using RenneZa.His.YiJi.ViewModel;
using RenneZa.Lis.Net;

namespace RenneZa.His.YiJi.Fragments.LIS
{
    /// <summary>检查状态（结果在 3 至 8 之间可查看）</summary>
    public enum CheckStatusMode
    {
        Tjz = 1,
        Ywz = 2,
        Bgz = 3,
        Bgs = 4,
        Bgj = 5,
        Ywc = 6,
        Yqx = 7,
        Ytdyy = 8
    }

    /// <summary>检查类别</summary>
    public enum CheckTypeMode
    {
        Lis = 0,
        Pacs = 1,
        Ris = 2,
        Keshi = 3
    }

    /// <summary>HIS 项目类型与 LIS 检验类别的对照</summary>
    public static class LisDao
    {
        /// <summary>HIS 项目类型（0 检验，3 影像，4 病理，5 检验组）对应的检查类别。</summary>
        public static int ListHis2LisJylx(object xmlx)
        {
            switch (RenneZa.Common.Util.NumberUtil.ToInt(xmlx))
            {
                case 3:
                    return (int)CheckTypeMode.Pacs;
                case 4:
                    return (int)CheckTypeMode.Ris;
                default:
                    return (int)CheckTypeMode.Lis;
            }
        }
    }

    /// <summary>检验结果行的结果判定：有异常提示（非“正常”）的行标为异常。</summary>
    public class ReportResultLoad
    {
        private static readonly ReportResultLoad instance = new ReportResultLoad();

        public static ReportResultLoad Instance() => instance;

        public void getResult(string typeId, object row)
        {
            if (row is YjApplyJyResultDetailModel result)
            {
                var hint = result.ResultHint?.Trim();
                result.IsError = !string.IsNullOrEmpty(hint) && hint != "正常" && !hint.Equals("N", StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    /// <summary>
    /// 医技数据查询：按 "实体:条件" 与过滤条件向医技服务（YiJiData）取行。
    /// </summary>
    public class YiJiDataProvider
    {
        public async Task<List<dynamic>> GetJArrayAsync(string query, object filter)
        {
            var response = await LisClient.This.Request("YiJiData", "Query", new { query, filter });
            return JsonHelper.Util.DataConvert<object>(response)?.Cast<dynamic>().ToList() ?? new List<dynamic>();
        }

        public List<dynamic> GetJArray(string query, object filter)
        {
            return Task.Run(() => GetJArrayAsync(query, filter)).GetAwaiter().GetResult();
        }

        /// <summary>第一行的第一个值（没有时为 null）。</summary>
        public async Task<object> GetValue2Async(string query, object filter)
        {
            var row = (await GetJArrayAsync(query, filter)).FirstOrDefault() as IDictionary<string, object>;
            return row?.Values.FirstOrDefault();
        }

        public async Task<JObject> GetObjectAsync(string method, object args)
        {
            var response = await LisClient.This.Request("YiJiData", method, args);
            JsonHelper.Util.CheckRseponse(response);
            return response.Data as JObject ?? new JObject();
        }
    }

    /// <summary>可见性开关</summary>
    public class ViewSwitch
    {
        public bool Visibility { get; set; } = true;
    }

    /// <summary>弹出框位置</summary>
    public class PopupLocation
    {
        public double Left { get; set; }

        public double Top { get; set; }
    }

    /// <summary>一个可显示/隐藏的弹出窗口，内容为 Child；关闭时调用 Closed。</summary>
    public class DisplayPopup
    {
        private Window window;

        public string Title { get; set; }

        public PopupLocation Location { get; } = new PopupLocation();

        public object Child { get; set; }

        public Func<object, object> Closed { get; set; }

        public void Show()
        {
            window = new Window { Title = Title, Left = Location.Left, Top = Location.Top, Content = Child, SizeToContent = SizeToContent.WidthAndHeight };
            window.Closed += (s, e) =>
            {
                window = null;
                Closed?.Invoke(Child);
            };
            window.Show();
        }

        public void Hide()
        {
            var shown = window;
            window = null;
            if (shown != null)
            {
                shown.Content = null;
                shown.Close();
            }
        }
    }

    /// <summary>列定义</summary>
    public class Column
    {
        public string Default { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }
    }

    /// <summary>医嘱列表页的设置：列、命令区、每页行数</summary>
    public class DepListModel
    {
        public List<Column> Columns { get; } = new List<Column>();

        public ViewSwitch Command { get; } = new ViewSwitch();

        public int PageSize { get; set; } = 20;
    }

    /// <summary>医嘱列表页：按 Filter 从医技服务取 "orderModel" 行并列出。</summary>
    public class DepNew3 : FragmentList
    {
        private readonly YiJiDataProvider provider;
        private readonly DataGrid grid = new DataGrid { IsReadOnly = true, AutoGenerateColumns = true };

        public DepNew3(YiJiDataProvider provider)
        {
            this.provider = provider;
            Content = grid;
        }

        public DepListModel model { get; } = new DepListModel();

        public bool IsReadOnly { get => grid.IsReadOnly; set => grid.IsReadOnly = value; }

        public ViewSwitch ViewMenu { get; } = new ViewSwitch();

        public ViewSwitch ViewPrintLabel { get; } = new ViewSwitch();

        public object Filter { get; set; }

        public string PageTitle { get; set; }

        protected override async void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            try
            {
                var rows = await provider.GetJArrayAsync("orderModel:", Filter);
                grid.ItemsSource = rows.Take(model.PageSize).ToList();
            }
            catch (Exception ex)
            {
                WdMessageBox.Alert(ex.Message, "提示");
            }
        }
    }

    /// <summary>住院医嘱状态（1 为可编辑）与本次住院次数</summary>
    public static class ZyAdviceBase
    {
        public static int ZYState { get; set; }

        public static string HISCiShu { get; set; }
    }

    /// <summary>住院计划中的医嘱</summary>
    public class YjOrderModel
    {
        public string CJZT { get; set; }

        public string DEPT_EN { get; set; }

        public string YZQZ_ID { get; set; }
    }

    /// <summary>检验申请明细：样本号与申请名称</summary>
    public class YjApplyJyDetailModel : RenneZa.Common.Model.DictionaryModel
    {
        public string TestSampleNo { get => GetString("TestSampleNo"); set => SetValue(value, "TestSampleNo"); }

        public string TestReqName { get => GetString("TestReqName"); set => SetValue(value, "TestReqName"); }
    }

    /// <summary>检验申请名称条码的打印</summary>
    public class LisTestReqNamePrint
    {
        public const string TEMPLATE = "LIS-TestReqName";

        public void Print(string testReqName)
        {
            _ = ReportHelper.PrintAsync(TEMPLATE, new Dictionary<string, object> { { "name", testReqName } });
        }

        /// <summary>按页面的可见列数打印（小模板），同时指明输出文件名。</summary>
        public void Print(string testReqName, string fileName, int visibleColumns)
        {
            _ = ReportHelper.PrintAsync(TEMPLATE, new Dictionary<string, object> { { "name", testReqName }, { "file", fileName }, { "columns", visibleColumns } });
        }
    }

    /// <summary>报告病人信息：按路径（"Oper.Doctor.Name"、"Visits[0]"）读字段。</summary>
    public class ReportPatient
    {
        private readonly JObject values;

        public ReportPatient(JObject values)
        {
            this.values = values ?? new JObject();
        }

        public JToken this[string name] => values[name];

        public object GetValue(string path) => values.SelectToken(path);

        public string GetValue2(string path) => values.SelectToken(path)?.ToString();
    }

    /// <summary>检验报告的打印信息：模板（TestReprotUrl）、打印机（PrintName）、病人与报告行。</summary>
    public class ActionInfo
    {
        private readonly YiJiDataProvider provider;
        private readonly string code;
        private readonly string name;
        private JObject values = new JObject();

        public ActionInfo(YiJiDataProvider provider, string code, string name)
        {
            this.provider = provider;
            this.code = code;
            this.name = name;
        }

        public string PatientCode { get; set; }

        public dynamic PatientInfo { get; private set; } = new ReportPatient(null);

        public List<Dictionary<string, string>> Items { get; private set; } = new List<Dictionary<string, string>>();

        public async Task LoadData2()
        {
            values = await provider.GetObjectAsync(nameof(ActionInfo), new { code, name, patientCode = PatientCode });
            PatientInfo = new ReportPatient(values["PatientInfo"] as JObject);
            Items = (values["Items"] as JArray)?.ToObject<List<Dictionary<string, string>>>() ?? new List<Dictionary<string, string>>();
        }

        public Task<string> GetValue2(string key)
        {
            return Task.FromResult(values.SelectToken(key)?.ToString());
        }
    }

    /// <summary>报告抬头：按病人编号与就诊号从医技服务取姓名、卡号、年龄等。</summary>
    public class ReprotQuery
    {
        private readonly JObject values;

        public ReprotQuery(string patientCode, string visitCode)
        {
            try
            {
                values = Task.Run(() => new YiJiDataProvider().GetObjectAsync(nameof(ReprotQuery), new { patientCode, visitCode })).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                values = new JObject();
            }
        }

        private string Value(string key) => values[key]?.ToString() ?? "";

        public string Name() => Value(nameof(Name));
        public string ICCardNo() => Value(nameof(ICCardNo));
        public string ICCardNoName() => Value(nameof(ICCardNoName));
        public string InpNo() => Value(nameof(InpNo));
        public string Age() => Value(nameof(Age));
        public string Sex() => Value(nameof(Sex));
        public string VisitDate() => Value(nameof(VisitDate));
        public string Description() => Value(nameof(Description));
        public string Dept() => Value(nameof(Dept));
        public string DeptName() => Value(nameof(DeptName));
        public string BedNo() => Value(nameof(BedNo));
        public string Empl() => Value(nameof(Empl));
        public string EmplName() => Value(nameof(EmplName));
    }

    /// <summary>报告的一行：项目名称、检验结果、参考范围、警示标记</summary>
    public class MyDataInfo
    {
        public MyDataInfo(string itemName, string result, string range, string flag)
        {
            ItemName = itemName;
            Result = result;
            Range = range;
            Flag = flag;
        }

        public string ItemName { get; }
        public string Result { get; }
        public string Range { get; }
        public string Flag { get; }
    }

    /// <summary>报告打印信息（抬头与报告行）</summary>
    public class PrintInfo
    {
        public PrintInfo(string patientName, string icCardNo, string icCardNoName, string inpNo, string age, string sex, string visitDate,
            string description, string dept, string deptName, string bedNo, string empl, string emplName)
        {
            PatientName = patientName;
            ICCardNo = icCardNo;
            ICCardNoName = icCardNoName;
            InpNo = inpNo;
            Age = age;
            Sex = sex;
            VisitDate = visitDate;
            Description = description;
            Dept = dept;
            DeptName = deptName;
            BedNo = bedNo;
            Empl = empl;
            EmplName = emplName;
        }

        public string PatientName { get; set; }
        public string ICCardNo { get; set; }
        public string ICCardNoName { get; set; }
        public string InpNo { get; set; }
        public string Age { get; set; }
        public string Sex { get; set; }
        public string VisitDate { get; set; }
        public string Description { get; set; }
        public string Dept { get; set; }
        public string DeptName { get; set; }
        public string BedNo { get; set; }
        public string Empl { get; set; }
        public string EmplName { get; set; }
        public List<MyDataInfo> MyDataInfoList { get; set; } = new List<MyDataInfo>();
    }

    /// <summary>
    /// The document print surface of the lab report template (an outside print engine). Stand-in:
    /// it keeps the template file and the record; no engine renders or prints them here.
    /// </summary>
    public class PrintoutSurface
    {
        public PrintoutDocumentHandle Document { get; } = new PrintoutDocumentHandle();

        public void loadrecord(string templateFile, PrintInfo record)
        {
            Document.TemplateFile = templateFile;
            Document.Record = record;
        }
    }

    public class PrintoutDocumentHandle
    {
        public PrintoutPresentation Presentation { get; } = new PrintoutPresentation();

        public string TemplateFile { get; set; }

        public PrintInfo Record { get; set; }

        public void PrintoutDocument(object printerName)
        {
        }
    }

    public class PrintoutPresentation
    {
        public string View { get; set; }

        public string zoom { get; set; }
    }

    /// <summary>带错误码的错误日志</summary>
    public class ErrorRecord
    {
        private readonly string code;

        public ErrorRecord(string code)
        {
            this.code = code;
        }

        public void LogInfo()
        {
            log4net.LogManager.GetLogger(nameof(ErrorRecord)).Error("error " + code);
        }
    }
}
