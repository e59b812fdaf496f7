/*
 * A view model for a lab (LIS) results page. It keeps its check list, lookup dictionaries and
 * result details in a keyed property bag read through GetValue and SetValue. InitData resets those
 * collections, starts a load through the LisControl fragment and groups the selected items by
 * Category. When patient info is present, it also finds the patient's in-progress hospitalization
 * plan, keeps that plan's executed LIS orders and opens a popup with a DepNew3 fragment filtered
 * to them. The commands reload the list, print a barcode of the test request name, or write out
 * and print a lab report file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Windows.Input;
using RenneZa.Common.Command;
using System.Windows;
using System.IO;
using RenneZa.His.Models;
using RenneZa.His.YiJi.ViewModel;
namespace RenneZa.His.YiJi.Fragments.LIS
{
    public partial class LisViewModel:ListViewModel<object>
    {
        //显示选择按钮
        public Boolean MzZyFlag
        {
            get
            {
                // The bag key is the lower-camel "mzZyFlag", not the property name, so any other
                // code reading this flag from the bag must use that exact key.
                return this.GetBool("mzZyFlag");
            }
            set
            {
                this.SetValue(value, "mzZyFlag");
            }
        }

        public LisViewModel()
        {
           
        }
        /// <summary>
        /// LoadLis and the three commands cast this field to LisControl, so it must hold one when
        /// they run; InitData reassigns it to a DepNew3 for the popup.
        /// </summary>
        public Fragment Fragment;
        /// <summary>
        /// Set by the caller before InitData. A non-null value passes to LoadLis, supplies Code for
        /// the plan filter and turns on the popup branch.
        /// </summary>
        internal dynamic PatientInfo;

        public dynamic SelectedCheck
        {
            get
            {
                return GetValue("SelectedCheck");
            }
            set
            {
                // The value is stored first. UpdateEntity runs only for a non-null selection, so
                // clearing the selection stores null without touching any entity.
                SetValue(value, "SelectedCheck");
                if (value != null)
                    this.UpdateEntity(value);
            }
        }
        //检查报告项目列表
        public List<dynamic> CheckList
        {
            get
            {
                return (List<dynamic>)GetValue("CheckList");
            }
            set
            {
                SetValue(value, "CheckList");
            }
        }
        //检查状态字典
        public Dictionary<dynamic, dynamic> CheckStatusMap
        {
            get
            {
                return (Dictionary<dynamic, dynamic>)GetValue("CheckStatusMap");
            }
            set
            {
                SetValue(value, "CheckStatusMap");
            }
        }
        //检查类别字典
        public Dictionary<dynamic, dynamic> CheckTypeMap
        {
            get
            {
                return (Dictionary<dynamic, dynamic>)GetValue("CheckTypeMap");
            }
            set
            {
                SetValue(value, "CheckTypeMap");
            }
        }
        //检查结果列表
        public List<YjApplyJyResultDetailModel> CheckResultList
        {
            get
            {
                return (List<YjApplyJyResultDetailModel>)GetValue("CheckResultList");
            }
            set
            {
                SetValue(value, "CheckResultList");
            }
        }
        public Dictionary<object, object> DataTypeMap
        {
            get
            {
                return (Dictionary<object, object>)GetValue("DataTypeMap");
            }
            set
            {
                SetValue(value, "DataTypeMap");
            }
        }

        //检查结果列中是否空值显示，空值不显示
        public Boolean IsShowSelect
        {
            get
            {
                return this.GetBool("isShowSelect");
            }
            set
            {
                this.SetValue(value, "isShowSelect");
            }
        }

        //检验项目
        public dynamic CheckResult
        {
            get
            {
                return this.GetValue("CheckResult");
            }
            set
            {
                this.SetValue(value, "CheckResult");
            }
        }
        //获取项目信息
        public async void InitData()
        {
            var filter = new
            {
                Delete = "0",
                MRY_BIE_M_ID_item = this.GetValue("PatientID")
            };
            var pivilige = this.GetPropertyValue(this, "Provider.Info.UserInfo.Privilege");
            
            

     
          
            // Each collection is replaced rather than cleared, so every InitData starts empty.
            // CheckResult becomes a plain object, so the cast in CommandPrintCode yields null and
            // that command returns early until a real detail model is assigned.
            CheckResultList = new List<YjApplyJyResultDetailModel>();
            CheckResult = new object();

            this.IsScollToEnd = true;
            
            this.CheckList = new List<dynamic>();
            CheckStatusMap = new Dictionary<dynamic, dynamic>();

            DataTypeMap = new Dictionary<object, object>();
            CheckTypeMap = new Dictionary<dynamic, dynamic>();
            // The returned task is not awaited, so the grouping and popup setup below run while
            // the list is still loading.
            LoadLis(this.GetValue("PatientCode")?.ToString(), PatientInfo);
            if (SelectedItems != null)
            {
                // Grouping by Category gives unique keys, so the Add below cannot collide on a
                // fresh dictionary. For example, items with categories A, B, A give two entries: A
                // with two items and B with one.
                var querySource = from i in SelectedItems.AsEnumerable<dynamic>()
                                  group i by i.Category;
                foreach (var item in querySource)
                {
                    CheckTypeMap.Add(item.Key, item);
                }
            }


            if (PatientInfo != null)
            {
                //需要根据病人Id 获取visit

                var patientCode =this.GetValue("PatientCode")?.ToString();
                // Filter is keyed by the patient code read from the bag, not by PatientInfo.Code,
                // which the plan filter uses.
                this.Filter = new
                {
                    ZY_BR_JBXX_ID = patientCode
                };
                var planFilter = new
                {
                    Status = new List<dynamic>{"0"},//进行中
                    ZY_BR_JBXX_ID_item = PatientInfo.Code
                };

                //获取住院计划
                var plans = this.GetValues("hospitalizationPlan:+", planFilter);
                // Only the first plan returned for the in-progress status filter is used; its Id
                // selects the order records below.
                var plan = plans.FirstOrDefault();
                //获取计划所有的数据
                List<YjOrderModel> orders = GetValues<YjOrderModel>((string)("orderModel:YJ_ZY_JH_NR_ID=" + plan.GetValue("Id")));
                // Only orders whose CJZT equals the literal status here are kept, and from those
                // only the ones with DEPT_EN "LIS" feed the ID list.
                orders = orders.Where(x => x.CJZT == "已执行").ToList<YjOrderModel>();
                // A null or empty YZQZ_ID becomes "0", and duplicates are kept. For example, IDs
                // "A12", null and "" map to "A12", "0", "0".
                var names  = orders.Where(x => x.DEPT_EN == "LIS").Select(y =>( object.Equals(y.YZQZ_ID,null) || "".Equals(y.YZQZ_ID)) ? 0.ToString() : y.YZQZ_ID);
                // The query is lazy, so the strings are produced only when whatever consumes the
                // filter enumerates YZQZ_ID_item.
                var namess = from name in names
                             select name.ToString();
                // One popup is reused across calls. An existing one is hidden before its title,
                // child and handler are replaced.
                if (this.Pop == null)
                {
                    this.Pop = new DisplayPopup();
                }
                else
                {
                    this.Pop.Hide();
                }
                // A configured add-command label wins; otherwise the fixed default title is used.
                if (!string.IsNullOrWhiteSpace(this.AddCommandLabel))
                {
                    this.Pop.Title = this.AddCommandLabel;
                }
                else
                {
                    this.Pop.Title = "新建";
                }
                this.Pop.Location.Left = 100.0;
                this.Pop.Location.Top = 10.0;
                this.Fragment = new DepNew3(this.Provider);
                DepNew3 depFragment = Fragment as DepNew3;
                // Adds an item-type YZQZ_ID column to the DepNew3 model, matching the YZQZ_ID_item
                // values passed in the filter below.
                depFragment.model.Columns.Add(new Column
                {
                    Default = "",
                    Name = "YZQZ_ID",
                    Type = "item"
                });
                // Any ZYState other than 1 makes the fragment read-only and hides its command bar,
                // menu and print label.
                if (ZyAdviceBase.ZYState != 1)
                {
                    depFragment.IsReadOnly = true;
                    depFragment.model.Command.Visibility = false;
                    depFragment.ViewMenu.Visibility = false;
                    depFragment.ViewPrintLabel.Visibility = false;
                }
                depFragment.model.PageSize = 100;
                // The nested FISSION_ID_item carries the plan Id and VISIT_ID with YZQZ_ID "0",
                // the same value the ID mapping above gives orders with no ID.
                object formValues = new
                {
                    FISSION_ID = plan.GetValue2("Id"),
                    HIS_CISHU=ZyAdviceBase.HISCiShu,
                    FISSION_ID_item = new
                    {
                        Id = plan.GetValue("Id"),
                        VISIT_ID = plan.GetValue("VISIT_ID"),
                        YZQZ_ID = 0.ToString()
                    },
                    YZQZ_ID_item = namess,
                    //医学嘱单号
                    DEPT_EN_item = "LIS",
                    YLFYID_item="LIS"
                };
                depFragment.Filter = formValues;

                depFragment.PageTitle = "placeholder";
                this.Pop.Child = depFragment;
                // Closing the popup returns the result of PageSwitch(0, 0, 0) to the popup.
                this.Pop.Closed = delegate (object param)
                {
                    return this.PageSwitch(0, 0, 0);
                };
                this.Pop.Show();
            }
        }
        //查看检验项目
        private async void ShowCheck(object checkInfo)
        {
            // The entity is taken with an "as" cast, so any other type gives null.
            var apply =this.GetEntity<dynamic>(checkInfo) as YjApplyJyDetailModel;
            // The status map and check list are cleared before the sample-number test, so they are
            // left empty even when the method returns early.
            CheckStatusMap.Clear();

            this.IsScollToEnd = false;
            this.CheckList.Clear();

            // Without a sample number there is nothing to query, so CheckResultList keeps its
            // previous value.
            if (apply.TestSampleNo == null || "".Equals(apply.TestSampleNo))
                return;
            
            //根据检验编号获取反馈结果
            var query = new 
            {
                Delete = "0",
                AppCode_item = apply.TestSampleNo
            };
            // Results are fetched by sample number with Delete "0", converted to detail models,
            // and then replace CheckResultList as a whole.
            List<dynamic> results = await provider.GetJArrayAsync("YjApplyJyResultModel:", query);
            List<YjApplyJyResultDetailModel> applyJyResultDetailModel = this.GetEntities<YjApplyJyResultDetailModel>(results);

            CheckResultList = applyJyResultDetailModel;
        }
      //加载检验结果
        public async System.Threading.Tasks.Task LoadLis(string patientCode, dynamic patientInfo)
        {
            try
            {
                // CheckList is cleared, then replaced with a new list copied from the control's
                // items once LoadData finishes.
                CheckList.Clear();
                PatientCode = patientCode;
                var ss = (LisControl)Fragment;
                // The filter is adjusted before LoadData so that the load runs with it.
                ss.FilterRemoveFromDbax();
                await ss.LoadData();
                CheckList = ss.Items.ToList();
            }
            catch (Exception e)
            {

            }


               
               


        }
       
        #region Commands
        /// <summary>
        /// The expression body builds a new ActionCommand on every property read. It repeats
        /// LoadLis's load steps but does not clear the list, set PatientCode or catch exceptions.
        /// </summary>
        public ICommand CommandSampleDate => new ActionCommand(async param =>
        {
            var ss = (LisControl)Fragment;
            ss.FilterRemoveFromDbax();
            await ss.LoadData();
            CheckList = ss.Items.ToList();
        });

        //项目编号打印
        public ICommand CommandPrintCode => new ActionCommand(param =>
        {
            var ss = (LisControl)Fragment;
            // Counts the table's visible columns. Printing happens only at 15 or more.
            int visiblecolumns = 0;
            foreach (var item in ss.table.Columns)
            {
                if(item.Value.Visibility)
                {
                    visiblecolumns++;
                }
            }


            if (visiblecolumns >= 15)
            {
                YjApplyJyDetailModel checknbName = this.CheckResult as YjApplyJyDetailModel;
                if (checknbName == null) return;
                if (checknbName.TestReqName != null)
                {
                    LisTestReqNamePrint lisTestReqNamePrint = new LisTestReqNamePrint();
                    int visible = 0;
                    foreach (var item in ss.table.Columns)
                    {
                        if (item.Value.Visibility)
                        {
                            visible++;
                        }
                    }
                    MessageBoxResult messageBox = MessageBoxResult.Cancel;
                    // The dialog appears only above 16 visible columns. With exactly 15 or 16,
                    // messageBox stays Cancel and nothing is printed. With 17, Yes prints the name
                    // alone and No prints it with the file name and the column count.
                    if (visible > 16)
                    {
                        messageBox = MessageBox.Show("当前页签页面样式无法通过后台控制，条码打印为小模板,是否保存默认样式", "警告", MessageBoxButton.YesNo);
                    }
                    switch (messageBox)
                    {
                        case MessageBoxResult.Yes:
                            lisTestReqNamePrint.Print(checknbName.TestReqName);
                            break;
                        case MessageBoxResult.No:
                            lisTestReqNamePrint.Print(checknbName.TestReqName, "filename.xps", visible);
                            break;
                        default:
                            break;
                    }
                }

            }
            
        });

        //打印检验报告
        public ICommand CommandPrintLisReport => new ActionCommand(async param =>
        {
            // Builds the report action, loads its data, then reads TestReprotUrl. A null value
            // goes to the error branch.
            ActionInfo report = BuildActionInfo_print("exampleJYBG", "检验报告");
            await report.LoadData2();
            string pathstr = (await  report.GetValue2("TestReprotUrl"));

            if (pathstr != null)
            {
                // The query uses the patient code and the code of the first visit, so PatientInfo
                // must have at least one visit.
                ReprotQuery qRecord = new ReprotQuery(report.PatientInfo.GetValue2("Code"), Renneza.Service.Client.Data.DataUtil.GetItemValue(report.PatientInfo["Visits"][0], "Code"));

                List<MyDataInfo> MyDataInfoList = new List<MyDataInfo>();
                PrintoutSurface   branchlabel = new PrintoutSurface();
                // The PrintInfo built from the query is then overwritten field by field with
                // values read from PatientInfo.
                var qPrint = new PrintInfo(qRecord.Name(), qRecord.ICCardNo(), qRecord.ICCardNoName()
                     , qRecord.InpNo(), qRecord.Age(), qRecord.Sex(), qRecord.VisitDate(), qRecord.Description()
                    , qRecord.Dept(), qRecord.DeptName(), qRecord.BedNo(), qRecord.Empl(), qRecord.EmplName());
                qPrint.PatientName = report.PatientInfo.GetValue2("Name");
                qPrint.VisitDate = Renneza.Service.Client.Data.DataUtil.GetItemValue(report.PatientInfo.GetValue("Visits[0]"), "VisitTime");
                qPrint.ICCardNo = report.PatientInfo.GetValue2("IDNo");
                qPrint.ICCardNoName = "身份证";
                qPrint.InpNo = Renneza.Service.Client.Data.DataUtil.GetItemValue(report.PatientInfo.GetValue("Visits[0]"), "Code");
                qPrint.BedNo = report.PatientInfo.GetValue2("Oper.Bed.Code");
                qPrint.Age = Renneza.Service.Client.Data.DataUtil.GetItemValue(report.PatientInfo.GetValue("Oper"), "Age");
                qPrint.DeptName = report.PatientInfo.GetValue2("Oper.Doctor.Dept.Name");
                qPrint.EmplName = report.PatientInfo.GetValue2("Oper.Doctor.Name");
                var filter = new
                {
                    MRY_BIE_M_ID_item = this.PatientID
                };
                Object deptObject = await provider.GetValue2Async("yjAccountCollect:", filter);
                if (deptObject == null)
                {
                    // A missing account-collect value prints as "0".
                    qPrint.Description = "0";
                }
                else
                {
                    qPrint.Description = deptObject.ToString();
                }
                qPrint.Dept = report.PatientInfo.GetValue2("Oper.Dept.Id");
                // Each report item becomes one printed row built from four columns read by their
                // literal keys.
                for (int i = 0; i < report.Items.Count; i++)
                {
                    MyDataInfo qData = new MyDataInfo(report.Items[i]["项目名称"], report.Items[i]["检验结果"], report.Items[i]["参考范围"], report.Items[i]["警示标记"]);
                    MyDataInfoList.Add(qData);
                }
                qPrint.MyDataInfoList = MyDataInfoList;

                // The resolved file must stay inside data\printfile under the current directory.
                // For example, a pathstr of "..\x" resolves outside it and the command returns
                // without printing.
                string printDir = Path.GetFullPath(Environment.CurrentDirectory + "\\data\\printfile\\");
                string filename = Path.GetFullPath(printDir + pathstr);
                if (!filename.StartsWith(printDir, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                //如果已经存在文件，检查文件是否打开
                if (File.Exists(filename))
                {
                    // If an existing file is reported as open, the user is told and the print
                    // stops before the file is overwritten.
                    bool rReturn = FileOccupied(filename);
                    //如果文件已经被打开，本次打印失败
                    if (rReturn)
                    {
                        MessageBox.Show("该模板已被打开，打印失败，请关闭后进行打印！");
                        return;
                    }
                }

                // FileMode.Create truncates any existing file.
                using (FileStream fileStream = new FileStream(filename, FileMode.Create))
                {
                    
                    // The bytes come from Base64-decoding pathstr. A value that is not valid
                    // Base64 throws FormatException.
                    byte[] buff = Convert.FromBase64String(pathstr);
                    fileStream.Write(buff, 0, buff.Length);
                }
                // The written file is loaded with the patient data, switched to print view at 1.5
                // zoom and sent to the printer named by the report's PrintName.
                branchlabel.loadrecord(filename, qPrint);
                branchlabel.Document.Presentation.View = "print";
                branchlabel.Document.Presentation.zoom = "1.5";
                branchlabel.Document.PrintoutDocument(await report.GetValue2("PrintName"));
            }
            else
            {
                // A missing report URL only logs this fixed error record; nothing is written or
                // printed.
                ErrorRecord error = new ErrorRecord("210100000051");
                error.LogInfo();
                return;
            }

        });
        #endregion
    }
}
