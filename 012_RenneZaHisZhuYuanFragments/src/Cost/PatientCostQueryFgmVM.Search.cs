/*
 * Runs the inpatient cost query and prints cost lists for a patient-cost window. Search reads the
 * selected units from the fragment and fetches cost rows, flattening each row's class fields into
 * one sub-class label. It then reads the self-pay total, may add an insurance panel, merges
 * medical-total rows and removes duplicate rows before binding them to the list view. Execute maps
 * toolbar command strings to Search, closing the host window or one of two print routines. Several
 * controls on the fragment feed this code, and the result is written straight back into the
 * fragment's list and panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Fragments;
using System.Windows;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using Renneza.Service.Client;
using System.Collections;
using RenneZa.Lis.Udp;



namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        public PatientCostQueryFgmVM(PatientCostQueryFgmTop fragment, WorkerViewModel workerVM)
            : base(fragment, workerVM)
        {

            List<RadioButton> unitSrcs;
            List<RadioButton> unitDests;
            // RadioUnits receives the unit list the service returns. Search later passes it to
            // UnitFlags.Units, so this constructor must run before any search.
            RadioUnits = UnitService.GetCostPatientUnits(out unitSrcs, out unitDests);

        }

        public IEnumerable<BaseUnit> Units { get; set; }

        public Array Total { get; set; }

        private string _SearchType = "0";
        /// <summary>
        /// The setter raises change notification only when the value really changes. The other
        /// notifying amount properties below follow the same pattern.
        /// </summary>
        public string SearchType
        {
            get { return _SearchType; }
            set
            {
                if (_SearchType == value) return;
                _SearchType = value;
                this.NotifyPropertyChanged(() => this.SearchType);
            }
        }

        public IEnumerable<BaseUnit> RadioUnits
        {
            get ;
            set ;
        }

        public BaseUnit SelectedRadioUnit
        {
            get
            {
                // A negative SelectedIndex means no radio button is selected, so null is returned.
                // The result is also null when the selected button's Tag is not a BaseUnit.
                if (Fragment.UnitFlags.SelectedIndex < 0)
                    return null;
                return (Fragment.UnitFlags.SelectedItem as RadioButton).Tag as BaseUnit;
            }
        }

        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }

        public IEnumerable<dynamic> PatientCosts { get; set; }

        private double _SelfPayCost = 0;
        public double SelfPayCost
        {
            get { return _SelfPayCost; }
            set
            {
                if (_SelfPayCost == value) return;
                _SelfPayCost = value;
                this.NotifyPropertyChanged(() => this.SelfPayCost);
            }
        }
        public double _医疗总额 = 0;
        public double 医疗总额
        {
            get { return _医疗总额; }
            set
            {
                if (_医疗总额 == value) return;
                _医疗总额 = value;
                this.NotifyPropertyChanged(() => this.医疗总额);
            }
        }
        public double _先行自付比例 = 0;
        public double 先行自付比例
        {
            get { return _先行自付比例; }
            set
            {
                if (_先行自付比例 == value) return;
                _先行自付比例 = value;
                this.NotifyPropertyChanged(() => this.先行自付比例);
            }
        }
        public double _大病基金支付 = 0;
        public double 大病基金支付
        {
            get { return _大病基金支付; }
            set
            {
                if (_大病基金支付 == value) return;
                _大病基金支付 = value;
                this.NotifyPropertyChanged(() => this.大病基金支付);
            }
        }
        public double _住院统筹基金支付 = 0;
        public double 住院统筹基金支付
        {
            get { return _住院统筹基金支付; }
            set
            {
                if (_住院统筹基金支付 == value) return;
                _住院统筹基金支付 = value;
                this.NotifyPropertyChanged(() => this.住院统筹基金支付);
            }
        }
        public double _居民大病保险基金支付 = 0;
        public double 居民大病保险基金支付
        {
            get { return _居民大病保险基金支付; }
            set
            {
                if (_居民大病保险基金支付 == value) return;
                _居民大病保险基金支付 = value;
                this.NotifyPropertyChanged(() => this.居民大病保险基金支付);
            }
        }

        public YBContextPanelModel YBPanelVM { get; set; }

        public void Search()
        {
            List<int> ids;
            Units = this.Fragment.UnitFlags.Units(RadioUnits, out ids, true);

            // ToDictionary throws if two units share an Id. The lookups in the row transform below
            // throw KeyNotFoundException if a row's class id is not among the selected units.
            var unitDictionary = Units.ToDictionary(k => k.Id.ToString(), v => v.Name);

            PatientCosts = PatientService.QueryPatientCosts(this.BeginTime, this.EndTime, SearchType, ids, s =>
            {
                var s1 = "..ITEM_CLASS";
                var s2 = "..ITEM_CLASS_SUB";
                var s3 = "..ITEM_C";
                var r1 = unitDictionary[s.IDictPath(s1)];
                var r2 = unitDictionary[s.IDictPath(s2)];
                // This drops the last two characters of the class name and appends the sub-class
                // name and item code. For example, "ABCD", "X" and "Y" give "ABXY". A class name
                // shorter than two characters makes Substring throw.
                var r3 = string.Concat(r1.Substring(0, r1.Length - 2), r2, s.Path(s3));

                object ri = null;
                // The sub-class is kept only when the composed string is itself a unit name in
                // unitDictionary; otherwise it is set to null.
                if (unitDictionary.ContainsValue(r3))
                    ri = r3;
                else
                    ri = null;

                // On every row the class and item code are cleared, and the sub-class becomes the
                // composed label or null.
                s.IPath(s1, null);
                s.IPath(s2, ri);
                s.IPath(s3, null);
                return s;
            });

            this.SelfPayCost = PatientService.QueryPatientSelfPayCosts(this.BeginTime, this.EndTime, Fragment.cboSrc.SelectedValue, Fragment.cboDest.SelectedValue);

            // The insurance panel is considered only when the selected source text contains "医保".
            // It is shown only when a selected source tagged "#0" exists and the last cost row has
            // a nonzero YB_PATIENT_ID.
            if (this.Fragment.cboSrc.SelectedItem.ItemText().Contains("医保"))
            {
                long ybPatientId = 0;
                for (int i = 0; i < Fragment.cboSrc.SelectedItems.Count; i++)
                {
                    if ((Fragment.cboSrc.SelectedItems[i] as RadioButton).Tag.ToString() == "#0")
                    {
                        foreach (var item in this.PatientCosts)
                        {
                            ybPatientId = Convert.ToInt64((item as 费用项目).YB_PATIENT_ID);
                        }
                        break;
                    }
                }
                if (ybPatientId != 0)
                {
                    YBContextPanel ybcp = YBService.CreateYbContextPanel(ids, null);
                    this.YBPanelVM = ybcp.Model;
                    // Clearing the panel first keeps repeated searches from stacking insurance
                    // panels.
                    this.Fragment.ybPanel.Children.Clear();
                    this.Fragment.ybPanel.Children.Add(ybcp);
                }
            }
            //-----------处理医疗总额，先行自付比例
            if (PatientCosts.Count() > 0 && (PatientCosts.ToList()[0] as 费用项目).ITEM_CLASS_SUB == "医保合计")
            {
                // When the first row is the insurance summary, its price is copied into both 医疗总额
                // and 价格, and its 备注 becomes 先行自付比例.
                var cost = PatientCosts.ToList()[0];
                var values = cost as IDictionary<string, object>;
                cost.医疗总额 = values["价格"];
                cost.先行自付比例 = values["备注"];
                cost.价格 = values["价格"];
            }

            //------------相同项目合并
            List<Object> result = new List<object>();
            HashSet<Object> typeSet = new HashSet<object>();
            string str1 = "ITEM_NAME";
            string str2 = "自负金额";
            string str3 = "TOTAL_PRICE";

            dynamic lastCost = null;
            int countFlag = 1;
            foreach (var cost in PatientCosts)
            {

                var valDict1 = cost as IDictionary<string, object>;

                //1原分类下项目合并
                if (lastCost != null && lastCost.PID == cost.PID && lastCost.Code == cost.Code) ++countFlag;

                // Merging, note rewriting and de-duplication happen only when exactly one cell of
                // List2 is selected. Otherwise the rows pass through unchanged.
                if (this.Fragment.List2.SelectedCellsCount == 1)
                {
                    //--2 处理医疗总额，先行自付比例
                    if (lastCost != null && (valDict1["Text"].ToString().Contains("医疗总额") || valDict1["Text"].ToString().Contains("先行自付金额")))
                    {
                        // Rows are merged only when the class name and type name match the
                        // previous row. Any other row becomes the new comparison base, and the run
                        // count restarts at 1.
                        if ((lastCost as 费用项目).ITEM_CLASS_NAME == (cost as 费用项目).ITEM_CLASS_NAME && (lastCost as 费用项目).ITEM_TYPE_NAME == (cost as 费用项目).ITEM_TYPE_NAME)
                        {
                            var l = lastCost as IDictionary<string, object>;
                            EventHelper.黑科技("处理医疗总额，先行自付比例", valDict1["Text"], l["Text"], (a, b) =>
                            {
                                // When the callback gets differing texts, the current row takes
                                // the previous row's price and note, and the previous row is
                                // removed from the result. lastCost then moves back to the last
                                // row still kept.
                                if (a != b)
                                {
                                    cost.医疗总额 = l["价格"];
                                    cost.先行自付比例 = l["备注"];
                                    cost.价格 = l["价格"];
                                    result.Remove(lastCost);
                                }
                                
                            });
                            if(result.Count > 0)
                                lastCost = result.Last();
                        }
                        else
                        {
                            lastCost = cost;
                            countFlag = 1;
                        }
                    }
                    //3自负金额，记入备注
                    if (valDict1[str1].ToString().Contains(str2))
                    {
                        object v = valDict1[str3];
                        // Only a boxed int or double zero counts as free-of-charge and yields
                        // "自费". Any other type or nonzero value copies the price into the note.
                        if ((v is int && v.ToInt32Safe() == 0) || (v is double && v.ToDoubleSafe() == 0))
                        {
                            cost.备注 = "自费";
                        }
                        else
                        {
                            cost.备注 = cost.价格;
                        }
                    }

                    // The key is PID.Code.HisUnitCode, and the first row with a key wins. For
                    // example, two rows with PID 5, Code "A" and unit "3" both give "5.A.3", so
                    // the second is dropped.
                    var Key = String.Concat(cost.PID, ".", cost.Code, ".", cost.HisUnitCode);
                    if (!typeSet.Contains(Key))
                    {
                        typeSet.Add(Key);
                        result.Add(cost);
                    }

                    lastCost = cost;
                }
            }
            //1记录最后一次合并
            if(lastCost != null)
                (lastCost as 费用项目).GroupFlag = countFlag;
            //2标志置0.
            countFlag = 1;

            if (this.Fragment.List2.SelectedCellsCount == 1)
            {
                // The merged list replaces PatientCosts only under the same single-cell condition
                // used in the loop.
                PatientCosts = result;
                this.NotifyPropertyChanged(() => this.PatientCosts);
            }
            // ItemsSource is set directly, so the list view shows the rows even without a binding
            // to PatientCosts.
            this.Fragment.listView_Data.ItemsSource = PatientCosts;
        }

        public override void Execute(string p)
        {
            switch (p)
            {
                case "Search":
                    this.Search();
                    break;
                case "Back":
                    this.HostWnd.Close();
                    break;
                case "Print_费用清单":
                    this.费用清单();
                    break;
                case "Print_自费费用清单":
                    this.费用清单(true);
                    break;
                default:
                    // Unknown commands are ignored.
                    return;
            }
        }
        public void 费用清单(bool 自费清单 = false)
        {
            // The "_ZF" suffix switches both the bill template and the item template to the
            // self-pay variant.
            var sl = 自费清单 ? "_ZF" : "";
            var patientInfo = PatientService.GetPatientInfo(this.Fragment.InpatientId);
            // The department id defaults to 0 when the patient info has no PATIENT_DEPT_ID. It
            // selects the print context.
            var deptId = patientInfo.IntAt(".PATIENT_DEPT_ID", 0);
            var p = PrintHelper.AsContext(deptId).ToInpatientPrinter();

            // The printer calls run in a fixed order: patient header, then bill, then items, and
            // finally PrintEnd to finish the job.
            p.PatientInfo(patientInfo);
            p.PrintBill(@"RenneZa.His.ZhuYuan/_Prints/费用清单" + sl);
            p.PrintItems(@"RenneZa.His.ZhuYuan/_Prints/费用清单" + sl);
            p.PrintEnd();
        }

    }
}
