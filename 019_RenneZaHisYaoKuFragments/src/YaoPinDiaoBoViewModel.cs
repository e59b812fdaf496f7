/*
 * Holds the form state for editing one document and its list of drug rows, storing every bound
 * property in the base class's keyed value store under a string key. Choosing a drug through
 * DrugName copies that drug's data into the last selected row, and FillModelWithDrug derives the
 * row's prices and unit choices from it. InPlaceValue and OutPlaceValue check each other when set,
 * and setting OutPlaceValue or ManufacturerId rebuilds YaoPinRequestParams as
 * "ManufacturerId|OutPlaceValue". Validate checks every row for duplicate drugs, a missing drug, a
 * bad quantity and low stock, and reports all row messages together under "itemError".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YaoKu.Common;
using RenneZa.His.YaoKu.Constant;
using RenneZa.His.YaoKu.Model;
using ViewMode = RenneZa.His.YaoKu.Constant.ViewMode;

namespace RenneZa.His.YaoKu.Fragments
{
    public class YaoPinDiaoBoViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 是否允许供应商为空 
        /// </summary>
        public bool IsAllowEmptyGys { get; internal set; }

        /// <summary>
        /// Write-only: a null value is ignored, and a drug is applied only when SelectedItemLast is
        /// an ExpandoObject; otherwise nothing is filled and an error message is shown instead.
        /// </summary>
        public ExpandoObject DrugName
        {
            set
            {
                if (value == null) return;
                var item = SelectedItemLast as ExpandoObject;
                if (item != null)
                    FillModelWithDrug(item, value);
                else
                {
                    this.Message = "选中项为空";
                    this.MessageLevel = IconType.Error;
                }
            }
        }

        public DateTime CreateDate
        {
            get { return GetDateTime(DateTime.Now); }
            set { SetDateTime(value); }
        }

        public int InPlaceIndex
        {
            get { return GetInt("InPlaceIndex"); }
            set { this.SetValue(value, "InPlaceIndex"); }
        }

        /// <summary>
        /// The rules run only while HospitalCode is non-null, and only when this property is set,
        /// so the duplicate check compares against OutPlaceValue as it was at that moment.
        /// </summary>
        [Validate]
        public string InPlaceValue
        {
            get { return GetString("InPlaceValue"); }
            set
            {
                SetString(value, "InPlaceValue");
                base.Validate(new Func<string>[] {
                    () => HospitalCode != null && string.IsNullOrWhiteSpace(value) ? "请选择药房!" : null,
                    () => HospitalCode != null && string.Equals(value, OutPlaceValue) && value != null ? "药房不能重复选择!" : null }, "InPlaceValue");
            }
        }

        public int OutPlaceIndex
        {
            get { return GetInt("OutPlaceIndex"); }
            set { this.SetValue(value, "OutPlaceIndex"); }
        }

        [Validate]
        public string OutPlaceValue
        {
            get { return GetString("OutPlaceValue"); }
            set
            {
                SetString(value, "OutPlaceValue");
                base.Validate(new Func<string>[] {
                    () => HospitalCode != null && string.IsNullOrWhiteSpace(value) ? "请选择药房!" : null,
                    () => HospitalCode != null && string.Equals(value, InPlaceValue) && value != null ? "药房不能重复选择!" : null }, "OutPlaceValue");
                // The manufacturer and the out place are joined with a bar, e.g. ManufacturerId
                // "M1" and value "P2" give "M1|P2"; a null ManufacturerId gives "|P2".
                this.YaoPinRequestParams = this.ManufacturerId + "|" + value;
            }
        }

        public int BranchIndex
        {
            get { return GetInt("BranchIndex"); }
            set { this.SetValue(value, "BranchIndex"); }
        }

        public string BranchValue
        {
            get { return GetString("BranchValue"); }
            set { SetString(value, "BranchValue"); }
        }

        public string Remark
        {
            // Never returns null; an unset remark reads as an empty string.
            get { return GetString("Remark") ?? ""; }
            set { this.SetValue(value, "Remark"); }
        }

        public string ManufacturerId
        {
            get { return GetString("ManufacturerId"); }
            set
            {
                this.SetValue(value, "ManufacturerId");
                // Assigning OutPlaceValue to itself re-runs its setter, so its validation runs
                // again and YaoPinRequestParams picks up the new manufacturer.
                this.OutPlaceValue = this.OutPlaceValue;
            }
        }

        public string ManufacturerName
        {
            get { return GetString("ManufacturerName"); }
            set { this.SetValue(value, "ManufacturerName"); }
        }

        public ViewMode Mode
        {
            // Stored as an int and cast back to ViewMode when read.
            get { return (ViewMode)GetInt(0, "Mode"); }
            set { this.SetValue((int)value, "Mode"); }
        }

        public string DocumentNumber
        {
            get { return GetString("DocumentNumber"); }
            set { this.SetValue(value, "DocumentNumber"); }
        }

        public string Author
        {
            get { return (string)this.GetValue("Author"); }
            set { this.SetValue(value, "Author"); }
        }

        public string AuthorName
        {
            get { return GetString("AuthorName"); }
            set { this.SetValue(value, "AuthorName"); }
        }

        public decimal TotalRetail
        {
            get { return GetDecimal("TotalRetail"); }
            set { this.SetValue(value, "TotalRetail"); }
        }

        public decimal TotalCost
        {
            get { return GetDecimal("TotalCost"); }
            set { this.SetValue(value, "TotalCost"); }
        }

        public string HospitalCode
        {
            get { return GetString("HospitalCode"); }
            set { this.SetValue(value, "HospitalCode"); }
        }

        public String YaoPinRequestParams
        {
            get { return GetString("YaoPinRequestParams"); }
            set { SetValue(value, "YaoPinRequestParams"); }
        }

        public IDictionary<string, IDictionary<object, object>> KVColumns
        {
            // The storage key is "KeyValueColumns", not the property name, so anything that reads
            // the store by key must use that string.
            get { return (IDictionary<string, IDictionary<object, object>>)this.GetValue("KeyValueColumns"); }
            set { this.SetValue(value, "KeyValueColumns"); }
        }

        public string YaoPinServiceId
        {
            get { return GetString("YaoPinServiceId"); }
            set { this.SetValue(value, "YaoPinServiceId"); }
        }

        public Dictionary<object, object> InPlaces
        {
            get { return (Dictionary<object, object>)this.GetValue("InPlaces"); }
            set { this.SetValue(value, "InPlaces"); }
        }

        public Dictionary<object, object> OutPlaces
        {
            get { return (Dictionary<object, object>)this.GetValue("OutPlaces"); }
            set { this.SetValue(value, "OutPlaces"); }
        }

        public Dictionary<object, object> Branches
        {
            get { return (Dictionary<object, object>)this.GetValue("Branches"); }
            set { this.SetValue(value, "Branches"); }
        }

        public Dictionary<object, object> Units
        {
            get { return (Dictionary<object, object>)this.GetValue("Units"); }
            set { this.SetValue(value, "Units"); }
        }

        public Dictionary<object, object> Dosages
        {
            get { return (Dictionary<object, object>)this.GetValue("Dosages"); }
            set { this.SetValue(value, "Dosages"); }
        }

        public Dictionary<object, object> MaterialModes
        {
            get { return (Dictionary<object, object>)this.GetValue("MaterialModes"); }
            set { this.SetValue(value, "MaterialModes"); }
        }

        /// <summary>
        /// Not stored; each read returns the current date, with no time of day.
        /// </summary>
        public DateTime DateEnd
        {
            get { return DateTime.Today; }
        }

        public bool HasSubHospital
        {
            get { return GetBool("HasSubHospital"); }
            set { this.SetValue(value, "HasSubHospital"); }
        }

        public bool IsEnableOutPlace
        {
            get { return GetBool(true, "IsEnableOutPlace"); }
            set { this.SetValue(value, "IsEnableOutPlace"); }
        }

        public bool IsEditable
        {
            get { return GetBool(true, "IsEditable"); }
            set { this.SetValue(value, "IsEditable"); }
        }

        public bool IsEnableDate
        {
            get { return GetBool("IsEnableDate"); }
            set { this.SetValue(value, "IsEnableDate"); }
        }

        public ICommand CommandSave
        {
            get { return (ICommand)this.GetValue("CommandSave"); }
            set { this.SetValue(value, "CommandSave"); }
        }

        public ICommand CommandSubmit
        {
            get { return (ICommand)this.GetValue("CommandSubmit"); }
            set { this.SetValue(value, "CommandSubmit"); }
        }

        public ICommand CommandAudit
        {
            get { return (ICommand)this.GetValue("CommandAudit"); }
            set { this.SetValue(value, "CommandAudit"); }
        }

        public ICommand CommandBack
        {
            get { return (ICommand)this.GetValue("CommandBack"); }
            set { this.SetValue(value, "CommandBack"); }
        }

        public ICommand CommandExcel
        {
            get { return (ICommand)this.GetValue("CommandExcel"); }
            set { this.SetValue(value, "CommandExcel"); }
        }

        public ICommand CommandPrint
        {
            get { return (ICommand)this.GetValue("CommandPrint"); }
            set { this.SetValue(value, "CommandPrint"); }
        }

        public ICommand CommandStatistics
        {
            get { return (ICommand)this.GetValue("CommandStatistics"); }
            set { this.SetValue(value, "CommandStatistics"); }
        }

        public ICommand CommandUnitChanged
        {
            get { return (ICommand)this.GetValue("CommandUnitChanged"); }
            set { this.SetValue(value, "CommandUnitChanged"); }
        }

        /// <summary>
        /// Property-level rules run first through base.Validate, then the row checks; the result is
        /// the negation of HasErrors after the row messages are recorded, so both kinds of error
        /// make it false.
        /// </summary>
        public override bool Validate()
        {
            base.Validate();

            var errors = new List<String>();

            // A null or empty item list yields the single message that there are no entries.
            if (Items != null && Items.Count > 0)
            {
                // Maps each DrugId to a label for the first row that used it, e.g. rows 1 and 3
                // both with DrugId 42 make row 3 report a duplicate of row 1's label.
                IDictionary<long, string> drugs = new Dictionary<long, String>();

                for (int i = 0, len = Items.Count; i < len; i++)
                {
                    // Each row is read both dynamically and as a key map; ContainsKey is checked
                    // before a member is read because reading an absent member of an ExpandoObject
                    // throws.
                    var one = Items[i] as dynamic;
                    IDictionary<string, object> map = one;
                    long v = 0;

                    if (map.ContainsKey("DrugId") && map.ContainsKey("DrugName"))
                    {
                        if (drugs.ContainsKey(one.DrugId))
                            errors.Add("目录" + (i + 1) + "与" + drugs[one.DrugId] + "重复");
                        else
                            drugs.Add(one.DrugId, "目录" + (i + 1) + "[" + one.DrugName + "(" + one.DrugId + ")]");
                    }

                    // Checked separately from the duplicate test, so a row without DrugName still
                    // gets its own message.
                    if (!map.ContainsKey("DrugName") || string.IsNullOrEmpty(one.DrugName))
                        errors.Add("目录" + (i + 1) + "药品为空");

                    // Quantity must parse as a whole number above zero, so "0", "-2" or "1.5"
                    // fail; continue then skips the stock check, which needs the parsed quantity.
                    if (!map.ContainsKey("Quantity") || !(long.TryParse(one.Quantity + "", out v) && v > 0))
                    {
                        errors.Add("目录" + (i + 1) + "数量格式不正确");
                        continue;
                    }

                    // Stock is compared only when the row's unit equals its minimum unit, as
                    // Quantity × PackCount, e.g. Quantity 3, PackCount 10 and Stock 25 give 30 >
                    // 25, so the row is reported.
                    if (map.ContainsKey("Unit") && map.ContainsKey("MinUnit")
                        && string.Equals(one.MinUnit, one.Unit)
                        && long.Parse(one.Quantity + "") * long.Parse(one.PackCount + "") > long.Parse(one.Stock + ""))
                        errors.Add("目录" + (i + 1) + "库存不足");
                }
            }
            else
                errors.Add("医嘱信息为空");

            // All row messages go in together under the one "itemError" key, not under individual
            // properties.
            SetError("itemError", errors.ToArray());

            return !this.HasErrors;
        }

        /// <summary>
        /// Copies the chosen drug into the row through Commons.FillDynamicModel, then overrides
        /// prices, unit choices and Code from the drug's fields.
        /// </summary>
        private void FillModelWithDrug(dynamic item, dynamic value)
        {
            Commons.FillDynamicModel(item, value);

            // When the row's unit is the drug's minimum unit, prices are scaled by PackCount and
            // stored as two-decimal strings, e.g. PackCount 10 and Retail 1.25 give "12.50".
            if (string.Equals(item.Unit, value.MinUnit))
            {
                item.Retail = (int)value.PackCount * (decimal)value.Retail;
                item.Cost = (int)value.PackCount * (decimal)value.Cost;
                item.Retail = string.Format("{0:0.00}", item.Retail);
                item.Cost = string.Format("{0:0.00}", item.Cost);
            }

            item.MultipleUnit = false;

            // Keeps only the entries of Units whose key is the drug's minimum or pack unit and
            // flips them to value→key, so the row's unit list holds at most those two units.
            var w = Units.Where(p => string.Equals(p.Key, item.MinUnit) || string.Equals(p.Key, item.PackUnit))
                .ToDictionary(k => k.Value, v => v.Key);
            item.Units = w;
            // Selects the entry whose unit equals the row's current unit, or a default pair when
            // none matches.
            item.UnitValue = w.FirstOrDefault(p => string.Equals(p.Value, item.Unit));
            // Both flags depend on the drug having two distinct units; ConsistWithMinimumUnit is
            // also true only when the row currently uses the minimum unit.
            item.MultipleUnit = w.Count > 1;
            item.ConsistWithMinimumUnit = w.Count > 1 && string.Equals(item.Unit, value.MinUnit);

            item.Code = value.DrugCode;

            // Passes the row's CompactTicket value and the row to HisUtils after all other fields
            // are set, then moves keyboard focus to the next control.
            HisUtils.FillDrugWithCompactTicket(item.CompactTicket, item);
            FocusUtil.MoveFocusToNext();
        }
    }
}
